/*
 * Stores one prescription registration per consumption, keyed by ConsumptionID for update, read
 * and delete. It also reads that consumption's sold lines from Retail and from RetailChs for the
 * prescription. The table joins the current-batch backup: BackUpCurBatch needs TempConsumption to
 * exist and creates TempRegisterPrescribe, RestoreCurBatch reads that table, and DropCurBatch
 * removes it.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class RegisterPrescribeBLL
    {
        private AccessDataBase db = new AccessDataBase();

        // The consumption's lines with the drug and its batch, for the prescription.
        public DataTable GetRetailBatch(string consumptionID)
        {
            // The batch is found by bar code plus InStorageDate, the pair each Retail line stores.
            // A line whose batch row is gone still comes back, with its batch fields null.
            return db.GetDataTable("select r.*, m.Name, m.Standards, b.BatchNumber, b.ProductionDate, b.EffectiveDate from Retail r left join MdcRoom m on m.BarCode = r.BarCode "
                + "left join MdcBatch b on b.BarCode = r.BarCode and b.InStorageDate = r.InStorageDate where r.ConsumptionID = @p0 order by r.BarCode, r.InStorageDate", consumptionID);
        }

        public DataTable GetRetailChsBatch(string consumptionID)
        {
            // Unlike GetRetailBatch, no batch table is joined here; only the item's name,
            // standards and ProductionAreaCode are added.
            return db.GetDataTable("select r.*, m.Name, m.Standards, m.ProductionAreaCode from RetailChs r left join MdcChsRoom m on m.ID = r.ChsMdcID where r.ConsumptionID = @p0 order by r.ChsMdcID, r.InStorageDate", consumptionID);
        }

        public int Insert(RegisterPrescribe registerPrescribe)
        {
            RegisterPrescribe r = registerPrescribe;
            // Arguments follow the column order, so each one binds to the @p number of its column.
            return db.ExecuteSql("insert into RegisterPrescribe (ConsumptionID, Name, Sex, Age, Address, Telephone, Illness, Doctor, RegAddress, RegDate, RegPartType, Taker, Checker, Memo) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                r.ConsumptionID, r.Name, r.Sex, r.Age, r.Address, r.Telephone, r.Illness, r.Doctor, r.RegAddress, r.RegDate, r.RegPartType, r.Taker, r.Checker, r.Memo);
        }

        public int Update(RegisterPrescribe registerPrescribe)
        {
            RegisterPrescribe r = registerPrescribe;
            // ConsumptionID binds to @p0 and only finds the row, so it cannot be changed here. A
            // consumption without a registration updates nothing and returns 0.
            return db.ExecuteSql("update RegisterPrescribe set Name = @p1, Sex = @p2, Age = @p3, Address = @p4, Telephone = @p5, Illness = @p6, Doctor = @p7, RegAddress = @p8, RegDate = @p9, RegPartType = @p10, Taker = @p11, Checker = @p12, Memo = @p13 where ConsumptionID = @p0",
                r.ConsumptionID, r.Name, r.Sex, r.Age, r.Address, r.Telephone, r.Illness, r.Doctor, r.RegAddress, r.RegDate, r.RegPartType, r.Taker, r.Checker, r.Memo);
        }

        public DataTable GetRegisterPrescribe(string id)
        {
            return db.GetDataTable("select * from RegisterPrescribe where ConsumptionID = @p0", id);
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from RegisterPrescribe where ConsumptionID = @p0", id);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from RegisterPrescribe");
        }

        // Runs after ConsumptionBLL.BackUpCurBatch: keeps the registrations of the kept consumptions.
        public int BackUpCurBatch()
        {
            return db.ExecuteSql("create table TempRegisterPrescribe as select * from RegisterPrescribe where ConsumptionID in (select ID from TempConsumption)");
        }

        public int RestoreCurBatch()
        {
            // except all inserts only the copies not already in RegisterPrescribe, so rows that
            // are still present are not doubled.
            return db.ExecuteSql("insert into RegisterPrescribe select * from TempRegisterPrescribe except all select * from RegisterPrescribe");
        }

        public int DropCurBatch()
        {
            // Must follow RestoreCurBatch, which reads this table. Dropping it first would leave
            // nothing to restore, and keeping it would make the next BackUpCurBatch fail on create
            // table.
            return db.ExecuteSql("drop table TempRegisterPrescribe");
        }
    }
}
