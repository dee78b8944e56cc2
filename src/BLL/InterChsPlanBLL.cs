/*
 * Keeps the InterChsPlan lines, each identified by the pair ChsMdcID and Name. Every read builds
 * on SELECT, so results always carry the alias columns ID, InCount and InPrice next to the stored
 * ones, filtered by type, supplier, a missing supplier or a code prefix. Updates take the old key
 * separately, which lets a line's ID or name be changed.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class InterChsPlanBLL
    {
        private AccessDataBase db = new AccessDataBase();
        // The plan grid reads ID, InCount and InPrice (InterPlanFCD.ToInterChsPlan), receiving reads ChsMdcID, Count and Price.
        private const string SELECT = "select *, ChsMdcID as ID, Count as InCount, Price as InPrice from InterChsPlan ";

        public DataTable GetInterChsPlan()
        {
            return db.GetDataTable(SELECT);
        }

        public DataTable GetInterChsPlan(string typeCode)
        {
            return db.GetDataTable(SELECT + "where TypeCode=@p0", typeCode);
        }

        public DataTable GetInterChsPlanBySF(string supplyFactoryCode)
        {
            return db.GetDataTable(SELECT + "where SupplyFactoryCode=@p0", supplyFactoryCode);
        }

        public DataTable GetInterChsPlanBySF(string typeCode, string supplyFactoryCode)
        {
            return db.GetDataTable(SELECT + "where TypeCode=@p0 and SupplyFactoryCode=@p1", typeCode, supplyFactoryCode);
        }

        public DataTable GetInterChsPlanBySFNull()
        {
            // Coalesce makes a null supplier and an empty one count the same, so lines without a
            // supplier in either form are returned.
            return db.GetDataTable(SELECT + "where coalesce(SupplyFactoryCode,'')=''");
        }

        public DataTable GetInterChsPlanBySFNull(string typeCode)
        {
            return db.GetDataTable(SELECT + "where coalesce(SupplyFactoryCode,'')='' and TypeCode=@p0", typeCode);
        }

        public DataTable GetInterChsPlanByChsCode(string chsCode)
        {
            // Ilike with a trailing % is a case-insensitive prefix match: "ab" finds "ABC1"; a %
            // or _ inside chsCode also acts as a wildcard.
            return db.GetDataTable(SELECT + "where ChsCode ilike @p0 || '%'", chsCode);
        }

        public bool IsExistName(string id, string name)
        {
            return Convert.ToInt32(db.GetScalar("select count(*) from InterChsPlan where ChsMdcID=@p0 and Name=@p1", id, name)) > 0;
        }

        public int Insert(InterChsPlan p)
        {
            return db.ExecuteSql("insert into InterChsPlan (ChsMdcID, ChsCode, Name, Count, Price, Standards, SupplyFactoryCode, TypeCode, UnitCode, ProductionAreaCode, InDate, Worker) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11)",
                p.ChsMdcID, p.ChsCode, p.Name, p.Count, p.Price, p.Standards, p.SupplyFactoryCode, p.TypeCode, p.UnitCode, p.ProductionAreaCode, p.InDate, p.Worker);
        }

        public int Update(InterChsPlan p)
        {
            // Passes p's own key as the old key, so it cannot rename a line; to change ChsMdcID or
            // Name call the three-argument overload with the previous values.
            return Update(p, p.ChsMdcID, p.Name);
        }

        // Rewrites the plan line (id, name) with the fields of p.
        public int Update(InterChsPlan p, string id, string name)
        {
            // The where clause uses the old id and name while set writes the new ones; returns 0
            // when no line has the old key.
            return db.ExecuteSql("update InterChsPlan set ChsMdcID=@p0, ChsCode=@p1, Name=@p2, Count=@p3, Price=@p4, Standards=@p5, SupplyFactoryCode=@p6, TypeCode=@p7, UnitCode=@p8, ProductionAreaCode=@p9, InDate=@p10, Worker=@p11 where ChsMdcID=@p12 and Name=@p13",
                p.ChsMdcID, p.ChsCode, p.Name, p.Count, p.Price, p.Standards, p.SupplyFactoryCode, p.TypeCode, p.UnitCode, p.ProductionAreaCode, p.InDate, p.Worker, id, name);
        }

        public int Delete(string id, string name)
        {
            // Deletes by the full key pair.
            return db.ExecuteSql("delete from InterChsPlan where ChsMdcID=@p0 and Name=@p1", id, name);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from InterChsPlan");
        }
    }
}
