/*
 * Runs each launch through a fresh BundleRun and checks three results: the exit code, the state
 * file beside the bundle and the engine log. Runs with a full display are started, driven through
 * User and ended by closing their last window before WaitForExit, or the join fails after 60 s.
 * Quiet runs use Run, which starts and waits at once. Several runs in one test act on the state
 * the earlier ones left.
 */
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace VimbaBootstrapperUI.Tests
{
    /// <summary>
    /// One test a job, each started through the engine stand-in as a user starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void HelpShowsTheOptions()
        {
            using (BundleRun run = new BundleRun())
            {
                // The help action gets the extra switch too, and the test expects the help message
                // to name /extract among the options.
                run.Start(LaunchAction.Help, Display.Full, "/extract");
                Assert.Contains("/extract", run.User.Text("MessageBoxForm", null));
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                // Help installs nothing, so no state file is written.
                Assert.Equal("", run.State);
            }
        }

        [Fact]
        public void ExtractCopiesThePackagesToTheChosenFolder()
        {
            using (BundleRun run = new BundleRun())
            {
                string target = Path.Combine(run.Folder, "extracted");
                Directory.CreateDirectory(target);
                // The test expects the packages in the current directory, so it points that at the
                // target; the finally puts it back because the current directory belongs to the
                // whole process.
                string previousDirectory = Directory.GetCurrentDirectory();
                Directory.SetCurrentDirectory(target);
                try
                {
                    run.Start(LaunchAction.Install, Display.Full, "/extract");
                    Assert.Contains("Setup.xml", run.User.Text("DialogForm", "Label"));
                    run.User.Click("DialogForm", "OK");
                    Assert.Equal(0, run.WaitForExit());
                }
                finally
                {
                    Directory.SetCurrentDirectory(previousDirectory);
                }
                Assert.Equal(6, Directory.GetFiles(target).Length);
                Assert.True(File.Exists(Path.Combine(target, "SDK_64.msi")));
                // Groups[1].Value is "" when the log has no such line, and Directory.Exists("") is
                // false, so the NotEqual check keeps the last assertion from passing on a missing
                // line.
                string tempFolder = Regex.Match(run.Log, "Deleting temporary folder '(.*)'").Groups[1].Value;
                Assert.NotEqual("", tempFolder);
                Assert.False(Directory.Exists(tempFolder));
            }
        }

        [Fact]
        public void QuietInstallThenUninstall()
        {
            using (BundleRun run = new BundleRun())
            {
                // With no choices made, the quiet install takes the default selection checked
                // below.
                Assert.Equal(0, run.Run(LaunchAction.Install, Display.None));
                Assert.Contains("<Package Id=\"SDK_64\">", run.State);
                Assert.Contains("<Feature Id=\"Examples\" />", run.State);
                Assert.DoesNotContain("SDK_32", run.State);
                Assert.Contains("executing package SDK_64 (Install)", run.Log);

                // The uninstall reads the state the install wrote and must leave neither package
                // in it.
                Assert.Equal(0, run.Run(LaunchAction.Uninstall, Display.None));
                Assert.DoesNotContain("SDK_64", run.State);
                Assert.DoesNotContain("TL_64", run.State);
            }
        }

        [Fact]
        public void QuietUpgradeRemovesTheOlderBundle()
        {
            using (BundleRun run = new BundleRun())
            {
                Assert.Equal(0, run.Run(LaunchAction.Install, Display.None));
                // Rewrites the bundle with the other id and a higher version, so the second
                // install finds the first bundle as an older related one; the feature choice
                // survives the upgrade.
                run.SetBundle(BundleRun.OtherBundleId, "1.1.0");
                Assert.Equal(0, run.Run(LaunchAction.Install, Display.None));
                Assert.DoesNotContain(BundleRun.SampleBundleId, run.State);
                Assert.Contains(BundleRun.OtherBundleId, run.State);
                Assert.Contains("<Feature Id=\"Examples\" />", run.State);
            }
        }

        [Fact]
        public void ListFeaturesShowsTheDetectedFeatures()
        {
            using (BundleRun run = new BundleRun())
            {
                // With the full display, /listfeatures shows one message box of package/feature =
                // state lines, and before any install every feature is Absent.
                run.Start(LaunchAction.Install, Display.Full, "/listfeatures");
                string message = run.User.Text("MessageBoxForm", null);
                Assert.Contains("TL_64/GigETL = Absent", message);
                Assert.Contains("SDK_32/Examples = Absent", message);
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
            }
        }

        [Fact]
        public void InteractiveDeveloperInstall()
        {
            using (BundleRun run = new BundleRun())
            {
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_rdbDeveloperLevel");
                run.User.Click("InstallMainForm", "m_btnStart");
                Assert.Equal("The installation has been completed.", run.User.Text("MessageBoxForm", null));
                // The progress has left the marquee bar for the continuous one.
                Assert.True(run.User.IsVisible("InstallMainForm", "m_pbContinuous"));
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                Assert.Contains("<Feature Id=\"NetApi\" />", run.State);
                // The developer level leaves the TLPath feature out.
                Assert.DoesNotContain("TLPath", run.State);
            }
        }

        [Fact]
        public void MaintenanceModifiesThenUninstalls()
        {
            using (BundleRun run = new BundleRun())
            {
                Assert.Equal(0, run.Run(LaunchAction.Install, Display.None));

                // The quiet install before this makes it a maintenance run, so the main window
                // offers Modify and Uninstall.
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_btnModify");
                Assert.Equal("Checked", run.User.NodeState("CustomFeatureSelectionForm", "m_trvFeatures", "Examples"));
                run.User.ClickNode("CustomFeatureSelectionForm", "m_trvFeatures", "Examples");
                // Examples was installed, so its node starts Checked, and unchecking it leaves the
                // SDK package node partly checked.
                Assert.Equal("Ambiguous", run.User.NodeState("CustomFeatureSelectionForm", "m_trvFeatures", "SDK"));
                run.User.Click("CustomFeatureSelectionForm", "Modify");
                Assert.Equal("The installation has been changed.", run.User.Text("MessageBoxForm", null));
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                Assert.DoesNotContain("Examples", run.State);
                Assert.Contains("<Feature Id=\"Viewer\" />", run.State);

                // A third run, over the state the modify left.
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_btnUninstall");
                Assert.Equal("The product has been removed.", run.User.Text("MessageBoxForm", null));
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                Assert.DoesNotContain("SDK_64", run.State);
            }
        }
    }
}
