/*
 * Records how each consumption was paid and sums one worker's payments per pay way for a day. It
 * also keeps and restores the payments of kept consumptions through TempConsumptionPay.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class ConsumptionPayBLL
    {
        // A worker's payments on one day by pay way, for the consumptions of one ID prefix.
        private const string PAY_SUM = "select p.PayWay, sum(p.Pay) as Pay from ConsumptionPay p join Consumption c on c.ID = p.ConsumptionID where c.ID like @p0 and c.ConsumptionDate >= @p1 and c.ConsumptionDate < @p2 and c.Worker like @p3 group by p.PayWay order by p.PayWay";
        private AccessDataBase db = new AccessDataBase();

        public int Insert(ConsumptionPay consumptionPay)
        {
            return db.ExecuteSql("insert into ConsumptionPay (ConsumptionID, Pay, PayWay) values (@p0, @p1, @p2)",
                consumptionPay.ConsumptionID, consumptionPay.Pay, consumptionPay.PayWay);
        }

        public int ReturnPay(string consumptionID, float pay)
        {
            // Every pay row of the consumption loses the full amount, e.g. rows of 10 and 5 less 3
            // become 7 and 2.
            return db.ExecuteSql("update ConsumptionPay set Pay = Pay - @p1 where ConsumptionID = @p0", consumptionID, pay);
        }

        public DataTable GetPayMdc(DateTime payDate, string worker)
        {
            // payDate's time is dropped, so any moment of the day gives the same totals.
            return db.GetDataTable(PAY_SUM, "X%", payDate.Date, payDate.Date.AddDays(1), worker);
        }

        public DataTable GetPayChsMdc(DateTime payDate, string worker)
        {
            return db.GetDataTable(PAY_SUM, "Z%", payDate.Date, payDate.Date.AddDays(1), worker);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from ConsumptionPay");
        }

        // Runs after ConsumptionBLL.BackUpCurBatch: keeps the payments of the kept consumptions.
        public int BackUpCurBatch()
        {
            return db.ExecuteSql("create table TempConsumptionPay as select * from ConsumptionPay where ConsumptionID in (select ID from TempConsumption)");
        }

        public int RestoreCurBatch()
        {
            // except all skips rows already present, so a repeated restore adds nothing.
            return db.ExecuteSql("insert into ConsumptionPay select * from TempConsumptionPay except all select * from ConsumptionPay");
        }

        public int DropCurBatch()
        {
            return db.ExecuteSql("drop table TempConsumptionPay");
        }
    }
}
