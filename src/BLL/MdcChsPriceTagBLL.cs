/*
 * Stores herb price-tag lines in MdcChsPriceTag, one row per ID holding name, standards, unit,
 * area, selling price and count. It inserts, rewrites and deletes tags, and reads one tag by ID or
 * all tags ordered by ID.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcChsPriceTagBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public int Insert(MdcChsPriceTag t)
        {
            // The values fill the table's columns by position, so their order must match the table
            // definition.
            return db.ExecuteSql("insert into MdcChsPriceTag values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", t.ID, t.Name, t.Standards, t.UnitCode, t.ProductionAreaCode, t.OutPrice, t.Count);
        }

        public int Update(MdcChsPriceTag t)
        {
            // ID serves only as the key. Every other column is rewritten from t, including Count.
            return db.ExecuteSql("update MdcChsPriceTag set Name=@p1, Standards=@p2, UnitCode=@p3, ProductionAreaCode=@p4, OutPrice=@p5, Count=@p6 where ID=@p0", t.ID, t.Name, t.Standards, t.UnitCode, t.ProductionAreaCode, t.OutPrice, t.Count);
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from MdcChsPriceTag where ID=@p0", id);
        }

        public int Delete()
        {
            // Clears every tag, with no condition.
            return db.ExecuteSql("delete from MdcChsPriceTag");
        }

        public DataTable GetMdcChsPriceTag(string id)
        {
            return db.GetDataTable("select * from MdcChsPriceTag where ID=@p0", id);
        }

        public DataTable GetMdcChsPriceTag()
        {
            return db.GetDataTable("select * from MdcChsPriceTag order by ID");
        }
    }
}
