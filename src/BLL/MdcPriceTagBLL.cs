/*
 * Stores drug price-tag lines in MdcPriceTag, one row per BarCode holding name, standards, unit,
 * factory, selling price and count. It inserts, rewrites and deletes tags, and reads one tag or
 * all tags ordered by BarCode.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcPriceTagBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public int Insert(MdcPriceTag t)
        {
            // The values fill the table's columns by position, so their order must match the table
            // definition.
            return db.ExecuteSql("insert into MdcPriceTag values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", t.BarCode, t.Name, t.Standards, t.UnitCode, t.ProductionFactoryCode, t.OutPrice, t.Count);
        }

        public int Update(MdcPriceTag t)
        {
            // BarCode serves only as the key. Every other column is rewritten from t, including
            // Count.
            return db.ExecuteSql("update MdcPriceTag set Name=@p1, Standards=@p2, UnitCode=@p3, ProductionFactoryCode=@p4, OutPrice=@p5, Count=@p6 where BarCode=@p0", t.BarCode, t.Name, t.Standards, t.UnitCode, t.ProductionFactoryCode, t.OutPrice, t.Count);
        }

        public int Delete(string barCode)
        {
            return db.ExecuteSql("delete from MdcPriceTag where BarCode=@p0", barCode);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcPriceTag");
        }

        public DataTable GetMdcPriceTag(string barCode)
        {
            return db.GetDataTable("select * from MdcPriceTag where BarCode=@p0", barCode);
        }

        public DataTable GetMdcPriceTag()
        {
            return db.GetDataTable("select * from MdcPriceTag order by BarCode");
        }
    }
}
