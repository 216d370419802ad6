namespace GARVIDEX.Windows
{
    /// <summary>
    /// Provides a numeric list of possible status codes.
    /// </summary>
    internal static class NTStatus
    {
        internal const uint STATUS_SUCCESS               = 0;
        /// <summary>
        /// High bit set means a warning or error, so compare as uint, not int.
        /// </summary>
        internal const uint STATUS_BUFFER_OVERFLOW       = 0x80000005;
        internal const uint STATUS_BUFFER_TOO_SMALL      = 0xC0000023;
    }
}
