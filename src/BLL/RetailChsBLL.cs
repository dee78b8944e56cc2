/*
 * Stores and reads RetailChs sale lines, each tied to an item ID (ChsMdcID), a batch identified by
 * InStorageDate, and a consumption. The batch queries start from BATCH and narrow the lines by a
 * prefix of the consumption ID. The backup trio copies the lines of in-stock batches to
 * TempRetailChs and back, and must run as back up, restore, then drop.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class RetailChsBLL
    {
        private const string BATCH = "select * from RetailChs where ChsMdcID = @p0 and InStorageDate = @p1";
        private AccessDataBase db = new AccessDataBase();

        public int Insert(RetailChs retail)
        {
            return db.ExecuteSql("insert into RetailChs (ChsMdcID, ConsumptionID, Count, Discount, InPrice, OutPrice, RetailDate, UnitCode, InStorageDate, PriceCode) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                retail.ChsMdcID, retail.ConsumptionID, retail.Count, retail.Discount, retail.InPrice, retail.OutPrice, retail.RetailDate, retail.UnitCode, retail.InStorageDate, retail.PriceCode);
        }

        public DataTable GetRetailChsList(string consumptionID)
        {
            return db.GetDataTable("select r.*, m.Name, m.Standards from RetailChs r left join MdcChsRoom m on m.ID = r.ChsMdcID where r.ConsumptionID = @p0 order by r.ChsMdcID, r.InStorageDate", consumptionID);
        }

        public DataTable GetOutRetailChs(string chsMdcID, DateTime inDate)
        {
            // Only lines whose consumption ID begins with CZ. The left join adds the contact shop,
            // which is null where OutContactShop has no row for the consumption.
            return db.GetDataTable("select r.*, o.ContactShopCode from RetailChs r left join OutContactShop o on o.ConsumptionID = r.ConsumptionID where r.ChsMdcID = @p0 and r.InStorageDate = @p1 and r.ConsumptionID like 'CZ%' order by r.RetailDate", chsMdcID, inDate);
        }

        public DataTable GetRetailChs(string chsMdcID, DateTime inDate, string preConsumptionIDCode)
        {
            // preConsumptionIDCode is used as a prefix of the consumption ID, and the lines come
            // earliest sale first.
            return db.GetDataTable(BATCH + " and ConsumptionID like @p2 || '%' order by RetailDate", chsMdcID, inDate, preConsumptionIDCode);
        }

        public DataTable GetCheckRetailChs(string chsMdcID, DateTime inDate)
        {
            // Only lines whose consumption ID begins with PZ.
            return db.GetDataTable(BATCH + " and ConsumptionID like 'PZ%' order by RetailDate", chsMdcID, inDate);
        }

        public DataTable GetSumRetailChs(string chsMdcID, DateTime inDate, string preConsumptionIDCode)
        {
            // coalesce gives one row with Count 0 when nothing matches, so callers always get a
            // number.
            return db.GetDataTable("select coalesce(sum(Count), 0) as Count from RetailChs where ChsMdcID = @p0 and InStorageDate = @p1 and ConsumptionID like @p2 || '%'", chsMdcID, inDate, preConsumptionIDCode);
        }

        public DataTable GetRetailChs(string id)
        {
            // Every line of the item across all its batches, earliest sale first.
            return db.GetDataTable("select * from RetailChs where ChsMdcID = @p0 order by RetailDate", id);
        }

        public DataTable GetRetailChs(string chsMdcID, DateTime inDate)
        {
            return db.GetDataTable(BATCH + " order by RetailDate", chsMdcID, inDate);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from RetailChs");
        }

        public int Delete(string id, DateTime inStorageDate)
        {
            // Removes every line of one batch of the item, whatever consumption it belongs to.
            return db.ExecuteSql("delete from RetailChs where ChsMdcID = @p0 and InStorageDate = @p1", id, inStorageDate);
        }

        public int BackUpCurBatch()
        {
            // The item ID here is compared with MdcChsBatch's ID column; only batches with Count
            // above 0 keep their lines. The copy fails if TempRetailChs still exists.
            return db.ExecuteSql("create table TempRetailChs as select * from RetailChs where (ChsMdcID, InStorageDate) in (select ID, InStorageDate from MdcChsBatch where Count > 0)");
        }

        public int RestoreCurBatch()
        {
            // except all inserts only the copies missing from RetailChs, so lines that are still
            // present are not doubled.
            return db.ExecuteSql("insert into RetailChs select * from TempRetailChs except all select * from RetailChs");
        }

        public int DropCurBatch()
        {
            // Must come after RestoreCurBatch, and before the next BackUpCurBatch can create the
            // table again.
            return db.ExecuteSql("drop table TempRetailChs");
        }
    }
}
