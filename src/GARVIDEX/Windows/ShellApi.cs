/*
 * Resolves Windows special folders to file system paths through the shell32 SHGetSpecialFolderPath
 * call. The SpecialFolder enum supplies the CSIDL number passed to the native function.
 * GetSpecialFolderPath wraps the call and turns a false return into an exception instead of
 * returning an empty path.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GARVIDEX.Windows
{
    public static class ShellApi
    {
        /// <summary>
        /// Values are the shell's CSIDL numbers; MyDocuments reuses 5, the same value as Personal,
        /// so both request the same folder and formatting the value 5 may print either name.
        /// </summary>
        public enum SpecialFolder
        {
            Desktop = 0,
            Internet = 1,
            Programs = 2,
            Controls = 3,
            Printers = 4,
            Personal = 5,
            Favorites = 6,
            Startup = 7,
            Recent = 8,
            Sendto = 9,
            Bitbucket = 10,
            Startmenu = 11,
            MyDocuments = 5,
            MyMusic = 13,
            MyVideo = 14,
            DesktopDirectory = 16,
            Drives = 17,
            Network = 18,
            NetHood = 19,
            Fonts = 20,
            Templates = 21,
            Common_Startmenu = 22,
            Common_Programs = 23,
            Common_Startup = 24,
            Common_Desktopdirectory = 25,
            AppData = 26,
            PrintHood = 27,
            Local_AppData = 28,
            AltStartup = 29,
            Common_AltStartup = 30,
            Common_Favorites = 31,
            Internet_Cache = 32,
            Cookies = 33,
            History = 34,
            Common_AppData = 35,
            Windows = 36,
            System = 37,
            Program_Files = 38,
            MyPictures = 39,
            Profile = 40,
            System_x86 = 41,
            Program_Files_x86 = 42,

            Program_Files_Common = 43,
            Program_Files_Common_x86 = 44,
            Common_Templates = 45,
            Common_Documents = 46,
            Common_AdminTools = 47,
            AdminTools = 48,
            Connections = 49,
            Common_Music = 53,
            Common_Pictures = 54,
            Common_Video = 55,
            Resources = 56,
            Resources_Localized = 57,
            Common_Oem_Links = 58,
            CdBurn_Area = 59,
            ComputersNearMe = 61,
        }

        /// <summary>
        /// Unicode marshalling binds this to the wide-character export, which fills the
        /// StringBuilder with UTF-16 text; the bool return is true on success.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner,
            [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        public static string GetSpecialFolderPath(SpecialFolder folder)
        {
            // The native call writes into this buffer without a length argument, so its capacity
            // must be at least MAX_PATH characters.
            StringBuilder path = new StringBuilder(Constants.MAX_PATH);
            // No owner window is passed and fCreate is false, so a folder that does not exist is
            // not created by this call.
            if (!ShellApi.SHGetSpecialFolderPath(IntPtr.Zero, path, (int)folder, false))
            {
                throw new Exception(String.Format("Could not determine directory '{0}' (CLSID: 0x{1:X4}).", folder, (int)folder));
            }
            return path.ToString();
        }
    }
}
