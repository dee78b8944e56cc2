/*
 * Follows the same pattern as SupplyMdcBLL on the SupplyMdcChs table, with ChsMdcID and
 * ProductionAreaCode where that class has BarCode and ProductionFactoryCode. Reads and deletes
 * take a where clause or an ID, and the caller supplies IDs.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class SupplyMdcChsBLL
    {
        private AccessDataBase db = new AccessDataBase();

        // whereOrId: a where-fragment is appended as given; anything else is the row's ID
        public DataTable GetSupplyMdcChs(string whereOrId)
        {
            if (whereOrId.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase))
                return db.GetDataTable("select * from SupplyMdcChs " + whereOrId);
            return db.GetDataTable("select * from SupplyMdcChs where cast(ID as text)=@p0", whereOrId.Trim());
        }

        public int DeleteSupplyMdcChs(string whereOrId)
        {
            // A text whose trimmed start is "where", in any case, is appended unchanged and may
            // match many rows; otherwise only rows whose ID as text equals the trimmed argument
            // are deleted.
            if (whereOrId.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase))
                return db.ExecuteSql("delete from SupplyMdcChs " + whereOrId);
            return db.ExecuteSql("delete from SupplyMdcChs where cast(ID as text)=@p0", whereOrId.Trim());
        }

        public int GetMaxID()
        {
            // An empty table gives 0 through coalesce; the direct (int) cast throws if the
            // database returns another numeric type.
            return (int)db.GetScalar("select coalesce(max(ID), 0) from SupplyMdcChs");
        }

        public int InsertSupplyMdcChs(SupplyMdcChs supplyMdc)
        {
            // Values bind by position to @p0..@p8 in the order of the column list.
            return db.ExecuteSql("insert into SupplyMdcChs (ID, SupplyFactoryCode, ChsMdcID, Name, ChsCode, Standards, UnitCode, ProductionAreaCode, Price) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                supplyMdc.ID, supplyMdc.SupplyFactoryCode, supplyMdc.ChsMdcID, supplyMdc.Name, supplyMdc.ChsCode, supplyMdc.Standards, supplyMdc.UnitCode, supplyMdc.ProductionAreaCode, supplyMdc.Price);
        }

        public int UpdateSupplyMdcChs(SupplyMdcChs supplyMdc)
        {
            return db.ExecuteSql("update SupplyMdcChs set SupplyFactoryCode=@p1, ChsMdcID=@p2, Name=@p3, ChsCode=@p4, Standards=@p5, UnitCode=@p6, ProductionAreaCode=@p7, Price=@p8 where ID=@p0",
                supplyMdc.ID, supplyMdc.SupplyFactoryCode, supplyMdc.ChsMdcID, supplyMdc.Name, supplyMdc.ChsCode, supplyMdc.Standards, supplyMdc.UnitCode, supplyMdc.ProductionAreaCode, supplyMdc.Price);
        }
    }
}
