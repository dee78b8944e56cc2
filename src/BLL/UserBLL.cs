/*
 * Reads and writes UserInfo rows through AccessDataBase, joining Role to get RoleName. Each write
 * goes through Completed, which raises DBCompleted after the statement returns; reads and Adjust
 * raise nothing.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class UserBLL
    {
        public delegate void DBCompletedEventHandler(int value);
        /// <summary>
        /// Raised with 100 after each write, whatever the row count; not raised when ExecuteSql
        /// throws.
        /// </summary>
        public event DBCompletedEventHandler DBCompleted;

        /// <summary>
        /// The left join keeps users whose RoleID has no Role row, with RoleName null.
        /// </summary>
        private const string SELECT = "select u.*, r.Name as RoleName from UserInfo u left join Role r on r.ID=u.RoleID";
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetUserInfo()
        {
            return db.GetDataTable(SELECT + " order by u.ID");
        }

        public DataTable GetUserInfo(int id)
        {
            return db.GetDataTable(SELECT + " where u.ID=@p0", id);
        }

        public string GetPassword(int id)
        {
            // Convert.ToString gives an empty string both when no user has the ID and when
            // Password is null.
            return Convert.ToString(db.GetScalar("select Password from UserInfo where ID=@p0", id));
        }

        public int GetMaxID()
        {
            return Convert.ToInt32(db.GetScalar("select coalesce(max(ID),0) from UserInfo"));
        }

        public bool IsExistName(string name)
        {
            // count(*) is a 64-bit value, hence Convert.ToInt64; the name must match exactly, with
            // no trimming.
            return Convert.ToInt64(db.GetScalar("select count(*) from UserInfo where Name=@p0", name)) > 0;
        }

        public int Insert(UserInfo user)
        {
            return Completed(db.ExecuteSql("insert into UserInfo (ID, Name, Password, RoleID, IsEffective) values (@p0,@p1,@p2,@p3,@p4)",
                user.ID, user.Name, user.Password, user.RoleID, user.IsEffective));
        }

        // A null Password keeps the stored one; UpdatePassword changes it on its own.
        public int Update(UserInfo user)
        {
            return Completed(db.ExecuteSql("update UserInfo set Name=@p1, Password=coalesce(@p2,Password), RoleID=@p3, IsEffective=@p4 where ID=@p0",
                user.ID, user.Name, user.Password, user.RoleID, user.IsEffective));
        }

        public int UpdatePassword(int id, string pwd)
        {
            return Completed(db.ExecuteSql("update UserInfo set Password=@p1 where ID=@p0", id, pwd));
        }

        public int Delete(int id)
        {
            return Completed(db.ExecuteSql("delete from UserInfo where ID=@p0", id));
        }

        public int Delete()
        {
            return Completed(db.ExecuteSql("delete from UserInfo"));
        }

        // Vacuums the database after the business data is deleted: frees the space of deleted rows for reuse and refreshes the statistics, changes no row.
        public void Adjust()
        {
            // Runs on its own connection with no transaction, which VACUUM requires, and bypasses
            // Completed.
            db.ExecuteSql("vacuum analyze");
        }

        private int Completed(int rows)
        {
            if (DBCompleted != null)
            {
                // The value is fixed at 100 rather than the row count, which is still returned.
                DBCompleted(100);
            }
            return rows;
        }
    }
}
