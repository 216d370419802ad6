// Part of the stand-in for the WiX Burn engine (see Engine.cs): the bundle, a small XML of the
// stand-in's own in place of Burn's bundle exe, and what is installed, kept beside it in
// "<bundle file>.state".
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BurnHost
{
    public class Package
    {
        public string Id;
        /// <summary>The payload file, relative to the bundle file</summary>
        public string SourceFile;
        public List<string> Features = new List<string>();
    }

    public class Bundle
    {
        public Bundle(string bundleFile)
        {
            FilePath = Path.GetFullPath(bundleFile);
            XmlDocument document = new XmlDocument();
            document.Load(FilePath);
            XmlElement root = document.DocumentElement;
            Name = root.GetAttribute("Name");

            foreach (XmlElement variable in root.SelectNodes("Variable"))
            {
                Variables.Add(variable.GetAttribute("Name"), variable.GetAttribute("Value"));
            }
            foreach (XmlElement element in root.SelectNodes("Package"))
            {
                Package package = new Package();
                package.Id = element.GetAttribute("Id");
                package.SourceFile = element.GetAttribute("SourceFile");
                foreach (XmlElement feature in element.SelectNodes("Feature"))
                {
                    package.Features.Add(feature.GetAttribute("Id"));
                }
                Packages.Add(package);
            }
        }

        public string FilePath { get; private set; }
        public string Name { get; private set; }
        public Dictionary<string, string> Variables = new Dictionary<string, string>();
        public List<Package> Packages = new List<Package>();

        public string StateFile
        {
            get { return FilePath + ".state"; }
        }

        /// <summary>
        /// The installed packages with their installed features; none when there is no state file.
        /// Throws IOException or XmlException when the state file cannot be read.
        /// </summary>
        public Dictionary<string, List<string>> ReadState()
        {
            Dictionary<string, List<string>> installed = new Dictionary<string, List<string>>();
            if (File.Exists(StateFile))
            {
                XmlDocument document = new XmlDocument();
                document.Load(StateFile);
                foreach (XmlElement package in document.SelectNodes("/State/Package"))
                {
                    List<string> features = new List<string>();
                    foreach (XmlElement feature in package.SelectNodes("Feature"))
                    {
                        features.Add(feature.GetAttribute("Id"));
                    }
                    installed[package.GetAttribute("Id")] = features;
                }
            }
            return installed;
        }

        public void WriteState(Dictionary<string, List<string>> installed)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("State");
            document.AppendChild(root);
            foreach (KeyValuePair<string, List<string>> package in installed)
            {
                XmlElement packageElement = document.CreateElement("Package");
                packageElement.SetAttribute("Id", package.Key);
                foreach (string feature in package.Value)
                {
                    XmlElement featureElement = document.CreateElement("Feature");
                    featureElement.SetAttribute("Id", feature);
                    packageElement.AppendChild(featureElement);
                }
                root.AppendChild(packageElement);
            }
            document.Save(StateFile);
        }
    }
}
