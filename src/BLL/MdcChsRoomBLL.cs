/*
 * Manages the herb stock items of MdcChsRoom and answers stock queries through ROOM, which joins
 * each item with its summed batch stock and its newest batch's prices. Most reads pass ROOM, a
 * condition and an optional caller fragment to Select, which nests them as subqueries so
 * conditions can use the computed Count and OutPrice columns. Placeholders @p0, @p1, ... take the
 * arguments in order. Values builds one array for Insert and every update, and each update uses
 * only the slots it names.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MdcChsRoomBLL
    {
        // An item with its stock (sum of its batches' Count) and its newest batch's prices.
        private const string ROOM = "select r.*, coalesce(s.Count, 0) as Count, p.InPrice, p.OutPrice, p.PriceCode, p.SupplyFactoryCode from MdcChsRoom r left join (select ID, sum(Count)::integer as Count from MdcChsBatch group by ID) s on s.ID=r.ID left join lateral (select * from MdcChsBatch b where b.ID=r.ID order by b.InStorageDate desc limit 1) p on true";
        /// <summary>
        /// SELL ends with ", " so that each caller appends its own Count column and from clause.
        /// </summary>
        private const string SELL = "select r.*, b.InStorageDate, b.InPrice, b.OutPrice, b.PriceCode, ";
        /// <summary>
        /// A MaxStorage of 0 means no upper bound. Min 10, Max 0, Count 50 is in range; Min 10, Max
        /// 30, Count 35 is not.
        /// </summary>
        private const string RANGE = "(Count<MinStorage or (MaxStorage>0 and Count>MaxStorage))";
        /// <summary>
        /// This also catches a null OutPrice, which ROOM gives an item that has no batch.
        /// </summary>
        private const string NOPRICE = "coalesce(OutPrice, 0)=0";
        private AccessDataBase db = new AccessDataBase();

        // The rows of `from` that meet cond, then the caller's where-fragment as given.
        private DataTable Select(string from, string cond, string where, params object[] values)
        {
            // where is spliced in as SQL text after alias u, for example "order by Name", and a
            // null where adds nothing. Placeholders in cond and where are filled from values.
            return db.GetDataTable("select * from (select * from (" + from + ") t where " + cond + ") u " + where, values);
        }

        private static object[] Values(MdcChsRoom m)
        {
            // Index i of this array is @pi in the SQL, so Update_BatchMng's @p7..@p13 are
            // MinStorage through IsUnSell.
            return new object[] { m.ID, m.ChsCode, m.Name, m.Standards, m.UnitCode, m.TypeCode, m.ProductionAreaCode, m.MinStorage, m.MaxStorage, m.Discount, m.IsDiscount, m.FractionBase, m.IsFraction, m.IsUnSell };
        }

        public int Insert(MdcChsRoom m)
        {
            // This insert is positional: the table's columns must follow this array's order.
            return db.ExecuteSql("insert into MdcChsRoom values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)", Values(m));
        }

        public int Update(MdcChsRoom m)
        {
            return db.ExecuteSql("update MdcChsRoom set ChsCode=@p1, Name=@p2, Standards=@p3, UnitCode=@p4, TypeCode=@p5, ProductionAreaCode=@p6, MinStorage=@p7, MaxStorage=@p8, Discount=@p9, IsDiscount=@p10, FractionBase=@p11, IsFraction=@p12, IsUnSell=@p13 where ID=@p0", Values(m));
        }

        // The herb's own description, as a receipt brings it.
        public int UpdateInfo(MdcChsRoom m)
        {
            return db.ExecuteSql("update MdcChsRoom set ChsCode=@p1, Name=@p2, Standards=@p3, UnitCode=@p4, TypeCode=@p5, ProductionAreaCode=@p6 where ID=@p0", Values(m));
        }

        // The stock-keeping settings: storage limits, discount, points and stop flag.
        public int Update_BatchMng(MdcChsRoom m)
        {
            return db.ExecuteSql("update MdcChsRoom set MinStorage=@p7, MaxStorage=@p8, Discount=@p9, IsDiscount=@p10, FractionBase=@p11, IsFraction=@p12, IsUnSell=@p13 where ID=@p0", Values(m));
        }

        public int Delete(string id)
        {
            return db.ExecuteSql("delete from MdcChsRoom where ID=@p0", id);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MdcChsRoom");
        }

        // Spent batches go; every item stays.
        public int AdjustData()
        {
            return db.ExecuteSql("delete from MdcChsBatch where Count=0");
        }

        public bool IsExistID(string id)
        {
            // select exists always returns a boolean, so the cast never meets null.
            return (bool)db.GetScalar("select exists (select 1 from MdcChsRoom where ID=@p0)", id);
        }

        public int GetNewID()
        {
            // The regex keeps only IDs of 1 to 9 digits, which fit an integer. IDs "12", "0345"
            // and "abc" give 346, and no numeric ID gives 1.
            return (int)db.GetScalar("select coalesce(max(ID::integer), 0)+1 from MdcChsRoom where ID ~ '^[0-9]{1,9}$'");
        }

        public MdcChsRoomView GetMdcChsRoomByCode(string id)
        {
            // Reads through ROOM, so Count is the summed stock of the item's batches.
            DataTable dt = GetInStorageByID(id);
            MdcChsRoomView view = new MdcChsRoomView();
            if (dt.Rows.Count == 0)
            {
                // For an unknown id, a view with default fields comes back, not null.
                return view;
            }
            DataRow row = dt.Rows[0];
            view.ID = row["ID"].ToString();
            view.ChsCode = row["ChsCode"].ToString();
            view.Name = row["Name"].ToString();
            view.Standards = row["Standards"].ToString();
            view.UnitCode = row["UnitCode"].ToString();
            view.TypeCode = row["TypeCode"].ToString();
            view.ProductionAreaCode = row["ProductionAreaCode"].ToString();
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

        public DataTable GetInStorageByID(string id)
        {
            return Select(ROOM, "ID=@p0", null, id);
        }

        public DataTable GetInStorageByChsCode(string chsCode)
        {
            // Prefix match ignoring case: "ab" finds "AB12" and "abc".
            return Select(ROOM, "ChsCode ilike @p0 || '%'", null, chsCode);
        }

        public DataTable GetMdcChsRoomByChsCode(string chsCode)
        {
            // Runs the same query as GetInStorageByChsCode.
            return Select(ROOM, "ChsCode ilike @p0 || '%'", null, chsCode);
        }

        public DataTable GetMdcChsRoom(string where)
        {
            // cond "true" keeps every item, so where alone filters or sorts.
            return Select(ROOM, "true", where);
        }

        public DataTable GetMdcChsRoom(string typeCode, string where)
        {
            return Select(ROOM, "TypeCode=@p0", where, typeCode);
        }

        public DataTable ToMdcRoomExcel(string where)
        {
            return Select(ROOM, "true", where);
        }

        // The item as sold first: its whole stock, with the oldest batch in stock.
        public DataTable GetSell(string id)
        {
            // Takes the oldest batch still holding stock, while Count sums every batch of the
            // item. No row comes back when the item is stopped (IsUnSell) or has no batch with
            // Count > 0.
            return db.GetDataTable(SELL + "(select sum(Count) from MdcChsBatch where ID=r.ID)::integer as Count from MdcChsRoom r join MdcChsBatch b on b.ID=r.ID and b.Count>0 where r.ID=@p0 and not r.IsUnSell order by b.InStorageDate limit 1", id);
        }

        public DataTable GetBatchSell(string id, DateTime inDate)
        {
            // The batch is matched by its exact InStorageDate. There is no Count > 0 test, so a
            // spent batch comes back with Count 0.
            return db.GetDataTable(SELL + "b.Count from MdcChsRoom r join MdcChsBatch b on b.ID=r.ID where r.ID=@p0 and b.InStorageDate=@p1 and not r.IsUnSell", id, inDate);
        }

        // Items under their minimum stock, with InCount = what fills them up to the maximum.
        public DataTable GetInPlanRoom()
        {
            // greatest keeps the target at MinStorage when MaxStorage is lower or 0. Min 10, Max
            // 30, Count 4 gives 26; Min 10, Max 0, Count 4 gives 6.
            return Select("select *, greatest(MaxStorage, MinStorage)-Count as InCount from (" + ROOM + ") x", "Count<MinStorage", null);
        }

        public DataTable GetInPlanRoom(string typeCode)
        {
            return Select("select *, greatest(MaxStorage, MinStorage)-Count as InCount from (" + ROOM + ") x", "Count<MinStorage and TypeCode=@p0", null, typeCode);
        }

        public DataTable GetZLittleMdc()
        {
            return Select(ROOM, "Count<MinStorage", null);
        }

        public DataTable GetZNotInStorage()
        {
            // Count is 0 both for items with no batch and for items whose batches are all spent.
            return Select(ROOM, "Count=0", null);
        }

        public DataTable GetZNoPrice()
        {
            return Select(ROOM, NOPRICE, null);
        }

        public DataTable GetZNoMinStorage()
        {
            return Select(ROOM, "MinStorage=0", null);
        }

        public DataTable GetZStop()
        {
            return Select(ROOM, "IsUnSell", null);
        }

        // One row of counts, one column for each Z report.
        public DataTable GetMdcChsMsgInfo()
        {
            // An aggregate with no group by always yields exactly one row, so every count is 0
            // when there are no items.
            return db.GetDataTable("select count(*) filter (where Count<MinStorage) as Little, count(*) filter (where Count=0) as NotInStorage, count(*) filter (where " + NOPRICE + ") as NoPrice, count(*) filter (where MinStorage=0) as NoMinStorage, count(*) filter (where IsUnSell) as Stop from (" + ROOM + ") t");
        }

        public DataTable GetNoStorageRange(string where)
        {
            return Select(ROOM, RANGE, where);
        }

        public DataTable GetNoStorageRange(string typeCode, string where)
        {
            // RANGE is wrapped in parentheses, so the added and applies to the whole range test
            // rather than only its second half.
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
