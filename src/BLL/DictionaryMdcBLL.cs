/*
 * Keeps the western drug dictionary, with lookups by bar code, by code prefix and by today's
 * changes, a duplicate check, and writes keyed by an integer ID that the caller supplies. Insert
 * and Update both stamp UpdateDate with now(), which is what the today's-entries query reads.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class DictionaryMdcBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetDictionaryMdc()
        {
            return db.GetDataTable("select * from DictionaryMdc order by ID");
        }

        // Recent: the entries inserted or updated today, newest first
        public DataTable GetNewDictionaryMdc()
        {
            // current_date is today's midnight, so any stamp made today qualifies.
            return db.GetDataTable("select * from DictionaryMdc where UpdateDate>=current_date order by UpdateDate desc, ID desc");
        }

        public DataTable GetDictionaryMdcByBarCode(string barCode)
        {
            return db.GetDataTable("select * from DictionaryMdc where BarCode=@p0", barCode);
        }

        public DataTable GetDictionaryMdcByChsCode(string chsCode)
        {
            // Matches a prefix without regard to case, e.g. amx finds AMXLJN, and sorts by code,
            // then ID.
            return db.GetDataTable("select * from DictionaryMdc where ChsCode ilike @p0 || '%' order by ChsCode, ID", chsCode);
        }

        public bool IsExistDictionaryMdc(string name, string standards, string productionFactoryCode)
        {
            // Name, standards and production factory together make the duplicate test; bar code is
            // not compared.
            return (bool)db.GetScalar("select exists(select 1 from DictionaryMdc where Name=@p0 and Standards=@p1 and ProductionFactoryCode=@p2)", name, standards, productionFactoryCode);
        }

        public int GetDictionaryMdcMaxNo()
        {
            // Returns 0 on an empty table. This only reads the largest ID; Insert takes its ID
            // from the object.
            return (int)db.GetScalar("select coalesce(max(ID), 0) from DictionaryMdc");
        }

        public int Insert(DictionaryMdc mdc)
        {
            return db.ExecuteSql("insert into DictionaryMdc (ID, BarCode, Name, ChsCode, Standards, UnitCode, DrugFormCode, TypeCode, ProductionFactoryCode, LicenseTitle, UpdateDate) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, now())",
                mdc.ID, mdc.BarCode, mdc.Name, mdc.ChsCode, mdc.Standards, mdc.UnitCode, mdc.DrugFormCode, mdc.TypeCode, mdc.ProductionFactoryCode, mdc.LicenseTitle);
        }

        public int Update(DictionaryMdc mdc)
        {
            // The where clause uses only the ID, so every other column, bar code included, can
            // change.
            return db.ExecuteSql("update DictionaryMdc set BarCode=@p1, Name=@p2, ChsCode=@p3, Standards=@p4, UnitCode=@p5, DrugFormCode=@p6, TypeCode=@p7, ProductionFactoryCode=@p8, LicenseTitle=@p9, UpdateDate=now() where ID=@p0",
                mdc.ID, mdc.BarCode, mdc.Name, mdc.ChsCode, mdc.Standards, mdc.UnitCode, mdc.DrugFormCode, mdc.TypeCode, mdc.ProductionFactoryCode, mdc.LicenseTitle);
        }

        public int Delete(int id)
        {
            return db.ExecuteSql("delete from DictionaryMdc where ID=@p0", id);
        }
    }
}
