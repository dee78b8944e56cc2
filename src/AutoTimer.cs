/*
 * Converts each member's accumulated Fraction into card cash. Rows come from
 * GetMemberAutoFraction(ReturnBase) and are handled one at a time: the quotient of Fraction by
 * ReturnBase is added to Cash, and the remainder is stored as the new Fraction. Each top-up is
 * logged as a MemberFillCash record. Before each row, the static Completeing event receives a
 * progress percent.
 */
using System;
using System.Timers;
using CalmeVik.GBMMS.BLL;
using System.Data;
using System.Windows.Forms;
using CalmeVik.GBMMS.Common;
using System.Threading;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.Facade
{
    public class AutoTimer
    {
        public delegate void CompleteHandler(int percent);
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check even when nobody
        /// has subscribed.
        /// </summary>
        public static event CompleteHandler Completeing = delegate { };

        public static void AutoMemberReturnMoney()
        {
            MemberCardBLL mcb = new MemberCardBLL();
            DataTable dt = mcb.GetMemberAutoFraction(SysDispositionFCD.ReturnBase);

            int dtCount = dt.Rows.Count;
            foreach (DataRow dr in dt.Rows)
            {
                int index = dt.Rows.IndexOf(dr);
                // Percent of rows started, 0 to 99; e.g. index 3 of 4 rows gives 75. Completion
                // (100) is never reported. The loop body never runs when there are no rows, so
                // dtCount is never zero here.
                int percent = index * 100 / dtCount;
                Completeing(percent);
                //个人卡充值
                float up = int.Parse((dr["Fraction"].ToString()))/SysDispositionFCD.ReturnBase;
                float low = int.Parse((dr["Fraction"].ToString()))%SysDispositionFCD.ReturnBase;
                float sCash = float.Parse(dr["Cash"].ToString()) + up;
                string cardID = dr["ID"].ToString();
                string card = dr["IdentityCard"].ToString();
                mcb.Update(cardID, card, sCash, low);
                //添加充值记录
                MemberFillCash mfc = new MemberFillCash();
                mfc.CardID = cardID;
                mfc.IdentityCard = card;
                mfc.Cash = up;
                mfc.Date = DateTime.Now;
                // Surplus holds the balance read before this top-up, not the new sCash.
                mfc.Surplus = float.Parse(dr["Cash"].ToString());
                mfc.Worker = "SS";
                mcb.InsertMemberFillCash(mfc);
            }
        }

        private System.Timers.Timer timerTrigger = new System.Timers.Timer();
    }
}
