namespace GARVIDEX.Windows
{
    /// <summary>
    /// Provides a numeric list of additional constants.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Classic Windows path limit in characters, including the terminating null.
        /// </summary>
        internal const int MAX_PATH = 260;
    }
}
