// Part of the stand-in for the WiX Burn engine (see Engine.cs): the bundle, a small XML of the
// stand-in's own in place of Burn's bundle exe, and what is installed, kept beside it in
// "<bundle file>.state", a record a bundle: the running bundle's and those of related bundles.
using System;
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

    /// <summary>What one bundle recorded in the state file</summary>
    public class BundleState
    {
        public BundleState(string id, Version version)
        {
            Id = id;
            Version = version;
        }

        public string Id { get; private set; }
        public Version Version { get; private set; }
        /// <summary>The installed packages with their installed features</summary>
        public Dictionary<string, List<string>> Packages = new Dictionary<string, List<string>>();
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
            Id = root.GetAttribute("Id");
            Version = new Version(root.GetAttribute("Version"));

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
        public string Id { get; private set; }
        public Version Version { get; private set; }
        public Dictionary<string, string> Variables = new Dictionary<string, string>();
        public List<Package> Packages = new List<Package>();

        public string StateFile
        {
            get { return FilePath + ".state"; }
        }

        /// <summary>
        /// The record of each installed bundle; none when there is no state file. Throws
        /// IOException or XmlException when the state file cannot be read.
        /// </summary>
        public List<BundleState> ReadState()
        {
            List<BundleState> bundles = new List<BundleState>();
            if (File.Exists(StateFile))
            {
                XmlDocument document = new XmlDocument();
                document.Load(StateFile);
                foreach (XmlElement bundle in document.SelectNodes("/State/Bundle"))
                {
                    BundleState state = new BundleState(bundle.GetAttribute("Id"), new Version(bundle.GetAttribute("Version")));
                    foreach (XmlElement package in bundle.SelectNodes("Package"))
                    {
                        List<string> features = new List<string>();
                        foreach (XmlElement feature in package.SelectNodes("Feature"))
                        {
                            features.Add(feature.GetAttribute("Id"));
                        }
                        state.Packages[package.GetAttribute("Id")] = features;
                    }
                    bundles.Add(state);
                }
            }
            return bundles;
        }

        /// <summary>A bundle with no installed package leaves no record.</summary>
        public void WriteState(List<BundleState> bundles)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("State");
            document.AppendChild(root);
            foreach (BundleState bundle in bundles.FindAll(delegate (BundleState b) { return b.Packages.Count > 0; }))
            {
                XmlElement bundleElement = document.CreateElement("Bundle");
                bundleElement.SetAttribute("Id", bundle.Id);
                bundleElement.SetAttribute("Version", bundle.Version.ToString());
                foreach (KeyValuePair<string, List<string>> package in bundle.Packages)
                {
                    XmlElement packageElement = document.CreateElement("Package");
                    packageElement.SetAttribute("Id", package.Key);
                    foreach (string feature in package.Value)
                    {
                        XmlElement featureElement = document.CreateElement("Feature");
                        featureElement.SetAttribute("Id", feature);
                        packageElement.AppendChild(featureElement);
                    }
                    bundleElement.AppendChild(packageElement);
                }
                root.AppendChild(bundleElement);
            }
            document.Save(StateFile);
        }
    }
}
