/*
 * Keeps the Consumption table of sale headers and the GuideRecord table, and hands out the highest
 * number used under a consumption ID prefix. It also saves and restores, through temporary tables,
 * the headers tied to batches that still hold stock. BackUpCurBatch(true) has to run before
 * BackUpCurBatch(false), since only the first creates TempConsumption. Each create needs its table
 * absent, so the matching drop has to have followed any earlier backup.
 */
using System;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class ConsumptionBLL
    {
        // Consumptions with a retail line from a batch still in stock, western and herbal.
        private const string WESTERN = "select ConsumptionID from Retail where (BarCode, InStorageDate) in (select BarCode, InStorageDate from MdcBatch where Count > 0)";
        private const string HERBAL = "select ConsumptionID from RetailChs where (ChsMdcID, InStorageDate) in (select ID, InStorageDate from MdcChsBatch where Count > 0)";
        private AccessDataBase db = new AccessDataBase();

        public int GetMaxID(string pre)
        {
            // Looks in Consumption, Retail and RetailChs together, so a number used only by a
            // retail line is still seen. The prefix is cut off and the rest compared as an
            // integer, e.g. pre X with X7 and X12 gives 12, and 0 when none match.
            return Convert.ToInt32(db.GetScalar("select coalesce(max(cast(substr(ID, length(@p0) + 1) as integer)), 0) from (select ID from Consumption union select ConsumptionID from Retail union select ConsumptionID from RetailChs) ids where ID like @p0 || '%'", pre));
        }

        public int Insert(Consumption consumption)
        {
            return db.ExecuteSql("insert into Consumption (ID, ConsumptionDate, Sum, Cost, Fraction, Worker) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                consumption.ID, consumption.ConsumptionDate, consumption.Sum, consumption.Cost, consumption.Fraction, consumption.Worker);
        }

        // The consumption given holds the returned amounts, which come off the stored ones.
        public int ReturnConsumption(Consumption consumption)
        {
            // E.g. a stored Sum of 30 with a returned Sum of 12 leaves 18; Cost and Fraction drop
            // the same way.
            return db.ExecuteSql("update Consumption set Sum = Sum - @p1, Cost = Cost - @p2, Fraction = Fraction - @p3 where ID = @p0",
                consumption.ID, consumption.Sum, consumption.Cost, consumption.Fraction);
        }

        public int InsertGuideRecord(string consumptionID, int guider)
        {
            return db.ExecuteSql("insert into GuideRecord (ConsumptionID, Guider) values (@p0, @p1)", consumptionID, guider);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from Consumption");
        }

        public int DeleteGuideRecord()
        {
            return db.ExecuteSql("delete from GuideRecord");
        }

        // true makes TempConsumption with the western consumptions, false adds the herbal ones.
        public int BackUpCurBatch(bool western)
        {
            if (western)
                return db.ExecuteSql("create table TempConsumption as select * from Consumption where ID in (" + WESTERN + ")");
            // Skips IDs already copied, so a consumption with both western and herbal lines in
            // stock is kept once.
            return db.ExecuteSql("insert into TempConsumption select * from Consumption where ID in (" + HERBAL + ") and ID not in (select ID from TempConsumption)");
        }

        public int BackUpCurBatchGuideRecord()
        {
            return db.ExecuteSql("create table TempGuideRecord as select * from GuideRecord where ConsumptionID in (" + WESTERN + " union " + HERBAL + ")");
        }

        public int RestoreCurBatch()
        {
            // except all inserts only the saved rows not already present, so restoring into a
            // table that still holds some of them does not double them.
            return db.ExecuteSql("insert into Consumption select * from TempConsumption except all select * from Consumption");
        }

        public int RestoreCurBatchGuideRecord()
        {
            return db.ExecuteSql("insert into GuideRecord select * from TempGuideRecord except all select * from GuideRecord");
        }

        public int DropCurBatch()
        {
            return db.ExecuteSql("drop table TempConsumption");
        }

        public int DropCurBatchGuideRecord()
        {
            return db.ExecuteSql("drop table TempGuideRecord");
        }
    }
}
