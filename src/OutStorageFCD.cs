/*
 * Backs the stock-out window. It turns base-info lists into Bind arrays for pick lists and builds
 * new out-record numbers. It converts grid rows into Retail or RetailChs records and hands each
 * row to the batch BLLs. It also wraps the out-storage staging tables for Western and Chinese
 * medicine. The grid methods stamp every record with the consumpID passed in, so a number from
 * GetNewMdcConsumptionID or GetNewMdcChsConsumptionID fits there. Cells are read by column name,
 * so the grid must have the BarCode or ChsMdcID, SellCount, InPrice, OutPrice, UnitCode,
 * InStorageDate and PriceCode columns.
 */
using System;
using CalmeVik.GBMMS.BLL;
using System.Data;
using CalmeVik.GBMMS.Model;
using System.Windows.Forms;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 出库窗口
    /// </summary>
    public class OutStorageFCD
    {
        /// <summary>
        /// 基本信息BLL
        /// </summary>
        private BaseInfoBLL baseInfoBLL = new BaseInfoBLL();
        /// <summary>
        /// 消费记录BLL
        /// </summary>
        private ConsumptionBLL consumptionBLL = new ConsumptionBLL();
        /// <summary>
        /// 药品入库批次BLL
        /// </summary>
        private MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();
        /// <summary>
        /// 中药入库批次BLL
        /// </summary>
        private MdcChsBatchBLL mdcChsBatchBLL = new MdcChsBatchBLL();

        /// <summary>
        /// 零售BLL
        /// </summary>
        private RetailBLL retailBLL=new RetailBLL();

        /// <summary>
        /// 中药零售BLL
        /// </summary>
        private RetailChsBLL retailChsBLL = new RetailChsBLL();

        /// <summary>
        /// 会员卡消费类
        /// </summary>
        private MemberCardBLL memberCardBLL = new MemberCardBLL();

        /// <summary>
        /// 出货联系单位BLL
        /// </summary>
        private OutContactShopBLL outContactShopBLL=new OutContactShopBLL();

        /// <summary>
        /// 药品出库BLL
        /// </summary>
        private OutMdcStorageBLL outMdcStorageBLL = new OutMdcStorageBLL();

        /// <summary>
        /// 中药出库BLL
        /// </summary>
        private OutMdcChsStorageBLL outMdcChsStorageBLL = new OutMdcChsStorageBLL();

        /// <summary>
        /// 获取出药窗口
        /// </summary>
        /// <returns></returns>
        public Bind[] GetOutStorage()
        { 
            // Reads the base-info entries with type 'C' and node "CK"; each row becomes one Bind
            // built from its Name and Code columns, in that order.
            DataTable dt=baseInfoBLL.GetBaseInfos('C',"CK");            
            int i;
            // The array is sized to the row count and filled at each row's own index, so its order
            // matches the table and an empty table gives an empty array.
            Bind[] binds = new Bind[dt.Rows.Count];
            foreach (DataRow row in dt.Rows)
            {
                i=dt.Rows.IndexOf(row);               
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());               
            }
            return binds;
        }
        /// <summary>
        /// 获取药品联系单位
        /// </summary>
        /// <returns></returns>
        public Bind[] GetMdcConnectShop()
        { 
            // Same conversion as GetOutStorage, here for type 'X' and node "WL".
            DataTable dt = baseInfoBLL.GetBaseInfos('X', "WL");
            int i;
            Bind[] binds = new Bind[dt.Rows.Count];
            foreach (DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }


        /// <summary>
        /// 获取中药联系单位
        /// </summary>
        /// <returns></returns>
        public Bind[] GetMdcChsConnectShop()
        {
            // Same conversion again for type 'Z' and node "WL"; only the type character differs
            // from GetMdcConnectShop.
            DataTable dt = baseInfoBLL.GetBaseInfos('Z', "WL");
            int i;
            Bind[] binds = new Bind[dt.Rows.Count];
            foreach (DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }
        /// <summary>
        /// 按发药部门编码的后两位和当前日期生成一个药品的新的记录单号(String类型)
        /// </summary>
        /// <param name="outStorageCode">发药部门编码</param>
        /// <returns></returns>
        public string GetNewMdcConsumptionID(string outStorageCode)
        { 
            // Takes the last two characters of the department code, for example "000012" gives
            // "12"; a code shorter than two characters makes Substring throw
            // ArgumentOutOfRangeException, and a null code throws NullReferenceException.
            string str=outStorageCode.Substring(outStorageCode.Length-2,2);
            string pre = "CX" + str + DateTime.Now.ToString("yyMMdd");
            //CX+发药部门编码后两位+yyMMdd+0001
            int maxCode = consumptionBLL.GetMaxID(pre);

            // The number GetMaxID returns for this prefix is incremented and padded to four
            // digits: 7 becomes "0008", so the ID is "CX12", six date digits and "0008", 14
            // characters in all; 0 yields "0001", and a result of 9999 or more gives five or more
            // digits and a longer ID.
            maxCode++;
            return pre + maxCode.ToString("0000");
        }
        
        /// <summary>
        /// 按发药部门编码的后两位和当前日期生成一个中药的新的记录单号(String类型)
        /// </summary>
        /// <param name="outStorageCode">发药部门编码</param>
        /// <returns></returns>
        public string GetNewMdcChsConsumptionID(string outStorageCode) {
            // Same scheme as GetNewMdcConsumptionID but with prefix "CZ", so the two kinds share
            // the date and sequence layout while their prefixes never collide.
            string str = outStorageCode.Substring(outStorageCode.Length - 2, 2);
            string pre = "CZ" + str + DateTime.Now.ToString("yyMMdd");
            //CZ+发药部门编码后两位+yyMMdd+0001
            int maxCode = consumptionBLL.GetMaxID(pre);
            maxCode++;
            return pre + maxCode.ToString("0000");
        }

        /// <summary>
        /// 插入出货联系单位表
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <param name="contactShopCode"></param>
        /// <returns></returns>
        public int InsertOutContactShop(string consumptionID, string contactShopCode)
        { 
          // Links the record number to the chosen contact unit code; the BLL's return value is
          // passed through unchanged.
          return  outContactShopBLL.Insert(consumptionID, contactShopCode);
        }

        /// <summary>
        /// 转化选定行到零售记录
        /// </summary>
        /// <param name="curRow"></param>
        /// <returns></returns>
        public Retail ToRetail(DataGridViewRow curRow, string id) {
            // Copies one grid row into a Retail for record id; every cell read here must be
            // non-null, and the numeric and date cells must parse under the current culture or
            // Parse throws FormatException.
            Retail retail = new Retail();
            retail.BarCode = curRow.Cells["BarCode"].Value.ToString();
            retail.ConsumptionID = id;
            retail.Count = int.Parse(curRow.Cells["SellCount"].Value.ToString());
            // Discount is fixed at 100 whatever the grid shows, and RetailDate is today with the
            // time of day dropped.
            retail.Discount = 100;
            retail.InPrice = float.Parse(curRow.Cells["InPrice"].Value.ToString());
            retail.OutPrice = float.Parse(curRow.Cells["OutPrice"].Value.ToString());
            retail.RetailDate = DateTime.Now.Date;
            retail.UnitCode = curRow.Cells["UnitCode"].Value.ToString();
            retail.InStorageDate = DateTime.Parse(curRow.Cells["InStorageDate"].Value.ToString());
            retail.PriceCode = curRow.Cells["PriceCode"].Value.ToString();
            
            return retail;
        }

        /// <summary>
        /// 转化选定行到中药零售记录
        /// </summary>
        /// <param name="curRow"></param>
        /// <returns></returns>
        public RetailChs ToRetailChs(DataGridViewRow curRow, string id) {
            // Same mapping as ToRetail except the item key comes from the ChsMdcID cell instead of
            // BarCode.
            RetailChs retail = new RetailChs();
            retail.ChsMdcID = curRow.Cells["ChsMdcID"].Value.ToString();
            retail.ConsumptionID = id;
            retail.Count = int.Parse(curRow.Cells["SellCount"].Value.ToString());
            retail.Discount = 100;
            retail.InPrice = float.Parse(curRow.Cells["InPrice"].Value.ToString());
            retail.OutPrice = float.Parse(curRow.Cells["OutPrice"].Value.ToString());
            retail.RetailDate = DateTime.Now.Date;
            retail.UnitCode = curRow.Cells["UnitCode"].Value.ToString();
            retail.InStorageDate = DateTime.Parse(curRow.Cells["InStorageDate"].Value.ToString());
            retail.PriceCode = curRow.Cells["PriceCode"].Value.ToString();
            return retail;
        }

        /// <summary>
        /// 按FIFO计算药品数据后
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public void OutStorage(DataGridView dataGrid,string consumpID) {
            string barCode;
            int sellCount;          //销量

            // Walks every row of the grid, so each row must have filled BarCode and SellCount
            // cells; a bad row throws partway, after earlier rows have already gone to OutSell.
            foreach (DataGridViewRow row in dataGrid.Rows) {
            barCode = row.Cells["BarCode"].Value.ToString();
            // SellCount is parsed here and again inside ToRetail, so OutSell receives the same
            // quantity both as its count argument and on the Retail record.
            sellCount = int.Parse(row.Cells["SellCount"].Value.ToString());

            //修改零售表
            mdcBatchBLL.OutSell(barCode, sellCount, ToRetail(row,consumpID));
            }
        }


        /// <summary>
        /// 按FIFO计算药品数据后
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public void OutBatchStorage(DataGridView dataGrid, string consumpID)
        {
            string barCode;
            int sellCount;          //销量

            // Same loop as OutStorage, but each row goes to OutBatchSell instead of OutSell.
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                barCode = row.Cells["BarCode"].Value.ToString();
                sellCount = int.Parse(row.Cells["SellCount"].Value.ToString());

                //修改零售表
                mdcBatchBLL.OutBatchSell(barCode, sellCount, ToRetail(row, consumpID));
            }
        }


        /// <summary>
        /// 按FIFO计算中药数据后
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public void OutChsStorage(DataGridView dataGrid, string consumpID) {
            string id;
            int sellCount;          //销量

            // Chinese-medicine version of OutStorage: the row key is ChsMdcID and the records come
            // from ToRetailChs.
            foreach (DataGridViewRow row in dataGrid.Rows) {
                id = row.Cells["ChsMdcID"].Value.ToString();
                sellCount = int.Parse(row.Cells["SellCount"].Value.ToString());

                //修改零售表
                mdcChsBatchBLL.OutSell(id, sellCount, ToRetailChs(row, consumpID));
            }
        }

        /// <summary>
        /// 按FIFO计算中药数据后
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public void OutBatchChsStorage(DataGridView dataGrid, string consumpID)
        {
            string id;
            int sellCount;          //销量

            // Chinese-medicine version of OutBatchStorage, calling OutBatchSell on the
            // Chinese-medicine batch BLL.
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                id = row.Cells["ChsMdcID"].Value.ToString();
                sellCount = int.Parse(row.Cells["SellCount"].Value.ToString());

                //修改零售表
                mdcChsBatchBLL.OutBatchSell(id, sellCount, ToRetailChs(row, consumpID));
            }
        }

        #region 药品生成库
        
        /// <summary>
        /// 获取药品出库窗口
        /// </summary>
        /// <returns></returns>
        public DataTable GetOutMdcStorage()
        {
            return outMdcStorageBLL.GetOutMdcStorage();
        }

        /// <summary>
        /// 插入药品出库窗口
        /// </summary>
        /// <param name="barCode">条形码</param>
        /// <param name="outPrice">出库单价</param>
        /// <param name="sellCount">销售数量</param>
        /// <returns></returns>
        public int Insert(string barCode, float outPrice, int sellCount)
        {
            // Adds a staging entry for the bar code with its outgoing price and quantity,
            // returning whatever the BLL returns.
            return outMdcStorageBLL.Insert(barCode, outPrice, sellCount);
        }

        /// <summary>
        /// 修改药品出库窗口
        /// </summary>
        /// <param name="barCode">条形码</param>
        /// <param name="outPrice">出库单价</param>
        /// <param name="sellCount">销售数量</param>
        /// <returns></returns>
        public int Update(string barCode, float outPrice, int sellCount)
        {
            return outMdcStorageBLL.Update(barCode, outPrice, sellCount);
        }

        /// <summary>
        /// 按条形码删除药品出库窗口
        /// </summary>
        /// <param name="barCode">条形码</param>
        /// <returns></returns>
        public int Delete(string barCode)
        {
            // Removes the entries for one bar code, while the parameterless overload below calls
            // the BLL's Delete with no key at all.
            return outMdcStorageBLL.Delete(barCode);
        }

        /// <summary>
        /// 删除药品出库窗口
        /// </summary>
        /// <returns></returns>
        public int Delete()
        {
            return outMdcStorageBLL.Delete();
        }
        #endregion

        #region 中药出库生成
        /// <summary>
        /// 获取中药出库窗口
        /// </summary>
        /// <returns></returns>
        public DataTable GetOutMdcChsStorage()
        {
            return outMdcChsStorageBLL.GetOutMdcChsStorage();
        }
        
        /// <summary>
        /// 插入中药出库窗口
        /// </summary>
        /// <param name="id"></param>
        /// <param name="outPrice"></param>
        /// <param name="sellCount"></param>
        /// <returns></returns>
        public int InsertChs(string id, float outPrice, int sellCount)
        {
            // The Chs suffix keeps these methods apart from Insert, Update and Delete above, which
            // have the same parameter lists and could not be overloaded.
            return outMdcChsStorageBLL.Insert(id, outPrice, sellCount);
        }

        /// <summary>
        /// 修改中药出库窗口
        /// </summary>
        /// <param name="id"></param>
        /// <param name="outPrice"></param>
        /// <param name="sellCount"></param>
        /// <returns></returns>
        public int UpdateChs(string id, float outPrice, int sellCount)
        {
            return outMdcChsStorageBLL.Update(id, outPrice, sellCount);
        }

        /// <summary>
        /// 按ID删除中药出库窗口
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteChs(string id)
        {
            return outMdcChsStorageBLL.Delete(id);
        }

        /// <summary>
        /// 删除中药出库窗口
        /// </summary>
        /// <returns></returns>
        public int DeleteChs()
        {
            return outMdcChsStorageBLL.Delete();
        }
        #endregion
    }
}
