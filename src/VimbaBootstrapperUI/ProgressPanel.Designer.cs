namespace VimbaBootstrapperUI
{
  partial class ProgressPanel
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
      this.m_tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this.m_pbContinuous = new GARVIDEX.Common.ProgressBarWithText();
      this.m_pbMarquee = new System.Windows.Forms.ProgressBar();
      this.m_tlpMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_tlpMain
      // 
      this.m_tlpMain.ColumnCount = 1;
      this.m_tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.m_tlpMain.Controls.Add(this.m_pbContinuous, 0, 0);
      this.m_tlpMain.Controls.Add(this.m_pbMarquee, 0, 1);
      this.m_tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_tlpMain.Location = new System.Drawing.Point(0, 0);
      this.m_tlpMain.Margin = new System.Windows.Forms.Padding(0);
      this.m_tlpMain.Name = "m_tlpMain";
      this.m_tlpMain.RowCount = 2;
      this.m_tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.m_tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.m_tlpMain.Size = new System.Drawing.Size(562, 133);
      this.m_tlpMain.TabIndex = 0;
      // 
      // m_pbContinuous
      // 
      this.m_pbContinuous.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.m_pbContinuous.CustomText = null;
      this.m_pbContinuous.Location = new System.Drawing.Point(0, 21);
      this.m_pbContinuous.Margin = new System.Windows.Forms.Padding(0);
      this.m_pbContinuous.MarqueeAnimationSpeed = 50;
      this.m_pbContinuous.Name = "m_pbContinuous";
      this.m_pbContinuous.Size = new System.Drawing.Size(562, 23);
      this.m_pbContinuous.Step = 1;
      this.m_pbContinuous.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.m_pbContinuous.TabIndex = 0;
      this.m_pbContinuous.TextColor = System.Drawing.SystemColors.ControlText;
      // 
      // m_pbMarquee
      // 
      this.m_pbMarquee.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.m_pbMarquee.Location = new System.Drawing.Point(0, 88);
      this.m_pbMarquee.Margin = new System.Windows.Forms.Padding(0);
      this.m_pbMarquee.MarqueeAnimationSpeed = 33;
      this.m_pbMarquee.Name = "m_pbMarquee";
      this.m_pbMarquee.Size = new System.Drawing.Size(562, 23);
      this.m_pbMarquee.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      this.m_pbMarquee.TabIndex = 1;
      // 
      // ProgressPanel
      // 
      this.Controls.Add(this.m_tlpMain);
      this.Name = "ProgressPanel";
      this.Size = new System.Drawing.Size(562, 133);
      this.m_tlpMain.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private GARVIDEX.Common.ProgressBarWithText m_pbContinuous;
    private System.Windows.Forms.TableLayoutPanel m_tlpMain;
    private System.Windows.Forms.ProgressBar m_pbMarquee;
  }
}
