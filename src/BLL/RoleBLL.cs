/*
 * Reads and writes the Role table through AccessDataBase; the caller assigns IDs, and GetMaxID
 * gives the current highest.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class RoleBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetRole()
        {
            return db.GetDataTable("select * from Role order by ID");
        }

        public int GetMaxID()
        {
            // coalesce turns the null max of an empty table into 0, and Convert.ToInt32 accepts
            // whichever integer type the column returns.
            return Convert.ToInt32(db.GetScalar("select coalesce(max(ID),0) from Role"));
        }

        public int Insert(Role role)
        {
            return db.ExecuteSql("insert into Role (ID, Name) values (@p0,@p1)", role.ID, role.Name);
        }

        public int Update(Role role)
        {
            // Parameters bind by name, so @p1 can come before @p0 in the text.
            return db.ExecuteSql("update Role set Name=@p1 where ID=@p0", role.ID, role.Name);
        }

        public int Delete(int roleID)
        {
            return db.ExecuteSql("delete from Role where ID=@p0", roleID);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from Role");
        }
    }
}
