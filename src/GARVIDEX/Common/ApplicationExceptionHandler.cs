/*
 * Routes every unhandled exception, whether raised on a Windows Forms UI thread or on any other
 * thread of the app domain, to one report: the trace output, the logger when one was given, and a
 * modal ExceptionForm. Application.Exit is called after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace GARVIDEX.Common
{
    public class ApplicationExceptionHandler
    {
        private VimbaBootstrapperUI.Logger m_logger;

        public ApplicationExceptionHandler(VimbaBootstrapperUI.Logger logger)
        {
            m_logger = logger;
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Windows Forms accepts this mode only before the first window is created, so this
            // handler has to be built before any form or dialog appears.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Catch non-gui thread exceptions
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        void Application_ThreadException(object sender, ThreadExceptionEventArgs ex)
        {
            TraceException(ex.Exception.ToString());
            Application.Exit();
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs ex)
        {
            TraceException(ex.ExceptionObject.ToString());
            Application.Exit();
        }

        private void TraceException(string message)
        {
            System.Diagnostics.Trace.WriteLine(message); 
            if (m_logger != null)
            {
                m_logger.Log(message);
            }
            ExceptionForm dialog = new ExceptionForm();
            dialog.Text = "Error";
            dialog.Message = message;

            dialog.ShowDialog();
        }
    }
}
