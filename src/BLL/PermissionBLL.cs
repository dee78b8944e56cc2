/*
 * Reads the Permission table as a tree. GetPermissionRoot returns the top level, and
 * GetPermissionSubItem returns the children of a given code, with each level ordered by Code.
 */
using System.Data;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class PermissionBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetPermissionRoot()
        {
            return db.GetDataTable("select * from Permission where PreCode='' order by Code");
        }

        public DataTable GetPermissionSubItem(string preSubCode)
        {
            return db.GetDataTable("select * from Permission where PreCode=@p0 order by Code", preSubCode);
        }
    }
}
