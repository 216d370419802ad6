/*
 * Sets up a bundle, state file or payload folder before a run, then checks how the running program
 * answers through tree node states, a control's error and enabled state, exit codes, log lines and
 * the state file. Tree names the feature TreeView of CustomFeatureSelectionForm.
 */
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace VimbaBootstrapperUI.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on, through the running program.
    /// </summary>
    public class RuleTests
    {
        private const string Tree = "m_trvFeatures";

        [Fact]
        public void OlderBundleOverANewerOneInstallsBesideIt()
        {
            using (BundleRun run = new BundleRun())
            {
                // Installs under the other id at version 2.0.0 first, then sets the bundle back to
                // the sample id at 1.0.0, so the next run is older than what is installed.
                run.SetBundle(BundleRun.OtherBundleId, "2.0.0");
                Assert.Equal(0, run.Run(LaunchAction.Install, Display.None));
                run.SetBundle(BundleRun.SampleBundleId, "1.0.0");

                // What is installed belongs to the newer bundle, so the window offers an install.
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_rdbDeveloperLevel");
                run.User.Click("InstallMainForm", "m_btnStart");
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                // The log names the newer bundle as kept, and both bundles end up in the state.
                Assert.Contains("keeping related bundle " + BundleRun.OtherBundleId, run.Log);
                Assert.Contains(BundleRun.OtherBundleId, run.State);
                Assert.Contains(BundleRun.SampleBundleId, run.State);
            }
        }

        [Fact]
        public void DemoLevelRequestsTheWholeRequirementChain()
        {
            using (BundleRun run = new BundleRun())
            {
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_rdbDemoLevel");
                // The demo level opens ApplicationsSelector, and OK takes what it offers without
                // change.
                run.User.Click("ApplicationsSelector", "m_btnOk");
                run.User.Click("InstallMainForm", "m_btnStart");
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                // Viewer needs CppApi, which needs CApi, which comes first in the mapping.
                Assert.Contains("<Feature Id=\"Viewer\" />", run.State);
                Assert.Contains("<Feature Id=\"CppApi\" />", run.State);
                Assert.Contains("<Feature Id=\"CApi\" />", run.State);
                // Examples is not part of that chain, so it stays out.
                Assert.DoesNotContain("Examples", run.State);
            }
        }

        [Fact]
        public void CustomFeatureTreeKeepsPackagesAndRequirementsConsistent()
        {
            using (BundleRun run = new BundleRun())
            {
                // CApi, which Viewer needs through CppApi, stands under the transport layers too,
                // after the SDK: each package's requirements stay inside that package.
                run.AddFeatureToLastPackage("TL_64", "CApi");
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_rdbCustomLevel");

                // A mandatory feature does not leave alone, but with its package.
                run.User.ClickNode("CustomFeatureSelectionForm", Tree, "GigETL");
                // Clicking GigETL alone leaves it Checked; only the click on its package node TL
                // clears it, together with UsbTL.
                Assert.Equal("Checked", run.User.NodeState("CustomFeatureSelectionForm", Tree, "GigETL"));
                run.User.ClickNode("CustomFeatureSelectionForm", Tree, "TL");
                Assert.Equal("Unchecked", run.User.NodeState("CustomFeatureSelectionForm", Tree, "GigETL"));
                Assert.Equal("Unchecked", run.User.NodeState("CustomFeatureSelectionForm", Tree, "UsbTL"));

                // One feature of an unchecked package brings what it requires, and the package is
                // partly checked.
                run.User.ClickNode("CustomFeatureSelectionForm", Tree, "SDK");
                // The click on SDK cleared the whole package, CApi with it.
                Assert.Equal("Unchecked", run.User.NodeState("CustomFeatureSelectionForm", Tree, "CApi"));
                run.User.ClickNode("CustomFeatureSelectionForm", Tree, "Viewer");
                // With two CApi nodes, NodeState reads the first that Nodes.Find returns; since
                // TL_64 stays out of the state below, the one checked here is the SDK's.
                Assert.Equal("Checked", run.User.NodeState("CustomFeatureSelectionForm", Tree, "CApi"));
                Assert.Equal("Ambiguous", run.User.NodeState("CustomFeatureSelectionForm", Tree, "SDK"));

                run.User.Click("CustomFeatureSelectionForm", "m_btnOk");
                run.User.Click("InstallMainForm", "m_btnStart");
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                // TL was cleared and stays out, and of the SDK only Viewer's chain is installed,
                // not NetApi.
                Assert.DoesNotContain("TL_64", run.State);
                Assert.Contains("<Feature Id=\"CppApi\" />", run.State);
                Assert.DoesNotContain("NetApi", run.State);
            }
        }

        [Fact]
        public void TargetFolderOffALocalDriveDisablesStart()
        {
            using (BundleRun run = new BundleRun())
            {
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_rdbThirdPartyLevel");
                // Type moves the focus on, so the folder is validated at once; "foo" leaves an
                // error beside the box and Start disabled.
                run.User.Type("InstallMainForm", "m_tbInstallFolder", "foo");
                Assert.NotEqual("", run.User.Error("InstallMainForm", "m_tbInstallFolder"));
                Assert.False(run.User.IsEnabled("InstallMainForm", "m_btnStart"));

                // The second path clears the error and enables Start again.
                run.User.Type("InstallMainForm", "m_tbInstallFolder", "/opt/Other");
                Assert.Equal("", run.User.Error("InstallMainForm", "m_tbInstallFolder"));
                Assert.True(run.User.IsEnabled("InstallMainForm", "m_btnStart"));

                run.User.Click("InstallMainForm", "m_btnStart");
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                // The third-party level installs TL_64 alone, with all three features and the
                // typed folder.
                Assert.Contains("executing package TL_64 (Install), features [GigETL, UsbTL, TLPath], InstallFolder=/opt/Other", run.Log);
                Assert.DoesNotContain("SDK_64", run.State);
            }
        }

        [Fact]
        public void MissingPayloadEndsOnTheFailedPanel()
        {
            using (BundleRun run = new BundleRun())
            {
                // Without SDK_64's payload the install fails, and the main window stays on its
                // failed panel, whose message carries the failure status and the log path.
                File.Delete(Path.Combine(run.Folder, "SDK_64.msi"));
                run.Start(LaunchAction.Install, Display.Full);
                run.User.Click("InstallMainForm", "m_rdbDeveloperLevel");
                run.User.Click("InstallMainForm", "m_btnStart");
                string message = run.User.Text("InstallMainForm", "m_lblMessage");
                Assert.Contains("0x80070002", message);
                Assert.Contains(run.LogFile, message);
                // Closing the main window ends the run with 0 even after the failure, and nothing
                // is recorded as installed.
                run.User.Close("InstallMainForm");
                Assert.Equal(0, run.WaitForExit());
                Assert.Equal("", run.State);
            }
        }

        [Fact]
        public void UnreadableStateFailsDetectionWithItsStatus()
        {
            using (BundleRun run = new BundleRun())
            {
                // A state file that cannot be read makes detection fail, and the message box
                // points to the log.
                File.WriteAllText(run.BundleFile + ".state", "not a state");
                run.Start(LaunchAction.Install, Display.Full);
                Assert.Contains(run.LogFile, run.User.Text("MessageBoxForm", null));
                run.User.Close("MessageBoxForm");
                // 0x8007000D, of which the engine gets the low 16 bits.
                Assert.Equal(0x000D, run.WaitForExit());
            }
        }

        [Fact]
        public void QuietRepairIsRefusedWithoutTouchingTheEngine()
        {
            using (BundleRun run = new BundleRun())
            {
                // Quiet repair ends with 0xFFFF, and the log never shows detection starting, so
                // the refusal comes before any engine call.
                Assert.Equal(0xFFFF, run.Run(LaunchAction.Repair, Display.None));
                Assert.DoesNotContain("OnDetectBegin", run.Log);
            }
        }

        [Fact]
        public void UnhandledExceptionIsShownBeforeTheProgramEnds()
        {
            using (BundleRun run = new BundleRun())
            {
                run.Start(LaunchAction.Install, Display.Full);
                // Throw makes the next paint of the main window throw; ExceptionForm shows the
                // message, and its OK ends the run with 0.
                run.User.Throw("InstallMainForm", "Something broke");
                Assert.Contains("Something broke", run.User.Text("ExceptionForm", "m_tbMessage"));
                run.User.Click("ExceptionForm", "m_btnOk");
                Assert.Equal(0, run.WaitForExit());
            }
        }
    }
}
