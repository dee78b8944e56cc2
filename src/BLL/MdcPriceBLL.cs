/*
 * Keeps one price per drug BarCode and price code in MdcPrice. It also has the backup, restore and
 * drop steps that keep the prices of items with a batch in stock across a full Delete().
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcPriceBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable SelectMdcPrice(string barCode, string code)
        {
            return db.GetDataTable("select * from MdcPrice where BarCode=@p0 and PriceCode=@p1", barCode, code);
        }

        public int UpdateMdcPrice(MdcPrice p)
        {
            // Arguments fill @p0..@p2 in order, so Price is the third argument though it is first
            // in the SQL.
            return db.ExecuteSql("update MdcPrice set Price=@p2 where BarCode=@p0 and PriceCode=@p1", p.BarCode, p.PriceCode, p.Price);
        }

        public int Insert(MdcPrice p)
        {
            // This insert is positional: the table's columns must be BarCode, PriceCode and Price,
            // in that order.
            return db.ExecuteSql("insert into MdcPrice values (@p0, @p1, @p2)", p.BarCode, p.PriceCode, p.Price);
        }

        public float GetMdcPrice(string barCode, string priceCode)
        {
            // A missing pair gives 0. The (float) cast unboxes, so the value must come back as
            // single precision.
            return (float)db.GetScalar("select coalesce((select Price from MdcPrice where BarCode=@p0 and PriceCode=@p1 limit 1), 0)", barCode, priceCode);
        }

        public int Delete(string barCode)
        {
            return db.ExecuteSql("delete from MdcPrice where BarCode=@p0", barCode);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcPrice");
        }

        // Keeps the prices of items that still have a batch in stock.
        public int BackUpCurBatch()
        {
            return db.ExecuteSql("create table TempMdcPrice as select * from MdcPrice where BarCode in (select BarCode from MdcBatch where Count>0)");
        }

        public int RestoreCurBatch()
        {
            // except all skips copied rows that are already in the table.
            return db.ExecuteSql("insert into MdcPrice select * from TempMdcPrice except all select * from MdcPrice");
        }

        public int DropCurBatch()
        {
            // Without if exists, this fails when TempMdcPrice is absent, so it must follow
            // BackUpCurBatch.
            return db.ExecuteSql("drop table TempMdcPrice");
        }
    }
}
