/*
 * Lets the user pick an install level with four push-style radio buttons, choose a target folder
 * and an examples folder, and start the installation, reporting each choice to the host through
 * two events. Demo and Developer report the level through CheckedChanged, while ThirdParty and
 * Custom report it through Click. Folder text boxes are checked when they are validated and after
 * a browse, and any path not on a fixed local drive is flagged by the error provider.
 * UpdateControls enables Start only when a level is checked and no folder error is shown. The
 * first non-empty value given to each folder property becomes its default, which is restored when
 * the box is left empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace VimbaBootstrapperUI
{
    public partial class InstallPanel : UserControl
    {
        /// <summary>
        /// Set by the first non-empty assignment to InstallFolder and never changed after that;
        /// OnFolderTextBox_Leave writes it back into an emptied box.
        /// </summary>
        private string m_defaultInstallFolder = "";

        private string m_defaultExamplesInstallFolder = "";

        public event EventHandler<InstallLevelSelectedEventArgs> InstallLevelSelected;

        public event EventHandler StartInstallation;


        public class InstallLevelSelectedEventArgs : EventArgs
        {
            public InstallLevelSelectedEventArgs(InstallLevel installLevel)
            {
                InstallLevel = installLevel;
            }

            public InstallLevel InstallLevel { get; private set; }
        }


        /// <summary>
        /// InitializeComponent must run first, because ScaleButtons and UpdateControls use the
        /// controls it creates. The designer checks no level, so the final UpdateControls leaves
        /// Start disabled.
        /// </summary>
        public InstallPanel()
        {
            InitializeComponent();
            // Fill the whole window area with the main panel
            Dock = DockStyle.Fill;

            PanelHelper.ScaleButtons(this);
            UpdateControls();
        }

        public String ProductFolderName { get; set; }


        #region Control Properties

        public bool CustomLevelChecked
        {
            get
            {
                return m_rdbCustomLevel.Checked;
            }
            set
            {
                m_rdbCustomLevel.Checked = value;
            }
        }

        public bool ThirdPartyLevelChecked
        {
            get
            {
                return m_rdbThirdPartyLevel.Checked;
            }
            set
            {
                m_rdbThirdPartyLevel.Checked = value;
            }
        }

        /// <summary>
        /// Reads and writes the Demo button, not the Developer one.
        /// </summary>
        public bool ApplicationLevelChecked
        {
            get
            {
                return m_rdbDemoLevel.Checked;
            }
            set
            {
                m_rdbDemoLevel.Checked = value;
            }
        }


        public string InstallFolder
        {
            get
            {
                return m_tbInstallFolder.Text;
            }
            set
            {
                // Only the first non-empty value becomes the default. Setting "C:\A" and then
                // "C:\B" keeps "C:\A" as the default, while setting "" first leaves the default
                // open for the next value.
                if (String.IsNullOrEmpty(m_defaultInstallFolder))
                {
                    m_defaultInstallFolder = value;
                }
                m_tbInstallFolder.Text = value;
            }
        }


        public string ExamplesInstallFolder
        {
            get
            {
                return m_tbExamplesInstallFolder.Text;
            }
            set
            {
                if (String.IsNullOrEmpty(m_defaultExamplesInstallFolder))
                {
                    m_defaultExamplesInstallFolder = value;
                }
                m_tbExamplesInstallFolder.Text = value;
            }
        }
        #endregion


        /// <summary>
        /// Several levels share one button: ThirdPartyTL and ThirdPartyCognex both update the
        /// third-party button, and Demo and FWUpdate both update the demo button. Any other value,
        /// such as Unknown, throws ArgumentException before any control is changed.
        /// </summary>
        public void UpdateButton(InstallLevel level, String title, String description)
        {
            RadioButton rdb = null;
            switch (level)
            {
                case InstallLevel.ThirdPartyTL:
                case InstallLevel.ThirdPartyCognex:
                    rdb = m_rdbThirdPartyLevel;
                    break;
                case InstallLevel.Demo:
                case InstallLevel.FWUpdate:
                    rdb = m_rdbDemoLevel;
                    break;
                case InstallLevel.Developer:
                    rdb = m_rdbDeveloperLevel;
                    break;
                case InstallLevel.Custom:
                    rdb = m_rdbCustomLevel;
                    break;
                default:
                    throw new ArgumentException("Unknown install level", "level");
            }
            rdb.Text = title;
            m_toolTipProvider.SetToolTip(rdb, description);
        }


        #region Main Button Click Eventhandlers

        /// <summary>
        /// Used only by Demo and Developer. CheckedChanged fires on the button losing the check as
        /// well as on the one gaining it, and the rdb.Checked test means only the newly checked
        /// button raises InstallLevelSelected. The level then comes from scanning all four buttons.
        /// </summary>
        private void OnLevel_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();

            RadioButton rdb = (RadioButton)sender;
            if (rdb.Checked)
            {
                InstallLevel level = InstallLevel.Unknown;
                if (m_rdbThirdPartyLevel.Checked)
                {
                    level = InstallLevel.ThirdPartyTL;
                }
                else if (m_rdbDemoLevel.Checked)
                {
                    level = InstallLevel.Demo;
                }
                else if (m_rdbDeveloperLevel.Checked)
                {
                    level = InstallLevel.Developer;
                }
                else if (m_rdbCustomLevel.Checked)
                {
                    level = InstallLevel.Custom;
                }
                OnInstallLevelSelected(level);
            }
        }

        /// <summary>
        /// Click raises InstallLevelSelected even when Custom is already checked, so repeated
        /// clicks report the level again. The event is raised before Start is re-enabled.
        /// </summary>
        private void OnCustomLevel_Click(object sender, EventArgs e)
        {
            OnInstallLevelSelected(InstallLevel.Custom);
            UpdateControls();
        }
        

        private void OnThirdPartyLevel_Click(object sender, EventArgs e)
        {
            OnInstallLevelSelected(InstallLevel.ThirdPartyTL);
            UpdateControls();
        }

        /// <summary>
        /// The dialog opens at the current folder. Assigning Text does not raise Validating, so the
        /// new path is checked here straight away.
        /// </summary>
        private void OnInstallFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = InstallFolder;
                if(fbd.ShowDialog() == DialogResult.OK)
                {
                    InstallFolder = AddProductFolderName(fbd.SelectedPath);
                    CheckInstallFolder(m_tbInstallFolder);
                }
            }
        }

        private void OnExamplesInstallFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = ExamplesInstallFolder;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    ExamplesInstallFolder = AddProductFolderName(fbd.SelectedPath);
                    CheckInstallFolder(m_tbExamplesInstallFolder);
                }
            }
        }

        /// <summary>
        /// Raises the event only; the folders and the level are not checked again here, since Start
        /// is enabled only while they are valid.
        /// </summary>
        private void OnStart_Click(object sender, EventArgs e)
        {
            if (StartInstallation != null)
            {
                StartInstallation(this, EventArgs.Empty);
            }
        }

        #endregion


        /// <summary>
        /// Example: Custom checked but the install folder flagged gives false, and Start stays
        /// disabled until the error is cleared.
        /// </summary>
        private void UpdateControls()
        {
            m_btnStart.Enabled = (m_rdbThirdPartyLevel.Checked 
                || m_rdbDemoLevel.Checked 
                || m_rdbDeveloperLevel.Checked 
                || m_rdbCustomLevel.Checked) 
                && !m_errorProvider.HasErrors;
        }

        protected virtual void OnInstallLevelSelected(InstallLevel level)
        {
            if (InstallLevelSelected != null)
            {
                InstallLevelSelected(this, new InstallLevelSelectedEventArgs(level));
            }
        }
        
        #region Install Folder Validation Event Handlers
        /// <summary>
        /// e.Cancel is never set, so focus may still leave a box with a bad path; the error icon
        /// and the disabled Start button mark the problem instead.
        /// </summary>
        private void OnFolderTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            CheckInstallFolder(tb);
        }

        /// <summary>
        /// WinForms raises Leave before Validating, so an emptied box gets its default back before
        /// it is checked. Any text box other than the two folder boxes throws.
        /// </summary>
        private void OnFolderTextBox_Leave(object sender, System.EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            if (String.IsNullOrEmpty(tb.Text))
            {
                if (tb == m_tbInstallFolder)
                {
                    tb.Text = m_defaultInstallFolder;
                }
                else if (tb == m_tbExamplesInstallFolder)
                {
                    tb.Text = m_defaultExamplesInstallFolder;
                }
                else
                {
                    throw new Exception("Unknown TextBox for leave event!");
                }
            }
        }

        /// <summary>
        /// DirectoryInfo is used only as a syntax check: a constructor exception, for example from
        /// an empty string, leaves di null, and the path is then flagged. The raw text is
        /// prefix-matched case-insensitively against the fixed drive roots, so "d:\Data" passes
        /// because of "D:\", while "\\server\share" fails.
        /// </summary>
        private void CheckInstallFolder(TextBox folderTextBox)
        {
            bool isOnLocalDrive = false;
            DirectoryInfo di = null;
            try
            {
                di = new DirectoryInfo(folderTextBox.Text);
            }
            catch (ArgumentException)
            {
            }
            catch (System.IO.PathTooLongException)
            {
            }
            catch (NotSupportedException)
            {
            }

            // Check if the path defines a valid target folder
            if (di != null)
            {
                string[] drives = GetLocalDrives();
                foreach (string drive in drives)
                {
                    if (folderTextBox.Text.StartsWith(drive, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isOnLocalDrive = true;
                        break;
                    }
                }
            }
            if (isOnLocalDrive)
            {
                m_errorProvider.SetError(folderTextBox, null);
            }
            else
            {
                m_errorProvider.SetError(folderTextBox, String.Format("'{0}' is an invalid installation folder path!\nYou should specify a directory on a local hard drive.", folderTextBox.Text));
            }
            UpdateControls();
        }


        /// <summary>
        /// Collects drive root names such as "C:\" for fixed drives only; removable, network and
        /// optical drives are left out.
        /// </summary>
        private static string[] GetLocalDrives()
        {
            List<string> localDrives = new List<string>();
            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                if (di.DriveType == DriveType.Fixed)
                {
                    localDrives.Add(di.Name);
                }
            }

            return localDrives.ToArray();
        }
        #endregion


        /// <summary>
        /// Appends ProductFolderName unless the last path segment already equals it exactly, with
        /// case counting. With ProductFolderName "Prod", "C:\Tools" becomes "C:\Tools\Prod" and
        /// "C:\Tools\Prod" stays as it is. "C:\" has an empty file name, so it becomes "C:\Prod".
        /// </summary>
        private string AddProductFolderName(string folderName)
        {
            string destFolder = folderName;
            if (Path.GetFileName(destFolder) != ProductFolderName)
            {
                destFolder = Path.Combine(destFolder, ProductFolderName);
            }
            return destFolder;
        }
    }
}
