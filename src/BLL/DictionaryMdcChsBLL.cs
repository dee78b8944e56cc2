/*
 * Keeps the herbal dictionary as DictionaryMdcBLL does the western one, but without a bar code. It
 * offers prefix and today's-change lookups, a duplicate check, and ID-keyed writes that stamp
 * UpdateDate with now().
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class DictionaryMdcChsBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetDictionaryMdcChs()
        {
            return db.GetDataTable("select * from DictionaryMdcChs order by ID");
        }

        // Recent: the entries inserted or updated today, newest first
        public DataTable GetNewDictionaryMdcChs()
        {
            return db.GetDataTable("select * from DictionaryMdcChs where UpdateDate>=current_date order by UpdateDate desc, ID desc");
        }

        public DataTable GetDictionaryMdcChsByChsCode(string chsCode)
        {
            // Matches a prefix without regard to case, ordered by code, then ID.
            return db.GetDataTable("select * from DictionaryMdcChs where ChsCode ilike @p0 || '%' order by ChsCode, ID", chsCode);
        }

        public bool IsExistDictionaryMdcChs(string name, string standards, string productionAreaCode, string unitCode)
        {
            // Unlike the western check, the unit is part of the duplicate test, so the same herb,
            // standards and area in another unit counts as new.
            return (bool)db.GetScalar("select exists(select 1 from DictionaryMdcChs where Name=@p0 and Standards=@p1 and ProductionAreaCode=@p2 and UnitCode=@p3)", name, standards, productionAreaCode, unitCode);
        }

        public int GetDictionaryMdcChsMaxNo()
        {
            // Returns 0 on an empty table. Insert takes its ID from the object, not from here.
            return (int)db.GetScalar("select coalesce(max(ID), 0) from DictionaryMdcChs");
        }

        public int Insert(DictionaryMdcChs mdc)
        {
            return db.ExecuteSql("insert into DictionaryMdcChs (ID, Name, ChsCode, Standards, UnitCode, TypeCode, ProductionAreaCode, UpdateDate) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, now())",
                mdc.ID, mdc.Name, mdc.ChsCode, mdc.Standards, mdc.UnitCode, mdc.TypeCode, mdc.ProductionAreaCode);
        }

        public int Update(DictionaryMdcChs mdc)
        {
            // Every column but ID can change, and UpdateDate is stamped again so the row shows
            // among today's entries.
            return db.ExecuteSql("update DictionaryMdcChs set Name=@p1, ChsCode=@p2, Standards=@p3, UnitCode=@p4, TypeCode=@p5, ProductionAreaCode=@p6, UpdateDate=now() where ID=@p0",
                mdc.ID, mdc.Name, mdc.ChsCode, mdc.Standards, mdc.UnitCode, mdc.TypeCode, mdc.ProductionAreaCode);
        }

        public int Delete(int id)
        {
            return db.ExecuteSql("delete from DictionaryMdcChs where ID=@p0", id);
        }
    }
}
