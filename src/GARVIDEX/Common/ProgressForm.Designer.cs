namespace GARVIDEX.Common
{
    partial class ProgressForm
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
            this.m_pbMarquee = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // m_pbMarquee
            // 
            this.m_pbMarquee.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pbMarquee.Location = new System.Drawing.Point(12, 20);
            this.m_pbMarquee.MarqueeAnimationSpeed = 33;
            this.m_pbMarquee.Name = "m_pbMarquee";
            this.m_pbMarquee.Size = new System.Drawing.Size(360, 23);
            this.m_pbMarquee.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.m_pbMarquee.TabIndex = 0;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 63);
            this.ControlBox = false;
            this.Controls.Add(this.m_pbMarquee);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProgressForm";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar m_pbMarquee;
    }
}
