/*
 * Keeps a list of items by ID, each with an OutPrice and a SellCount, and reads the list back
 * joined to the item's details and to one batch per item. Insert, Update and Delete act on that
 * list alone and never change MdcChsRoom or MdcChsBatch.
 */
using System.Data;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class OutMdcChsStorageBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetOutMdcChsStorage()
        {
            // For each item, the lateral subquery picks the batch that is in stock (Count > 0)
            // with the earliest InStorageDate. The left join ... on true keeps items with no
            // stock, leaving their batch columns null, and o.ID is repeated under the name
            // ChsMdcID.
            return db.GetDataTable("select o.*, o.ID as ChsMdcID, m.Name, m.Standards, m.UnitCode, b.InPrice, b.InStorageDate, b.PriceCode from OutMdcChsStorage o left join MdcChsRoom m on m.ID = o.ID left join lateral (select * from MdcChsBatch b where b.ID = o.ID and b.Count > 0 order by b.InStorageDate limit 1) b on true order by o.ID");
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
