/*
 * Reads and writes herb stock maintenance records in MdcChsMaintenance, each linked to an
 * MdcChsRoom item through ChsMdcID. Every query appends a filter to one of two SQL prefixes.
 * RECORDS returns the records themselves, and UN_RECORDED returns the items that lack a matching
 * record. BackUpCurBatch, RestoreCurBatch and DropCurBatch form a set around Delete(): copy the
 * records of items with stock left into TempMdcChsMaintenance, put back the copied rows not
 * already present, then drop the copy.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcChsMaintenanceBLL
    {
        private AccessDataBase db = new AccessDataBase();

        // The records themselves, with their stock item's names.
        private const string RECORDS = "select m.*, r.Name, r.ChsCode, r.Standards, r.UnitCode, r.TypeCode from MdcChsMaintenance m left join MdcChsRoom r on r.ID = m.ChsMdcID where ";

        // Stock items that have no record (in the range, where one is appended).
        private const string UN_RECORDED = "select r.* from MdcChsRoom r where not exists (select 1 from MdcChsMaintenance m where m.ChsMdcID = r.ID";

        /// <summary>
        /// The left join keeps a record whose item row is gone, with null name columns. An unknown
        /// id gives an empty table.
        /// </summary>
        public DataTable GetMdcChsMaintenance(string id)
        {
            return db.GetDataTable(RECORDS + "m.ID = @p0", id);
        }

        public DataTable GetMdcChsMaintenance(DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(RECORDS + "m.MaintenanceDate between @p0 and @p1 order by m.ID", startDate, endDate);
        }

        /// <summary>
        /// Filtering on r.TypeCode drops records whose item row is missing, because their TypeCode
        /// is null.
        /// </summary>
        public DataTable GetMdcChsMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(RECORDS + "r.TypeCode = @p0 and m.MaintenanceDate between @p1 and @p2 order by m.ID", typeCode, startDate, endDate);
        }

        public DataTable GetMdcChsMaintenanceByChsMdcID(string chsMdcID, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(RECORDS + "m.ChsMdcID = @p0 and m.MaintenanceDate between @p1 and @p2 order by m.ID", chsMdcID, startDate, endDate);
        }

        /// <summary>
        /// No wildcard is added, so ilike matches the whole code ignoring case: "abc" finds "ABC"
        /// but not "ABCD".
        /// </summary>
        public DataTable GetMdcChsMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(RECORDS + "r.ChsCode ilike @p0 and m.MaintenanceDate between @p1 and @p2 order by m.ID", chsCode, startDate, endDate);
        }

        /// <summary>
        /// UN_RECORDED leaves its not exists subquery open. Each caller puts the date range inside
        /// it and closes it with ')', so the range limits which records count, not which items
        /// show. An item whose records all fall outside the range is listed.
        /// </summary>
        public DataTable GetUnMdcChsMaintenance(DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p0 and @p1) order by r.ID", startDate, endDate);
        }

        public DataTable GetUnMdcChsMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            // @p1 and @p2 sit inside the subquery and @p0 comes after it. The numbers follow the
            // argument order typeCode, startDate, endDate, not their place in the text.
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p1 and @p2) and r.TypeCode = @p0 order by r.ID", typeCode, startDate, endDate);
        }

        public DataTable GetUnMdcChsMaintenanceByChsMdcID(string chsMdcID)
        {
            // With no range inside the subquery, the item is listed only if it has never had any
            // record. An unknown ID also gives an empty table.
            return db.GetDataTable(UN_RECORDED + ") and r.ID = @p0", chsMdcID);
        }

        public DataTable GetUnMdcChsMaintenanceByChsMdcID(string chsMdcID, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p1 and @p2) and r.ID = @p0", chsMdcID, startDate, endDate);
        }

        public DataTable GetUnMdcChsMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            return db.GetDataTable(UN_RECORDED + " and m.MaintenanceDate between @p1 and @p2) and r.ChsCode ilike @p0 order by r.ID", chsCode, startDate, endDate);
        }

        public int Insert(MdcChsMaintenance m)
        {
            return db.ExecuteSql("insert into MdcChsMaintenance (ID, ChsMdcID, MaintenanceDate, Content, Result, Worker, Memo) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                m.ID, m.ChsMdcID, m.MaintenanceDate, m.Content, m.Result, m.Worker, m.Memo);
        }

        public int Update(MdcChsMaintenance m)
        {
            return db.ExecuteSql("update MdcChsMaintenance set ChsMdcID = @p1, MaintenanceDate = @p2, Content = @p3, Result = @p4, Worker = @p5, Memo = @p6 where ID = @p0",
                m.ID, m.ChsMdcID, m.MaintenanceDate, m.Content, m.Result, m.Worker, m.Memo);
        }

        // Record numbers are 1, 2, 3, ... in this table's own series.
        public string GetNewMaintenanceID()
        {
            // max(ID::integer) needs every ID to be numeric text. IDs 1, 2 and 7 give "8", and an
            // empty table gives "1" through coalesce.
            return db.GetScalar("select coalesce(max(ID::integer), 0) + 1 from MdcChsMaintenance").ToString();
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcChsMaintenance");
        }

        /// <summary>
        /// A record is kept when an MdcChsBatch row with its ChsMdcID has Count &gt; 0. create
        /// table as fails if TempMdcChsMaintenance already exists, so DropCurBatch must run before
        /// the next backup.
        /// </summary>
        public int BackUpCurBatch()
        {
            return db.ExecuteSql("create table TempMdcChsMaintenance as select * from MdcChsMaintenance m where exists (select 1 from MdcChsBatch b where b.ID = m.ChsMdcID and b.Count > 0)");
        }

        public int RestoreCurBatch()
        {
            // except all leaves out copied rows still present in the table, so rows that were
            // never deleted are not doubled.
            return db.ExecuteSql("insert into MdcChsMaintenance select * from TempMdcChsMaintenance except all select * from MdcChsMaintenance");
        }

        public int DropCurBatch()
        {
            // With if exists, this also runs when no backup was made.
            return db.ExecuteSql("drop table if exists TempMdcChsMaintenance");
        }
    }
}
