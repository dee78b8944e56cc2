using System;

namespace CalmeVik.GBMMS.Common
{
    /// <summary>
    /// The program's own folder, its version, and the registration and trial state read at login.
    /// </summary>
    public static class DataBaseInfo
    {
        public static bool IsRegister = false;
        public static int EffectiveUse = 0;
        public static DateTime LastUserDate = DateTime.Now.Date;
        public static string Version = "1.0";

        public static string GetSysPath()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            return path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? path : path + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
