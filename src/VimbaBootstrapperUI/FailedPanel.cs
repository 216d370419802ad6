using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace VimbaBootstrapperUI
{
    /// <summary>
    /// This control is used, when the installation fails or when the installation is undone because of an error.
    /// </summary>
    public partial class FailedPanel : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailedPanel"/> class.
        /// </summary>
        public FailedPanel ()
        {
            InitializeComponent ();
            // Set after InitializeComponent, so the panel fills its host rather than keeping the
            // designer size 562x133.
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// What failed, with its status and where the log file is.
        /// </summary>
        public string Message
        {
            get { return m_lblMessage.Text; }
            set { m_lblMessage.Text = value; }
        }
    }
}
