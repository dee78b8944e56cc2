/*
 * Lists western and herbal stock batches, each joined to its item's name, code, standards, unit
 * and type, and splits them by whether a stocktake covered them. Every query is glued from fixed
 * fragments: a batch select ending in where, an optional filter, the word not or nothing, the
 * exists test, then a closing range. Western batches join their item by BarCode and match retail
 * lines by BarCode. Herbal batches join by ID and match by ChsMdcID. Both also match on
 * InStorageDate, so a stocktake line counts only for its own batch.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class CheckStorageBLL
    {
        private AccessDataBase db = new AccessDataBase();

        // Batches with their item's names.
        private const string BATCHES = "select b.*, r.Name, r.ChsCode, r.Standards, r.UnitCode, r.TypeCode from MdcBatch b join MdcRoom r on r.BarCode = b.BarCode where ";
        private const string CHS_BATCHES = "select b.*, r.Name, r.ChsCode, r.Standards, r.UnitCode, r.TypeCode from MdcChsBatch b join MdcChsRoom r on r.ID = b.ID where ";

        // A batch is checked when a stocktake (PX / PZ consumption) wrote a retail line for it.
        private const string CHECKED = " exists (select 1 from Retail t where t.BarCode = b.BarCode and t.InStorageDate = b.InStorageDate and t.ConsumptionID like 'PX%'";
        private const string CHS_CHECKED = " exists (select 1 from RetailChs t where t.ChsMdcID = b.ID and t.InStorageDate = b.InStorageDate and t.ConsumptionID like 'PZ%'";

        private const string RANGE_01 = " and t.RetailDate between @p0 and @p1) order by b.InStorageDate";
        private const string RANGE_12 = " and t.RetailDate between @p1 and @p2) order by b.InStorageDate";

        public DataTable GetUnCheckStorage(DateTime startDate, DateTime endDate)
        {
            // The fragments need no extra spaces: "not" + CHECKED reads "not exists (...", and the
            // batch select already ends in "where ".
            return db.GetDataTable(BATCHES + "not" + CHECKED + RANGE_01, startDate, endDate);
        }

        public DataTable GetUnCheckStorage(string codeType, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(BATCHES + "r.TypeCode = @p0 and not" + CHECKED + RANGE_12, codeType, startDate, endDate);
        }

        public DataTable GetCheckedStorage(DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(BATCHES + CHECKED + RANGE_01, startDate, endDate);
        }

        public DataTable GetCheckedStorage(string codeType, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(BATCHES + "r.TypeCode = @p0 and" + CHECKED + RANGE_12, codeType, startDate, endDate);
        }

        public DataTable GetUnCheckStorageItem(string barCode)
        {
            // Closes the exists with a bare bracket, so a stocktake at any date marks the batch
            // checked. Rows still come oldest batch first.
            return db.GetDataTable(BATCHES + "b.BarCode = @p0 and not" + CHECKED + ") order by b.InStorageDate", barCode);
        }

        public DataTable GetUnCheckStorageByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(BATCHES + "b.BarCode = @p0 and not" + CHECKED + RANGE_12, barCode, startDate, endDate);
        }

        public DataTable GetUnCheckStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            // The % is added here and the match ignores case, so "amx" finds "AMXLJN". A % or _
            // inside code also acts as a wildcard.
            return db.GetDataTable(BATCHES + "r.ChsCode ilike @p0 and not" + CHECKED + RANGE_12, code + "%", startDate, endDate);
        }

        public DataTable GetCheckStorageByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(BATCHES + "b.BarCode = @p0 and" + CHECKED + RANGE_12, barCode, startDate, endDate);
        }

        public DataTable GetCheckStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(BATCHES + "r.ChsCode ilike @p0 and" + CHECKED + RANGE_12, code + "%", startDate, endDate);
        }

        public DataTable GetCheckBatchStorageItem(string barCode, DateTime inStorageDate)
        {
            // Returns the batch rows whatever their stocktake state, with no date range.
            return db.GetDataTable(BATCHES + "b.BarCode = @p0 and b.InStorageDate = @p1", barCode, inStorageDate);
        }

        public DataTable GetChsUnCheckStorage(DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "not" + CHS_CHECKED + RANGE_01, startDate, endDate);
        }

        public DataTable GetChsUnCheckStorage(string codeType, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "r.TypeCode = @p0 and not" + CHS_CHECKED + RANGE_12, codeType, startDate, endDate);
        }

        public DataTable GetChsUnCheckStorage(string id)
        {
            // Works as GetUnCheckStorageItem does, for one herbal ID over all dates.
            return db.GetDataTable(CHS_BATCHES + "b.ID = @p0 and not" + CHS_CHECKED + ") order by b.InStorageDate", id);
        }

        public DataTable GetCheckChsStorage(DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + CHS_CHECKED + RANGE_01, startDate, endDate);
        }

        public DataTable GetCheckChsStorage(string typeCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "r.TypeCode = @p0 and" + CHS_CHECKED + RANGE_12, typeCode, startDate, endDate);
        }

        public DataTable GetCheckChsStorageByID(string id, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "b.ID = @p0 and" + CHS_CHECKED + RANGE_12, id, startDate, endDate);
        }

        public DataTable GetCheckChsStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "r.ChsCode ilike @p0 and" + CHS_CHECKED + RANGE_12, code + "%", startDate, endDate);
        }

        public DataTable GetUnCheckChsStorageByID(string id, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "b.ID = @p0 and not" + CHS_CHECKED + RANGE_12, id, startDate, endDate);
        }

        public DataTable GetUnCheckChsStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(CHS_BATCHES + "r.ChsCode ilike @p0 and not" + CHS_CHECKED + RANGE_12, code + "%", startDate, endDate);
        }

        public DataTable GetCheckBatchChsStorageItem(string id, DateTime inStorageDate)
        {
            return db.GetDataTable(CHS_BATCHES + "b.ID = @p0 and b.InStorageDate = @p1", id, inStorageDate);
        }
    }
}
