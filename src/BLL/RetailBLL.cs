/*
 * Stores and reads Retail sale lines, each tied to a drug bar code, a batch identified by
 * InStorageDate, and a consumption. The batch queries start from BATCH and narrow the lines by a
 * prefix of the consumption ID. For a return, GetReturnMedicine reads the summed lines, and Update
 * then takes the returned count off one line. BackUpCurBatch, RestoreCurBatch and DropCurBatch
 * copy the lines of batches still in stock to TempRetail and back, in that order.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class RetailBLL
    {
        private const string BATCH = "select * from Retail where BarCode = @p0 and InStorageDate = @p1";
        private AccessDataBase db = new AccessDataBase();

        public int Insert(Retail retail)
        {
            return db.ExecuteSql("insert into Retail (BarCode, ConsumptionID, Count, Discount, InPrice, OutPrice, RetailDate, UnitCode, InStorageDate, PriceCode) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                retail.BarCode, retail.ConsumptionID, retail.Count, retail.Discount, retail.InPrice, retail.OutPrice, retail.RetailDate, retail.UnitCode, retail.InStorageDate, retail.PriceCode);
        }

        public DataTable GetRetailList(string consumptionID)
        {
            return db.GetDataTable("select r.*, m.Name, m.Standards from Retail r left join MdcRoom m on m.BarCode = r.BarCode where r.ConsumptionID = @p0 order by r.BarCode, r.InStorageDate", consumptionID);
        }

        // One row per drug of the consumption (its batch lines summed), with what a return needs.
        public DataTable GetReturnMedicine(string consumptionID)
        {
            // Lines from several batches of one drug merge into one row whose Count is their sum.
            // Batch lines of 3 and 2 show 5, and once returns bring the sum to 0 the having clause
            // drops the row. InPrice takes the highest of the batch prices, and PayWayCode the
            // largest pay way recorded for the consumption.
            return db.GetDataTable("select r.BarCode, r.ConsumptionID, m.Name, m.Standards, r.UnitCode, sum(r.Count) as Count, r.Discount, max(r.InPrice) as InPrice, r.OutPrice, r.RetailDate, c.Worker as RetailWorker, "
                + "(select max(PayWay) from ConsumptionPay where ConsumptionID = r.ConsumptionID) as PayWayCode, m.IsFraction, m.FractionBase "
                + "from Retail r join Consumption c on c.ID = r.ConsumptionID left join MdcRoom m on m.BarCode = r.BarCode where r.ConsumptionID = @p0 "
                + "group by r.BarCode, r.ConsumptionID, m.Name, m.Standards, r.UnitCode, r.Discount, r.OutPrice, r.RetailDate, c.Worker, m.IsFraction, m.FractionBase having sum(r.Count) > 0", consumptionID);
        }

        // The returned count comes off the newest batch's line, where ReturnMdcRoom puts it back.
        public int Update(string barCode, string consumptionID, int count)
        {
            // With an older batch line of 3 and a newer one of 2, returning 1 leaves the newer
            // line at 1 and the older one at 3. ctid targets that single stored row, even though
            // Retail is not selected by a key.
            return db.ExecuteSql("update Retail set Count = Count - @p2 where ctid = (select ctid from Retail where BarCode = @p0 and ConsumptionID = @p1 order by InStorageDate desc limit 1)", barCode, consumptionID, count);
        }

        public DataTable GetRetail(string barCode, DateTime inDate, string preConsumptionIDCode)
        {
            // preConsumptionIDCode is used as a prefix, so 'AB' selects lines whose consumption ID
            // starts with AB, earliest sale first.
            return db.GetDataTable(BATCH + " and ConsumptionID like @p2 || '%' order by RetailDate", barCode, inDate, preConsumptionIDCode);
        }

        public DataTable GetCheckRetail(string barCode, DateTime inDate)
        {
            // Only lines whose consumption ID begins with PX.
            return db.GetDataTable(BATCH + " and ConsumptionID like 'PX%' order by RetailDate", barCode, inDate);
        }

        public DataTable GetSumRetail(string barCode, DateTime inDate, string preConsumptionIDCode)
        {
            // coalesce gives one row with Count 0 when no line matches, instead of a null sum.
            return db.GetDataTable("select coalesce(sum(Count), 0) as Count from Retail where BarCode = @p0 and InStorageDate = @p1 and ConsumptionID like @p2 || '%'", barCode, inDate, preConsumptionIDCode);
        }

        public DataTable GetOutRetail(string barCode, DateTime inDate)
        {
            // Only lines whose consumption ID begins with CX. The left join adds the shop recorded
            // in OutContactShop, which is null where none was recorded.
            return db.GetDataTable("select r.*, o.ContactShopCode from Retail r left join OutContactShop o on o.ConsumptionID = r.ConsumptionID where r.BarCode = @p0 and r.InStorageDate = @p1 and r.ConsumptionID like 'CX%' order by r.RetailDate", barCode, inDate);
        }

        public DataTable GetRetail(string barCode, DateTime inDate)
        {
            return db.GetDataTable(BATCH + " order by RetailDate", barCode, inDate);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from Retail");
        }

        public int Delete(string barCode, DateTime inStorageDate)
        {
            // Removes every line of one batch, whatever consumption it belongs to.
            return db.ExecuteSql("delete from Retail where BarCode = @p0 and InStorageDate = @p1", barCode, inStorageDate);
        }

        public int BackUpCurBatch()
        {
            // Copies only lines whose bar code and InStorageDate pair matches a MdcBatch row with
            // Count above 0, so lines of empty batches are not kept. The copy fails if TempRetail
            // still exists from an earlier backup.
            return db.ExecuteSql("create table TempRetail as select * from Retail where (BarCode, InStorageDate) in (select BarCode, InStorageDate from MdcBatch where Count > 0)");
        }

        public int RestoreCurBatch()
        {
            // except all inserts only the copies missing from Retail, so running it while the
            // lines are still present adds nothing.
            return db.ExecuteSql("insert into Retail select * from TempRetail except all select * from Retail");
        }

        public int DropCurBatch()
        {
            return db.ExecuteSql("drop table TempRetail");
        }
    }
}
