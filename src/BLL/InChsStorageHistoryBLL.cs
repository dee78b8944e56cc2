/*
 * Keeps the record of received herbal lines, where a batch is one herbal ID plus its
 * InStorageDate. It serves history and sum reads, existence tests, updates that follow edits to a
 * stock item or batch, and deletes by item, batch or table. A keep-and-restore cycle through
 * TempInChsStorageHistory spares rows whose batch still has stock.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class InChsStorageHistoryBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetInChsStorage()
        {
            return db.GetDataTable("select * from InChsStorageHistory");
        }

        public DataTable GetInChsStorageByID(string inStorageID)
        {
            return db.GetDataTable("select * from InChsStorageHistory where InStorageID=@p0", inStorageID);
        }

        public DataTable GetInChsStorageByChsMdcID(string chsMdcID)
        {
            return db.GetDataTable("select * from InChsStorageHistory where ChsMdcID=@p0 order by InStorageDate", chsMdcID);
        }

        public DataTable GetSumInChsStorageByChsMdcID(string id)
        {
            // Sums count and count times price over every receipt of the item, e.g. 10 at 2.0 and
            // 5 at 3.0 give Count 15 and Amount 35. Both are 0 when the item has no receipts.
            return db.GetDataTable("select coalesce(sum(Count),0) as Count, coalesce(sum(Count*Price),0) as Amount from InChsStorageHistory where ChsMdcID=@p0", id);
        }

        public DataTable GetTrackChsBatch(string id, DateTime inDate)
        {
            return db.GetDataTable("select * from InChsStorageHistory where ChsMdcID=@p0 and InStorageDate=@p1", id, inDate);
        }

        public bool IsInStore(string chsMdcID, DateTime inDate)
        {
            // Matches the batch date InStorageDate, while IsPlanInStore below tests InDate
            // instead.
            return Convert.ToInt32(db.GetScalar("select count(*) from InChsStorageHistory where ChsMdcID=@p0 and InStorageDate=@p1", chsMdcID, inDate)) > 0;
        }

        public bool IsPlanInStore(string id, DateTime inDate)
        {
            return Convert.ToInt32(db.GetScalar("select count(*) from InChsStorageHistory where ChsMdcID=@p0 and InDate=@p1", id, inDate)) > 0;
        }

        public int Insert(InChsStorageHistory h)
        {
            return db.ExecuteSql("insert into InChsStorageHistory (InStorageID, ChsMdcID, ChsCode, Name, Count, Price, Standards, SupplyFactoryCode, TypeCode, UnitCode, ProductionAreaCode, InDate, Worker, InStorageDate) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)",
                h.InStorageID, h.ChsMdcID, h.ChsCode, h.Name, h.Count, h.Price, h.Standards, h.SupplyFactoryCode, h.TypeCode, h.UnitCode, h.ProductionAreaCode, h.InDate, h.Worker, h.InStorageDate);
        }

        // Carries an edited stock item's description into its history.
        public int Update(MdcChsRoom r)
        {
            // Every row of the item takes the new description, whatever batch it came from.
            return db.ExecuteSql("update InChsStorageHistory set ChsCode=@p0, Name=@p1, Standards=@p2, TypeCode=@p3, UnitCode=@p4, ProductionAreaCode=@p5 where ChsMdcID=@p6",
                r.ChsCode, r.Name, r.Standards, r.TypeCode, r.UnitCode, r.ProductionAreaCode, r.ID);
        }

        // Carries an edited batch's details into the history of that batch.
        public int Update(MdcChsBatch b)
        {
            // Only rows of that batch change, and the history Price takes the batch's InPrice.
            return db.ExecuteSql("update InChsStorageHistory set Price=@p0, SupplyFactoryCode=@p1 where ChsMdcID=@p2 and InStorageDate=@p3",
                b.InPrice, b.SupplyFactoryCode, b.ID, b.InStorageDate);
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from InChsStorageHistory where ChsMdcID=@p0", id);
        }

        public int Delete(string id, DateTime inDate)
        {
            // Removes one batch's rows and leaves the item's other batches.
            return db.ExecuteSql("delete from InChsStorageHistory where ChsMdcID=@p0 and InStorageDate=@p1", id, inDate);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from InChsStorageHistory");
        }

        // Keeps the rows whose batch still has stock.
        public int BackUpCurBatch()
        {
            // A row whose batch has Count 0, or has no batch row at all, is left out of the kept
            // copy.
            return db.ExecuteSql("create table TempInChsStorageHistory as select * from InChsStorageHistory h where exists (select 1 from MdcChsBatch b where b.ID=h.ChsMdcID and b.InStorageDate=h.InStorageDate and b.Count>0)");
        }

        public int RestoreCurBatch()
        {
            // except all adds only kept rows not already present, so a second restore adds
            // nothing.
            return db.ExecuteSql("insert into InChsStorageHistory select * from TempInChsStorageHistory except all select * from InChsStorageHistory");
        }

        public int DropCurBatch()
        {
            // The if exists lets this run even when no backup was made.
            return db.ExecuteSql("drop table if exists TempInChsStorageHistory");
        }
    }
}
