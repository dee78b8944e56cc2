/*
 * Covers installation, login and the trial and registration state, then user, role, permission and
 * settings upkeep, each on the fresh database with Admin logged in that DbTest prepares. Several
 * tests rewrite the two files in the system path and change static state (UseEffective,
 * RegisterInfo, DataBaseInfo, SysDispositionFCD), so they rely on DbTest recreating and deleting
 * those files around each test. The registry test saves the Setup key's values first and puts them
 * back in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Model;
using Microsoft.Win32;
using Xunit;

namespace CalmeVik.GBMMS.Tests
{
    public class LoginUserTests : DbTest
    {
        /// <summary>
        /// DbTest's constructor recreates this file through CreateInstallerFile, and its Dispose
        /// deletes it after each test.
        /// </summary>
        private static readonly string RegFile = DataBaseInfo.GetSysPath() + "DiskDrive.dll";
        private static readonly string DayFile = DataBaseInfo.GetSysPath() + "WinUser.sys";

        [Fact]
        public void J1_InstallWritesTrialRegistryAndDataPath()
        {
            // Both files are deleted first, so the asserts below pass only if CreateInstallerFile
            // writes them again.
            File.Delete(RegFile);
            File.Delete(DayFile);
            LoginFCD.CreateInstallerFile();
            Assert.True(File.Exists(RegFile));
            // A fresh install stores 45 and today's date as the last login; the test later writes
            // this file with the same key.
            UseEffective.Read(DayFile, SecurityDES.GetDayBytes(""));
            Assert.Equal("45", UseEffective.Value);
            Assert.Equal(DateTime.Now.Date, DateTime.Parse(UseEffective.LastLogin));

            const string setupKey = @"HKEY_CURRENT_USER\Software\CalmeVik\GBMMS\Setup";
            // Recording this lets finally either delete the whole subtree this test created or put
            // back the old Path and Version.
            bool keyExisted = Registry.CurrentUser.OpenSubKey(@"Software\CalmeVik") != null;
            object oldPath = Registry.GetValue(setupKey, "Path", null);
            object oldVersion = Registry.GetValue(setupKey, "Version", null);
            // CreateRegedit adds a backslash to the folder; MONO_IOMAP maps it to a separator.
            string dir = Path.Combine(Path.GetTempPath(), "gbmms_setup");
            string appPath = dir + @"\";
            Directory.CreateDirectory(dir);
            // CreateRegedit rewrites DataPath in the BaseInfo.dll next to the setup program, so a
            // copy of the real XML file is placed there first.
            File.Copy(DataBaseInfo.GetSysPath() + "BaseInfo.dll", appPath + "BaseInfo.dll", true);
            try
            {
                // Path is stored as the Setup.exe folder plus a backslash, and DataPath becomes
                // that folder plus GBMMS_DB\GBMMS_Data.MDF.
                LoginFCD.CreateRegedit(Path.Combine(dir, "Setup.exe"));
                Assert.Equal(appPath, Registry.GetValue(setupKey, "Path", null));
                Assert.Equal(DataBaseInfo.Version, Registry.GetValue(setupKey, "Version", null));
                XmlDocument doc = new XmlDocument();
                doc.Load(appPath + "BaseInfo.dll");
                Assert.Equal(appPath + @"GBMMS_DB\GBMMS_Data.MDF", doc.DocumentElement["DataPath"].InnerText);
            }
            finally
            {
                File.Delete(appPath + "BaseInfo.dll");
                // The delete is not recursive, so the copied file has to be gone first.
                Directory.Delete(dir);
                // Reads the program's own BaseInfo.dll back into SettingsXml, whose
                // ConnectionString DbTest uses to reach the database.
                SettingsXml.Read(DataBaseInfo.GetSysPath() + "BaseInfo.dll");
                if (!keyExisted)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\CalmeVik");
                }
                else
                {
                    // A value that was missing before is restored as an empty string rather than
                    // removed.
                    Registry.SetValue(setupKey, "Path", oldPath ?? "");
                    Registry.SetValue(setupKey, "Version", oldVersion ?? "");
                }
            }
        }

        [Fact]
        public void J2_AdminLogsInWithTheSeededPassword()
        {
            LoginFCD login = new LoginFCD();
            // The seeded database holds one user, Admin, with code 0.
            Bind admin = Assert.Single(login.GetUserInfo());
            Assert.Equal("Admin", admin.Name);
            Assert.Equal("0", admin.Code);
            // IsLogin takes the numeric ID and the plain password; a wrong password and an unknown
            // ID both fail.
            Assert.True(login.IsLogin(0, "111111"));
            Assert.False(login.IsLogin(0, "111112"));
            Assert.False(login.IsLogin(7, "111111"));

            // Both statics are reset first, so the asserts show that SetUserLogin filled them in,
            // including A4_RawKind going from 0 to -1.
            UserLogin.UserName = null;
            SysDispositionFCD.A4_RawKind = 0;
            login.SetUserLogin(0);
            Assert.Equal("Admin", UserLogin.UserName);
            Assert.Equal(0, UserLogin.RoleID);
            Assert.Equal("超级管理员", UserLogin.RoleName);
            Assert.False(DataBaseInfo.IsRegister);
            Assert.Equal(45, DataBaseInfo.EffectiveUse);
            Assert.Equal(-1, SysDispositionFCD.A4_RawKind);
        }

        [Fact]
        public void J3_LoginWithoutRegistrationFileEndsTheTrial()
        {
            // With neither file present, login ends the trial: EffectiveUse and the stored value
            // both become -11.
            File.Delete(RegFile);
            File.Delete(DayFile);
            new LoginFCD().SetUserLogin(0);
            Assert.Equal(-11, DataBaseInfo.EffectiveUse);
            Assert.Equal("-11", UseEffective.Value);
            Assert.False(new UserFCD().IsOfficialCustomer());
        }

        [Fact]
        public void TrialCountsDownAndBadCodesNeverRegister()
        {
            // Writes a day file holding 2, with the last login three days back, using the same key
            // that the reader uses.
            UseEffective.Value = "2";
            UseEffective.LastLogin = DateTime.Now.Date.AddDays(-3).ToString();
            UseEffective.Write(DayFile, SecurityDES.GetDayBytes(""));
            LoginFCD login = new LoginFCD();
            UserFCD userFCD = new UserFCD();
            login.SetUserLogin(0);
            Assert.True(userFCD.IsOfficialCustomer());
            login.SetUserLogin(0);
            Assert.Equal(-1, DataBaseInfo.EffectiveUse);
            Assert.False(userFCD.IsOfficialCustomer());

            KeyCode kc = new KeyCode();
            // One code is not Base64 at all and one is well-formed Base64; each is written to the
            // registration file and checked through CheckCode as at login.
            foreach (string code in new[] { "not base64!", "QUJDREVGR0g=" })
            {
                Assert.False(kc.IsRegisterCode(code));
                RegisterInfo.Code = code;
                RegisterInfo.Write(RegFile);
                login.CheckCode();
                Assert.False(DataBaseInfo.IsRegister);
                Assert.False(userFCD.IsOfficialCustomer());
            }
            // RegisterInfo.Code is static, so it is cleared for the tests that follow.
            RegisterInfo.Code = "";
        }

        [Fact]
        public void J4_UsersAreAddedChangedAndRemoved()
        {
            UserFCD fcd = new UserFCD();
            LoginFCD login = new LoginFCD();
            int completed = 0;
            // Five of the write calls below must raise DBCompleted, each time with 100; the count
            // is checked at the end.
            fcd.DBCompleted += v => { Assert.Equal(100, v); completed++; };
            // Admin holds ID 0, so the first new user gets 1.
            int id = fcd.GetNewUserID();
            Assert.Equal(1, id);
            // The stored password is in ConvertSecString form, while IsLogin below is given the
            // plain text and still matches.
            UserInfo user = new UserInfo { ID = id, Name = "Li", Password = SecurityDES.ConvertSecString("abc"), RoleID = 0, IsEffective = true };
            Assert.Equal(1, fcd.InsertUser(user));
            Assert.True(fcd.IsExistUserName("Li"));
            Assert.False(fcd.IsExistUserName("Wang"));
            Assert.Equal("超级管理员", fcd.GetUserInfo(id).Rows[0]["RoleName"]);
            Assert.Equal(2, fcd.GetUserInfo().Rows.Count);

            fcd.InsertRole(new Role { ID = 3, Name = "店员" });
            user.Name = "Wang";
            user.RoleID = 3;
            // A null Password on update keeps the stored one, which is why logging in with abc
            // still works afterwards.
            user.Password = null;
            Assert.Equal(1, fcd.UpdateUser(user));
            Assert.Equal(3, fcd.GetUserRoleID(id.ToString()));
            Assert.True(login.IsLogin(id, "abc"));
            Assert.True(fcd.UpdatePassword(id, SecurityDES.ConvertSecString("xyz")));
            // No user 99 exists, so UpdatePassword reports false.
            Assert.False(fcd.UpdatePassword(99, SecurityDES.ConvertSecString("xyz")));
            Assert.True(login.IsLogin(id, "xyz"));
            Assert.Equal(1, fcd.DeleteUser(id));
            Assert.False(fcd.IsExistUserName("Wang"));
            Assert.Equal(5, completed);
        }

        [Fact]
        public void J5_RolesGetPermissionsFromTheTree()
        {
            UserFCD fcd = new UserFCD();
            // Role 0 is the only seeded role, so the new role gets 1.
            int roleID = fcd.GetNewRoleID();
            Assert.Equal(1, roleID);
            Assert.Equal(1, fcd.InsertRole(new Role { ID = roleID, Name = "店员" }));
            Assert.Equal(1, fcd.UpdateRole(new Role { ID = roleID, Name = "收银员" }));
            Assert.Contains(fcd.GetRole(), b => b.Code == "1" && b.Name == "收银员");

            var roots = fcd.GetPermissionRoot();
            // Permissions form two levels here: there are several roots, children under the first
            // root, and none under its first child.
            Assert.True(roots.Rows.Count > 1);
            string root = roots.Rows[0]["Code"].ToString();
            Bind[] subs = fcd.GetPermissionSubItem(root);
            Assert.NotEmpty(subs);
            Assert.Empty(fcd.GetPermissionSubItem(subs[0].Code));
            fcd.InsertRolePermission(new RolePermission { RoleID = roleID, Code = root });
            fcd.InsertRolePermission(new RolePermission { RoleID = roleID, Code = subs[0].Code });
            // The row for role 0 shows that the per-role queries and the delete below touch only
            // roleID's rows.
            fcd.InsertRolePermission(new RolePermission { RoleID = 0, Code = root });

            // Of roleID's two codes, the root query returns only the top-level one and the sub
            // query only the child under root.
            Assert.Equal(root, ((DataRow)Assert.Single(fcd.GetRolePermissionRootCode(roleID).Rows))["Code"]);
            Assert.Equal(subs[0].Code, ((DataRow)Assert.Single(fcd.GetRolePermissionSubCode(roleID, root).Rows))["Code"]);
            Assert.Equal(2, fcd.GetRolePermission(roleID).Rows.Count);
            Assert.Equal(2, fcd.DeleteRolePermission(roleID));
            Assert.Empty(fcd.GetRolePermission(roleID).Rows);
            Assert.Single(fcd.GetRolePermission(0).Rows);
            Assert.Equal(1, fcd.DeleteRole(roleID));
            Assert.Equal(new[] { "0" }, fcd.GetRole().Select(b => b.Code));
        }

        [Fact]
        public void J6_SettingsAreSavedAndLoaded()
        {
            // These are the defaults read from the fresh database.
            Assert.Equal(60, SysDispositionFCD.UnSelledDay);
            Assert.Equal(90, SysDispositionFCD.MinDiscount);
            Assert.Equal(SysDispositionFCD.PRINTER, SysDispositionFCD.ReportPrinter);
            Assert.Equal("11:50", SysDispositionFCD.BackUpTime.ToString("HH:mm"));
            Assert.Equal("Person", SysDispositionFCD.DBType);

            SysDispositionFCD.MinDiscount = 80;
            SysDispositionFCD.IsFillCash = true;
            // Save() writes the static properties, while the two-argument Save writes one named
            // item's text directly.
            SysDispositionFCD.Save();
            SysDispositionFCD.Save(SysDispositionFCD.BACKUP_LASTTIME, "2026-01-02");
            // ItemValue returns stored text: 80 as a string, the bool as True, and an empty string
            // for an unknown key.
            Assert.Equal("80", SysDispositionFCD.ItemValue(SysDispositionFCD.MIN_DISCOUNT));
            Assert.Equal("True", SysDispositionFCD.ItemValue(SysDispositionFCD.ISFILLCASH));
            Assert.Equal("", SysDispositionFCD.ItemValue("NoSuchKey"));

            // The statics are cleared first, so SetDisposition has to load them back from the
            // database, and the BACKUP_LASTTIME text comes back parsed into BackUpLastTime.
            SysDispositionFCD.MinDiscount = 0;
            SysDispositionFCD.IsFillCash = false;
            new SysDispositionFCD().SetDisposition();
            Assert.Equal(80, SysDispositionFCD.MinDiscount);
            Assert.True(SysDispositionFCD.IsFillCash);
            Assert.Equal(new DateTime(2026, 1, 2), SysDispositionFCD.BackUpLastTime);
        }
    }
}
