namespace VimbaBootstrapperUI
{
    partial class InstallMainForm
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
            this.m_pnlContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlContent.Location = new System.Drawing.Point(20, 20);
            this.m_pnlContent.Name = "m_pnlContent";
            this.m_pnlContent.Size = new System.Drawing.Size(641, 296);
            this.m_pnlContent.TabIndex = 0;
            // 
            // InstallMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(681, 336);
            this.Controls.Add(this.m_pnlContent);
            this.Name = "InstallMainForm";
            this.Padding = new System.Windows.Forms.Padding(20);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Setup";
            this.Load += new System.EventHandler(this.OnForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnForm_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_pnlContent;
    }
}
