/*
 * Shares a single IntPtr of -1 for comparing handles returned by Win32 calls.
 */
using System;

namespace GARVIDEX.Windows
{
    static class Handle
    {
        /// <summary>
        /// HANDLE INVALID_HANDLE_VALUE
        /// </summary>
        public static readonly IntPtr InvalidHandle = new IntPtr(-1);
    }
}
