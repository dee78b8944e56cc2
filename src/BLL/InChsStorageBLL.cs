/*
 * Holds the draft lines of herbal receiving vouchers in InChsStorage, where a line is found by
 * voucher ID, herbal ID and name together. Reads select a voucher's lines, optionally by type or
 * code prefix, or an item's lines by its ID. Writes insert, rewrite or delete one line, a whole
 * voucher or the whole table.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class InChsStorageBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetInChsStorage(string inStorageID)
        {
            return db.GetDataTable("select * from InChsStorage where InStorageID=@p0", inStorageID);
        }

        public DataTable GetInChsStorage(string typeCode, string inStorageID)
        {
            return db.GetDataTable("select * from InChsStorage where TypeCode=@p0 and InStorageID=@p1", typeCode, inStorageID);
        }

        // The draft lines of the herbal item with this ID (ChsMdcID).
        public DataTable GetInChsStorageByID(string chsMdcID)
        {
            return db.GetDataTable("select * from InChsStorage where ChsMdcID=@p0", chsMdcID);
        }

        public DataTable GetInChsStorageByCode(string chsCode, string inStorageID)
        {
            return db.GetDataTable("select * from InChsStorage where ChsCode ilike @p0 || '%' and InStorageID=@p1", chsCode, inStorageID);
        }

        public bool IsExistName(string chsMdcID, string name, string inStorageID)
        {
            // Convert.ToInt32 takes whatever integer type count(*) comes back as, and any matching
            // line gives true.
            return Convert.ToInt32(db.GetScalar("select count(*) from InChsStorage where ChsMdcID=@p0 and Name=@p1 and InStorageID=@p2", chsMdcID, name, inStorageID)) > 0;
        }

        // The next free numeric herbal ID among the draft lines.
        public int GetNewID()
        {
            // Only IDs of one to nine digits take part, so the cast cannot overflow, e.g. 5, 17
            // and A3 give 18, and 1 when there are none. IDs used only outside this table are not
            // seen.
            return Convert.ToInt32(db.GetScalar("select coalesce(max(cast(ChsMdcID as integer)),0)+1 from InChsStorage where ChsMdcID ~ '^[0-9]{1,9}$'"));
        }

        public int Insert(InChsStorage s)
        {
            return db.ExecuteSql("insert into InChsStorage (InStorageID, ChsMdcID, ChsCode, Name, Count, Price, Standards, SupplyFactoryCode, TypeCode, UnitCode, ProductionAreaCode, InDate, Worker) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12)",
                s.InStorageID, s.ChsMdcID, s.ChsCode, s.Name, s.Count, s.Price, s.Standards, s.SupplyFactoryCode, s.TypeCode, s.UnitCode, s.ProductionAreaCode, s.InDate, s.Worker);
        }

        public int Update(InChsStorage s)
        {
            // Passes the line's own key, so this form cannot move a line to another ID or name;
            // the four-argument form does that.
            return Update(s, s.InStorageID, s.ChsMdcID, s.Name);
        }

        // Rewrites the line (inStorageID, chsMdcID, name) of the voucher with the fields of s.
        public int Update(InChsStorage s, string inStorageID, string chsMdcID, string name)
        {
            // The new values fill @p0 to @p11 and the old key fills @p12 to @p14, so the line is
            // found by its old key and may change ID or name.
            return db.ExecuteSql("update InChsStorage set ChsMdcID=@p0, ChsCode=@p1, Name=@p2, Count=@p3, Price=@p4, Standards=@p5, SupplyFactoryCode=@p6, TypeCode=@p7, UnitCode=@p8, ProductionAreaCode=@p9, InDate=@p10, Worker=@p11 where InStorageID=@p12 and ChsMdcID=@p13 and Name=@p14",
                s.ChsMdcID, s.ChsCode, s.Name, s.Count, s.Price, s.Standards, s.SupplyFactoryCode, s.TypeCode, s.UnitCode, s.ProductionAreaCode, s.InDate, s.Worker, inStorageID, chsMdcID, name);
        }

        public int Delete(string chsMdcID, string name, string inStorageID)
        {
            // Removes only the line matching all three key parts.
            return db.ExecuteSql("delete from InChsStorage where ChsMdcID=@p0 and Name=@p1 and InStorageID=@p2", chsMdcID, name, inStorageID);
        }

        public int Delete(string inStorageID)
        {
            return db.ExecuteSql("delete from InChsStorage where InStorageID=@p0", inStorageID);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from InChsStorage");
        }
    }
}
