/*
 * Reads and updates the key-value rows of SysDisposition, matched by KeyCode.
 */
using System.Data;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class SysDispositionBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetSysDisposition()
        {
            return db.GetDataTable("select * from SysDisposition");
        }

        public DataTable GetSysDisposition(string key)
        {
            return db.GetDataTable("select * from SysDisposition where KeyCode=@p0", key);
        }

        public int Update(string key, string value)
        {
            // Only updates: a KeyCode with no row changes nothing and returns 0, and no row is
            // added.
            return db.ExecuteSql("update SysDisposition set Value=@p1 where KeyCode=@p0", key, value);
        }
    }
}
