/*
 * Holds the draft lines of western receiving vouchers in InStorage, where a line is found by
 * voucher ID, bar code and name together. Reads select by voucher, by type, by bar code with or
 * without a voucher, or by code prefix. Writes insert, rewrite or delete one line, a voucher or
 * the whole table. GetMaxSysBarCode reads the largest bar code of a given length and prefix.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class InStorageBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetInStorage(string id)
        {
            return db.GetDataTable("select * from InStorage where InStorageID=@p0", id);
        }

        public DataTable GetInStorage(string typeCode, string id)
        {
            return db.GetDataTable("select * from InStorage where TypeCode=@p0 and InStorageID=@p1", typeCode, id);
        }

        public DataTable GetInStorageByBarCode(string barCode)
        {
            // Spans every voucher, unlike the two-argument form below.
            return db.GetDataTable("select * from InStorage where BarCode=@p0", barCode);
        }

        public DataTable GetInStorageByBarCode(string barCode, string id)
        {
            return db.GetDataTable("select * from InStorage where BarCode=@p0 and InStorageID=@p1", barCode, id);
        }

        public DataTable GetInStorageByChsCode(string chsCode, string id)
        {
            // Matches a prefix without regard to case, within one voucher.
            return db.GetDataTable("select * from InStorage where ChsCode ilike @p0 || '%' and InStorageID=@p1", chsCode, id);
        }

        public bool IsExistName(string barCode, string name, string id)
        {
            return Convert.ToInt32(db.GetScalar("select count(*) from InStorage where BarCode=@p0 and Name=@p1 and InStorageID=@p2", barCode, name, id)) > 0;
        }

        // The greatest bar code of that length and prefix, "" when there is none.
        public string GetMaxSysBarCode(int length, string preHead)
        {
            // Codes of one length compare as strings the same as they would as numbers when all
            // are digits, e.g. length 8 and prefix 20 with 20000009 and 20000010 give 20000010.
            // Any non-string scalar, as when no row matches, becomes an empty string through as
            // string and ??.
            return db.GetScalar("select max(BarCode) from InStorage where length(BarCode)=@p0 and left(BarCode, length(@p1))=@p1", length, preHead) as string ?? "";
        }

        public int Insert(InStorage s)
        {
            return db.ExecuteSql("insert into InStorage (InStorageID, BarCode, ChsCode, Name, Count, Price, Standards, LicenseTitle, SupplyFactoryCode, TypeCode, UnitCode, DrugFormCode, ProductionFactoryCode, ProductionDate, EffectiveDate, InDate, BatchNumber, Worker) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17)",
                s.InStorageID, s.BarCode, s.ChsCode, s.Name, s.Count, s.Price, s.Standards, s.LicenseTitle, s.SupplyFactoryCode, s.TypeCode, s.UnitCode, s.DrugFormCode, s.ProductionFactoryCode, s.ProductionDate, s.EffectiveDate, s.InDate, s.BatchNumber, s.Worker);
        }

        public int Update(InStorage s)
        {
            // Uses the line's own key, so bar code and name stay put; the four-argument form can
            // change them.
            return Update(s, s.InStorageID, s.BarCode, s.Name);
        }

        // Rewrites the line (inStorageID, barCode, name) of the voucher with the fields of s.
        public int Update(InStorage s, string inStorageID, string barCode, string name)
        {
            // New values fill @p0 to @p16 and the old key fills @p17 to @p19, so the line is found
            // by the key it had before the edit.
            return db.ExecuteSql("update InStorage set BarCode=@p0, ChsCode=@p1, Name=@p2, Count=@p3, Price=@p4, Standards=@p5, LicenseTitle=@p6, SupplyFactoryCode=@p7, TypeCode=@p8, UnitCode=@p9, DrugFormCode=@p10, ProductionFactoryCode=@p11, ProductionDate=@p12, EffectiveDate=@p13, InDate=@p14, BatchNumber=@p15, Worker=@p16 where InStorageID=@p17 and BarCode=@p18 and Name=@p19",
                s.BarCode, s.ChsCode, s.Name, s.Count, s.Price, s.Standards, s.LicenseTitle, s.SupplyFactoryCode, s.TypeCode, s.UnitCode, s.DrugFormCode, s.ProductionFactoryCode, s.ProductionDate, s.EffectiveDate, s.InDate, s.BatchNumber, s.Worker, inStorageID, barCode, name);
        }

        public int Delete(string barCode, string name, string id)
        {
            return db.ExecuteSql("delete from InStorage where BarCode=@p0 and Name=@p1 and InStorageID=@p2", barCode, name, id);
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from InStorage where InStorageID=@p0", id);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from InStorage");
        }
    }
}
