using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace VimbaBootstrapperUI.Tests
{
    public class JobTests
    {
        [Fact]
        public void QuietInstallThenUninstall()
        {
            using (BundleRun run = new BundleRun())
            {
                Assert.Equal(0, run.Run(LaunchAction.Install, Display.None));
                Assert.Contains("<Package Id=\"SDK_64\">", run.State);
                Assert.Contains("<Feature Id=\"Examples\" />", run.State);
                Assert.DoesNotContain("SDK_32", run.State);

                Assert.Equal(0, run.Run(LaunchAction.Uninstall, Display.None));
                Assert.DoesNotContain("SDK_64", run.State);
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
                run.User.Close("MessageBoxForm");
                Assert.Equal(0, run.WaitForExit());
                Assert.Contains("<Feature Id=\"NetApi\" />", run.State);
            }
        }
    }
}
