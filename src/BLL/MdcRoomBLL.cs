/*
 * Manages the drug stock items of MdcRoom, keyed by BarCode: edits, sale lookups, restock planning
 * and the alert reports. ROOM joins each item with its summed batch stock and its newest batch's
 * prices, and BATCH lists batches with their item's fields for the expiry reports. Most reads hand
 * a base query, a condition built from the constants and an optional caller fragment to Select,
 * and placeholders @p0, @p1, ... take the arguments in order. GetMdcMsgInfo gathers the report
 * counts into one row, using the conditions of the single reports.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcRoomBLL
    {
        // An item with its stock (sum of its batches' Count) and its newest batch's prices.
        private const string ROOM = "select r.*, coalesce(s.Count, 0) as Count, p.InPrice, p.OutPrice, p.PriceCode, p.SupplyFactoryCode from MdcRoom r left join (select BarCode, sum(Count)::integer as Count from MdcBatch group by BarCode) s on s.BarCode=r.BarCode left join lateral (select * from MdcBatch b where b.BarCode=r.BarCode order by b.InStorageDate desc limit 1) p on true";
        /// <summary>
        /// One row per batch, with its item's descriptive fields. This is an inner join, so batches
        /// with no MdcRoom row are left out.
        /// </summary>
        private const string BATCH = "select b.*, r.ChsCode, r.Name, r.Standards, r.UnitCode, r.TypeCode, r.DrugFormCode, r.ProductionFactoryCode from MdcBatch b join MdcRoom r on r.BarCode=b.BarCode";
        /// <summary>
        /// SELL ends with ", " so that each caller appends its own Count column and from clause.
        /// </summary>
        private const string SELL = "select r.*, b.InStorageDate, b.InPrice, b.OutPrice, b.PriceCode, ";
        /// <summary>
        /// MaxStorage 0 means no upper bound. Min 5, Max 0, Count 90 is in range; Min 5, Max 20,
        /// Count 25 is not.
        /// </summary>
        private const string RANGE = "(Count<MinStorage or (MaxStorage>0 and Count>MaxStorage))";
        /// <summary>
        /// This also catches a null OutPrice, which ROOM gives an item that has no batch.
        /// </summary>
        private const string NOPRICE = "coalesce(OutPrice, 0)=0";
        // 1753-01-01 is what receiving stores for an unset effective date.
        private const string EFFECTED = "Count>0 and EffectiveDate>'1753-01-01' and EffectiveDate<";
        /// <summary>
        /// between includes both ends, and the caller appends the two bounds.
        /// </summary>
        private const string EFFECTING = "Count>0 and EffectiveDate between ";
        private const string UNSOLD = "Count>0 and not exists (select 1 from Retail where Retail.BarCode=t.BarCode and Retail.RetailDate>=@p0::timestamp)";
        private const string MSG = "select count(*) filter (where Count<MinStorage) as Little, count(*) filter (where Count=0) as NotInStorage, count(*) filter (where " + NOPRICE + ") as NoPrice, count(*) filter (where MinStorage=0) as NoMinStorage, count(*) filter (where IsUnSell) as Stop, (select count(*) from MdcBatch where " + EFFECTING + "@p1::timestamp and @p2::timestamp) as Effecting, (select count(*) from MdcBatch where " + EFFECTED + "@p1::timestamp) as Effected";
        private AccessDataBase db = new AccessDataBase();

        // The rows of `from` that meet cond, then the caller's where-fragment as given.
        private DataTable Select(string from, string cond, string where, params object[] values)
        {
            // where is spliced in as SQL text after alias u, and a null where adds nothing.
            // Placeholders in cond and where are filled from values.
            return db.GetDataTable("select * from (select * from (" + from + ") t where " + cond + ") u " + where, values);
        }

        private static object[] Values(MdcRoom m)
        {
            // Index i of this array is @pi in the SQL.
            return new object[] { m.BarCode, m.ChsCode, m.Name, m.Standards, m.UnitCode, m.TypeCode, m.DrugFormCode, m.ProductionFactoryCode, m.LicenseTitle, m.MinStorage, m.MaxStorage, m.Discount, m.IsDiscount, m.FractionBase, m.IsFraction, m.IsUnSell };
        }

        public int Insert(MdcRoom m)
        {
            // This insert is positional: the table's columns must follow this array's order.
            return db.ExecuteSql("insert into MdcRoom values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)", Values(m));
        }

        public int Update(MdcRoom m)
        {
            return db.ExecuteSql("update MdcRoom set ChsCode=@p1, Name=@p2, Standards=@p3, UnitCode=@p4, TypeCode=@p5, DrugFormCode=@p6, ProductionFactoryCode=@p7, LicenseTitle=@p8, MinStorage=@p9, MaxStorage=@p10, Discount=@p11, IsDiscount=@p12, FractionBase=@p13, IsFraction=@p14, IsUnSell=@p15 where BarCode=@p0", Values(m));
        }

        // The drug's own description, as a receipt brings it.
        public int UpdateInfo(MdcRoom m)
        {
            return db.ExecuteSql("update MdcRoom set ChsCode=@p1, Name=@p2, Standards=@p3, UnitCode=@p4, TypeCode=@p5, DrugFormCode=@p6, ProductionFactoryCode=@p7, LicenseTitle=@p8 where BarCode=@p0", Values(m));
        }

        // The stock-keeping settings: storage limits, discount, points and stop flag.
        public int Update_BatchMng(MdcRoom m)
        {
            // Slots @p9..@p15 hold the settings. The description, @p1..@p8, is left as it is.
            return db.ExecuteSql("update MdcRoom set MinStorage=@p9, MaxStorage=@p10, Discount=@p11, IsDiscount=@p12, FractionBase=@p13, IsFraction=@p14, IsUnSell=@p15 where BarCode=@p0", Values(m));
        }

        public int UpdateBarCode(string oldBarCode, string newBarCode)
        {
            // The old code is @p0 and finds the row, and the new code is @p1.
            return db.ExecuteSql("update MdcRoom set BarCode=@p1 where BarCode=@p0", oldBarCode, newBarCode);
        }

        public int Delete(string barCode)
        {
            return db.ExecuteSql("delete from MdcRoom where BarCode=@p0", barCode);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcRoom");
        }

        // Spent batches go; every item stays.
        public int AdjustData()
        {
            // An item whose batches all go shows Count 0 in ROOM afterwards.
            return db.ExecuteSql("delete from MdcBatch where Count=0");
        }

        public bool IsExistBarCode(string barCode)
        {
            return (bool)db.GetScalar("select exists (select 1 from MdcRoom where BarCode=@p0)", barCode);
        }

        public string GetMaxSysBarCode(int length, string preHead)
        {
            // Text comparison gives the numeric maximum only because every code compared has the
            // same length. With length 8 and preHead "99", codes "99000012" and "99000105" give
            // "99000105". No match gives an empty string.
            return (string)db.GetScalar("select coalesce(max(BarCode), '') from MdcRoom where length(BarCode)=@p0 and left(BarCode, length(@p1))=@p1", length, preHead);
        }

        public MdcRoomView GetMdcRoomByCode(string barCode)
        {
            // Reads through ROOM, so Count is the summed stock of the item's batches.
            DataTable dt = GetInStorageByBarCode(barCode);
            MdcRoomView view = new MdcRoomView();
            if (dt.Rows.Count == 0)
            {
                // For an unknown code, a view with default fields comes back, not null.
                return view;
            }
            DataRow row = dt.Rows[0];
            view.BarCode = row["BarCode"].ToString();
            view.ChsCode = row["ChsCode"].ToString();
            view.Name = row["Name"].ToString();
            view.Standards = row["Standards"].ToString();
            view.UnitCode = row["UnitCode"].ToString();
            view.TypeCode = row["TypeCode"].ToString();
            view.DrugFormCode = row["DrugFormCode"].ToString();
            view.ProductionFactoryCode = row["ProductionFactoryCode"].ToString();
            view.LicenseTitle = row["LicenseTitle"].ToString();
            // These casts need non-null columns of exactly these types. Count is always set,
            // because ROOM coalesces it to 0.
            view.MinStorage = (int)row["MinStorage"];
            view.MaxStorage = (int)row["MaxStorage"];
            view.Discount = (float)row["Discount"];
            view.IsDiscount = (bool)row["IsDiscount"];
            view.FractionBase = (float)row["FractionBase"];
            view.IsFraction = (bool)row["IsFraction"];
            view.IsUnSell = (bool)row["IsUnSell"];
            view.Count = (int)row["Count"];
            return view;
        }

        public DataTable GetInStorageByBarCode(string barCode)
        {
            return Select(ROOM, "BarCode=@p0", null, barCode);
        }

        public DataTable GetInStorageByChsCode(string chsCode)
        {
            // Prefix match ignoring case: "ab" finds "AB12" and "abc".
            return Select(ROOM, "ChsCode ilike @p0 || '%'", null, chsCode);
        }

        public DataTable GetMdcRoomByChsCode(string chsCode, string where)
        {
            return Select(ROOM, "ChsCode ilike @p0 || '%'", where, chsCode);
        }

        public DataTable GetMdcRoom(string where)
        {
            return Select(ROOM, "true", where);
        }

        public DataTable GetMdcRoom(string typeCode, string where)
        {
            return Select(ROOM, "TypeCode=@p0", where, typeCode);
        }

        public DataTable ToMdcRoomExcel(string where)
        {
            return Select(ROOM, "true", where);
        }

        // The item as sold first: its whole stock, with the oldest batch in stock.
        public DataTable GetSell(string barCode)
        {
            // Takes the oldest batch still holding stock, while Count sums every batch of the
            // item. No row comes back when the item is stopped (IsUnSell) or has no batch with
            // Count > 0.
            return db.GetDataTable(SELL + "(select sum(Count) from MdcBatch where BarCode=r.BarCode)::integer as Count from MdcRoom r join MdcBatch b on b.BarCode=r.BarCode and b.Count>0 where r.BarCode=@p0 and not r.IsUnSell order by b.InStorageDate limit 1", barCode);
        }

        public DataTable GetBatchSell(string barCode, DateTime inDate)
        {
            // The batch is matched by its exact InStorageDate. There is no Count > 0 test, so a
            // spent batch comes back with Count 0.
            return db.GetDataTable(SELL + "b.Count from MdcRoom r join MdcBatch b on b.BarCode=r.BarCode where r.BarCode=@p0 and b.InStorageDate=@p1 and not r.IsUnSell", barCode, inDate);
        }

        // Items under their minimum stock, with InCount = what fills them up to the maximum.
        public DataTable GetInPlanRoom()
        {
            // greatest keeps the target at MinStorage when MaxStorage is lower or 0. Min 8, Max
            // 20, Count 3 gives 17; Min 8, Max 0, Count 3 gives 5.
            return Select("select *, greatest(MaxStorage, MinStorage)-Count as InCount from (" + ROOM + ") x", "Count<MinStorage", null);
        }

        public DataTable GetInPlanRoom(string typeCode)
        {
            return Select("select *, greatest(MaxStorage, MinStorage)-Count as InCount from (" + ROOM + ") x", "Count<MinStorage and TypeCode=@p0", null, typeCode);
        }

        public DataTable GetXLittleMdc()
        {
            return Select(ROOM, "Count<MinStorage", null);
        }

        public DataTable GetXNotInStorage()
        {
            return Select(ROOM, "Count=0", null);
        }

        public DataTable GetXNoPrice()
        {
            return Select(ROOM, NOPRICE, null);
        }

        public DataTable GetXNoMinStorage()
        {
            return Select(ROOM, "MinStorage=0", null);
        }

        public DataTable GetXStop()
        {
            return Select(ROOM, "IsUnSell", null);
        }

        public DataTable GetXEffecting(string nowDate, string laterDate)
        {
            // The dates arrive as text and are cast to timestamp in SQL. Both bounds are
            // inclusive.
            return Select(BATCH, EFFECTING + "@p0::timestamp and @p1::timestamp", null, nowDate, laterDate);
        }

        public DataTable GetXEffected(string nowDate)
        {
            return Select(BATCH, EFFECTED + "@p0::timestamp", null, nowDate);
        }

        public DataTable GetXUnSelledDetail(string retailDate)
        {
            // retailDate fills UNSOLD's @p0, and Select supplies the alias t that UNSOLD names.
            return Select(ROOM, UNSOLD, null, retailDate);
        }

        // One row of counts, one column for each report above.
        public DataTable GetMdcMsgInfo(string nowDate, string lateDate, string unSelledDate)
        {
            // Arguments go to @p0 (UNSOLD's cut-off), then @p1 and @p2, so unSelledDate comes
            // first even though it is last in the signature.
            return db.GetDataTable(MSG + ", count(*) filter (where " + UNSOLD + ") as UnSelled from (" + ROOM + ") t", unSelledDate, nowDate, lateDate);
        }

        public DataTable GetMdcMsgInfo(string nowDate, string lateDate)
        {
            // null fills the unused @p0 slot so that nowDate and lateDate stay at @p1 and @p2.
            return db.GetDataTable(MSG + " from (" + ROOM + ") t", null, nowDate, lateDate);
        }

        public DataTable GetEffectiving(int day, string where)
        {
            // current_date + day gives a date day days ahead, so day 30 lists batches in stock
            // expiring from today through 30 days on. day is @p0.
            return Select(BATCH, EFFECTING + "current_date and current_date+@p0", where, day);
        }

        public DataTable GetEffectiving(string typeCode, int day, string where)
        {
            // day is @p0 and typeCode is @p1, the order in which they are passed.
            return Select(BATCH, EFFECTING + "current_date and current_date+@p0 and TypeCode=@p1", where, day, typeCode);
        }

        public DataTable GetEffectived(string where)
        {
            // This lists expiries before today only. Batches expiring today show in GetEffectiving
            // instead.
            return Select(BATCH, EFFECTED + "current_date", where);
        }

        public DataTable GetEffectived(string typeCode, string where)
        {
            return Select(BATCH, EFFECTED + "current_date and TypeCode=@p0", where, typeCode);
        }

        public DataTable GetNoStorageRange(string where)
        {
            return Select(ROOM, RANGE, where);
        }

        public DataTable GetNoStorageRange(string typeCode, string where)
        {
            // RANGE is wrapped in parentheses, so the added and applies to the whole range test.
            return Select(ROOM, RANGE + " and TypeCode=@p0", where, typeCode);
        }

        public DataTable GetNoFraction(string where)
        {
            return Select(ROOM, "not IsFraction", where);
        }

        public DataTable GetNoFraction(string typeCode, string where)
        {
            return Select(ROOM, "not IsFraction and TypeCode=@p0", where, typeCode);
        }

        public DataTable GetNoOutPrice(string where)
        {
            return Select(ROOM, NOPRICE, where);
        }

        public DataTable GetNoOutPrice(string typeCode, string where)
        {
            return Select(ROOM, NOPRICE + " and TypeCode=@p0", where, typeCode);
        }

        public DataTable GetUnSell(string where)
        {
            return Select(ROOM, "IsUnSell", where);
        }

        public DataTable GetUnSell(string typeCode, string where)
        {
            // typeCode is @p0 because the IsUnSell test takes no parameter.
            return Select(ROOM, "IsUnSell and TypeCode=@p0", where, typeCode);
        }
    }
}
