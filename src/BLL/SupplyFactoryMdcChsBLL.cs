/*
 * Runs the same operations as SupplyFactoryMdcBLL but on the SupplyFactoryMdcChs table; Insert and
 * Update take the SupplyFactoryMdc model, so both tables share one shape.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class SupplyFactoryMdcChsBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable Select()
        {
            return db.GetDataTable("select * from SupplyFactoryMdcChs order by SupplyFactoryCode");
        }

        public bool IsExistSupplyFactory(string supplyFactoryCode)
        {
            // True when at least one row has the code; exists returns a boolean, so the direct
            // cast holds.
            return (bool)db.GetScalar("select exists(select 1 from SupplyFactoryMdcChs where SupplyFactoryCode=@p0)", supplyFactoryCode);
        }

        public int Insert(SupplyFactoryMdc sfMdc)
        {
            return db.ExecuteSql("insert into SupplyFactoryMdcChs (SupplyFactoryCode, Name, LinkMan, Phone, Address) values (@p0, @p1, @p2, @p3, @p4)",
                sfMdc.SupplyFactoryCode, sfMdc.Name, sfMdc.LinkMan, sfMdc.Phone, sfMdc.Address);
        }

        public int Update(SupplyFactoryMdc sfMdc)
        {
            return db.ExecuteSql("update SupplyFactoryMdcChs set Name=@p1, LinkMan=@p2, Phone=@p3, Address=@p4 where SupplyFactoryCode=@p0",
                sfMdc.SupplyFactoryCode, sfMdc.Name, sfMdc.LinkMan, sfMdc.Phone, sfMdc.Address);
        }

        public int Delete(string strSqlWhere = "")
        {
            // The fragment goes in unchanged: "where SupplyFactoryCode='A1'" deletes the matching
            // rows, and the default empty text empties the table.
            return db.ExecuteSql("delete from SupplyFactoryMdcChs " + strSqlWhere);
        }
    }
}
