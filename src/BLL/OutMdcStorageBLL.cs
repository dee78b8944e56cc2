/*
 * Keeps a list of drugs by bar code, each with an OutPrice and a SellCount, and reads the list
 * back joined to the drug's details and to one batch per drug. Insert, Update and Delete act on
 * that list alone and never change MdcRoom or MdcBatch.
 */
using System.Data;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class OutMdcStorageBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetOutMdcStorage()
        {
            // For each bar code, the lateral subquery picks the batch that is in stock (Count > 0)
            // with the earliest InStorageDate. The left join ... on true keeps drugs with no
            // stock, leaving their batch columns null.
            return db.GetDataTable("select o.*, m.Name, m.Standards, m.UnitCode, b.InPrice, b.InStorageDate, b.PriceCode from OutMdcStorage o left join MdcRoom m on m.BarCode = o.BarCode left join lateral (select * from MdcBatch b where b.BarCode = o.BarCode and b.Count > 0 order by b.InStorageDate limit 1) b on true order by o.BarCode");
        }

        public int Insert(string barCode, float outPrice, int sellCount)
        {
            return db.ExecuteSql("insert into OutMdcStorage (BarCode, OutPrice, SellCount) values (@p0, @p1, @p2)", barCode, outPrice, sellCount);
        }

        public int Update(string barCode, float outPrice, int sellCount)
        {
            return db.ExecuteSql("update OutMdcStorage set OutPrice = @p1, SellCount = @p2 where BarCode = @p0", barCode, outPrice, sellCount);
        }

        public int Delete(string barCode)
        {
            return db.ExecuteSql("delete from OutMdcStorage where BarCode = @p0", barCode);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from OutMdcStorage");
        }
    }
}
