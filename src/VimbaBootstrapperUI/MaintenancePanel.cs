using System;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using VimbaBootstrapperUI.Properties;

namespace VimbaBootstrapperUI
{
    /// <summary>
    /// This control is used to show a dialog for setup maintenance purposes:
    /// Uninstall, repair and modify the installation
    /// </summary>
    public partial class MaintenancePanel : UserControl
    {
        private EventHandler<MaintenanceActionSelectedEventArgs> m_actionSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenancePanel"/> class.
        /// </summary>
        public MaintenancePanel ()
        {
            InitializeComponent ();
            // Must follow InitializeComponent, since the buttons are created there.
            PanelHelper.ScaleButtons (this);
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Occurs when the user selects a setup maintenance action.
        /// </summary>
        public event EventHandler<MaintenanceActionSelectedEventArgs> MaintenanceActionSelected
        {
            add { this.m_actionSelected += value; }
            remove { this.m_actionSelected -= value; }
        }

        /// <summary>
        /// Shared click handler for all three buttons; the sender identifies which action was
        /// chosen.
        /// </summary>
        private void OnAction_Click (object sender, EventArgs e)
        {
            // With no subscriber the click is ignored and no event args are built.
            if (m_actionSelected != null)
            {
                // Stays Unknown if the sender is not one of the three buttons.
                var action = LaunchAction.Unknown;

                if (sender == m_btnUninstall)
                    action = LaunchAction.Uninstall;
                else if (sender == m_btnModify)
                    action = LaunchAction.Modify;
                else if (sender == m_btnRepair)
                    action = LaunchAction.Repair;

                // Raised on the UI thread that handled the click; handlers run synchronously
                // before this returns.
                m_actionSelected (this, new MaintenanceActionSelectedEventArgs (action));
            }
        }


        /// <summary>
        /// EventArgs passed in the <see cref="MaintenanceActionSelected"/> event.
        /// </summary>
        public class MaintenanceActionSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MaintenanceActionSelectedEventArgs"/> class.
            /// </summary>
            /// <param name="action">The action.</param>
            public MaintenanceActionSelectedEventArgs (LaunchAction action)
            {
                Action = action;
            }

            /// <summary>
            /// Gets the action.
            /// </summary>
            public LaunchAction Action { get; private set; }
        }
    }
}
