namespace GARVIDEX.Windows
{
    /// <summary>
    /// Provides a numeric list of possible error codes.
    /// </summary>
    internal static class Error
    {
        /// <summary>
        /// S_OK and NO_ERROR share zero, so success checks cannot tell HRESULT and Win32 results
        /// apart.
        /// </summary>
        internal const int S_OK      = 0;
        internal const int S_FALSE   = 1;

        internal const int NO_ERROR  = 0;
        internal const int ERROR_INVALID_DATA = 13;
        internal const int ERROR_INSUFFICIENT_BUFFER = 122;
        internal const int ERROR_NO_MORE_FILES  = 18;
        internal const int ERROR_NOT_FOUND = 1168;
    }
}
