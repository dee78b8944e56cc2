/*
 * Reads, writes and deletes SupplyMdc rows through AccessDataBase. Reads and deletes take one
 * string that is either a where clause or an ID; inserts need an ID from the caller, and GetMaxID
 * gives the current highest.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class SupplyMdcBLL
    {
        private AccessDataBase db = new AccessDataBase();

        // whereOrId: a where-fragment is appended as given; anything else is the row's ID
        public DataTable GetSupplyMdc(string whereOrId)
        {
            // The test skips leading blanks and ignores case, so "  WHERE Price>5" counts as a
            // clause; a null argument throws here.
            if (whereOrId.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase))
                return db.GetDataTable("select * from SupplyMdc " + whereOrId);
            // The ID is compared as text after Trim, so " 42 " matches ID 42 but "042" does not.
            return db.GetDataTable("select * from SupplyMdc where cast(ID as text)=@p0", whereOrId.Trim());
        }

        public int DeleteSupplyMdc(string whereOrId)
        {
            if (whereOrId.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase))
                return db.ExecuteSql("delete from SupplyMdc " + whereOrId);
            return db.ExecuteSql("delete from SupplyMdc where cast(ID as text)=@p0", whereOrId.Trim());
        }

        public int GetMaxID()
        {
            // The unboxing cast needs the value to arrive as a 32-bit int; coalesce makes an empty
            // table give 0.
            return (int)db.GetScalar("select coalesce(max(ID), 0) from SupplyMdc");
        }

        public int InsertSupplyMdc(SupplyMdc supplyMdc)
        {
            return db.ExecuteSql("insert into SupplyMdc (ID, SupplyFactoryCode, BarCode, Name, ChsCode, Standards, UnitCode, ProductionFactoryCode, Price) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                supplyMdc.ID, supplyMdc.SupplyFactoryCode, supplyMdc.BarCode, supplyMdc.Name, supplyMdc.ChsCode, supplyMdc.Standards, supplyMdc.UnitCode, supplyMdc.ProductionFactoryCode, supplyMdc.Price);
        }

        public int UpdateSupplyMdc(SupplyMdc supplyMdc)
        {
            // ID picks the row; all eight other columns are overwritten, and null values are
            // written as DBNull.
            return db.ExecuteSql("update SupplyMdc set SupplyFactoryCode=@p1, BarCode=@p2, Name=@p3, ChsCode=@p4, Standards=@p5, UnitCode=@p6, ProductionFactoryCode=@p7, Price=@p8 where ID=@p0",
                supplyMdc.ID, supplyMdc.SupplyFactoryCode, supplyMdc.BarCode, supplyMdc.Name, supplyMdc.ChsCode, supplyMdc.Standards, supplyMdc.UnitCode, supplyMdc.ProductionFactoryCode, supplyMdc.Price);
        }
    }
}
