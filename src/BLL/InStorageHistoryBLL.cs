/*
 * Reads and writes InStorageHistory, the record of stock receipts, where a batch is identified by
 * a bar code plus its InStorageDate. Every query goes through one AccessDataBase instance with
 * positional @p0, @p1 parameters; reads return DataTables and writes return the count of affected
 * rows. The three Update overloads keep the history in step with edits to a receipt line, a stock
 * item (MdcRoom) or a batch (MdcBatch). BackUpCurBatch, RestoreCurBatch and DropCurBatch share the
 * TempInStorageHistory table: backup creates it, restore copies it back and drop removes it.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class InStorageHistoryBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetInStorage()
        {
            return db.GetDataTable("select * from InStorageHistory");
        }

        public DataTable GetInStorageByID(string id)
        {
            return db.GetDataTable("select * from InStorageHistory where InStorageID=@p0", id);
        }

        public DataTable GetInStorageByBarCode(string barCode)
        {
            // Oldest receipt first, so the last row is the most recent batch of that bar code.
            return db.GetDataTable("select * from InStorageHistory where BarCode=@p0 order by InStorageDate", barCode);
        }

        public DataTable GetSumInStorageByBarCode(string barCode)
        {
            // Coalesce turns the nulls of an unknown bar code into one row of zeros; Amount sums
            // Count*Price per row, so rows (2, 1.5) and (3, 2) give Count 5 and Amount 9.
            return db.GetDataTable("select coalesce(sum(Count),0) as Count, coalesce(sum(Count*Price),0) as Amount from InStorageHistory where BarCode=@p0", barCode);
        }

        public DataTable GetTrackBatch(string barCode, DateTime inStorageDate)
        {
            // Equality on InStorageDate, so the time part of the DateTime must match the stored
            // value too.
            return db.GetDataTable("select * from InStorageHistory where BarCode=@p0 and InStorageDate=@p1", barCode, inStorageDate);
        }

        public DataTable FindInStorage(string where)
        {
            // The argument is appended as is after the table name, so it must carry its own where
            // keyword and any order by; an empty string returns every row.
            return db.GetDataTable("select * from InStorageHistory " + where);
        }

        public bool IsInStore(string barCode, DateTime inDate)
        {
            return Convert.ToInt32(db.GetScalar("select count(*) from InStorageHistory where BarCode=@p0 and InStorageDate=@p1", barCode, inDate)) > 0;
        }

        public bool IsPlanInStore(string barCode, DateTime inDate)
        {
            // Unlike IsInStore this matches the InDate column, not InStorageDate.
            return Convert.ToInt32(db.GetScalar("select count(*) from InStorageHistory where BarCode=@p0 and InDate=@p1", barCode, inDate)) > 0;
        }

        public int Insert(InStorageHistory h)
        {
            return db.ExecuteSql("insert into InStorageHistory (InStorageID, BarCode, ChsCode, Name, Count, Price, Standards, LicenseTitle, SupplyFactoryCode, TypeCode, UnitCode, DrugFormCode, ProductionFactoryCode, ProductionDate, EffectiveDate, InDate, BatchNumber, Worker, InStorageDate) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18)",
                h.InStorageID, h.BarCode, h.ChsCode, h.Name, h.Count, h.Price, h.Standards, h.LicenseTitle, h.SupplyFactoryCode, h.TypeCode, h.UnitCode, h.DrugFormCode, h.ProductionFactoryCode, h.ProductionDate, h.EffectiveDate, h.InDate, h.BatchNumber, h.Worker, h.InStorageDate);
        }

        // Rewrites the history of the batch (BarCode, InStorageDate), the key IsInStore checks.
        public int Update(InStorageHistory h)
        {
            // BarCode and InStorageDate serve only as the key, so this call cannot move a row to
            // another batch, and InStorageID is left as it was; returns 0 when no row has that
            // key.
            return db.ExecuteSql("update InStorageHistory set ChsCode=@p0, Name=@p1, Count=@p2, Price=@p3, Standards=@p4, LicenseTitle=@p5, SupplyFactoryCode=@p6, TypeCode=@p7, UnitCode=@p8, DrugFormCode=@p9, ProductionFactoryCode=@p10, ProductionDate=@p11, EffectiveDate=@p12, InDate=@p13, BatchNumber=@p14, Worker=@p15 where BarCode=@p16 and InStorageDate=@p17",
                h.ChsCode, h.Name, h.Count, h.Price, h.Standards, h.LicenseTitle, h.SupplyFactoryCode, h.TypeCode, h.UnitCode, h.DrugFormCode, h.ProductionFactoryCode, h.ProductionDate, h.EffectiveDate, h.InDate, h.BatchNumber, h.Worker, h.BarCode, h.InStorageDate);
        }

        // Carries an edited stock item's description into its history.
        public int Update(MdcRoom r)
        {
            // Matches on BarCode alone, so every receipt of the item is rewritten, while counts,
            // prices, dates and supplier stay as they were.
            return db.ExecuteSql("update InStorageHistory set ChsCode=@p0, Name=@p1, Standards=@p2, LicenseTitle=@p3, TypeCode=@p4, UnitCode=@p5, DrugFormCode=@p6, ProductionFactoryCode=@p7 where BarCode=@p8",
                r.ChsCode, r.Name, r.Standards, r.LicenseTitle, r.TypeCode, r.UnitCode, r.DrugFormCode, r.ProductionFactoryCode, r.BarCode);
        }

        // Carries an edited batch's details into the history of that batch.
        public int Update(MdcBatch b)
        {
            // The batch's InPrice goes into the Price column; its counts are not carried over.
            return db.ExecuteSql("update InStorageHistory set BatchNumber=@p0, ProductionDate=@p1, EffectiveDate=@p2, Price=@p3, SupplyFactoryCode=@p4 where BarCode=@p5 and InStorageDate=@p6",
                b.BatchNumber, b.ProductionDate, b.EffectiveDate, b.InPrice, b.SupplyFactoryCode, b.BarCode, b.InStorageDate);
        }

        public int Delete(string barCode)
        {
            return db.ExecuteSql("delete from InStorageHistory where BarCode=@p0", barCode);
        }

        public int DeleteBatch(string barCode, DateTime inDate)
        {
            return db.ExecuteSql("delete from InStorageHistory where BarCode=@p0 and InStorageDate=@p1", barCode, inDate);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from InStorageHistory");
        }

        // Keeps the rows whose batch still has stock.
        public int BackUpCurBatch()
        {
            // Create table as fails when TempInStorageHistory already exists, so DropCurBatch has
            // to run before a second backup; batches with Count 0 or below are left out.
            return db.ExecuteSql("create table TempInStorageHistory as select * from InStorageHistory h where exists (select 1 from MdcBatch b where b.BarCode=h.BarCode and b.InStorageDate=h.InStorageDate and b.Count>0)");
        }

        public int RestoreCurBatch()
        {
            // Except all compares whole rows as a multiset, so only missing copies come back: a
            // row held twice in the temp table and once in InStorageHistory is inserted once. Both
            // tables need the same column order, since select * is used on each side.
            return db.ExecuteSql("insert into InStorageHistory select * from TempInStorageHistory except all select * from InStorageHistory");
        }

        public int DropCurBatch()
        {
            // If exists lets this run when no backup was made.
            return db.ExecuteSql("drop table if exists TempInStorageHistory");
        }
    }
}
