using System;
using CalmeVik.GBMMS.BLL;
using System.Data;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 库存盘点
    /// </summary>
    public class CheckStorageFCD
    {
        /// <summary>
        /// 库存盘查BLL
        /// </summary>
        private CheckStorageBLL checkStorageBLL = new CheckStorageBLL();

        /// <summary>
        /// 消费记录BLL
        /// </summary>
        private ConsumptionBLL consumptionBLL = new ConsumptionBLL();

        /// <summary>
        /// 药品入库批次BLL
        /// </summary>
        private MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();


        /// <summary>
        /// 零售BLL
        /// </summary>
        private RetailBLL retailBLL = new RetailBLL();

        /// <summary>
        /// 中药入库批次BLL
        /// </summary>
        private MdcChsBatchBLL mdcChsBatchBLL = new MdcChsBatchBLL();

        /// <summary>
        /// 中药零售BLL
        /// </summary>
        private RetailChsBLL retailChsBLL = new RetailChsBLL();


        #region 药品库存盘点
        /// <summary>
        /// 获取药品未盘查库存
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetMdcUnCheckStorage(DateTime startDate, DateTime endDate)
        {
            // Items not yet counted within the date range, across all types.
            return checkStorageBLL.GetUnCheckStorage(startDate, endDate);
        }

        /// <summary>
        /// 获取药品未盘查库存
        /// </summary>
        /// <param name="codeType"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetMdcUnCheckStorage(string codeType, DateTime startDate, DateTime endDate) {
            // Same as above but limited to one type code.
            return checkStorageBLL.GetUnCheckStorage(codeType,startDate, endDate);
        }

        /// <summary>
        /// 获取药品已盘查库存
        /// </summary>
        /// <returns></returns>
        public DataTable GetMdcCheckedStorage(DateTime startDate, DateTime endDate) {
            return checkStorageBLL.GetCheckedStorage(startDate, endDate);
        }

        /// <summary>
        /// 获取药品已盘查库存
        /// </summary>
        /// <returns></returns>
        public DataTable GetMdcCheckedStorage(string codeType,DateTime startDate, DateTime endDate) { 
            return checkStorageBLL.GetCheckedStorage(codeType,startDate, endDate);
        }

        /// <summary>
        /// 按条形码获取药品未盘查的库存项
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public DataTable GetMdcUnCheckStorageItem(string barCode) {
            // Items not yet counted for one bar code, with no date limit.
            return checkStorageBLL.GetUnCheckStorageItem(barCode);
        }

        /// <summary>
        /// 获取盘点出药单号
        /// </summary>
        /// <returns></returns>
        public string GetNewMdcConsumptionID() {
            // The operator ID is padded to two digits, so 1 gives "01"; IDs of 100 or more give
            // three digits and change the number length.
            string str=UserLogin.UserID.ToString("00");
            // Counting numbers are PX, the operator ID and today's date, so each operator has a
            // separate daily sequence.
            string pre = "PX" +str+ DateTime.Now.ToString("yyMMdd");

            //PX+操作员编号(01)+yyMMdd+0001
            int maxCode = consumptionBLL.GetMaxID(pre);

            // One above the highest in use for this prefix, starting at 0001 each day.
            maxCode++;
            // Four-digit padding covers up to 9999 numbers per operator per day.
            return pre + maxCode.ToString("0000");
        }

        /// <summary>
        /// 获取盘点中药单号
        /// </summary>
        /// <returns></returns>
        public string GetNewMdcChsConsumptionID()
        {
            string str = UserLogin.UserID.ToString("00");
            // Same layout as the drug number with PZ, kept apart from the PX sequence.
            string pre = "PZ" + str + DateTime.Now.ToString("yyMMdd");
            //PZ+操作员编号(01)+yyMMdd+0001
            int maxCode = consumptionBLL.GetMaxID(pre);
            maxCode++;
            return pre + maxCode.ToString("0000");
        }

        /// <summary>
        /// 插入消费记录
        /// </summary>
        /// <param name="consumption"></param>
        /// <returns></returns>
        public int InsertConsumption(Consumption consumption) {
            // The purchase record is inserted separately from its sale lines, so callers must add
            // both.
            return consumptionBLL.Insert(consumption);
        }


        /// <summary>
        /// 按FIFO计算药品数据后
        /// </summary>
        /// <param name="retail"></param>
        public void CheckOutStorage(Retail retail)
        {            
            //修改零售表
            mdcBatchBLL.OutSell(retail.BarCode, retail.Count, retail);  
        }

        /// <summary>
        /// 按FIFO计算药品数据后盘查
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="realCount"></param>
        public void CheckOutBatchStorage(Retail retail,int realCount)
        {
            //FIFO减少基础信息表中的药品库存
            mdcBatchBLL.OutBatchStorage(retail.BarCode, retail.InStorageDate, realCount);
            //在零售插入负数记录
            retailBLL.Insert(retail);
        }
        #endregion

        #region 中药库存明

        /// <summary>
        /// 获取中药未盘查库存
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetMdcChsUnCheckStorage(DateTime startDate, DateTime endDate)
        {
            // Herbs not yet counted within the date range.
            return checkStorageBLL.GetChsUnCheckStorage(startDate, endDate);
        }


        /// <summary>
        /// 获取中药未盘查库存
        /// </summary>
        /// <param name="codeType"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetMdcChsUnCheckStorage(string codeType,DateTime startDate, DateTime endDate) {
            return checkStorageBLL.GetChsUnCheckStorage(codeType,startDate, endDate);
        }


        /// <summary>
        /// 按ID获取中药未盘查的库存项
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetMdcChsUnCheckStorage(string id) {
            // Herbs not yet counted for one ID, with no date limit.
            return checkStorageBLL.GetChsUnCheckStorage(id);
        }

        /// <summary>
        /// 按FIFO计算中药数据后
        /// </summary>
        /// <param name="retail"></param>
        public void CheckOutChsStorage(RetailChs retail) {

            //修改零售表
            mdcChsBatchBLL.OutSell(retail.ChsMdcID, retail.Count, retail);
        }
        #endregion

        #region 盘查类
        /// <summary>
        /// 按条件获取中药的盘查记录
        /// </summary>
        /// <param name="typeCode"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetCheckChsStorage(string typeCode, DateTime startDate, DateTime endDate)
        {
            return checkStorageBLL.GetCheckChsStorage(typeCode, startDate, endDate);
        }

        /// <summary>
        /// 按日期获取中药的盘查记录
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetCheckChsStorage(DateTime startDate, DateTime endDate)
        {
            return checkStorageBLL.GetCheckChsStorage(startDate, endDate);
        }

        /// <summary>
        /// 按条码获取药品未盘查库存
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetUnCheckStorageByBarCode(string barCode, DateTime startDate, DateTime endDate) {
            return checkStorageBLL.GetUnCheckStorageByBarCode(barCode, startDate, endDate);
        }

        /// <summary>
        /// 按内部编码获取药品未盘查库存
        /// </summary>
        /// <param name="code"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetUnCheckStorageByCode(string code,DateTime startDate, DateTime endDate) {
            // With the fuzzy setting on, the code may match anywhere in the stored code, not only
            // at its start.
            if (SysDispositionFCD.ChsCodeLike) {
                code = "%" + code;
            }
         return checkStorageBLL.GetUnCheckStorageByCode(code, startDate, endDate);
        }

        /// <summary>
        /// 按ID获取中药盘查记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetCheckChsStorageByID(string id, DateTime startDate, DateTime endDate) { 
        return checkStorageBLL.GetCheckChsStorageByID(id, startDate, endDate);
        }

        /// <summary>
        /// 按编码获取中药盘查记录
        /// </summary>
        /// <param name="code"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetCheckChsStorageByCode(string code, DateTime startDate, DateTime endDate) {
            // Same fuzzy matching rule as for the other code searches.
            if (SysDispositionFCD.ChsCodeLike) {
                code = "%" + code;
            }
            return checkStorageBLL.GetCheckChsStorageByCode(code,startDate, endDate);
        }

        /// <summary>
        /// 按ID获取中药未盘查的库存
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetUnCheckChsStorageByID(string id, DateTime startDate, DateTime endDate) {
            return checkStorageBLL.GetUnCheckChsStorageByID(id, startDate, endDate);
        }
        /// <summary>
        /// 按编码获取中药未盘查的库存
        /// </summary>
        /// <param name="code"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetUnCheckChsStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            // Same fuzzy matching rule as for the other code searches.
            if (SysDispositionFCD.ChsCodeLike) {
                code = "%" + code;
            }
            return checkStorageBLL.GetUnCheckChsStorageByCode(code,startDate, endDate);
        }


        /// <summary>
        /// 按条形码查药品盘查记录
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetCheckStorageByBarCode(string barCode, DateTime startDate, DateTime endDate) {
            return checkStorageBLL.GetCheckStorageByBarCode(barCode, startDate, endDate);
        }

        /// <summary>
        /// 按编码查药品盘查记录
        /// </summary>
        /// <param name="code"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetCheckStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            // Same fuzzy matching rule as for the other code searches.
            if (SysDispositionFCD.ChsCodeLike) {
                code = "%" + code;
            }
            return checkStorageBLL.GetCheckStorageByCode(code, startDate, endDate);
        }

        /// <summary>
        /// 按药品条形码和入库日期查询的库存记录
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="inStorageDate"></param>
        /// <returns></returns>
        public DataTable GetCheckBatchStorageItem(string barCode, DateTime inStorageDate)
        {
            // A batch is identified by bar code together with its stock-in date.
            return checkStorageBLL.GetCheckBatchStorageItem(barCode,inStorageDate);
        }

        /// <summary>
        /// 按中药ID和入库日期查询的库存记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="inStorageDate"></param>
        /// <returns></returns>
        public DataTable GetCheckBatchChsStorageItem(string id, DateTime inStorageDate)
        {
            // A herb batch is identified by ID together with its stock-in date.
            return checkStorageBLL.GetCheckBatchChsStorageItem(id, inStorageDate);
        }


        /// <summary>
        /// 按FIFO计算中药数据后盘查
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="realCount"></param>
        public void CheckOutBatchChsStorage(RetailChs retail, int realCount)
        {
            //FIFO减少基础信息表中的中药库存
            mdcChsBatchBLL.OutBatchStorage(retail.ChsMdcID, retail.InStorageDate, realCount);
            //在零售插入负数记录
            retailChsBLL.Insert(retail);
        }
        #endregion
    }
}
