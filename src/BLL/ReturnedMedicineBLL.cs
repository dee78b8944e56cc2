/*
 * Reads and writes the ReturnedMedicine table through AccessDataBase, and copies part of it to
 * TempReturnedMedicine and back. BackUpCurBatch creates the copy, RestoreCurBatch puts missing
 * rows back, and DropCurBatch removes the copy so that the next backup can create it again.
 */
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class ReturnedMedicineBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public int Insert(ReturnedMedicine returnedMedicine)
        {
            ReturnedMedicine r = returnedMedicine;
            // Arguments bind by position to @p0..@p12, so their order must follow the column list.
            return db.ExecuteSql("insert into ReturnedMedicine (BarCode, ConsumptionID, Count, Discount, InPrice, OutPrice, PayWay, RetailDate, RetailWorker, ReturnDate, ReturnWorker, UnitCode, Reason) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                r.BarCode, r.ConsumptionID, r.Count, r.Discount, r.InPrice, r.OutPrice, r.PayWay, r.RetailDate, r.RetailWorker, r.ReturnDate, r.ReturnWorker, r.UnitCode, r.Reason);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from ReturnedMedicine");
        }

        // Runs after ConsumptionBLL.BackUpCurBatch: keeps the returns of the kept consumptions.
        public int BackUpCurBatch()
        {
            // create table ... as fails if TempReturnedMedicine already exists, so DropCurBatch
            // must have run since the last backup.
            return db.ExecuteSql("create table TempReturnedMedicine as select * from ReturnedMedicine where ConsumptionID in (select ID from TempConsumption)");
        }

        public int RestoreCurBatch()
        {
            // except all inserts only the copies the live table lacks and counts duplicates: a row
            // held twice in the copy and once in ReturnedMedicine is inserted once.
            return db.ExecuteSql("insert into ReturnedMedicine select * from TempReturnedMedicine except all select * from ReturnedMedicine");
        }

        public int DropCurBatch()
        {
            return db.ExecuteSql("drop table TempReturnedMedicine");
        }
    }
}
