/*
 * Handles stock receipt vouchers in MdcInVouchers: reading by ID or number, adding, marking as
 * received, numbering, deleting, and stepping through them one at a time in ID order. GetMaxID
 * treats an ID as a prefix followed by four digits. Delete(preID) removes by prefix. The backup
 * trio keeps the vouchers still linked to stock across a full Delete().
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcInVouchersBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetMdcInVouchersByNo(string no)
        {
            // Matches the last four characters of ID, so "0012" finds every voucher ending in it,
            // whatever its prefix.
            return db.GetDataTable("select * from MdcInVouchers where right(ID,4)=@p0 order by ID", no);
        }

        public DataTable GetMdcInVouchers(string id)
        {
            return db.GetDataTable("select * from MdcInVouchers where ID=@p0", id);
        }

        public DataTable GetMdcInVouchers()
        {
            return db.GetDataTable("select * from MdcInVouchers order by ID");
        }

        public int GetMdcInVouchersCount()
        {
            // count(*) returns a 64-bit value, hence Convert.ToInt32 rather than a cast.
            return Convert.ToInt32(db.GetScalar("select count(*) from MdcInVouchers"));
        }

        public int Insert(MdcInVouchers v)
        {
            return db.ExecuteSql("insert into MdcInVouchers (ID, VoucherNo, VoucherDate, InStorageType, SupplyFactory, InWorker, IsIn, Memo) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                v.ID, v.VoucherNo, v.VoucherDate, v.InStorageType, v.SupplyFactory, v.InWorker, v.IsIn, v.Memo);
        }

        public int UpdateIn(string id)
        {
            // Only IsIn is set. No stock row is touched here.
            return db.ExecuteSql("update MdcInVouchers set IsIn=true where ID=@p0", id);
        }

        // The highest 4-digit number that follows preID in an ID, 0 when there is none.
        public int GetMaxID(string preID)
        {
            // Suffixes that are not exactly four digits are skipped. With prefix "RK", IDs
            // "RK0007", "RK0012" and "RK12345" give 12.
            return Convert.ToInt32(db.GetScalar("select coalesce(max(cast(substr(ID, length(@p0)+1) as integer)),0) from MdcInVouchers where left(ID, length(@p0))=@p0 and substr(ID, length(@p0)+1) ~ '^[0-9]{4}$'", preID));
        }

        // Deletes the vouchers whose ID begins with preID (a whole ID deletes that voucher).
        public int Delete(string preID)
        {
            // An empty preID matches every ID and deletes all rows.
            return db.ExecuteSql("delete from MdcInVouchers where left(ID, length(@p0))=@p0", preID);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcInVouchers");
        }

        public DataTable FirstInVouchers()
        {
            return db.GetDataTable("select * from MdcInVouchers order by ID limit 1");
        }

        public DataTable NextInVouchers(string id)
        {
            // IDs compare as text, so "10" sorts before "9" unless all IDs have one length. Past
            // either end, the result is an empty table.
            return db.GetDataTable("select * from MdcInVouchers where ID>@p0 order by ID limit 1", id);
        }

        public DataTable PreviousInVouchers(string id)
        {
            return db.GetDataTable("select * from MdcInVouchers where ID<@p0 order by ID desc limit 1", id);
        }

        public DataTable LastInVouchers()
        {
            return db.GetDataTable("select * from MdcInVouchers order by ID desc limit 1");
        }

        // Keeps the vouchers with a received line whose batch still has stock.
        public int BackUpCurBatch()
        {
            // A voucher is kept when some InStorageHistory line with its ID matches an MdcBatch
            // row on BarCode and InStorageDate with Count > 0. create table fails if the copy
            // already exists.
            return db.ExecuteSql("create table TempMdcInVouchers as select * from MdcInVouchers v where exists (select 1 from InStorageHistory h join MdcBatch b on b.BarCode=h.BarCode and b.InStorageDate=h.InStorageDate where h.InStorageID=v.ID and b.Count>0)");
        }

        public int RestoreCurBatch()
        {
            // except all leaves out rows already in the table.
            return db.ExecuteSql("insert into MdcInVouchers select * from TempMdcInVouchers except all select * from MdcInVouchers");
        }

        public int DropCurBatch()
        {
            // With if exists, this also runs when no backup was made.
            return db.ExecuteSql("drop table if exists TempMdcInVouchers");
        }
    }
}
