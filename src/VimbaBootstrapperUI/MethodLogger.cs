/*
 * Writes a ">>>>" line to the log when constructed and a "<<<<" line when disposed, so a using
 * block brackets a method's run. The entry line can include a rendering of one parameter object.
 * LogParameter builds that rendering recursively from the object's value, its elements or its
 * public properties.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace VimbaBootstrapperUI
{
    public class MethodLogger : IDisposable
    {
        private bool m_disposed;
        private Logger m_logger;
        private string m_methodName;
        private object m_methodParameter;

        public MethodLogger(Logger logger, string methodName)
            : this(logger, methodName, null)
        {
        }

        /// <summary>
        /// Logs the entry line immediately, so it appears as soon as the object is created.
        /// </summary>
        public MethodLogger(Logger logger, string methodName, object methodParameter)
        {
            m_logger = logger;
            m_methodName = methodName;
            m_methodParameter = methodParameter;
            LogEntry();
        }

        /// <summary>
        /// The finalizer path passes false, so an instance that is never disposed never logs an
        /// exit line.
        /// </summary>
        ~MethodLogger()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag keeps the exit line to at most one, however often Dispose is called.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    LogExit();
                }
            }
            m_disposed = true;
        }

        private void LogEntry()
        {
            // The parameter text is built first so the header can pick its separator: ">>>> Run"
            // with no text, ">>>> Run - 5" for a parameter of 5.
            StringBuilder sb = new StringBuilder();
            LogParameter(sb, m_methodParameter);
            if (sb.Length == 0)
            {
                sb.Insert(0, String.Format(">>>> {0}", m_methodName));
            }
            else
            {
                sb.Insert(0, String.Format(">>>> {0} - ", m_methodName));
            }

            m_logger.Log(sb.ToString());
        }

        void LogParameter(StringBuilder sb, object parameter)
        {
            // Null appends nothing, so a null parameter or property shows as empty, for example
            // "Name={}".
            if (parameter != null)
            {
                Type type = parameter.GetType();
                // Strings are matched here before the IEnumerable branch, which would otherwise
                // list their characters.
                if (type.IsEnum ||
                    type.IsPrimitive ||
                    parameter is String)
                {
                    sb.Append(parameter.ToString());
                }
                else if (type.IsArray)
                {
                    // Arrays print their elements comma-separated in brackets, each rendered
                    // recursively: new int[]{1,2} gives "[1,2]".
                    Array arr = (Array)parameter;
                    sb.Append("[");
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (i != 0)
                        {
                            sb.Append(",");
                        }
                        LogParameter(sb, arr.GetValue(i));
                    }
                    sb.Append("]");
                }
                else if (typeof(IEnumerable).IsAssignableFrom(type))
                {
                    IEnumerable collection = (IEnumerable)parameter;
                    sb.Append("[");
                    IEnumerator ienumerator = collection.GetEnumerator();
                    bool firstElement = true;
                    while (ienumerator.MoveNext())
                    {
                        if (!firstElement)
                        {
                            sb.Append(",");
                        }
                        LogParameter(sb, ienumerator.Current);
                        firstElement = false;
                    }
                    sb.Append("]");
                }
                else
                {
                    // Any other object lists its public properties as Name={value}, separated by
                    // ", ", for example "X={1}, Y={2}"; nested objects repeat this inside the
                    // braces.
                    bool isFirst = true;
                    foreach (PropertyInfo pi in parameter.GetType().GetProperties())
                    {
                        if (!isFirst)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(pi.Name);
                        sb.Append("={");
                        object value = pi.GetValue(parameter, null);
                        LogParameter(sb, value);
                        sb.Append("}");
                        isFirst = false;
                    }
                }
            }
        }

        private void LogExit()
        {
            m_logger.Log(String.Format("<<<< {0}", m_methodName));
        }
    }
}
