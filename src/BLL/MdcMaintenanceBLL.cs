/*
 * Reads and writes maintenance records for drug stock items in MdcMaintenance, each linked to an
 * MdcRoom item by BarCode. RECORDS lists records with their item's names, and UN_RECORDED lists
 * items that lack a matching record, once a caller appends a filter. BackUpCurBatch saves the
 * records of items with a batch in stock, and RestoreCurBatch returns them after Delete().
 * DropCurBatch then removes the copy so the next backup can create it again.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcMaintenanceBLL
    {
        private AccessDataBase db = new AccessDataBase();

        // The records themselves, with their stock item's names.
        private const string RECORDS = "select m.*, r.Name, r.ChsCode, r.Standards, r.UnitCode, r.TypeCode from MdcMaintenance m left join MdcRoom r on r.BarCode = m.BarCode where ";

        // Stock items that have no record (in the range, where one is appended).
        private const string UN_RECORDED = "select r.* from MdcRoom r where not exists (select 1 from MdcMaintenance m where m.BarCode = r.BarCode";

        public DataTable GetMdcMaintenance(string id)
        {
            // The left join still returns a record whose BarCode has no MdcRoom row, with null
            // name columns.
            return db.GetDataTable(RECORDS + "m.ID = @p0", id);
        }

        public DataTable GetMdcMaintenance(DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(RECORDS + "m.MaintenanceDate between @p0 and @p1 order by m.ID", startDate, endDate);
        }

        public DataTable GetMdcMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            // A record with no item row has a null TypeCode, so this filter drops it.
            return db.GetDataTable(RECORDS + "r.TypeCode = @p0 and m.MaintenanceDate between @p1 and @p2 order by m.ID", typeCode, startDate, endDate);
        }

        public DataTable GetMdcMaintenanceByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(RECORDS + "m.BarCode = @p0 and m.MaintenanceDate between @p1 and @p2 order by m.ID", barCode, startDate, endDate);
        }

        public DataTable GetMdcMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            // ilike without added wildcards compares the whole code, ignoring case only.
            return db.GetDataTable(RECORDS + "r.ChsCode ilike @p0 and m.MaintenanceDate between @p1 and @p2 order by m.ID", chsCode, startDate, endDate);
        }

        public DataTable GetUnMdcMaintenance(DateTime startDate, DateTime endDate)
        {
            // The range goes inside the open subquery and ')' closes it. An item is listed when
            // none of its records fall between the two dates, even if it has records at other
            // times.
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p0 and @p1) order by r.BarCode", startDate, endDate);
        }

        public DataTable GetUnMdcMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            // Placeholder numbers follow the argument order, so typeCode is @p0 even though it
            // appears after the dates in the text.
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p1 and @p2) and r.TypeCode = @p0 order by r.BarCode", typeCode, startDate, endDate);
        }

        public DataTable GetUnMdcMaintenanceByBarCode(string barCode)
        {
            // Nothing is added inside the subquery, so only items that have never had a record
            // come back.
            return db.GetDataTable(UN_RECORDED + ") and r.BarCode = @p0", barCode);
        }

        public DataTable GetUnMdcMaintenanceByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p1 and @p2) and r.BarCode = @p0", barCode, startDate, endDate);
        }

        public DataTable GetUnMdcMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p1 and @p2) and r.ChsCode ilike @p0 order by r.BarCode", chsCode, startDate, endDate);
        }

        public int Insert(MdcMaintenance m)
        {
            // The seven values fill @p0..@p6 to match the column list.
            return db.ExecuteSql("insert into MdcMaintenance (ID, BarCode, MaintenanceDate, Content, Result, Worker, Memo) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                m.ID, m.BarCode, m.MaintenanceDate, m.Content, m.Result, m.Worker, m.Memo);
        }

        public int Update(MdcMaintenance m)
        {
            // The row is found by ID (@p0). All other columns, BarCode included, take m's values.
            return db.ExecuteSql("update MdcMaintenance set BarCode = @p1, MaintenanceDate = @p2, Content = @p3, Result = @p4, Worker = @p5, Memo = @p6 where ID = @p0",
                m.ID, m.BarCode, m.MaintenanceDate, m.Content, m.Result, m.Worker, m.Memo);
        }

        // Record numbers are 1, 2, 3, ... in this table's own series.
        public string GetNewMaintenanceID()
        {
            // Every ID must be numeric text for the cast. IDs 3 and 10 give "11", and an empty
            // table gives "1".
            return db.GetScalar("select coalesce(max(ID::integer), 0) + 1 from MdcMaintenance").ToString();
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcMaintenance");
        }

        public int BackUpCurBatch()
        {
            // A record is kept when some MdcBatch row with its BarCode has Count > 0. This fails
            // if TempMdcMaintenance is still there.
            return db.ExecuteSql("create table TempMdcMaintenance as select * from MdcMaintenance m where exists (select 1 from MdcBatch b where b.BarCode = m.BarCode and b.Count > 0)");
        }

        public int RestoreCurBatch()
        {
            // except all skips copied rows already present, so a restore after a partial delete
            // adds only what is missing.
            return db.ExecuteSql("insert into MdcMaintenance select * from TempMdcMaintenance except all select * from MdcMaintenance");
        }

        public int DropCurBatch()
        {
            return db.ExecuteSql("drop table if exists TempMdcMaintenance");
        }
    }
}
