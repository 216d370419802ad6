using System;
using System.Windows.Forms;

namespace GARVIDEX.Common
{
    /// <summary>
    /// A small window with a marquee progress bar under its Text, meant to run its own message
    /// loop on a second thread while the calling thread works.
    /// </summary>
    public partial class ProgressForm : Form
    {
        private object m_closeLock = new object();
        private bool m_closeRequested;

        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the form from any thread. A form whose message loop has not started yet closes
        /// as soon as it is shown.
        /// </summary>
        public void SafeClose()
        {
            lock (m_closeLock)
            {
                m_closeRequested = true;
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Close));
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            lock (m_closeLock)
            {
                if (m_closeRequested)
                {
                    Close();
                }
            }
        }
    }
}
