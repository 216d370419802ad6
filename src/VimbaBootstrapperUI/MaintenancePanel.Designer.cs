namespace VimbaBootstrapperUI
{
    partial class MaintenancePanel 
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_btnRepair = new System.Windows.Forms.Button();
            this.m_btnModify = new System.Windows.Forms.Button();
            this.m_btnUninstall = new System.Windows.Forms.Button();
            this.m_toolTipProvider = new System.Windows.Forms.ToolTip( this.components );
            this.m_tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tlpButtons
            // 
            this.m_tlpButtons.ColumnCount = 5;
            this.m_tlpButtons.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 18F ) );
            this.m_tlpButtons.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 18F ) );
            this.m_tlpButtons.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 18F ) );
            this.m_tlpButtons.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 18F ) );
            this.m_tlpButtons.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 28F ) );
            this.m_tlpButtons.Controls.Add( this.m_btnRepair, 2, 0 );
            this.m_tlpButtons.Controls.Add( this.m_btnModify, 1, 0 );
            this.m_tlpButtons.Controls.Add( this.m_btnUninstall, 0, 0 );
            this.m_tlpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tlpButtons.Location = new System.Drawing.Point( 0, 0 );
            this.m_tlpButtons.Margin = new System.Windows.Forms.Padding( 0 );
            this.m_tlpButtons.Name = "m_tlpButtons";
            this.m_tlpButtons.RowCount = 1;
            this.m_tlpButtons.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.m_tlpButtons.Size = new System.Drawing.Size( 744, 133 );
            this.m_tlpButtons.TabIndex = 0;
            // 
            // m_btnRepair
            // 
            this.m_btnRepair.Anchor = (( System.Windows.Forms.AnchorStyles ) ( System.Windows.Forms.AnchorStyles.Left ));
            this.m_btnRepair.Image = global::VimbaBootstrapperUI.Properties.Resources.Repair_transp;
            this.m_btnRepair.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.m_btnRepair.Location = new System.Drawing.Point( 266, 26 );
            this.m_btnRepair.Margin = new System.Windows.Forms.Padding( 0 );
            this.m_btnRepair.Name = "m_btnRepair";
            this.m_btnRepair.Padding = new System.Windows.Forms.Padding( 3 );
            this.m_btnRepair.Size = new System.Drawing.Size( 96, 80 );
            this.m_btnRepair.TabIndex = 2;
            this.m_btnRepair.Text = "&Repair";
            this.m_btnRepair.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.m_toolTipProvider.SetToolTip( this.m_btnRepair, "Repair the current installation." );
            this.m_btnRepair.Click += new System.EventHandler( this.OnAction_Click );
            // 
            // m_btnModify
            // 
            this.m_btnModify.Anchor = (( System.Windows.Forms.AnchorStyles ) ( System.Windows.Forms.AnchorStyles.Left ));
            this.m_btnModify.Image = global::VimbaBootstrapperUI.Properties.Resources.Modify_transp;
            this.m_btnModify.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.m_btnModify.Location = new System.Drawing.Point( 133, 26 );
            this.m_btnModify.Margin = new System.Windows.Forms.Padding( 0 );
            this.m_btnModify.Name = "m_btnModify";
            this.m_btnModify.Padding = new System.Windows.Forms.Padding( 3 );
            this.m_btnModify.Size = new System.Drawing.Size( 96, 80 );
            this.m_btnModify.TabIndex = 1;
            this.m_btnModify.Text = "&Modify";
            this.m_btnModify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.m_toolTipProvider.SetToolTip( this.m_btnModify, "Display a dialog to select features \r\nto be installed or removed individually." );
            this.m_btnModify.Click += new System.EventHandler( this.OnAction_Click );
            // 
            // m_btnUninstall
            // 
            this.m_btnUninstall.Anchor = (( System.Windows.Forms.AnchorStyles ) ( System.Windows.Forms.AnchorStyles.Left ));
            this.m_btnUninstall.Image = global::VimbaBootstrapperUI.Properties.Resources.Uninstall_transp;
            this.m_btnUninstall.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.m_btnUninstall.Location = new System.Drawing.Point( 0, 26 );
            this.m_btnUninstall.Margin = new System.Windows.Forms.Padding( 0 );
            this.m_btnUninstall.Name = "m_btnUninstall";
            this.m_btnUninstall.Padding = new System.Windows.Forms.Padding( 3 );
            this.m_btnUninstall.Size = new System.Drawing.Size( 96, 80 );
            this.m_btnUninstall.TabIndex = 0;
            this.m_btnUninstall.Text = "&Uninstall";
            this.m_btnUninstall.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.m_toolTipProvider.SetToolTip( this.m_btnUninstall, "Uninstall (remove) the application." );
            this.m_btnUninstall.Click += new System.EventHandler( this.OnAction_Click );
            // 
            // MaintenancePanel
            // 
            this.Controls.Add( this.m_tlpButtons );
            this.Name = "MaintenancePanel";
            this.Size = new System.Drawing.Size( 744, 133 );
            this.m_tlpButtons.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_tlpButtons;
        private System.Windows.Forms.ToolTip m_toolTipProvider;
        private System.Windows.Forms.Button m_btnRepair;
        private System.Windows.Forms.Button m_btnModify;
        private System.Windows.Forms.Button m_btnUninstall;
    }
}
