// Stand-in for WiX's Unbinder (wix.dll). The real one reads a Burn bundle exe and extracts its
// cabinets through native Windows code (winterop.dll), which cannot run here. This one reads the
// XML bundle of the engine stand-in (stubs/BurnHost) and puts each package's payload file into
// "AttachedContainer" under the export folder, as the real one lays out an unbound bundle.
using System;
using System.IO;
using System.Xml;

namespace Microsoft.Tools.WindowsInstallerXml
{
    public enum OutputType
    {
        Bundle
    }

    public class Unbinder
    {
        /// <summary>
        /// Where the real unbinder keeps its intermediate files; this one copies straight from the
        /// bundle's folder and writes none.
        /// </summary>
        public string TempFilesLocation { get; set; }

        public void Unbind(string file, OutputType outputType, string exportBasePath)
        {
            XmlDocument bundle = new XmlDocument();
            bundle.Load(file);

            string sourceFolder = Path.GetDirectoryName(Path.GetFullPath(file));
            string containerFolder = Path.Combine(exportBasePath, "AttachedContainer");
            Directory.CreateDirectory(containerFolder);

            foreach (XmlElement package in bundle.SelectNodes("/Bundle/Package"))
            {
                string sourceFile = Path.Combine(sourceFolder, package.GetAttribute("SourceFile"));
                File.Copy(sourceFile, Path.Combine(containerFolder, Path.GetFileName(sourceFile)), true);
            }
        }

        public void DeleteTempFiles()
        {
            // Unbind writes no intermediate files here, so there is nothing to delete.
        }
    }
}
