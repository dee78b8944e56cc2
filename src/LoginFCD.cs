/*
 * Runs the login sequence and the trial or registration checks around it. GetUserInfo lists users
 * for selection, and IsLogin compares a typed password with the stored one. SetUserLogin then
 * fills the static UserLogin fields, reads the registration state from a file in the system path,
 * counts down trial days when the copy is unregistered, and loads system settings through
 * SysDispositionFCD. The static CreateInstallerFile, CreateRegedit and WritePath prepare the
 * registration files, registry entries and data path for a new installation. Common.UseEffective
 * and Common.DataBaseInfo carry the state these steps share.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace CalmeVik.GBMMS.Facade
{
    public class LoginFCD
    {
        /// <summary>
        /// Data-access helper used by the instance methods; each LoginFCD creates its own.
        /// </summary>
        private BLL.UserBLL userBLL = new BLL.UserBLL();

        /// <summary>
        /// These names are joined directly onto GetSysPath(), so that path must already end in a
        /// separator. FILE_REG_INFO holds registration data, and its creation date also decides
        /// whether a trial may start. FILE_REG_USER holds the trial counter and the last-login
        /// date.
        /// </summary>
        private const string FILE_REG_INFO = "DiskDrive.dll";
        private const string FILE_REG_USER = "WinUser.sys";
        /// <summary>
        /// Settings file in the install folder that WritePath updates.
        /// </summary>
        private const string APP_FILE = "BaseInfo.dll";

        /// <summary>
        /// Trial days granted when the counter is first created or found empty.
        /// </summary>
        private const int UseDay = 45;

        /// <summary>
        /// Builds one Bind per user row, holding the Name and ID as strings, in table order. An
        /// empty table gives an empty array, not null.
        /// </summary>
        public Bind[] GetUserInfo()
        {
            DataTable dt = userBLL.GetUserInfo();
            Bind[] userbind = new Bind[dt.Rows.Count];
            foreach (DataRow dr in dt.Rows)
            {
                // The row's position in the table picks its array slot, so the result keeps the
                // table's order.
                int i = dt.Rows.IndexOf(dr);
                userbind[i] = new Bind(dr["Name"].ToString(), dr["ID"].ToString());
            }
            return userbind;
        }

        /// <summary>
        /// Encrypts the typed password with ConvertSecString, so the database must hold the same
        /// encrypted form. Both strings are turned into UTF-16 bytes. A length mismatch rejects at
        /// once; otherwise the first differing byte returns false.
        /// </summary>
        public bool IsLogin(int id, string pwd)
        {
            string dbPwd = userBLL.GetPassword(id);
            string txtPsd = Common.SecurityDES.ConvertSecString(pwd);

            System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
            byte[] b1 = converter.GetBytes(txtPsd);
            byte[] b2 = converter.GetBytes(dbPwd);
            if (b1.Length != b2.Length) return false;
            for (int i = 0; i < b1.Length; i++)
            {
                if (b1[i] != b2[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Call this after IsLogin succeeds, because Rows[0] throws if the user query returns no
        /// row. Registration is read first so that GetUseDay runs only for unregistered copies.
        /// Settings are loaded before the A4 lookup so that ReportPrinter holds the stored printer
        /// name.
        /// </summary>
        public void SetUserLogin(int id)
        {
            DataTable dtUser = userBLL.GetUserInfo(id);
            DataRow dr = dtUser.Rows[0];

            UserLogin.UserID = id;
            // RoleID text must parse as an integer, or int.Parse throws.
            UserLogin.RoleID = int.Parse(dr["RoleID"].ToString());
            UserLogin.RoleName = dr["RoleName"].ToString();
            UserLogin.UserName = dr["Name"].ToString();

            GetRegister();
            if (!Common.DataBaseInfo.IsRegister) GetUseDay();

            SysDispositionFCD sysDis = new SysDispositionFCD();
            sysDis.SetDisposition();

            // ReportPrinter here is the value SetDisposition has just loaded.
            SysDispositionFCD.A4_RawKind = Common.CustomPrintPaperSize.GetPaperSizeRawKind(SysDispositionFCD.ReportPrinter, "A4");
        }

        /// <summary>
        /// If the registration file exists, its code is read and validated. If it does not, the
        /// file is written, the copy is marked unregistered, and the counter value is set to -11,
        /// the same value GetUseDay gives EffectiveUse when no trial can start.
        /// </summary>
        private void GetRegister()
        {
            string path = Common.DataBaseInfo.GetSysPath();
            string file = path + FILE_REG_INFO;
            if (File.Exists(file))
            {
                Common.RegisterInfo.Read(file);
                CheckCode();
            }
            else
            {
                Common.UseEffective.Value = "-11";
                Common.RegisterInfo.Write(file);
                Common.DataBaseInfo.IsRegister = false;
            }
        }

        /// <summary>
        /// Checks the Code that RegisterInfo.Read loaded, so it must follow a read. It sets
        /// IsRegister from KeyCode's verdict.
        /// </summary>
        public void CheckCode()
        {
            Common.KeyCode kc = new Common.KeyCode();
            Common.DataBaseInfo.IsRegister = kc.IsRegisterCode(Common.RegisterInfo.Code);
        }

        /// <summary>
        /// Keeps the trial countdown in FILE_REG_USER and does nothing when IsRegister is true.
        /// </summary>
        public static void GetUseDay()
        {
            string path = Common.DataBaseInfo.GetSysPath();
            string file = path + FILE_REG_USER;

            if (!Common.DataBaseInfo.IsRegister)
            {
                if (File.Exists(file))
                {
                    // A missing LastLogin is treated as today, and a missing Value is treated as a
                    // fresh UseDay grant.
                    Common.UseEffective.Read(file, Common.SecurityDES.GetDayBytes(""));
                    if (Common.UseEffective.LastLogin == "")
                        Common.UseEffective.LastLogin = DateTime.Now.Date.ToString();
                    if (Common.UseEffective.Value == "")
                    {
                        Common.DataBaseInfo.EffectiveUse = UseDay;
                        Common.UseEffective.Value = UseDay.ToString();
                    }
                    else
                        Common.DataBaseInfo.EffectiveUse = int.Parse(Common.UseEffective.Value);
                    Common.DataBaseInfo.LastUserDate = DateTime.Parse(Common.UseEffective.LastLogin);
                    DateTime dt2 = DateTime.Parse(Common.UseEffective.LastLogin);
                    // Days since the last login are subtracted from the counter, and LastLogin
                    // moves to today. Example: Value 45 and a last login three days ago give
                    // span.Days 3, so 42 is written back, while EffectiveUse keeps 45 for this
                    // session. If the clock is earlier than LastLogin, span.Days is negative and
                    // nothing is written.
                    TimeSpan span = DateTime.Now.Subtract(dt2);
                    Common.UseEffective.LastLogin = DateTime.Now.Date.ToString();
                    if (span.Days >= 0)
                    {
                        Common.UseEffective.Value = Convert.ToString(int.Parse(Common.UseEffective.Value) - span.Days);
                        Common.UseEffective.Write(file, Common.SecurityDES.GetDayBytes(""));
                    }
                }
                else
                {
                    // With no counter file, a trial starts only on the day FILE_REG_INFO was
                    // created; on any other day EffectiveUse becomes -11.
                    string dataRegPath = Common.DataBaseInfo.GetSysPath() + FILE_REG_INFO;
                    if (GetFileDate(dataRegPath) == DateTime.Now.Date)
                    {
                        Common.UseEffective.LastLogin = DateTime.Now.Date.ToString();
                        if (Common.UseEffective.Value == "")
                            Common.UseEffective.Value = "0";
                        // A negative value such as -11 is kept, while zero or more is reset to
                        // UseDay. Example: an empty Value becomes 0 and then 45.
                        if (int.Parse(Common.UseEffective.Value) > -1)
                            Common.UseEffective.Value = UseDay.ToString();
                        Common.UseEffective.Write(file, Common.SecurityDES.GetDayBytes(""));
                        Common.DataBaseInfo.EffectiveUse = Convert.ToInt32(Common.UseEffective.Value);
                        Common.DataBaseInfo.LastUserDate = DateTime.Parse(Common.UseEffective.LastLogin);
                    }
                    else Common.DataBaseInfo.EffectiveUse = -11;
                }
            }
        }

        /// <summary>
        /// Returns the local creation date with the time dropped, for comparison with
        /// DateTime.Now.Date. A missing file yields a fixed early date, so that comparison fails.
        /// </summary>
        private static DateTime GetFileDate(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            return fi.CreationTime.Date;
        }

        /// <summary>
        /// Writes the registration file if it is absent. It then creates the counter with UseDay
        /// days only when the counter is missing and the registration file was created today.
        /// </summary>
        public static void CreateInstallerFile()
        {
            string path = Common.DataBaseInfo.GetSysPath();
            string regFile = path + FILE_REG_INFO;
            if (!File.Exists(regFile))
                Common.RegisterInfo.Write(regFile);

            string file = Common.DataBaseInfo.GetSysPath() + FILE_REG_USER;
            if (!File.Exists(file))
            {
                if (GetFileDate(regFile) == DateTime.Now.Date)
                {
                    Common.UseEffective.LastLogin = DateTime.Now.Date.ToString();
                    Common.UseEffective.Value = UseDay.ToString();
                    Common.UseEffective.Write(file, Common.SecurityDES.GetDayBytes(""));
                }
            }
        }

        /// <summary>
        /// Stores the setupPath folder, with a trailing backslash, and the current Version under
        /// the current user's Software\CalmeVik\GBMMS\Setup, creating each missing key level. It
        /// then writes the data path into the settings file.
        /// </summary>
        public static void CreateRegedit(string setupPath)
        {
            string appPath = Path.GetDirectoryName(setupPath) + @"\";
            
            Microsoft.Win32.RegistryKey rkKey = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey SoftWare = rkKey.OpenSubKey("Software", true);

            Microsoft.Win32.RegistryKey calmevikKey = SoftWare.OpenSubKey("CalmeVik", true);
            if (calmevikKey == null)
            {
                // The handle that CreateSubKey returns is closed, and the key is reopened writable
                // so values can be set below it.
                SoftWare.CreateSubKey("CalmeVik").Close();
                calmevikKey = SoftWare.OpenSubKey("CalmeVik", true);
            }
            Microsoft.Win32.RegistryKey msKey = calmevikKey.OpenSubKey("GBMMS", true);
            if (msKey == null)
            {
                calmevikKey.CreateSubKey("GBMMS").Close();
                msKey = calmevikKey.OpenSubKey("GBMMS", true);
            }
            Microsoft.Win32.RegistryKey stKey = msKey.OpenSubKey("Setup", true);
            if (stKey == null)
            {
                msKey.CreateSubKey("Setup").Close();
                stKey = msKey.OpenSubKey("Setup", true);
            }
            stKey.SetValue("Path", appPath);

            stKey.SetValue("Version", Common.DataBaseInfo.Version);

            stKey.Close();
            msKey.Close();
            calmevikKey.Close();
            SoftWare.Close();
            rkKey.Close();

            WritePath(appPath);
        }

        /// <summary>
        /// Loads the settings file from path, points DataPath at the database file in a GBMMS_DB
        /// subfolder, and saves the file. Path must end in a separator, as CreateRegedit ensures.
        /// </summary>
        public static void WritePath(string path)
        {
            string dataFile = @"GBMMS_DB\GBMMS_Data.MDF";

            Common.SettingsXml.Read(path + APP_FILE);
            Common.SettingsXml.DataPath = path + dataFile;
            Common.SettingsXml.Save();
        }
    }
}
