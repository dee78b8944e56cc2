/*
 * Supports medicine returns. ComputeRow recalculates a grid row's amount, cost and points from its
 * price, quantity and discount cells. SaveReturnedMedicine writes a row as a return record. The
 * remaining methods pass return steps through to the stock-batch, retail, consumption, payment and
 * member-card BLLs. The class holds no state besides its BLL instances and does not group these
 * calls, so the caller chooses which return steps run and in what order.
 */
using System;
using CalmeVik.GBMMS.BLL;
using System.Data;
using CalmeVik.GBMMS.Model;
using System.Windows.Forms;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 退药登记
    /// </summary>
    public class ReturnedMedicineFCD
    {
        /// <summary>
        /// 药品入库批次BLL
        /// </summary>
        private MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();
        /// <summary>
        /// 零售BLL
        /// </summary>
        private RetailBLL retailBLL = new RetailBLL();
        /// <summary>
        /// 消费记录BLL
        /// </summary>
        private ConsumptionBLL consumptionBLL = new ConsumptionBLL();
        /// <summary>
        /// 消费记录付款信息BLL
        /// </summary>
        private ConsumptionPayBLL consumptionPayBLL =new ConsumptionPayBLL();
        
        
        /// <summary>
        /// 按会员卡消费类
        /// </summary>
        private MemberCardBLL memberCardBLL = new MemberCardBLL();

        /// <summary>
        /// 计算当前行
        /// </summary>
        /// <param name="curRow"></param>
        public void ComputeRow(DataGridViewRow curRow) { 
            // OutPrice and InPrice count as 0 when their cell text is empty, but their Value must
            // not be null, because ToString is called on it without a check.
            float outPrice=0;
            if (curRow.Cells["OutPrice"].Value.ToString() != "")
            {
                outPrice = float.Parse(curRow.Cells["OutPrice"].Value.ToString());
            }
            float inPrice = 0;
            if (curRow.Cells["InPrice"].Value.ToString() != "")
            {
                inPrice = float.Parse(curRow.Cells["InPrice"].Value.ToString());
            }
            float count = 0; 
            // Return count is also checked for null, since it may not have been filled in yet.
            if(curRow.Cells["ReturnCount"].Value!=null&&curRow.Cells["ReturnCount"].Value.ToString()!="")
            {
                count=float.Parse(curRow.Cells["ReturnCount"].Value.ToString());
            }
            // Discount is a percentage, so 80 becomes 0.8, and it has no empty check; for example
            // OutPrice 12.5, ReturnCount 2 and Discount 80 give SUM 12.5*2*0.8 = 20, while InPrice
            // 8 gives Cost 8*2 = 16, since cost ignores the discount.
            float discount = float.Parse(curRow.Cells["Discount"].Value.ToString()) / 100;
            //计算应收金额
            curRow.Cells["SUM"].Value = outPrice * count * discount;
            
            //计算成本价
            curRow.Cells["Cost"].Value =  inPrice * count;
            // IsFraction must parse as True or False; when it is false, Fraction is set to 0.
            if (bool.Parse(curRow.Cells["IsFraction"].Value.ToString()))
            {
                float fractionBase = 0;
                //获取积分基数
                if (curRow.Cells["FractionBase"].Value != null && curRow.Cells["FractionBase"].Value.ToString() != "")
                {
                fractionBase=float.Parse(curRow.Cells["FractionBase"].Value.ToString());
                }
                //当基数不为0时候，才进行积分计算
                if (fractionBase.ToString("0.00") != "0.00")
                {
                // Points are SUM divided by the base and truncated toward zero: SUM 23 with base 5
                // gives 4.6, then 4. The base check compares text rounded to two decimals, so a
                // base like 0.004 also skips the division, and then Fraction keeps whatever value
                // the cell already had.
                curRow.Cells["Fraction"].Value = Math.Truncate(Convert.ToDecimal(float.Parse(curRow.Cells["SUM"].Value.ToString()) / fractionBase));
                }
            }
            else
            {
                curRow.Cells["Fraction"].Value = 0;
            }
        
        
        }

        /// <summary>
        /// 插入退药明细选定行
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="reason"></param>
        public void SaveReturnedMedicine(DataGridViewRow dataRow, string reason)
        {
            // Builds the return record from the selected row; ReturnCount, the prices and
            // RetailDate must all parse, and Discount must also fit in a short.
            ReturnedMedicineBLL returnedMedicineBLL = new ReturnedMedicineBLL();
            ReturnedMedicine returnedMedicine=new ReturnedMedicine();
            returnedMedicine.BarCode =dataRow.Cells["BarCode"].Value.ToString();
            returnedMedicine.ConsumptionID =dataRow.Cells["ConsumptionID"].Value.ToString();
            returnedMedicine.Count =int.Parse(dataRow.Cells["ReturnCount"].Value.ToString());
            returnedMedicine.Discount =short.Parse(dataRow.Cells["Discount"].Value.ToString());
            returnedMedicine.InPrice =float.Parse(dataRow.Cells["InPrice"].Value.ToString());
            returnedMedicine.OutPrice = float.Parse(dataRow.Cells["OutPrice"].Value.ToString());
            returnedMedicine.PayWay = dataRow.Cells["PayWayCode"].Value.ToString();
            returnedMedicine.RetailDate =DateTime.Parse(dataRow.Cells["RetailDate"].Value.ToString());
            returnedMedicine.RetailWorker =dataRow.Cells["RetailWorker"].Value.ToString();
            // ReturnDate is today without the time, and ReturnWorker comes from the logged-in
            // user's name rather than from a grid cell.
            returnedMedicine.ReturnDate = System.DateTime.Now.Date;
            //操作员从系统参数获取
            returnedMedicine.ReturnWorker =UserLogin.UserName;  
            returnedMedicine.UnitCode =dataRow.Cells["UnitCode"].Value.ToString();
            returnedMedicine.Reason = reason;
            returnedMedicineBLL.Insert(returnedMedicine);
        }

        /// <summary>
        /// 按消费单号获取退药清单
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <returns></returns>
        public DataTable GetReturnMedicine(string consumptionID) { 
            return retailBLL.GetReturnMedicine(consumptionID);    
        }

        /// <summary>
        /// 退库存药品
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="count">数量</param>
        /// <returns></returns>
        public int ReturnMdcRoom(string barCode,int count) {
            // Passes the bar code and the returned quantity straight to the batch BLL.
            return mdcBatchBLL.ReturnMdcRoom(barCode, count);
        }

        /// <summary>
        /// 修改零售明细中的销量信息
        /// </summary>
        /// <param name="consumptionID">零售登记</param>
        /// <param name="barCode">药品条形码</param>
        /// <param name="count">数量</param>
        /// <returns></returns>
        public int UpdateRetail(string barCode, string consumptionID, int count) 
        {
            // Arguments go to the BLL in this order: bar code first, then consumption ID.
            return retailBLL.Update(barCode, consumptionID, count);
        }
        
        /// <summary>
        /// 修改消费记录
        /// </summary>
        /// <param name="consumption"></param>
        /// <returns></returns>
        public int ReturnConsumption(Consumption consumption) {
            return consumptionBLL.ReturnConsumption(consumption);
        }

        /// <summary>
        /// 退消费记录付款信息
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <param name="pay"></param>
        public void ReturnPay(string consumptionID, float pay) { 
             consumptionPayBLL.ReturnPay(consumptionID, pay);
        }

        /// <summary>
        /// 按身份证修改会员卡余额和积分
        /// </summary>
        /// <param name="id"></param>
        /// <param name="identityCard"></param>
        /// <param name="cash"></param>
        /// <param name="fraction"></param>
        /// <returns></returns>
        public int UpdateMemberCard(string id, string identityCard, float cash, float fraction)
        {
            // Both the card id and the identity card are passed on, together with the cash and
            // fraction amounts, to the same BLL Update that MemberCardFCD.UpdateReturn uses.
            return memberCardBLL.Update(id, identityCard, cash, fraction);
        }
        /// <summary>
        /// 将会员卡的相应积分和消费额退库
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <param name="fraction"></param>
        /// <param name="consumption"></param>
        /// <returns></returns>
        public int ReturnMemberConsumption(string consumptionID, float fraction, float consumption)
        { 
            return memberCardBLL.ReturnMemberConsumption(consumptionID, fraction, consumption);
        }

        /// <summary>
        /// 按消费单号获取会员表中的消费记录
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <returns></returns>
        public MemberConsumption GetMemberConsumption(string consumptionID)
        {
            // Returns a MemberConsumption object rather than a DataTable, unlike the other
            // look-ups here.
            return memberCardBLL.GetMemberConsumption(consumptionID);
        }


        #region 退药明细查询
        /// <summary>
        /// 按身份证获取会员卡信息
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public DataTable GetMemberCardByIdentity(string identity) { 
             return memberCardBLL.GetMemberCardByIdentity(identity);
        }

        #endregion
    }  
}
