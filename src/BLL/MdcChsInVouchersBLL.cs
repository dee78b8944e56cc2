/*
 * Stores receipt vouchers in MdcChsInVouchers, each under a string ID that can be built from a
 * prefix and four digits. GetMaxID finds the highest such number for a prefix, the four navigation
 * queries step through vouchers in ID order, and UpdateIn marks a voucher as received.
 * BackUpCurBatch, RestoreCurBatch and DropCurBatch share TempMdcChsInVouchers and have to run in
 * that order.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcChsInVouchersBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetMdcChsInVouchersByNo(string no)
        {
            // Compares the last four characters of the ID, so "0007" finds that number under any
            // prefix.
            return db.GetDataTable("select * from MdcChsInVouchers where right(ID,4)=@p0 order by ID", no);
        }

        public DataTable GetMdcChsInVouchers(string id)
        {
            return db.GetDataTable("select * from MdcChsInVouchers where ID=@p0", id);
        }

        public DataTable GetMdcChsInVouchers()
        {
            return db.GetDataTable("select * from MdcChsInVouchers order by ID");
        }

        public int GetMdcInVouchersCount()
        {
            return Convert.ToInt32(db.GetScalar("select count(*) from MdcChsInVouchers"));
        }

        public int Insert(MdcChsInVouchers v)
        {
            return db.ExecuteSql("insert into MdcChsInVouchers (ID, VoucherNo, VoucherDate, InStorageType, SupplyFactory, InWorker, IsIn, Memo) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                v.ID, v.VoucherNo, v.VoucherDate, v.InStorageType, v.SupplyFactory, v.InWorker, v.IsIn, v.Memo);
        }

        public int UpdateIn(string id)
        {
            return db.ExecuteSql("update MdcChsInVouchers set IsIn=true where ID=@p0", id);
        }

        // The highest 4-digit number that follows preID in an ID, 0 when there is none.
        public int GetMaxID(string preID)
        {
            // Example: with preID "RK" and IDs RK0003, RK0012 and RK12A4, the last fails the
            // four-digit pattern and the result is 12; ~ is a PostgreSQL regular expression match.
            return Convert.ToInt32(db.GetScalar("select coalesce(max(cast(substr(ID, length(@p0)+1) as integer)),0) from MdcChsInVouchers where left(ID, length(@p0))=@p0 and substr(ID, length(@p0)+1) ~ '^[0-9]{4}$'", preID));
        }

        // Deletes the vouchers whose ID begins with preID (a whole ID deletes that voucher).
        public int Delete(string preID)
        {
            // Prefix "RK" removes both RK0003 and RK0012.
            return db.ExecuteSql("delete from MdcChsInVouchers where left(ID, length(@p0))=@p0", preID);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcChsInVouchers");
        }

        public DataTable FirstInVouchers()
        {
            return db.GetDataTable("select * from MdcChsInVouchers order by ID limit 1");
        }

        public DataTable NextInVouchers(string id)
        {
            // IDs compare as text, so RK0010 follows RK0009 because the numbers are padded to four
            // digits; an empty table means there is no next voucher.
            return db.GetDataTable("select * from MdcChsInVouchers where ID>@p0 order by ID limit 1", id);
        }

        public DataTable PreviousInVouchers(string id)
        {
            return db.GetDataTable("select * from MdcChsInVouchers where ID<@p0 order by ID desc limit 1", id);
        }

        public DataTable LastInVouchers()
        {
            return db.GetDataTable("select * from MdcChsInVouchers order by ID desc limit 1");
        }

        // Keeps the vouchers with a received line whose batch still has stock.
        public int BackUpCurBatch()
        {
            // A voucher is kept when any of its lines in InChsStorageHistory points at an
            // MdcChsBatch with Count above 0; fails if the temp table already exists.
            return db.ExecuteSql("create table TempMdcChsInVouchers as select * from MdcChsInVouchers v where exists (select 1 from InChsStorageHistory h join MdcChsBatch b on b.ID=h.ChsMdcID and b.InStorageDate=h.InStorageDate where h.InStorageID=v.ID and b.Count>0)");
        }

        public int RestoreCurBatch()
        {
            // Except all adds back only the rows not already present, counting duplicates.
            return db.ExecuteSql("insert into MdcChsInVouchers select * from TempMdcChsInVouchers except all select * from MdcChsInVouchers");
        }

        public int DropCurBatch()
        {
            // If exists lets this run when no backup is present.
            return db.ExecuteSql("drop table if exists TempMdcChsInVouchers");
        }
    }
}
