/*
 * Gives each test a fresh temporary folder holding a copy of the Sample files, with Setup.xml as
 * the bundle and Setup.log as the log, so runs within one test share installed state through the
 * bundle's .state file and separate tests never do. Start must come before User or WaitForExit. It
 * creates the UserDriver in the same domain that Program.Run then hands to the factory, so the
 * driver sees the application's forms, and it runs the application on its own thread while the
 * test drives it. SetBundle and AddFeatureToLastPackage edit the bundle between runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using BurnHost;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace VimbaBootstrapperUI.Tests
{
    /// <summary>
    /// One run of the bootstrapper application through the engine stand-in, over a copy of the
    /// sample bundle in a folder of its own; User works the application's windows.
    /// </summary>
    public sealed class BundleRun : IDisposable
    {
        public const string SampleBundleId = "{6C1B2A52-3F0E-4C55-9A8E-2B7D0F1A6E31}";
        /// <summary>Another build of the setup</summary>
        public const string OtherBundleId = "{0D6E8B1C-7A43-4F2B-8E5D-3C9A1B2F4E60}";

        private Thread m_thread;
        /// <summary>
        /// Written by the run thread and read only after the Join in WaitForExit, which orders the
        /// write before the read.
        /// </summary>
        private int m_exitCode;

        public BundleRun()
        {
            Folder = Path.Combine(Path.GetTempPath(), "BundleRun-" + Guid.NewGuid());
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(BundleRun).Assembly.Location), "Sample")))
            {
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
            BundleFile = Path.Combine(Folder, "Setup.xml");
            LogFile = Path.Combine(Folder, "Setup.log");
        }

        public string Folder { get; private set; }
        public string BundleFile { get; private set; }
        public string LogFile { get; private set; }
        public UserDriver User { get; private set; }

        public string State
        {
            // Before any install there is no state file and this gives "", which tests compare
            // against.
            get { return File.Exists(BundleFile + ".state") ? File.ReadAllText(BundleFile + ".state") : ""; }
        }

        public string Log
        {
            get { return File.ReadAllText(LogFile); }
        }

        /// <summary>Gives the bundle another id and version, as another build of the setup.</summary>
        public void SetBundle(string id, string version)
        {
            XmlDocument document = new XmlDocument();
            document.Load(BundleFile);
            document.DocumentElement.SetAttribute("Id", id);
            document.DocumentElement.SetAttribute("Version", version);
            document.Save(BundleFile);
        }

        /// <summary>Gives the package one more feature and makes it the last package of the bundle.</summary>
        public void AddFeatureToLastPackage(string packageId, string featureId)
        {
            XmlDocument document = new XmlDocument();
            document.Load(BundleFile);
            // The id goes into the XPath as it stands; with no such package the node is null and
            // the next line throws.
            XmlElement package = (XmlElement)document.DocumentElement.SelectSingleNode("Package[@Id='" + packageId + "']");
            package.AppendChild(document.CreateElement("Feature")).Attributes.Append(document.CreateAttribute("Id")).Value = featureId;
            // Appending a node that is already in the document moves it, so the package goes to
            // the end rather than being copied.
            document.DocumentElement.AppendChild(package);
            document.Save(BundleFile);
        }

        public void Start(LaunchAction action, Display display, params string[] args)
        {
            BurnHost.Engine engine = new BurnHost.Engine(new Bundle(BundleFile), LogFile);
            AppDomain domain = Program.CreateApplicationDomain();
            User = (UserDriver)domain.CreateInstanceAndUnwrap(typeof(UserDriver).Assembly.FullName, typeof(UserDriver).FullName);
            // Program.Run blocks until the application quits, so it runs here while the test works
            // the windows.
            m_thread = new Thread(delegate () { m_exitCode = Program.Run(engine, domain, action, display, new List<string>(args)); });
            m_thread.Start();
        }

        public int Run(LaunchAction action, Display display, params string[] args)
        {
            Start(action, display, args);
            return WaitForExit();
        }

        public int WaitForExit()
        {
            // Waits at most 60 s, so a run whose last window is still open fails the test here.
            Assert.True(m_thread.Join(60000), "The application did not quit.");
            return m_exitCode;
        }

        public void Dispose()
        {
            // Directory.Delete throws if a file inside is still open.
            Directory.Delete(Folder, true);
        }
    }
}
