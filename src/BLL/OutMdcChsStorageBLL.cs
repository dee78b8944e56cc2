using System.Data;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class OutMdcChsStorageBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetOutMdcChsStorage()
        {
            return db.GetDataTable("select o.*, m.Name, m.Standards, m.UnitCode from OutMdcChsStorage o left join MdcChsRoom m on m.ID = o.ID order by o.ID");
        }

        public int Insert(string id, float outPrice, int sellCount)
        {
            return db.ExecuteSql("insert into OutMdcChsStorage (ID, OutPrice, SellCount) values (@p0, @p1, @p2)", id, outPrice, sellCount);
        }

        public int Update(string id, float outPrice, int sellCount)
        {
            return db.ExecuteSql("update OutMdcChsStorage set OutPrice = @p1, SellCount = @p2 where ID = @p0", id, outPrice, sellCount);
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from OutMdcChsStorage where ID = @p0", id);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from OutMdcChsStorage");
        }
    }
}
