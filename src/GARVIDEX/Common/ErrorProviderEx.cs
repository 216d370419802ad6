using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GARVIDEX.Common
{
    /// <summary>
    /// An ErrorProvider that remembers which controls carry an error, so that a form can tell
    /// whether any input is still invalid.
    /// </summary>
    public class ErrorProviderEx : ErrorProvider
    {
        private List<Control> m_controlsWithErrors = new List<Control>();

        public ErrorProviderEx(IContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// True while at least one control carries a non-empty error.
        /// </summary>
        public bool HasErrors
        {
            get { return m_controlsWithErrors.Count > 0; }
        }

        /// <summary>
        /// Sets the error of the control as the base class does; a null or empty value clears it.
        /// </summary>
        public new void SetError(Control control, string value)
        {
            base.SetError(control, value);
            m_controlsWithErrors.Remove(control);
            if (!String.IsNullOrEmpty(value))
            {
                m_controlsWithErrors.Add(control);
            }
        }
    }
}
