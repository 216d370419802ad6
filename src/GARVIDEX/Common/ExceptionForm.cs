using System.Windows.Forms;

namespace GARVIDEX.Common
{
    /// <summary>
    /// Shows the text of an unhandled exception to the user before the program ends.
    /// </summary>
    public partial class ExceptionForm : Form
    {
        public ExceptionForm()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return m_tbMessage.Text; }
            set { m_tbMessage.Text = value; }
        }
    }
}
