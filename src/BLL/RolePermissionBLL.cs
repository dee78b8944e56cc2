/*
 * Reads and writes the RolePermission rows of a role, joined to Permission to form a tree:
 * GetRootCode gives the top level and GetSubCode the children of one PreCode.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class RolePermissionBLL
    {
        /// <summary>
        /// Inner join, so a RolePermission row whose Code has no Permission row is left out; the
        /// trailing where clause lets callers append " and ...".
        /// </summary>
        private const string SELECT = "select rp.*, p.Name, p.PreCode from RolePermission rp join Permission p on p.Code=rp.Code where rp.RoleID=@p0";
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetRolePermission(int roleID)
        {
            return db.GetDataTable("select * from RolePermission where RoleID=@p0 order by Code", roleID);
        }

        public DataTable GetRootCode(int roleID)
        {
            return db.GetDataTable(SELECT + " and p.PreCode='' order by rp.Code", roleID);
        }

        public DataTable GetSubCode(int roleID, string preCode)
        {
            // A null preCode is sent as DBNull, and PreCode=NULL is never true, so the call then
            // returns no rows.
            return db.GetDataTable(SELECT + " and p.PreCode=@p1 order by rp.Code", roleID, preCode);
        }

        public int Insert(RolePermission rolePerm)
        {
            return db.ExecuteSql("insert into RolePermission (RoleID, Code) values (@p0,@p1)", rolePerm.RoleID, rolePerm.Code);
        }

        public int Delete(int roleID)
        {
            return db.ExecuteSql("delete from RolePermission where RoleID=@p0", roleID);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from RolePermission");
        }
    }
}
