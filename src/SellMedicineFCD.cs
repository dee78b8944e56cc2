/*
 * Supports the sales screens: it looks up stock and member-card data, turns sold grid rows into
 * Retail or RetailChs entities and passes each one to the batch BLL's OutSell, and records
 * consumptions, payments and guide records. The ID string built by GetNewMdcConsumptionID or
 * GetNewMdcChsConsumptionID is the value the other methods take as id or consumpID, which links
 * retail rows, pay-way rows and guide records. The Chs variants multiply SellCount by Amount to
 * get the quantity taken from stock. BLL objects are created with each facade instance, and
 * UserLogin and SysDispositionFCD are read statically.
 */
using System;
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Model;
using System.Windows.Forms;
using System.Data;

namespace CalmeVik.GBMMS.Facade
{
    public class SellMedicineFCD
    {
        /// <summary>
        /// BLL objects created with the facade and reused. SaveConsmPayWay builds its own
        /// ConsumptionPayBLL instead of using the consumptionPayBLL field.
        /// </summary>
        private BaseInfoBLL baseInfoBLL = new BaseInfoBLL();
        private MdcRoomBLL mdcRoomBLL = new MdcRoomBLL();
        private MdcChsRoomBLL mdcChsRoomBLL = new MdcChsRoomBLL();
        private MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();
        private MdcChsBatchBLL mdcChsBatchBLL = new MdcChsBatchBLL();
        private ConsumptionBLL consumptionBLL = new ConsumptionBLL();
        private RetailBLL retailBLL = new RetailBLL();
        private RetailChsBLL retailChsBLL = new RetailChsBLL();
        private MemberCardBLL memberCardBLL = new MemberCardBLL();
        private ConsumptionPayBLL consumptionPayBLL = new ConsumptionPayBLL();
        private const string UNNEED = "库存数量不足！";
        private const string MEMBERCARD = "会员卡";
        private const string NO_MEMBER = "未指定消费的会员！";
        //获取会员卡信息
        public DataTable GetMemberCardByPhone(string phone)
        {
            // The phone string is forwarded unchanged.
            return memberCardBLL.GetMemberCardByPhone(phone);
        }

        /// <summary>
        /// 获取指定日期内导购员充值信息，包括电话，时间，操作人，金额
        /// </summary>
        /// <param name="userid">非法字符用'%'表示</param>
        /// <param name="date"></param>
        /// <returns></returns>
        public DataTable GetUserFillMemberCash(string userid, DateTime date)
        {
            // userid is forwarded as is; by its doc comment, '%' stands for any value.
            return memberCardBLL.GetUserFillMemberCash(userid, date);
        }

        /// <summary>
        /// 导购员充值合计，为Decimal，也可以0满足
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public decimal GetUserMemberFillCashSum(string userid, DateTime date)
        {
            // Starts at 0, so an empty result gives 0. Otherwise only the first cell of the first
            // row is read, through Convert.ToDecimal.
            decimal total = 0;
            DataTable dataTable = memberCardBLL.GetUserMemberFillCash(userid, date);
            if (dataTable.Rows.Count > 0)
            {
                total = Convert.ToDecimal(dataTable.Rows[0][0]);
            }
            return total;
        }


        /// <summary>
        /// 西药的销售方式的JS数组
        /// </summary>
        ///<returns>返回应用方式的每一种选项的名称和代码</returns>
        public Bind[] GetMdsJS()
        {
            // One Bind per row in table order, with Name as text and Code as value. Unlike the
            // plan type lists, there is no leading "all" entry, so an empty table gives an empty
            // array.
            DataTable tbl = baseInfoBLL.GetBaseInfoJS('C');
            Bind[] Binds = new Bind[tbl.Rows.Count];
            int i;
            foreach (DataRow row in tbl.Rows)
            {
                i = tbl.Rows.IndexOf(row);
                Binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return Binds;
        }
        /// <summary>
        /// 中药的销售方式的JS数组
        /// </summary>
        ///<returns>返回应用方式的每一种选项的名称和代码</returns>
        public Bind[] GetMdsChsJS()
        {
            // Built the same way as GetMdsJS: one Bind per table row, in table order.
            DataTable tbl = baseInfoBLL.GetBaseInfoJS('C');
            Bind[] Binds = new Bind[tbl.Rows.Count];
            int i;
            foreach (DataRow row in tbl.Rows)
            {
                i = tbl.Rows.IndexOf(row);
                Binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return Binds;
        }
        /// <summary>
        /// 根据条码在主库表查找药品信息用于销售
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public DataTable GetSell(string barCode)
        {
            // Looks up by bar code through mdcRoomBLL; GetSellMdcRoom makes the same call.
            return mdcRoomBLL.GetSell(barCode);
        }

        /// <summary>
        /// 根据条码及进货时间在批次表查找药品信息用于销售
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="inDate"></param>
        /// <returns></returns>
        public DataTable GetBatchSell(string barCode, DateTime inDate)
        {
            // Bar code plus stock-in date, handed to mdcRoomBLL's batch query.
            return mdcRoomBLL.GetBatchSell(barCode, inDate);
        }

        /// <summary>
        /// 把数据行的值赋给零售表
        /// </summary>
        /// <param name="curRow"></param>
        /// <returns></returns>
        public CalmeVik.GBMMS.Model.Retail ToRetail(DataGridViewRow curRow, string id)
        {
            // Every cell is read without a null check, so a missing value throws
            // NullReferenceException, and bad text throws FormatException from the Parse calls.
            // float.Parse and DateTime.Parse use the current culture.
            CalmeVik.GBMMS.Model.Retail retail = new CalmeVik.GBMMS.Model.Retail();
            retail.BarCode = curRow.Cells["BarCode"].Value.ToString();//条码
            retail.ConsumptionID = id;//单号
            // SellCount is used as the count here, while ToRetailChs multiplies it by Amount.
            retail.Count = int.Parse(curRow.Cells["SellCount"].Value.ToString());//数量
            retail.Discount = float.Parse(curRow.Cells["Discount"].Value.ToString());//折率
            retail.InPrice = float.Parse(curRow.Cells["InPrice"].Value.ToString());//进价
            retail.OutPrice = float.Parse(curRow.Cells["OutPrice"].Value.ToString());//价格
            retail.RetailDate = DateTime.Now.Date;//零售日期
            retail.UnitCode = curRow.Cells["UnitCode"].Value.ToString();//计量单位
            // InStorageDate goes through ToString and back through DateTime.Parse, so the cell's
            // text must parse in the current culture.
            retail.InStorageDate = DateTime.Parse(curRow.Cells["InStorageDate"].Value.ToString());//进货日期
            retail.PriceCode = curRow.Cells["PriceCode"].Value.ToString();//价格码
            return retail;
        }
        /// <summary>
        /// 把数据行的值赋给零售表
        /// </summary>
        /// <param name="curRow"></param>
        /// <returns></returns>
        public CalmeVik.GBMMS.Model.RetailChs ToRetailChs(DataGridViewRow curRow, string id)
        {
            CalmeVik.GBMMS.Model.RetailChs retail = new CalmeVik.GBMMS.Model.RetailChs();
            retail.ChsMdcID = curRow.Cells["ChsMdcID"].Value.ToString();//条码
            retail.ConsumptionID = id;//单号
            // Count is SellCount times Amount: 3 sold with Amount 10 records 30. The
            // multiplication is plain int arithmetic, so it wraps on overflow unless checked
            // arithmetic is on.
            retail.Count = int.Parse(curRow.Cells["SellCount"].Value.ToString()) * int.Parse(curRow.Cells["Amount"].Value.ToString());//数量
            retail.Discount = float.Parse(curRow.Cells["Discount"].Value.ToString());//折率
            retail.InPrice = float.Parse(curRow.Cells["InPrice"].Value.ToString());//进价
            retail.OutPrice = float.Parse(curRow.Cells["OutPrice"].Value.ToString());//价格
            retail.RetailDate = DateTime.Now.Date;//零售日期
            retail.UnitCode = curRow.Cells["UnitCode"].Value.ToString();//计量单位
            retail.InStorageDate = DateTime.Parse(curRow.Cells["InStorageDate"].Value.ToString());//进货日期
            retail.PriceCode = curRow.Cells["PriceCode"].Value.ToString();//价格码
            return retail;
        }
        /// <summary>
        /// 把付款前的信息保存到ConsumptionPay表
        /// </summary>
        /// <param name="id"></param>
        /// <param name="consump"></param>
        /// <param name="payCode"></param>
        public void SaveConsmPayWay(string id, float consump, string payCode)
        {
            // Writes one ConsumptionPay row per call, holding the consumption ID, the paid amount
            // and the pay-way code. Nothing is returned to the caller.
            ConsumptionPayBLL consump_pay_bll = new ConsumptionPayBLL();
            CalmeVik.GBMMS.Model.ConsumptionPay consump_pay = new CalmeVik.GBMMS.Model.ConsumptionPay();
            consump_pay.ConsumptionID = id;
            consump_pay.Pay = consump;
            consump_pay.PayWay = payCode;
            consump_pay_bll.Insert(consump_pay);
        }
        /// <summary>
        /// 调用逻辑，并保存零售表记录
        /// </summary>
        /// <param name="dataGrid"></param>
        public void SellOut(DataGridView dataGrid, string consumpID)
        {
            // Visits every entry in dataGrid.Rows in grid order and makes one OutSell call for
            // each. barCode and sellCount come from the same cells ToRetail reads, so the
            // arguments agree with the retail entity.
            string barCode;
            int sellCount;
            foreach (DataGridViewRow dataRow in dataGrid.Rows)
            {
                barCode = dataRow.Cells["BarCode"].Value.ToString();
                sellCount = int.Parse(dataRow.Cells["SellCount"].Value.ToString());
                // ToRetail stamps each retail record with consumpID; the stock deduction itself
                // happens in mdcBatchBLL.
                mdcBatchBLL.OutSell(barCode, sellCount, ToRetail(dataRow, consumpID));
            }
        }
        /// <summary>
        /// 调用逻辑，并保存零售表记录
        /// </summary>
        /// <param name="dataGrid"></param>
        public void SellChsOut(DataGridView dataGrid, string consumpID)
        {
            // Same loop as SellOut, keyed by ChsMdcID. The quantity passed to OutSell is sellCount
            // * amount (2 × 5 = 10), which matches the Count that ToRetailChs computes.
            string id;
            int sellCount, amount;
            foreach (DataGridViewRow dataRow in dataGrid.Rows)
            {
                id = dataRow.Cells["ChsMdcID"].Value.ToString();
                sellCount = int.Parse(dataRow.Cells["SellCount"].Value.ToString());
                amount = int.Parse(dataRow.Cells["Amount"].Value.ToString());
                mdcChsBatchBLL.OutSell(id, sellCount * amount, ToRetailChs(dataRow, consumpID));
            }
        }

        /// <summary>
        /// 生成西药销售单号
        /// </summary>
        /// <returns></returns>
        public string GetNewMdcConsumptionID()
        {
            // The ID is "X", today's date as yyMMdd, the user ID padded to two digits, then a
            // five-digit sequence. If UserID is 7 and GetMaxID returns 41 for the prefix, the ID
            // ends in "0700042". The "00" and "00000" formats pad but never cut, so a user ID over
            // 99 or a sequence over 99999 makes the string longer.
            int i;
            string id, pre;
            id = UserLogin.UserID.ToString("00");
            pre = "X" + DateTime.Now.ToString("yyMMdd") + id;
            // The whole prefix goes to GetMaxID, and the returned number is incremented to give
            // the new sequence.
            i = consumptionBLL.GetMaxID(pre);
            i++;
            return pre + i.ToString("00000");
        }
        /// <summary>
        /// 生成中药饮片销售单号
        /// </summary>
        /// <returns></returns>
        public string GetNewMdcChsConsumptionID()
        {
            int i;
            string pre;
            // Same scheme as GetNewMdcConsumptionID with "Z" in place of "X". Each one asks
            // consumptionBLL.GetMaxID about its own prefix.
            pre = "Z" + DateTime.Now.ToString("yyMMdd") + UserLogin.UserID.ToString("00");
            i = consumptionBLL.GetMaxID(pre);
            i++;
            return pre + i.ToString("00000");
        }

        /// <summary>
        /// 在Sell界面保存MemberConsumption
        /// </summary>
        /// <param name="memberConsumption"></param>
        /// <returns></returns>
        public int InsertMemberConsumption(MemberConsumption memberConsumption)
        {
            // The member-consumption entity is forwarded unchanged.
            return memberCardBLL.Insert(memberConsumption);
        }
        /// <summary>
        /// 更新会员卡信息包括余额，积分
        /// </summary>
        /// <param name="id"></param>
        /// <param name="identityCard"></param>
        /// <param name="cash"></param>
        /// <param name="fraction"></param>
        /// <returns></returns>
        public int UpdateMemberCard(string id, string identityCard, float cash, float fraction)
        {
            // cash and fraction are forwarded as given; how they change the stored balance and
            // points is decided in the BLL.
            return memberCardBLL.Update(id, identityCard, cash, fraction);
        }
        /// <summary>
        /// 向consumption中加入消费记录
        /// </summary>
        /// <returns></returns>
        public int InsertConsumption(Consumption consumption)
        {
            // Returns the BLL's int result for the inserted consumption.
            return consumptionBLL.Insert(consumption);
        }
        /// <summary>
        /// 返回所有西药品名的JS数组
        /// </summary>
        /// <returns></returns>
        public Bind[] GetMdcRoomByChsCode(string strValue)
        {
            // Same optional leading "%" as the plan lookups. An empty string is passed as the
            // BLL's second argument.
            if (SysDispositionFCD.ChsCodeLike)
                strValue = "%" + strValue;
            DataTable tbl = mdcRoomBLL.GetMdcRoomByChsCode(strValue, "");
            Bind[] Binds = new Bind[tbl.Rows.Count];
            int i;
            string strName,strCode;
            foreach (DataRow row in tbl.Rows)
            {
                i = tbl.Rows.IndexOf(row);
                strName = row["Name"].ToString();
                strCode=row["BarCode"].ToString();
                // A name gets a "*" prefix only when the bar code has a '*' after its first
                // character. "123*4" marks the name, while "*123" (IndexOf gives 0) and "1234"
                // (-1) do not.
                if (strCode.IndexOf('*') > 0)
                    strName = "*" + strName;
                Binds[i] = new Bind(strName, strCode);
            }
            return Binds;
        }

        /// <summary>
        /// 获取所有品名的JS数组
        /// </summary>
        ///<returns>返回应用方式的每一种选项的名称和代码</returns>
        public Bind[] GetMdcChsRoomByChsCode(string strValue)
        {
            if (SysDispositionFCD.ChsCodeLike)
                strValue = "%" + strValue;
            // Same wildcard and star rule as GetMdcRoomByChsCode, but the code comes from the ID
            // column.
            DataTable tbl = mdcChsRoomBLL.GetMdcChsRoomByChsCode(strValue);
            Bind[] Binds = new Bind[tbl.Rows.Count];
            int i;
            string strName,strCode;
            foreach (DataRow row in tbl.Rows)
            {
                i = tbl.Rows.IndexOf(row);
                strName = row["Name"].ToString();
                strCode = row["ID"].ToString();
                if (strCode.IndexOf('*') > 0)
                    strName = "*" + strName;
                Binds[i] = new Bind(strName, strCode);
            }
            return Binds;
        }

        /// <summary>
        /// 根据VIP单输入的条码得到西药房的Sell记录
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public DataTable GetSellMdcRoom(string barCode)
        {
            // Makes the same mdcRoomBLL.GetSell call as GetSell.
            return mdcRoomBLL.GetSell(barCode);
        }
        /// <summary>
        /// 根据VIP单输入的编号得到中药房的Sell记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetSellMdcChsRoom(string id)
        {
            // Chs lookup by ID, with no date.
            return mdcChsRoomBLL.GetSell(id);
        }
        /// <summary>
        /// 根据VIP单输入的编号及进货时间得到中药批次的Sell记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="inDate"></param>
        /// <returns></returns>
        public DataTable GetSellMdcChsRoom(string id, DateTime inDate)
        {
            // Overload that adds the stock-in date and calls the batch query.
            return mdcChsRoomBLL.GetBatchSell(id, inDate);
        }
        /// <summary>
        /// 根据身份证获取会员卡信息
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public DataTable GetMemberCardByIdentity(string identity)
        {
            // The identity string is forwarded unchanged.
            return memberCardBLL.GetMemberCardByIdentity(identity);
        }

        public DataTable GetMemberCardByID(string id)
        {
            // Card lookup by ID, the third key after phone and identity.
            return memberCardBLL.GetMemberCardByID(id);
        }
        /// <summary>
        /// 获取指定导购员指定日期的销售记录
        /// </summary>
        /// <param name="payDate"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        public DataTable GetMdcPaySum(DateTime payDate, string worker)
        {
            // The InterPlan-side pay query; the Chs form below calls GetPayChsMdc.
            return consumptionPayBLL.GetPayMdc(payDate, worker);
        }
        /// <summary>
        /// 获取指定导购员指定日期的销售记录
        /// </summary>
        /// <param name="payDate"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        public DataTable GetMdcChsPaySum(DateTime payDate, string worker)
        {
            // Same arguments as GetMdcPaySum, against the Chs pay query.
            return consumptionPayBLL.GetPayChsMdc(payDate, worker);
        }

        /// <summary>
        /// 向导购员销售表中插入一条记录
        /// </summary>
        /// <param name="ConsumptionID"></param>
        /// <param name="guider"></param>
        /// <returns></returns>
        public int InsertGuideRecord(string ConsumptionID, int guider)
        {
            // guider is an int user number stored against the consumption ID.
            return consumptionBLL.InsertGuideRecord(ConsumptionID, guider);
        }

        /// <summary>
        /// 当登出时，要清空导购员销售表，作为下次统计的开始
        /// </summary>
        /// <returns></returns>
        public int DeleteGuideRecord()
        {
            // Clears the whole guide-sales table (not the consumptions) with no filter, so
            // per-guide totals start again from zero after logout.
            return consumptionBLL.DeleteGuideRecord();
        }

    }
}
