using System;
using System.Windows.Forms;
using System.Drawing;
using GARVIDEX.Common;
using System.ComponentModel;

namespace VimbaBootstrapperUI
{
    public partial class InstallPanel
    {
        private IContainer components;

        private TableLayoutPanel m_tlpButtons;

        private RadioButton m_rdbThirdPartyLevel;

        private RadioButton m_rdbDemoLevel;

        private RadioButton m_rdbDeveloperLevel;

        private RadioButton m_rdbCustomLevel;

        private ToolTip m_toolTipProvider;

        private Button m_btnInstallFolder;

        private TableLayoutPanel m_tlpInstallFolders;

        private Button m_btnExamplesTargetFolder;

        private TextBox m_tbInstallFolder;

        private TextBox m_tbExamplesInstallFolder;

        private Button m_btnStart;

        private ErrorProviderEx m_errorProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            m_tlpButtons = new TableLayoutPanel();
            m_rdbThirdPartyLevel = new RadioButton();
            m_rdbDemoLevel = new RadioButton();
            m_rdbDeveloperLevel = new RadioButton();
            m_rdbCustomLevel = new RadioButton();
            m_btnStart = new Button();
            m_tlpInstallFolders = new TableLayoutPanel();
            m_btnInstallFolder = new Button();
            m_btnExamplesTargetFolder = new Button();
            m_tbExamplesInstallFolder = new TextBox();
            m_tbInstallFolder = new TextBox();
            m_toolTipProvider = new ToolTip(components);
            m_errorProvider = new ErrorProviderEx(components);
            m_tlpButtons.SuspendLayout();
            m_tlpInstallFolders.SuspendLayout();
            ((ISupportInitialize)m_errorProvider).BeginInit();
            SuspendLayout();
            // 
            // m_tlpButtons
            // 
            m_tlpButtons.ColumnCount = 5;
            m_tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18F));
            m_tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18F));
            m_tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18F));
            m_tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18F));
            m_tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28F));
            m_tlpButtons.Controls.Add(m_rdbThirdPartyLevel, 0, 0);
            m_tlpButtons.Controls.Add(m_rdbDemoLevel, 1, 0);
            m_tlpButtons.Controls.Add(m_rdbDeveloperLevel, 2, 0);
            m_tlpButtons.Controls.Add(m_rdbCustomLevel, 3, 0);
            m_tlpButtons.Controls.Add(m_btnStart, 4, 0);
            m_tlpButtons.Controls.Add(m_tlpInstallFolders, 0, 1);
            m_tlpButtons.Dock = DockStyle.Fill;
            m_tlpButtons.Location = new System.Drawing.Point(0, 0);
            m_tlpButtons.Name = "m_tlpButtons";
            m_tlpButtons.RowCount = 2;
            m_tlpButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_tlpButtons.RowStyles.Add(new RowStyle());
            m_tlpButtons.Size = new System.Drawing.Size(641, 296);
            m_tlpButtons.TabIndex = 0;
            // 
            // m_rdbThirdPartyLevel
            // 
            m_rdbThirdPartyLevel.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            m_rdbThirdPartyLevel.Appearance = Appearance.Button;
            m_rdbThirdPartyLevel.Image = Properties.Resources.ThirdParty_transp;
            m_rdbThirdPartyLevel.ImageAlign = ContentAlignment.TopCenter;
            m_rdbThirdPartyLevel.Location = new System.Drawing.Point(0, 68);
            m_rdbThirdPartyLevel.Margin = new Padding(0);
            m_rdbThirdPartyLevel.Name = "m_rdbThirdPartyLevel";
            m_rdbThirdPartyLevel.Padding = new Padding(3);
            m_rdbThirdPartyLevel.Size = new System.Drawing.Size(96, 86);
            m_rdbThirdPartyLevel.TabIndex = 0;
            m_rdbThirdPartyLevel.TabStop = true;
            m_rdbThirdPartyLevel.Text = "&ThirdParty";
            m_rdbThirdPartyLevel.TextAlign = ContentAlignment.BottomCenter;
            m_rdbThirdPartyLevel.Click += new EventHandler(OnThirdPartyLevel_Click);
            // 
            // m_rdbDemoLevel
            // 
            m_rdbDemoLevel.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            m_rdbDemoLevel.Appearance = Appearance.Button;
            m_rdbDemoLevel.Image = Properties.Resources.Demo_transp;
            m_rdbDemoLevel.ImageAlign = ContentAlignment.TopCenter;
            m_rdbDemoLevel.Location = new System.Drawing.Point(115, 68);
            m_rdbDemoLevel.Margin = new Padding(0);
            m_rdbDemoLevel.Name = "m_rdbDemoLevel";
            m_rdbDemoLevel.Padding = new Padding(3);
            m_rdbDemoLevel.Size = new System.Drawing.Size(96, 86);
            m_rdbDemoLevel.TabIndex = 1;
            m_rdbDemoLevel.TabStop = true;
            m_rdbDemoLevel.Text = "&Demo";
            m_rdbDemoLevel.TextAlign = ContentAlignment.BottomCenter;
            m_rdbDemoLevel.CheckedChanged += new EventHandler(OnLevel_CheckedChanged);
            // 
            // m_rdbDeveloperLevel
            // 
            m_rdbDeveloperLevel.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            m_rdbDeveloperLevel.Appearance = Appearance.Button;
            m_rdbDeveloperLevel.Image = Properties.Resources.Developer_transp;
            m_rdbDeveloperLevel.ImageAlign = ContentAlignment.TopCenter;
            m_rdbDeveloperLevel.Location = new System.Drawing.Point(230, 68);
            m_rdbDeveloperLevel.Margin = new Padding(0);
            m_rdbDeveloperLevel.Name = "m_rdbDeveloperLevel";
            m_rdbDeveloperLevel.Padding = new Padding(3);
            m_rdbDeveloperLevel.Size = new System.Drawing.Size(96, 86);
            m_rdbDeveloperLevel.TabIndex = 2;
            m_rdbDeveloperLevel.TabStop = true;
            m_rdbDeveloperLevel.Text = "Application Development";
            m_rdbDeveloperLevel.TextAlign = ContentAlignment.BottomCenter;
            m_rdbDeveloperLevel.CheckedChanged += new EventHandler(OnLevel_CheckedChanged);
            // 
            // m_rdbCustomLevel
            // 
            m_rdbCustomLevel.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            m_rdbCustomLevel.Appearance = Appearance.Button;
            m_rdbCustomLevel.Image = Properties.Resources.Custom_transp;
            m_rdbCustomLevel.ImageAlign = ContentAlignment.TopCenter;
            m_rdbCustomLevel.Location = new System.Drawing.Point(345, 68);
            m_rdbCustomLevel.Margin = new Padding(0);
            m_rdbCustomLevel.Name = "m_rdbCustomLevel";
            m_rdbCustomLevel.Padding = new Padding(3);
            m_rdbCustomLevel.Size = new System.Drawing.Size(96, 86);
            m_rdbCustomLevel.TabIndex = 3;
            m_rdbCustomLevel.TabStop = true;
            m_rdbCustomLevel.Text = "&Custom";
            m_rdbCustomLevel.TextAlign = ContentAlignment.BottomCenter;
            m_rdbCustomLevel.Click += new EventHandler(OnCustomLevel_Click);
            // 
            // m_btnStart
            // 
            m_btnStart.Anchor = ((AnchorStyles)(AnchorStyles.Right));
            m_btnStart.Image = Properties.Resources.Start_transp;
            m_btnStart.ImageAlign = ContentAlignment.TopCenter;
            m_btnStart.Location = new System.Drawing.Point(545, 68);
            m_btnStart.Margin = new Padding(0);
            m_btnStart.Name = "m_btnStart";
            m_btnStart.Padding = new Padding(3);
            m_btnStart.Size = new System.Drawing.Size(96, 86);
            m_btnStart.TabIndex = 4;
            m_btnStart.Text = "&Start";
            m_btnStart.TextAlign = ContentAlignment.BottomCenter;
            m_toolTipProvider.SetToolTip(m_btnStart, "Start installation.");
            m_btnStart.Click += new EventHandler(OnStart_Click);
            // 
            // m_tlpInstallFolders
            // 
            m_tlpInstallFolders.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            m_tlpInstallFolders.AutoSize = true;
            m_tlpInstallFolders.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tlpInstallFolders.ColumnCount = 2;
            m_tlpButtons.SetColumnSpan(m_tlpInstallFolders, 5);
            m_tlpInstallFolders.ColumnStyles.Add(new ColumnStyle());
            m_tlpInstallFolders.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            m_tlpInstallFolders.Controls.Add(m_btnInstallFolder, 0, 0);
            m_tlpInstallFolders.Controls.Add(m_btnExamplesTargetFolder, 0, 1);
            m_tlpInstallFolders.Controls.Add(m_tbExamplesInstallFolder, 1, 1);
            m_tlpInstallFolders.Controls.Add(m_tbInstallFolder, 1, 0);
            m_tlpInstallFolders.Location = new System.Drawing.Point(0, 235);
            m_tlpInstallFolders.Margin = new Padding(0, 13, 0, 3);
            m_tlpInstallFolders.Name = "m_tlpInstallFolders";
            m_tlpInstallFolders.RowCount = 2;
            m_tlpInstallFolders.RowStyles.Add(new RowStyle());
            m_tlpInstallFolders.RowStyles.Add(new RowStyle());
            m_tlpInstallFolders.Size = new System.Drawing.Size(641, 58);
            m_tlpInstallFolders.TabIndex = 5;
            // 
            // m_btnInstallFolder
            // 
            m_btnInstallFolder.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            m_btnInstallFolder.AutoSize = true;
            m_btnInstallFolder.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_btnInstallFolder.Location = new System.Drawing.Point(0, 3);
            m_btnInstallFolder.Margin = new Padding(0, 3, 3, 3);
            m_btnInstallFolder.Name = "m_btnInstallFolder";
            m_btnInstallFolder.Size = new System.Drawing.Size(128, 23);
            m_btnInstallFolder.TabIndex = 0;
            m_btnInstallFolder.Text = "Target &Folder";
            m_btnInstallFolder.TextAlign = ContentAlignment.MiddleLeft;
            m_btnInstallFolder.Click += new EventHandler(OnInstallFolder_Click);
            // 
            // m_btnExamplesTargetFolder
            // 
            m_btnExamplesTargetFolder.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            m_btnExamplesTargetFolder.AutoSize = true;
            m_btnExamplesTargetFolder.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_btnExamplesTargetFolder.Location = new System.Drawing.Point(0, 32);
            m_btnExamplesTargetFolder.Margin = new Padding(0, 3, 3, 3);
            m_btnExamplesTargetFolder.Name = "m_btnExamplesTargetFolder";
            m_btnExamplesTargetFolder.Size = new System.Drawing.Size(128, 23);
            m_btnExamplesTargetFolder.TabIndex = 2;
            m_btnExamplesTargetFolder.Text = "&Examples Target Folder";
            m_btnExamplesTargetFolder.TextAlign = ContentAlignment.MiddleLeft;
            m_btnExamplesTargetFolder.Click += new EventHandler(OnExamplesInstallFolder_Click);
            // 
            // m_tbExamplesInstallFolder
            // 
            m_tbExamplesInstallFolder.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            m_errorProvider.SetIconAlignment(m_tbExamplesInstallFolder, ErrorIconAlignment.MiddleLeft);
            m_errorProvider.SetIconPadding(m_tbExamplesInstallFolder, 5);
            m_tbExamplesInstallFolder.Location = new System.Drawing.Point(164, 33);
            m_tbExamplesInstallFolder.Margin = new Padding(33, 3, 0, 3);
            m_tbExamplesInstallFolder.Name = "m_tbExamplesInstallFolder";
            m_tbExamplesInstallFolder.Size = new System.Drawing.Size(477, 20);
            m_tbExamplesInstallFolder.TabIndex = 3;
            m_tbExamplesInstallFolder.Text = "ExamplesInstallFolder";
            m_tbExamplesInstallFolder.Leave += new EventHandler(OnFolderTextBox_Leave);
            m_tbExamplesInstallFolder.Validating += new CancelEventHandler(OnFolderTextBox_Validating);
            // 
            // m_tbInstallFolder
            // 
            m_tbInstallFolder.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            m_errorProvider.SetIconAlignment(m_tbInstallFolder, ErrorIconAlignment.MiddleLeft);
            m_errorProvider.SetIconPadding(m_tbInstallFolder, 5);
            m_tbInstallFolder.Location = new System.Drawing.Point(164, 4);
            m_tbInstallFolder.Margin = new Padding(33, 3, 0, 3);
            m_tbInstallFolder.Name = "m_tbInstallFolder";
            m_tbInstallFolder.Size = new System.Drawing.Size(477, 20);
            m_tbInstallFolder.TabIndex = 1;
            m_tbInstallFolder.Text = "InstallFolder";
            m_tbInstallFolder.Leave += new EventHandler(OnFolderTextBox_Leave);
            m_tbInstallFolder.Validating += new CancelEventHandler(OnFolderTextBox_Validating);
            // 
            // m_errorProvider
            // 
            m_errorProvider.ContainerControl = this;
            // 
            // InstallPanel
            // 
            Controls.Add(m_tlpButtons);
            Margin = new Padding(0, 3, 0, 3);
            Name = "InstallPanel";
            Size = new System.Drawing.Size(641, 296);
            m_tlpButtons.ResumeLayout(false);
            m_tlpButtons.PerformLayout();
            m_tlpInstallFolders.ResumeLayout(false);
            m_tlpInstallFolders.PerformLayout();
            ((ISupportInitialize)m_errorProvider).EndInit();
            ResumeLayout(false);
        }
    }
}
