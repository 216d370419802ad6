/*
 * Writes messages to the bootstrapper engine's log at verbose level, prefixed with a fixed name.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace VimbaBootstrapperUI
{
    public class Logger
    {
        private Engine m_engine;
        private string m_prefix;

        public Logger(Engine engine, string prefix)
        {
            m_engine = engine;
            m_prefix = prefix;
        }

        public void Log(string message)
        {
            // A prefix of "Form" and a message of "Done" log "Form: Done".
            m_engine.Log(LogLevel.Verbose, string.Format("{0}: {1}", m_prefix, message));
        }
    }
}
