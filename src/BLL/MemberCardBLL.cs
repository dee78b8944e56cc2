/*
 * Reads and writes member cards and their two history tables: top-ups in MemberFillCash and card
 * uses in MemberConsumption. Each method runs one parameterized statement through the instance's
 * AccessDataBase, and its arguments fill @p0, @p1 and onward in order. Card reads share the CARD
 * query, and its left join still returns a card whose state code has no MemberCardState row, with
 * a null StateName. Most card writes find the card by IdentityCard; Update(MemberCard) finds it by
 * ID. The dated queries turn a DateTime into a half-open range of whole days.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class MemberCardBLL
    {
        /// <summary>
        /// Ends with a space so callers can append a where or order by clause directly.
        /// </summary>
        private const string CARD = "select m.*, s.Name as StateName from MemberCard m left join MemberCardState s on s.Code = m.CardState ";
        /// <summary>
        /// Each instance creates its own AccessDataBase, and every method of the class goes through
        /// it.
        /// </summary>
        private AccessDataBase db = new AccessDataBase();

        // None while returnBase is 0 or less: AutoTimer divides by it.
        public DataTable GetMemberAutoFraction(int returnBase)
        {
            // With returnBase 100, cards holding 100 or 250 points are returned and one holding 99
            // is not, listed by card ID.
            return db.GetDataTable(CARD + "where @p0 > 0 and m.Fraction >= @p0 order by m.ID", returnBase);
        }

        public DataTable GetMemberCardByPhone(string phone)
        {
            // An exact phone match, which can return several cards when they share a number.
            return db.GetDataTable(CARD + "where m.Phone = @p0", phone);
        }

        public DataTable GetMemberCardsStateInfo()
        {
            return db.GetDataTable("select * from MemberCardState order by Code");
        }

        public DataTable GetMemberCard()
        {
            return db.GetDataTable(CARD + "order by m.ID");
        }

        public DataTable GetMemberCardByID(string id)
        {
            return db.GetDataTable(CARD + "where m.ID = @p0", id);
        }

        public DataTable GetMemberCardByIdentity(string identity)
        {
            return db.GetDataTable(CARD + "where m.IdentityCard = @p0", identity);
        }

        public DataTable GetMemberCardByName(string name)
        {
            // A prefix match, because the pattern is name followed by %. 'Li' finds 'Li' and 'Lin'
            // but not 'Ali', and a % or _ inside name also acts as a wildcard.
            return db.GetDataTable(CARD + "where m.Name like @p0 || '%' order by m.ID", name);
        }

        public bool IsExistIdentity(string identity)
        {
            // count(*) always yields exactly one row, so the conversion has a value to read, and
            // any count above zero gives true.
            return Convert.ToInt32(db.GetScalar("select count(*) from MemberCard where IdentityCard = @p0", identity)) > 0;
        }

        public int Insert(MemberCard memberCard)
        {
            MemberCard m = memberCard;
            // Writes every column from the model as given. This method does not check that the ID
            // or IdentityCard is unused; IsExistIdentity is the check this class offers.
            return db.ExecuteSql("insert into MemberCard (ID, IdentityCard, Name, Phone, Address, Cash, Fraction, IsEffective, CardState, StateChangeDate, Worker, CreateDate) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                m.ID, m.IdentityCard, m.Name, m.Phone, m.Address, m.Cash, m.Fraction, m.IsEffective, m.CardState, m.StateChangeDate, m.Worker, m.CreateDate);
        }

        public int Update(MemberCard memberCard)
        {
            MemberCard m = memberCard;
            // ID is passed first, so it binds to @p0, which appears only in the where clause. The
            // card's ID is never changed, while every other column, CreateDate included, is
            // overwritten.
            return db.ExecuteSql("update MemberCard set IdentityCard = @p1, Name = @p2, Phone = @p3, Address = @p4, Cash = @p5, Fraction = @p6, IsEffective = @p7, CardState = @p8, StateChangeDate = @p9, Worker = @p10, CreateDate = @p11 where ID = @p0",
                m.ID, m.IdentityCard, m.Name, m.Phone, m.Address, m.Cash, m.Fraction, m.IsEffective, m.CardState, m.StateChangeDate, m.Worker, m.CreateDate);
        }

        public int Update(string id, string identityCard, float cash, float fraction)
        {
            // Both ID and IdentityCard must match, so a mismatched pair updates nothing and
            // returns 0 rather than touching another card.
            return db.ExecuteSql("update MemberCard set Cash = @p2, Fraction = @p3 where ID = @p0 and IdentityCard = @p1", id, identityCard, cash, fraction);
        }

        public int Update(string identityCard, float cash)
        {
            // Matches on IdentityCard alone, so every card registered to that identity gets the
            // same Cash value.
            return db.ExecuteSql("update MemberCard set Cash = @p1 where IdentityCard = @p0", identityCard, cash);
        }

        public int Update(string identityCard, bool isEffective, char cardState, DateTime stateChangeDate, string worker)
        {
            // The state char is sent as a one-character string. Validity, state, change date and
            // worker are written together in a single statement.
            return db.ExecuteSql("update MemberCard set IsEffective = @p1, CardState = @p2, StateChangeDate = @p3, Worker = @p4 where IdentityCard = @p0",
                identityCard, isEffective, cardState.ToString(), stateChangeDate, worker);
        }

        public int Delete(string identityCard)
        {
            // Removes only the card rows. Its top-up and card-use rows stay until
            // DeleteMemberFillCash and DeleteMemberConsumption are called with the same identity.
            return db.ExecuteSql("delete from MemberCard where IdentityCard = @p0", identityCard);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from MemberCard");
        }

        public int InsertMemberFillCash(MemberFillCash memberFillCash)
        {
            MemberFillCash f = memberFillCash;
            // Surplus is stored exactly as passed; this method reads nothing from MemberCard to
            // work it out.
            return db.ExecuteSql("insert into MemberFillCash (CardID, IdentityCard, Cash, Date, Surplus, Worker) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                f.CardID, f.IdentityCard, f.Cash, f.Date, f.Surplus, f.Worker);
        }

        public DataTable GetMemberFillCashByIdentity(string identity)
        {
            return db.GetDataTable("select * from MemberFillCash where IdentityCard = @p0 order by Date", identity);
        }

        // A worker's top-ups on that day with the card's phone; userid may hold '%' wildcards.
        public DataTable GetUserFillMemberCash(string userid, DateTime date)
        {
            // A call made at 15:30 on day D reads rows from D 00:00 up to, but not including, D+1
            // 00:00. The left join keeps a top-up whose card row is gone, with a null Phone and
            // Name.
            return db.GetDataTable("select f.*, m.Phone, m.Name from MemberFillCash f left join MemberCard m on m.ID = f.CardID where f.Worker like @p0 and f.Date >= @p1 and f.Date < @p2 order by f.Date",
                userid, date.Date, date.Date.AddDays(1));
        }

        public DataTable GetUserMemberFillCash(string userid, DateTime date)
        {
            // coalesce turns a day without top-ups into a single row with Cash 0 instead of a null
            // sum.
            return db.GetDataTable("select coalesce(sum(Cash), 0) as Cash from MemberFillCash where Worker like @p0 and Date >= @p1 and Date < @p2",
                userid, date.Date, date.Date.AddDays(1));
        }

        public int DeleteMemberFillCash(string identityCard)
        {
            return db.ExecuteSql("delete from MemberFillCash where IdentityCard = @p0", identityCard);
        }

        public int DeleteMemberFillCash()
        {
            return db.ExecuteSql("delete from MemberFillCash");
        }

        public int Insert(MemberConsumption memberConsumption)
        {
            MemberConsumption c = memberConsumption;
            return db.ExecuteSql("insert into MemberConsumption (CardID, IdentityCard, ConsumptionID, Consumption, Fraction, Date) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                c.CardID, c.IdentityCard, c.ConsumptionID, c.Consumption, c.Fraction, c.Date);
        }

        public DataTable GetMemberConsumption(string id, string identityCard)
        {
            // Both the card ID and the identity must match, oldest use first.
            return db.GetDataTable("select * from MemberConsumption where CardID = @p0 and IdentityCard = @p1 order by Date", id, identityCard);
        }

        // Whole days from start to end.
        public DataTable GetMemberConsumption(string id, string identityCard, DateTime start, DateTime end)
        {
            // A start of D 18:00 and an end of D+2 09:00 become the range D 00:00 to D+3 00:00, so
            // all of the end day is counted.
            return db.GetDataTable("select * from MemberConsumption where CardID = @p0 and IdentityCard = @p1 and Date >= @p2 and Date < @p3 order by Date",
                id, identityCard, start.Date, end.Date.AddDays(1));
        }

        // Its properties stay unset when the consumption has no card-use record.
        public MemberConsumption GetMemberConsumption(string consumptionID)
        {
            MemberConsumption c = new MemberConsumption();
            // When several rows share the consumption ID, only the first row returned is read.
            DataTable dt = db.GetDataTable("select * from MemberConsumption where ConsumptionID = @p0", consumptionID);
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                c.CardID = row["CardID"].ToString();
                c.IdentityCard = row["IdentityCard"].ToString();
                c.ConsumptionID = consumptionID;
                c.Consumption = Convert.ToSingle(row["Consumption"]);
                c.Fraction = Convert.ToSingle(row["Fraction"]);
                c.Date = Convert.ToDateTime(row["Date"]);
            }
            return c;
        }

        public int ReturnMemberConsumption(string consumptionID, float fraction, float consumption)
        {
            // Subtracts the returned amounts from the stored ones. A record holding Fraction 50
            // and Consumption 80, with 10 and 16 returned, becomes 40 and 64; the card's own
            // balances are not touched here.
            return db.ExecuteSql("update MemberConsumption set Fraction = Fraction - @p1, Consumption = Consumption - @p2 where ConsumptionID = @p0", consumptionID, fraction, consumption);
        }

        public int DeleteMemberConsumption(string identityCard)
        {
            return db.ExecuteSql("delete from MemberConsumption where IdentityCard = @p0", identityCard);
        }

        public int DeleteMemberConsumption()
        {
            return db.ExecuteSql("delete from MemberConsumption");
        }

        // Cards keep their cash and points; their card-use and top-up history goes with the sales.
        public int AdjustMember()
        {
            // Both deletes go through one ExecuteSql call as two statements separated by a
            // semicolon.
            return db.ExecuteSql("delete from MemberConsumption; delete from MemberFillCash");
        }
    }
}
