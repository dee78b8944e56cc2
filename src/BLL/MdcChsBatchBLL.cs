/*
 * Runs the same batch and sale logic as for bar-coded stock, here for MdcChsBatch rows keyed by ID
 * and InStorageDate and joined to MdcChsRoom by ID. TAKE lowers one batch and writes a RetailChs
 * row, with the item's ID stored as ChsMdcID; OutSell walks batches oldest first and OutBatchSell
 * uses the batch named in retail. Lookups of price, price code and view read the newest batch.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcChsBatchBLL
    {
        /// <summary>
        /// Batches with no matching MdcChsRoom ID drop out of every report built on this join.
        /// </summary>
        private const string BATCH = "select b.*, r.ChsCode, r.Name, r.Standards, r.UnitCode, r.TypeCode, r.ProductionAreaCode from MdcChsBatch b join MdcChsRoom r on r.ID=b.ID";
        private const string TAKE = "update MdcChsBatch set Count=Count-@p2 where ID=@p0 and InStorageDate=@p1; insert into RetailChs (ChsMdcID, InStorageDate, Count, ConsumptionID, Discount, InPrice, OutPrice, PriceCode, RetailDate, UnitCode) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)";
        private AccessDataBase db = new AccessDataBase();

        public void OutSell(string id, int count, RetailChs retail)
        {
            DataTable dt = db.GetDataTable("select * from MdcChsBatch where ID=@p0 order by InStorageDate", id);
            // Example: count 5 against batches of 2 and 8: the older gives 2, the newer the other
            // 3. With a single batch it takes the whole count, whatever it holds.
            foreach (DataRow row in dt.Rows)
            {
                // Oldest batch first; the newest batch takes whatever the others cannot cover.
                int take = dt.Rows.IndexOf(row) == dt.Rows.Count - 1 ? count : Math.Min(count, Math.Max((int)row["Count"], 0));
                // A batch with no stock, or a count already met, adds no RetailChs row.
                if (take == 0)
                {
                    continue;
                }
                // InPrice is read from the batch row, so one sale spread over two batches can
                // record two different purchase prices.
                db.ExecuteSql(TAKE, id, row["InStorageDate"], take, retail.ConsumptionID, retail.Discount, row["InPrice"], retail.OutPrice, retail.PriceCode, retail.RetailDate, retail.UnitCode);
                count -= take;
            }
        }

        public void OutBatchSell(string id, int count, RetailChs retail)
        {
            // The batch and its purchase price come from retail rather than from the table.
            db.ExecuteSql(TAKE, id, retail.InStorageDate, count, retail.ConsumptionID, retail.Discount, retail.InPrice, retail.OutPrice, retail.PriceCode, retail.RetailDate, retail.UnitCode);
        }

        public int OutBatchStorage(string id, DateTime inStorageDate, int count)
        {
            return db.ExecuteSql("update MdcChsBatch set Count=Count-@p2 where ID=@p0 and InStorageDate=@p1", id, inStorageDate, count);
        }

        public MdcChsBatchView GetMdcChsBatchView(string id)
        {
            return ToView(db.GetDataTable("select * from MdcChsBatch where ID=@p0 order by InStorageDate desc limit 1", id));
        }

        public MdcChsBatchView GetMdcChsBatch(string id, DateTime inStorageDate)
        {
            return ToView(db.GetDataTable("select * from MdcChsBatch where ID=@p0 and InStorageDate=@p1", id, inStorageDate));
        }

        public float GetOutPrice(string id)
        {
            // Falls back to 0 for an ID with no batch.
            return (float)db.GetScalar("select coalesce((select OutPrice from MdcChsBatch where ID=@p0 order by InStorageDate desc limit 1), 0)", id);
        }

        public string GetPriceCode(string id)
        {
            // Falls back to an empty string when there is no batch.
            return (string)db.GetScalar("select coalesce((select PriceCode from MdcChsBatch where ID=@p0 order by InStorageDate desc limit 1), '')", id);
        }

        // Drops the batch this item got from today's receipt.
        public int InStorageDelete(string id)
        {
            // Matches only a batch whose InStorageDate equals today's date at midnight.
            return db.ExecuteSql("delete from MdcChsBatch where ID=@p0 and InStorageDate=@p1", id, DateTime.Now.Date);
        }

        // The price date starts as the day the batch came in.
        public int Insert(MdcChsBatch b)
        {
            // Values go in by table column order, with @p1 reused for the ninth column.
            return db.ExecuteSql("insert into MdcChsBatch values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p1)", b.ID, b.InStorageDate, b.SupplyFactoryCode, b.InCount, b.Count, b.InPrice, b.OutPrice, b.PriceCode);
        }

        public int Update(MdcChsBatch b)
        {
            // ID and InStorageDate only find the row and are never changed here.
            return db.ExecuteSql("update MdcChsBatch set SupplyFactoryCode=@p2, InCount=@p3, Count=@p4, InPrice=@p5, OutPrice=@p6, PriceCode=@p7 where ID=@p0 and InStorageDate=@p1", b.ID, b.InStorageDate, b.SupplyFactoryCode, b.InCount, b.Count, b.InPrice, b.OutPrice, b.PriceCode);
        }

        public int UpdatePriceDate(string id, DateTime inDate, DateTime editDate)
        {
            return db.ExecuteSql("update MdcChsBatch set PriceDate=@p2 where ID=@p0 and InStorageDate=@p1", id, inDate, editDate);
        }

        public DataTable GetPriceInfoByInStr(DateTime start, DateTime end)
        {
            // Both dates inclusive; ordered by receipt date.
            return db.GetDataTable(BATCH + " where b.InStorageDate between @p0 and @p1 order by b.InStorageDate", start, end);
        }

        public DataTable GetPriceInfo(DateTime start, DateTime end)
        {
            // Filters on PriceDate, which Insert sets and UpdatePriceDate moves.
            return db.GetDataTable(BATCH + " where b.PriceDate between @p0 and @p1 order by b.PriceDate", start, end);
        }

        public DataTable GetPriceInfoByChs(string chs)
        {
            return db.GetDataTable(BATCH + " where r.ChsCode ilike @p0 || '%' order by b.ID, b.InStorageDate", chs);
        }

        public DataTable GetPriceInfo(string id)
        {
            return db.GetDataTable(BATCH + " where b.ID=@p0 order by b.InStorageDate", id);
        }

        public DataTable GetMdcChsBatch(string id)
        {
            return db.GetDataTable(BATCH + " where b.ID=@p0 order by b.InStorageDate", id);
        }

        public DataTable GetScrapsMdcChsBatchByID(string id)
        {
            // Batches with Count above 0 only.
            return db.GetDataTable(BATCH + " where b.ID=@p0 and b.Count>0 order by b.InStorageDate", id);
        }

        public DataTable GetScrapsMdcChsBatchByChsCode(string chsCode)
        {
            return db.GetDataTable(BATCH + " where r.ChsCode ilike @p0 || '%' and b.Count>0 order by b.ID, b.InStorageDate", chsCode);
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from MdcChsBatch where ID=@p0", id);
        }

        public int Delete(string id, DateTime inDate)
        {
            return db.ExecuteSql("delete from MdcChsBatch where ID=@p0 and InStorageDate=@p1", id, inDate);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcChsBatch");
        }

        private static MdcChsBatchView ToView(DataTable dt)
        {
            MdcChsBatchView view = new MdcChsBatchView();
            if (dt.Rows.Count == 0)
            {
                // No row gives an empty view, not null.
                return view;
            }
            DataRow row = dt.Rows[0];
            // Only the first row is read; a null number or date in it makes its cast throw.
            view.ID = row["ID"].ToString();
            view.InStorageDate = (DateTime)row["InStorageDate"];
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
