using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace VimbaBootstrapperUI
{
    /// <summary>
    /// The interactive install and maintenance window: shows one panel at a time and joins the
    /// panels and dialogs to the model and the engine.
    /// </summary>
    public partial class InstallMainForm : Form
    {
        private Logger m_logger;
        private InstallPanel m_installPanel;
        private ProgressPanel m_progressPanel;
        private InstallLevel m_installLevel = InstallLevel.Unknown;
        private LaunchAction m_plannedAction = LaunchAction.Unknown;

        public InstallMainForm()
        {
            InitializeComponent();
        }

        public BootstrapperApplication BootstrapperApplication { get; set; }

        /// <summary>The model after detection</summary>
        public InstallModel Model { get; set; }

        private Engine Engine
        {
            get { return BootstrapperApplication.Engine; }
        }

        private void OnForm_Load(object sender, EventArgs e)
        {
            m_logger = new Logger(Engine, "InstallMainForm");

            BootstrapperApplication.PlanComplete += OnPlanComplete;
            BootstrapperApplication.Progress += OnProgress;
            BootstrapperApplication.ApplyComplete += OnApplyComplete;

            if (IsMaintenance())
            {
                MaintenancePanel maintenancePanel = new MaintenancePanel();
                maintenancePanel.MaintenanceActionSelected += OnMaintenanceActionSelected;
                ShowPanel(maintenancePanel);
            }
            else
            {
                m_installPanel = new InstallPanel();
                foreach (FeatureMapping.Level level in Model.FeatureMapping.Levels)
                {
                    m_installPanel.UpdateButton((InstallLevel)Enum.Parse(typeof(InstallLevel), level.Name), level.Title, level.Description);
                }
                m_installPanel.InstallFolder = Engine.StringVariables["InstallFolder"];
                m_installPanel.ExamplesInstallFolder = Engine.StringVariables["ExamplesInstallFolder"];
                m_installPanel.ProductFolderName = Path.GetFileName(m_installPanel.InstallFolder.TrimEnd('\\', '/'));
                m_installPanel.InstallLevelSelected += OnInstallLevelSelected;
                m_installPanel.StartInstallation += OnStartInstallation;
                ShowPanel(m_installPanel);
            }
        }

        private void OnForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            BootstrapperApplication.PlanComplete -= OnPlanComplete;
            BootstrapperApplication.Progress -= OnProgress;
            BootstrapperApplication.ApplyComplete -= OnApplyComplete;
        }

        /// <summary>
        /// Maintenance when the bundle was started for it, or when one of the product's packages
        /// (not a prerequisite) is installed.
        /// </summary>
        private bool IsMaintenance()
        {
            if (Model.Action == LaunchAction.Modify || Model.Action == LaunchAction.Repair || Model.Action == LaunchAction.Uninstall)
            {
                return true;
            }
            foreach (PackageInfo package in Model.Packages.Values)
            {
                FeatureMapping.Package packageMapping = Model.FeatureMapping.GetPackage(Model.GetPackageNameWithoutPlatform(package.PackageId));
                if (packageMapping != null && !packageMapping.IsPrerequisite && package.DetectedState == PackageState.Present)
                {
                    return true;
                }
            }
            return false;
        }

        private void ShowPanel(Control panel)
        {
            m_pnlContent.Controls.Clear();
            m_pnlContent.Controls.Add(panel);
        }

        private void ShowFailure(string what, int status)
        {
            string message = String.Format("{0} failed with status 0x{1:X8}.", what, status);
            if (Engine.StringVariables.Contains("WixBundleLog"))
            {
                message += String.Format("\r\nThe log file is stored under {0}.", Engine.StringVariables["WixBundleLog"]);
            }
            m_logger.Log(message);
            FailedPanel failedPanel = new FailedPanel();
            failedPanel.Message = message;
            ShowPanel(failedPanel);
        }

        private void Plan(LaunchAction action)
        {
            m_logger.Log(String.Format("Planning {0}...", action));
            m_plannedAction = action;
            m_progressPanel = new ProgressPanel();
            m_progressPanel.ProgressBarStyle = ProgressBarStyle.Marquee;
            ShowPanel(m_progressPanel);
            Engine.Plan(action);
        }

        /// <summary>
        /// Shows the custom feature dialog over the requested states of the model.
        /// </summary>
        private bool SelectFeatures(string commitButtonText)
        {
            using (CustomFeatureSelectionForm form = new CustomFeatureSelectionForm(new Logger(Engine, "CustomFeatureSelectionForm")))
            {
                form.Model = Model;
                if (commitButtonText != null)
                {
                    form.CommitButtonText = commitButtonText;
                }
                return form.ShowDialog(this) == DialogResult.OK;
            }
        }

        #region Panel events

        private void OnInstallLevelSelected(object sender, InstallPanel.InstallLevelSelectedEventArgs e)
        {
            m_installLevel = e.InstallLevel;
            if (e.InstallLevel == InstallLevel.Demo)
            {
                using (ApplicationsSelector selector = new ApplicationsSelector())
                {
                    if (selector.ShowDialog(this) == DialogResult.OK)
                    {
                        m_installLevel = selector.Level;
                    }
                    else
                    {
                        m_installLevel = InstallLevel.Unknown;
                        m_installPanel.ApplicationLevelChecked = false;
                    }
                }
            }
            else if (e.InstallLevel == InstallLevel.Custom)
            {
                Model.SetFeaturesRequestedState(InstallLevel.Custom);
                if (!SelectFeatures(null))
                {
                    m_installLevel = InstallLevel.Unknown;
                    m_installPanel.CustomLevelChecked = false;
                }
            }
            m_logger.Log(String.Format("Install level {0} selected.", m_installLevel));
        }

        private void OnStartInstallation(object sender, EventArgs e)
        {
            Engine.StringVariables["InstallFolder"] = m_installPanel.InstallFolder;
            Engine.StringVariables["ExamplesInstallFolder"] = m_installPanel.ExamplesInstallFolder;
            Model.SetFeaturesRequestedState(m_installLevel);
            Plan(LaunchAction.Install);
        }

        private void OnMaintenanceActionSelected(object sender, MaintenancePanel.MaintenanceActionSelectedEventArgs e)
        {
            Model.SetFeaturesRequestedState(e.Action);
            if (e.Action != LaunchAction.Modify || SelectFeatures("Modify"))
            {
                Plan(e.Action);
            }
        }

        #endregion

        #region Engine events, raised on the engine's thread

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            BeginInvoke(new MethodInvoker(delegate
            {
                if (e.Status == 0)
                {
                    Engine.Apply(Handle);
                }
                else
                {
                    ShowFailure("Planning", e.Status);
                }
            }));
        }

        private void OnProgress(object sender, ProgressEventArgs e)
        {
            BeginInvoke(new MethodInvoker(delegate { m_progressPanel.ShowProgress(e.OverallPercentage); }));
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            BeginInvoke(new MethodInvoker(delegate
            {
                if (e.Status < 0)
                {
                    ShowFailure(m_plannedAction.ToString(), e.Status);
                    return;
                }

                string done;
                switch (m_plannedAction)
                {
                    case LaunchAction.Modify:
                        done = "The installation has been changed.";
                        break;
                    case LaunchAction.Repair:
                        done = "The installation has been repaired.";
                        break;
                    case LaunchAction.Uninstall:
                        done = "The product has been removed.";
                        break;
                    default:
                        done = "The installation has been completed.";
                        break;
                }
                MessageBox.Show(this, done, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }));
        }

        #endregion
    }
}
