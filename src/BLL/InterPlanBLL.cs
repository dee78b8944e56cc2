/*
 * Keeps the InterPlan lines, identified by bar code together with Name. All reads start from
 * SELECT, which adds InCount and InPrice as copies of Count and Price, and narrow it by type,
 * supplier, a missing supplier or a code prefix. Update can move a line to a new bar code or name
 * because the old pair is passed apart from the new values.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class InterPlanBLL
    {
        private AccessDataBase db = new AccessDataBase();
        // The plan grid reads InCount and InPrice (InterPlanFCD.ToInterPlan), receiving reads Count and Price.
        private const string SELECT = "select *, Count as InCount, Price as InPrice from InterPlan ";

        public DataTable GetInterPlan()
        {
            return db.GetDataTable(SELECT);
        }

        public DataTable GetInterPlan(string typeCode)
        {
            return db.GetDataTable(SELECT + "where TypeCode=@p0", typeCode);
        }

        public DataTable GetInterPlanBySF(string supplyFactoryCode)
        {
            return db.GetDataTable(SELECT + "where SupplyFactoryCode=@p0", supplyFactoryCode);
        }

        public DataTable GetInterPlanBySF(string typeCode, string supplyFactoryCode)
        {
            return db.GetDataTable(SELECT + "where TypeCode=@p0 and SupplyFactoryCode=@p1", typeCode, supplyFactoryCode);
        }

        public DataTable GetInterPlanBySFNull()
        {
            // Null and empty SupplyFactoryCode both count as no supplier.
            return db.GetDataTable(SELECT + "where coalesce(SupplyFactoryCode,'')=''");
        }

        public DataTable GetInterPlanBySFNull(string typeCode)
        {
            return db.GetDataTable(SELECT + "where coalesce(SupplyFactoryCode,'')='' and TypeCode=@p0", typeCode);
        }

        public DataTable GetInterPlanByChsCode(string chsCode)
        {
            // Case-insensitive prefix match on ChsCode: "zb" finds "ZB01" and "zb02"; % and _
            // typed into chsCode act as wildcards.
            return db.GetDataTable(SELECT + "where ChsCode ilike @p0 || '%'", chsCode);
        }

        public bool IsExistName(string barCode, string name)
        {
            // True when the exact pair exists, which is also the key Update and Delete use.
            return Convert.ToInt32(db.GetScalar("select count(*) from InterPlan where BarCode=@p0 and Name=@p1", barCode, name)) > 0;
        }

        public int Insert(InterPlan p)
        {
            return db.ExecuteSql("insert into InterPlan (BarCode, ChsCode, Name, Count, Price, Standards, LicenseTitle, SupplyFactoryCode, TypeCode, UnitCode, DrugFormCode, ProductionFactoryCode, InDate, Worker) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)",
                p.BarCode, p.ChsCode, p.Name, p.Count, p.Price, p.Standards, p.LicenseTitle, p.SupplyFactoryCode, p.TypeCode, p.UnitCode, p.DrugFormCode, p.ProductionFactoryCode, p.InDate, p.Worker);
        }

        public int Update(InterPlan p)
        {
            // Uses p's own bar code and name as the key, so nothing can be renamed through this
            // overload.
            return Update(p, p.BarCode, p.Name);
        }

        // Rewrites the plan line (barCode, name) with the fields of p.
        public int Update(InterPlan p, string barCode, string name)
        {
            // Set writes p's values, including a new BarCode and Name, on the row found by the old
            // pair; 0 means no row had that pair.
            return db.ExecuteSql("update InterPlan set BarCode=@p0, ChsCode=@p1, Name=@p2, Count=@p3, Price=@p4, Standards=@p5, LicenseTitle=@p6, SupplyFactoryCode=@p7, TypeCode=@p8, UnitCode=@p9, DrugFormCode=@p10, ProductionFactoryCode=@p11, InDate=@p12, Worker=@p13 where BarCode=@p14 and Name=@p15",
                p.BarCode, p.ChsCode, p.Name, p.Count, p.Price, p.Standards, p.LicenseTitle, p.SupplyFactoryCode, p.TypeCode, p.UnitCode, p.DrugFormCode, p.ProductionFactoryCode, p.InDate, p.Worker, barCode, name);
        }

        public int Delete(string barCode, string name)
        {
            return db.ExecuteSql("delete from InterPlan where BarCode=@p0 and Name=@p1", barCode, name);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from InterPlan");
        }
    }
}
