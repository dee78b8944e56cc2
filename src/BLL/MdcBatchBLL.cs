/*
 * Manages stock batches in MdcBatch, each keyed by bar code and InStorageDate, and the sales drawn
 * from them. A sale goes through TAKE, which lowers one batch's Count and writes the matching
 * Retail row in a single command; OutSell spreads a quantity over batches oldest first, while
 * OutBatchSell charges one chosen batch. Price and view lookups use the newest batch, and the
 * report queries join each batch to its MdcRoom item through BATCH.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcBatchBLL
    {
        /// <summary>
        /// Inner join, so a batch whose bar code has no MdcRoom row is left out; callers append a
        /// clause starting with a space and where.
        /// </summary>
        private const string BATCH = "select b.*, r.ChsCode, r.Name, r.Standards, r.UnitCode, r.TypeCode, r.DrugFormCode, r.ProductionFactoryCode from MdcBatch b join MdcRoom r on r.BarCode=b.BarCode";
        private const string TAKE = "update MdcBatch set Count=Count-@p2 where BarCode=@p0 and InStorageDate=@p1; insert into Retail (BarCode, InStorageDate, Count, ConsumptionID, Discount, InPrice, OutPrice, PriceCode, RetailDate, UnitCode) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)";
        private AccessDataBase db = new AccessDataBase();

        public void OutSell(string barCode, int count, Retail retail)
        {
            // With no batches the loop does nothing, so no stock moves and no Retail row is
            // written.
            DataTable dt = db.GetDataTable("select * from MdcBatch where BarCode=@p0 order by InStorageDate", barCode);
            // Example: count 10 against batches holding 4, 0 and 3, oldest first: the first gives
            // 4, the second gives 0 and is skipped, and the last takes the remaining 6. Math.Max
            // reads a negative Count as 0, and once count reaches 0 every later take is 0.
            foreach (DataRow row in dt.Rows)
            {
                // Oldest batch first; the newest batch takes whatever the others cannot cover.
                int take = dt.Rows.IndexOf(row) == dt.Rows.Count - 1 ? count : Math.Min(count, Math.Max((int)row["Count"], 0));
                // Skipping zero takes keeps Retail free of rows with Count 0.
                if (take == 0)
                {
                    continue;
                }
                // Each batch used gets its own Retail row priced at that batch's InPrice; the rest
                // of the row comes from retail.
                db.ExecuteSql(TAKE, barCode, row["InStorageDate"], take, retail.ConsumptionID, retail.Discount, row["InPrice"], retail.OutPrice, retail.PriceCode, retail.RetailDate, retail.UnitCode);
                count -= take;
            }
        }

        public void OutBatchSell(string barCode, int count, Retail retail)
        {
            // The batch and its InPrice come from retail, and count is subtracted without looking
            // at the stock left.
            db.ExecuteSql(TAKE, barCode, retail.InStorageDate, count, retail.ConsumptionID, retail.Discount, retail.InPrice, retail.OutPrice, retail.PriceCode, retail.RetailDate, retail.UnitCode);
        }

        public int OutBatchStorage(string barCode, DateTime inStorageDate, int count)
        {
            return db.ExecuteSql("update MdcBatch set Count=Count-@p2 where BarCode=@p0 and InStorageDate=@p1", barCode, inStorageDate, count);
        }

        public int ReturnMdcRoom(string barCode, int count)
        {
            // Adds to the newest batch only; for a bar code with no batch the subquery is null,
            // nothing matches and 0 is returned.
            return db.ExecuteSql("update MdcBatch set Count=Count+@p1 where BarCode=@p0 and InStorageDate=(select max(InStorageDate) from MdcBatch where BarCode=@p0)", barCode, count);
        }

        public MdcBatchView GetMdcBatchView(string barCode)
        {
            // Newest batch, or an empty view when the bar code has none.
            return ToView(db.GetDataTable("select * from MdcBatch where BarCode=@p0 order by InStorageDate desc limit 1", barCode));
        }

        public MdcBatchView GetMdcBatch(string barCode, DateTime inStorageDate)
        {
            return ToView(db.GetDataTable("select * from MdcBatch where BarCode=@p0 and InStorageDate=@p1", barCode, inStorageDate));
        }

        public float GetOutPrice(string barCode)
        {
            // 0 when the bar code has no batch, otherwise the newest batch's OutPrice.
            return (float)db.GetScalar("select coalesce((select OutPrice from MdcBatch where BarCode=@p0 order by InStorageDate desc limit 1), 0)", barCode);
        }

        public string GetPriceCode(string barCode)
        {
            return (string)db.GetScalar("select coalesce((select PriceCode from MdcBatch where BarCode=@p0 order by InStorageDate desc limit 1), '')", barCode);
        }

        // Drops the batch this bar code got from today's receipt.
        public int InStorageDelete(string barCode)
        {
            // DateTime.Now.Date is midnight today, so only a batch stored with today's date and no
            // time part is removed.
            return db.ExecuteSql("delete from MdcBatch where BarCode=@p0 and InStorageDate=@p1", barCode, DateTime.Now.Date);
        }

        // The price date starts as the day the batch came in.
        public int Insert(MdcBatch b)
        {
            // No column list, so values follow the table's column order; @p1 is bound twice,
            // making the twelfth column equal to InStorageDate.
            return db.ExecuteSql("insert into MdcBatch values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p1)", b.BarCode, b.InStorageDate, b.BatchNumber, b.ProductionDate, b.EffectiveDate, b.SupplyFactoryCode, b.InCount, b.Count, b.InPrice, b.OutPrice, b.PriceCode);
        }

        public int Update(MdcBatch b)
        {
            // The key columns only locate the row; PriceDate is left to UpdatePriceDate.
            return db.ExecuteSql("update MdcBatch set BatchNumber=@p2, ProductionDate=@p3, EffectiveDate=@p4, SupplyFactoryCode=@p5, InCount=@p6, Count=@p7, InPrice=@p8, OutPrice=@p9, PriceCode=@p10 where BarCode=@p0 and InStorageDate=@p1", b.BarCode, b.InStorageDate, b.BatchNumber, b.ProductionDate, b.EffectiveDate, b.SupplyFactoryCode, b.InCount, b.Count, b.InPrice, b.OutPrice, b.PriceCode);
        }

        public int UpdatePriceDate(string barCode, DateTime inDate, DateTime editDate)
        {
            return db.ExecuteSql("update MdcBatch set PriceDate=@p2 where BarCode=@p0 and InStorageDate=@p1", barCode, inDate, editDate);
        }

        public DataTable GetBatchPriceInfoInStr(DateTime start, DateTime end)
        {
            // Between includes both ends.
            return db.GetDataTable(BATCH + " where b.InStorageDate between @p0 and @p1 order by b.InStorageDate", start, end);
        }

        public DataTable GetBatchPriceInfo(DateTime start, DateTime end)
        {
            return db.GetDataTable(BATCH + " where b.PriceDate between @p0 and @p1 order by b.PriceDate", start, end);
        }

        public DataTable GetBatchPriceInfoByChs(string chs)
        {
            return db.GetDataTable(BATCH + " where r.ChsCode ilike @p0 || '%' order by b.BarCode, b.InStorageDate", chs);
        }

        public DataTable GetBatchPriceInfo(string barCode)
        {
            return db.GetDataTable(BATCH + " where b.BarCode=@p0 order by b.InStorageDate", barCode);
        }

        public DataTable GetMdcBatch(string barCode)
        {
            return db.GetDataTable(BATCH + " where b.BarCode=@p0 order by b.InStorageDate", barCode);
        }

        public DataTable GetScrapsMdcBatchByBarCode(string barCode)
        {
            // Only batches that still hold stock.
            return db.GetDataTable(BATCH + " where b.BarCode=@p0 and b.Count>0 order by b.InStorageDate", barCode);
        }

        public DataTable GetScrapsMdcBatchByChsCode(string chsCode)
        {
            return db.GetDataTable(BATCH + " where r.ChsCode ilike @p0 || '%' and b.Count>0 order by b.BarCode, b.InStorageDate", chsCode);
        }

        public int Delete(string barCode)
        {
            return db.ExecuteSql("delete from MdcBatch where BarCode=@p0", barCode);
        }

        public int Delete(string barCode, DateTime inDate)
        {
            return db.ExecuteSql("delete from MdcBatch where BarCode=@p0 and InStorageDate=@p1", barCode, inDate);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcBatch");
        }

        private static MdcBatchView ToView(DataTable dt)
        {
            MdcBatchView view = new MdcBatchView();
            // An empty result gives a view with default fields rather than null.
            if (dt.Rows.Count == 0)
            {
                return view;
            }
            DataRow row = dt.Rows[0];
            view.BarCode = row["BarCode"].ToString();
            // Direct casts throw InvalidCastException on a null database value, while the ToString
            // fields turn null into an empty string.
            view.InStorageDate = (DateTime)row["InStorageDate"];
            view.BatchNumber = row["BatchNumber"].ToString();
            view.ProductionDate = (DateTime)row["ProductionDate"];
            view.EffectiveDate = (DateTime)row["EffectiveDate"];
            view.SupplyFactoryCode = row["SupplyFactoryCode"].ToString();
            view.InCount = (int)row["InCount"];
            view.Count = (int)row["Count"];
            view.InPrice = (float)row["InPrice"];
            view.OutPrice = (float)row["OutPrice"];
            view.PriceCode = row["PriceCode"].ToString();
            return view;
        }
    }
}
