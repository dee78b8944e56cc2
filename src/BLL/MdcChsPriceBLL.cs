/*
 * Keeps one price per herb item and price code in MdcChsPrice, keyed by the pair ChsMdcID and
 * PriceCode. It also has the backup, restore and drop steps that keep the prices of items still in
 * stock across a full Delete().
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcChsPriceBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable SelectMdcChsPrice(string chsMdcID, string code)
        {
            return db.GetDataTable("select * from MdcChsPrice where ChsMdcID=@p0 and PriceCode=@p1", chsMdcID, code);
        }

        public int UpdateMdcChsPrice(MdcChsPrice p)
        {
            // Arguments fill @p0..@p2 in order, so Price is the third value even though it appears
            // first in the SQL.
            return db.ExecuteSql("update MdcChsPrice set Price=@p2 where ChsMdcID=@p0 and PriceCode=@p1", p.ChsMdcID, p.PriceCode, p.Price);
        }

        public int Insert(MdcChsPrice p)
        {
            // This insert is positional: the table's columns must be ChsMdcID, PriceCode and
            // Price, in that order.
            return db.ExecuteSql("insert into MdcChsPrice values (@p0, @p1, @p2)", p.ChsMdcID, p.PriceCode, p.Price);
        }

        public float GetMdcChsPrice(string chsMdcID, string priceCode)
        {
            // A missing pair gives 0. The (float) cast unboxes, so Price must come back as a
            // single-precision value.
            return (float)db.GetScalar("select coalesce((select Price from MdcChsPrice where ChsMdcID=@p0 and PriceCode=@p1 limit 1), 0)", chsMdcID, priceCode);
        }

        public int Delete(string chsMdcID)
        {
            return db.ExecuteSql("delete from MdcChsPrice where ChsMdcID=@p0", chsMdcID);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcChsPrice");
        }

        // Keeps the prices of items that still have a batch in stock.
        public int BackUpCurBatch()
        {
            return db.ExecuteSql("create table TempMdcChsPrice as select * from MdcChsPrice where ChsMdcID in (select ID from MdcChsBatch where Count>0)");
        }

        public int RestoreCurBatch()
        {
            // except all skips copied rows that are already in the table.
            return db.ExecuteSql("insert into MdcChsPrice select * from TempMdcChsPrice except all select * from MdcChsPrice");
        }

        public int DropCurBatch()
        {
            // Without if exists, this fails when TempMdcChsPrice is absent, so it must follow
            // BackUpCurBatch.
            return db.ExecuteSql("drop table TempMdcChsPrice");
        }
    }
}
