namespace VimbaBootstrapperUI
{
    partial class FailedPanel 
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
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblMessage.Location = new System.Drawing.Point(0, 0);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(562, 133);
            this.m_lblMessage.TabIndex = 0;
            this.m_lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FailedPanel
            // 
            this.Controls.Add(this.m_lblMessage);
            this.Name = "FailedPanel";
            this.Size = new System.Drawing.Size(562, 133);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblMessage;
    }
}
