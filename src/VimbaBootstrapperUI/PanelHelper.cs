/*
 * Enlarges every button in a control tree by the screen's horizontal DPI relative to 96.
 */
using System.Windows.Forms;
using System.Drawing;

namespace VimbaBootstrapperUI
{
    public static class PanelHelper
    {
        public static void ScaleButtons(Control control)
        {
            float dpiRatio;
            using (Graphics graphics = control.CreateGraphics())
            {
                // At 144 DPI the ratio is 1.5, so a 75x23 button becomes 112x34 after truncation.
                dpiRatio = graphics.DpiX / 96f;
            }

            ScaleButtons(control, dpiRatio);
        }

        /// <summary>
        /// Sizes are multiplied, not set, so calling this twice on the same tree scales the buttons
        /// twice.
        /// </summary>
        private static void ScaleButtons(Control control, float dpiRatio)
        {
            if (control is ButtonBase)
            {
                Size buttonSize = control.Size;
                buttonSize.Width = (int)(buttonSize.Width * dpiRatio);
                buttonSize.Height = (int)(buttonSize.Height * dpiRatio);
                control.Size = buttonSize;
            }

            foreach (Control child in control.Controls)
            {
                ScaleButtons(child, dpiRatio);
            }
        }
    }
}
