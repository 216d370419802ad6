namespace VimbaBootstrapperUI
{
  partial class ApplicationsSelector
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.tlpDownRight = new System.Windows.Forms.TableLayoutPanel();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.tlpAppsDownLeft = new System.Windows.Forms.TableLayoutPanel();
      this.m_btnOk = new System.Windows.Forms.Button();
      this.tlp_applications = new System.Windows.Forms.TableLayoutPanel();
      this.rb_Demo = new System.Windows.Forms.RadioButton();
      this.rb_FWUpdate = new System.Windows.Forms.RadioButton();
      this.tlpDownRight.SuspendLayout();
      this.tlpAppsDownLeft.SuspendLayout();
      this.tlp_applications.SuspendLayout();
      this.SuspendLayout();
      // 
      // tlpDownRight
      // 
      this.tlpDownRight.ColumnCount = 2;
      this.tlpDownRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66F));
      this.tlpDownRight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
      this.tlpDownRight.Controls.Add(this.m_btnCancel, 0, 0);
      this.tlpDownRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpDownRight.Location = new System.Drawing.Point(309, 237);
      this.tlpDownRight.Margin = new System.Windows.Forms.Padding(4);
      this.tlpDownRight.Name = "tlpDownRight";
      this.tlpDownRight.RowCount = 1;
      this.tlpDownRight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpDownRight.Size = new System.Drawing.Size(298, 89);
      this.tlpDownRight.TabIndex = 1;
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(48, 30);
      this.m_btnCancel.Margin = new System.Windows.Forms.Padding(17, 16, 17, 16);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Size = new System.Drawing.Size(100, 28);
      this.m_btnCancel.TabIndex = 0;
      this.m_btnCancel.Text = "Cancel";
      this.m_btnCancel.UseVisualStyleBackColor = true;
      // 
      // tlpAppsDownLeft
      // 
      this.tlpAppsDownLeft.ColumnCount = 2;
      this.tlpAppsDownLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
      this.tlpAppsDownLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
      this.tlpAppsDownLeft.Controls.Add(this.m_btnOk, 1, 0);
      this.tlpAppsDownLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpAppsDownLeft.Location = new System.Drawing.Point(4, 237);
      this.tlpAppsDownLeft.Margin = new System.Windows.Forms.Padding(4);
      this.tlpAppsDownLeft.Name = "tlpAppsDownLeft";
      this.tlpAppsDownLeft.RowCount = 1;
      this.tlpAppsDownLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpAppsDownLeft.Size = new System.Drawing.Size(297, 89);
      this.tlpAppsDownLeft.TabIndex = 0;
      // 
      // m_btnOk
      // 
      this.m_btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_btnOk.Location = new System.Drawing.Point(150, 30);
      this.m_btnOk.Margin = new System.Windows.Forms.Padding(17, 16, 17, 16);
      this.m_btnOk.Name = "m_btnOk";
      this.m_btnOk.Size = new System.Drawing.Size(100, 28);
      this.m_btnOk.TabIndex = 0;
      this.m_btnOk.Text = "OK";
      this.m_btnOk.UseVisualStyleBackColor = true;
      this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
      // 
      // tlp_applications
      // 
      this.tlp_applications.ColumnCount = 2;
      this.tlp_applications.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlp_applications.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlp_applications.Controls.Add(this.tlpAppsDownLeft, 0, 1);
      this.tlp_applications.Controls.Add(this.tlpDownRight, 1, 1);
      this.tlp_applications.Controls.Add(this.rb_Demo, 0, 0);
      this.tlp_applications.Controls.Add(this.rb_FWUpdate, 1, 0);
      this.tlp_applications.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlp_applications.Location = new System.Drawing.Point(0, 0);
      this.tlp_applications.Margin = new System.Windows.Forms.Padding(4);
      this.tlp_applications.Name = "tlp_applications";
      this.tlp_applications.RowCount = 2;
      this.tlp_applications.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70.61F));
      this.tlp_applications.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 29.39F));
      this.tlp_applications.Size = new System.Drawing.Size(611, 330);
      this.tlp_applications.TabIndex = 0;
      this.tlp_applications.Paint += new System.Windows.Forms.PaintEventHandler(this.tlp_applications_Paint);
      // 
      // rb_Demo
      // 
      this.rb_Demo.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.rb_Demo.Appearance = System.Windows.Forms.Appearance.Button;
      this.rb_Demo.Checked = true;
      this.rb_Demo.Cursor = System.Windows.Forms.Cursors.Default;
      this.rb_Demo.Image = global::VimbaBootstrapperUI.Properties.Resources.Demo_transp;
      this.rb_Demo.Location = new System.Drawing.Point(88, 63);
      this.rb_Demo.Margin = new System.Windows.Forms.Padding(4);
      this.rb_Demo.Name = "rb_Demo";
      this.rb_Demo.Size = new System.Drawing.Size(128, 106);
      this.rb_Demo.TabIndex = 4;
      this.rb_Demo.TabStop = true;
      this.rb_Demo.Text = "Camera Demonstration";
      this.rb_Demo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.rb_Demo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.rb_Demo.UseVisualStyleBackColor = true;
      // 
      // rb_FWUpdate
      // 
      this.rb_FWUpdate.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.rb_FWUpdate.Appearance = System.Windows.Forms.Appearance.Button;
      this.rb_FWUpdate.Image = global::VimbaBootstrapperUI.Properties.Resources.FWUpd_transp;
      this.rb_FWUpdate.Location = new System.Drawing.Point(394, 63);
      this.rb_FWUpdate.Margin = new System.Windows.Forms.Padding(4);
      this.rb_FWUpdate.Name = "rb_FWUpdate";
      this.rb_FWUpdate.Size = new System.Drawing.Size(128, 106);
      this.rb_FWUpdate.TabIndex = 5;
      this.rb_FWUpdate.TabStop = true;
      this.rb_FWUpdate.Text = "Firmware Update";
      this.rb_FWUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.rb_FWUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.rb_FWUpdate.UseVisualStyleBackColor = true;
      // 
      // ApplicationsSelector
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(611, 330);
      this.Controls.Add(this.tlp_applications);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ApplicationsSelector";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Please select the kind of application you want to install";
      this.tlpDownRight.ResumeLayout(false);
      this.tlpAppsDownLeft.ResumeLayout(false);
      this.tlp_applications.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.TableLayoutPanel tlpDownRight;
    private System.Windows.Forms.Button m_btnCancel;
    private System.Windows.Forms.TableLayoutPanel tlpAppsDownLeft;
    private System.Windows.Forms.Button m_btnOk;
    private System.Windows.Forms.TableLayoutPanel tlp_applications;
    private System.Windows.Forms.RadioButton rb_Demo;
    private System.Windows.Forms.RadioButton rb_FWUpdate;
  }
}
