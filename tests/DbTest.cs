using System;
using System.IO;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Facade;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalmeVik.GBMMS.Tests
{
    /// <summary>
    /// Each test starts on a fresh database and behind the licence check, as the program does:
    /// the installer's step, then the Admin login, then IsOfficialCustomer.
    /// </summary>
    public abstract class DbTest : IDisposable
    {
        protected DbTest()
        {
            string schema = File.ReadAllText(DataBaseInfo.GetSysPath() + "DB" + Path.DirectorySeparatorChar + "GBMMS.sql");
            new AccessDataBase().ExecuteSql("drop schema public cascade; create schema public;" + schema);
            // The schema's citext type is made anew each time: pooled connections must learn it again.
            using (NpgsqlConnection conn = new NpgsqlConnection(SettingsXml.ConnectionString))
            {
                conn.Open();
                conn.ReloadTypes();
            }
            LoginFCD.CreateInstallerFile();
            new LoginFCD().SetUserLogin(0);
            Assert.True(new UserFCD().IsOfficialCustomer());
        }

        public virtual void Dispose()
        {
            File.Delete(DataBaseInfo.GetSysPath() + "DiskDrive.dll");
            File.Delete(DataBaseInfo.GetSysPath() + "WinUser.sys");
        }
    }
}
