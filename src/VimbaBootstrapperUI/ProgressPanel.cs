using System;
using System.Windows.Forms;
using GARVIDEX.Common;

namespace VimbaBootstrapperUI
{
  /// <summary>
  /// Displays the progress of current action.
  /// If the progress is known it is displayed using a smooth progress bar,
  /// otherwise a marquee type progress bar is shown.
  /// The ProgressBarStyle property defines which progress bar to use.
  /// </summary>
  public partial class ProgressPanel: UserControl
  {
    public ProgressPanel()
    {
      InitializeComponent();
      // Set here rather than in the designer, so every instance fills its parent.
      Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Gets or sets the style to be used for the progress bar
    /// </summary>
    public ProgressBarStyle ProgressBarStyle
    {
      get
      {
        // Reports the style of whichever bar is visible. In marquee mode this is the marquee bar's
        // own style, fixed in the designer.
        if (m_pbContinuous.Visible)
        {
          return m_pbContinuous.Style;
        }
        else
        {
          return m_pbMarquee.Style;
        }
      }
      set
      {
        if (value == ProgressBarStyle.Marquee)
        {
          m_pbContinuous.Visible = false;
          m_pbMarquee.Visible = true;
          // Collapsing the continuous row to zero height gives the marquee bar the whole panel;
          // the else branch does the reverse. Both rows must be swapped together, or the hidden
          // bar's row keeps its space.
          m_tlpMain.RowStyles[0] = new RowStyle(SizeType.Absolute, 0);
          m_tlpMain.RowStyles[1] = new RowStyle(SizeType.Percent, 100);
        }
        else
        {
          m_pbContinuous.Visible = true;
          m_pbMarquee.Visible = false;
          // Only the continuous bar takes the requested style; the marquee bar's style is never
          // changed.
          m_pbContinuous.Style = value;
          m_tlpMain.RowStyles[0] = new RowStyle(SizeType.Percent, 100);
          m_tlpMain.RowStyles[1] = new RowStyle(SizeType.Absolute, 0);
        }
      }
    }

    /// <summary>
    /// Informs the progress panel about changes in the overall progress.
    /// Using this method will always align the progress bar style to Continuous.
    /// </summary>
    /// <param name="overallPercentage">The percentage determined by Burn.</param>
    public void ShowProgress(int overallPercentage)
    {
      ProgressBarStyle = ProgressBarStyle.Continuous;

      // byte computation, don't want to exceed 100%
      int percent = Math.Min(overallPercentage, m_pbContinuous.Maximum);

      // byte computation, don't want to go below 0%
      percent = Math.Max(m_pbContinuous.Minimum, percent);

      // Value is only ever given a number already clamped to Minimum..Maximum, e.g. 130 becomes
      // Maximum and -5 becomes Minimum.
      if (m_pbContinuous.Value != percent)
      {
        m_pbContinuous.Value = percent;
      }
    }//ShowProgress
  }
}
