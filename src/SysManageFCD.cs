/*
 * Runs whole-database maintenance passes over the BLL objects held in this class's fields, raising
 * PercentCompleting with fixed values as steps finish. InitDataBase calls Delete on a long list of
 * BLLs and then writes back one user and one role. ClearData calls Delete on a shorter list plus
 * the room, member and user adjust steps, keeping nothing aside. AdjustFast first recovers any
 * Temp table a stopped run left behind, then copies chosen tables aside, deletes, adjusts,
 * restores the copies and drops them. AdjustHisData deletes history and retail rows whose batch
 * lookup comes back empty. No method raises 100.
 */
using System;
using System.Data;
using System.Windows.Forms;
// 产生接口引用
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Model;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.Facade
{
    public class SysManageFCD
    {
        /// <summary>
        /// Receives the percent a step has reached; the values passed by this class are whole
        /// numbers from 0 to 99.
        /// </summary>
        public delegate void PercentCompleteEventHandler(int Percent);             //完成百分比事件

        /// <summary>
        /// Raised by every method below; it starts with an empty handler, so none need be attached.
        /// </summary>
        public event PercentCompleteEventHandler PercentCompleting = delegate { }; //设置事件

        /// <summary>
        /// Each facade object creates its own set of BLL objects here, and every method below works
        /// through these same instances.
        /// </summary>
        private BaseInfoBLL baseInfoBLL = new BaseInfoBLL();
        private ConsumptionBLL consumptionBLL = new ConsumptionBLL();
        private ConsumptionPayBLL consumptionPayBLL = new ConsumptionPayBLL();
        private InChsStorageBLL inChsStorageBLL = new InChsStorageBLL();
        private InChsStorageHistoryBLL inChsStorageHistoryBLL = new InChsStorageHistoryBLL();
        private InStorageHistoryBLL inStorageHistoryBLL = new InStorageHistoryBLL();
        private InStorageBLL inStorageBLL = new InStorageBLL();
        private InterChsPlanBLL interChsPlanBLL = new InterChsPlanBLL();
        private InterPlanBLL interPlanBLL = new InterPlanBLL();
        private MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();
        private MdcChsBatchBLL mdcChsBatchBLL = new MdcChsBatchBLL();
        private MdcChsRoomBLL mdcChsRoomBLL = new MdcChsRoomBLL();
        private MdcRoomBLL mdcRoomBLL = new MdcRoomBLL();
        private MemberCardBLL memberCardBLL = new MemberCardBLL();
        private RetailChsBLL retailChsBLL = new RetailChsBLL();
        private RetailBLL retailBLL = new RetailBLL();
        private ReturnedMedicineBLL returnedMedicineBLL = new ReturnedMedicineBLL();
        private RoleBLL roleBLL = new RoleBLL();
        private UserBLL userBLL = new UserBLL();
        private OutContactShopBLL outContactShopBLL = new OutContactShopBLL();
        private RolePermissionBLL rolePermissionBLL = new RolePermissionBLL();
        private OutMdcStorageBLL outMdcStorageBLL = new OutMdcStorageBLL();
        private OutMdcChsStorageBLL outMdcChsStorageBLL = new OutMdcChsStorageBLL();
        private MdcChsPriceBLL mdcChsPriceBLL = new MdcChsPriceBLL();
        private MdcPriceBLL mdcPriceBLL = new MdcPriceBLL();
        /// <summary>
        /// Used only by AdjustFast, to test whether each Temp table exists.
        /// </summary>
        private AccessDataBase sqlDatabase = new AccessDataBase();
        private MdcInVouchersBLL mdcInVouchersBLL = new MdcInVouchersBLL();
        private MdcChsInVouchersBLL mdcChsInVouchersBLL = new MdcChsInVouchersBLL();
        private RegisterPrescribeBLL registerPrescribeBLL = new RegisterPrescribeBLL();
        private MdcMaintenanceBLL mdcMaintenanceBLL = new MdcMaintenanceBLL();
        private MdcChsMaintenanceBLL mdcChsMaintenanceBLL = new MdcChsMaintenanceBLL();

        /// <summary> 
        /// 初始化数据库 
        /// </summary> 
        public void InitDataBase()
        {
            // Progress values 0, 5 and 10 are raised back to back before the first Delete, so a
            // listener sees 10 before any work is done.
            PercentCompleting(0);
            #region 清除数据
            PercentCompleting(5);
            PercentCompleting(10);
            consumptionBLL.Delete();
            consumptionBLL.DeleteGuideRecord();
            PercentCompleting(15);
            consumptionPayBLL.Delete();
            inChsStorageBLL.Delete();
            PercentCompleting(20);
            inChsStorageHistoryBLL.Delete();
            inStorageHistoryBLL.Delete();
            PercentCompleting(25);
            inStorageBLL.Delete();
            interChsPlanBLL.Delete();
            PercentCompleting(30);
            interPlanBLL.Delete();
            mdcBatchBLL.Delete();
            PercentCompleting(35);
            mdcChsBatchBLL.Delete();
            mdcChsRoomBLL.Delete();
            PercentCompleting(40);
            mdcRoomBLL.Delete();
            memberCardBLL.Delete();
            registerPrescribeBLL.Delete();
            PercentCompleting(50);
            outContactShopBLL.Delete();
            outMdcChsStorageBLL.Delete();
            outMdcStorageBLL.Delete();
            // Member consumption and fill-cash records are cleared through memberCardBLL alongside
            // its Delete call above.
            memberCardBLL.DeleteMemberConsumption();
            memberCardBLL.DeleteMemberFillCash();
            PercentCompleting(60);
            retailChsBLL.Delete();
            retailBLL.Delete();
            returnedMedicineBLL.Delete();
            PercentCompleting(65);
            mdcPriceBLL.Delete();
            mdcChsPriceBLL.Delete();
            PercentCompleting(70);
            mdcChsMaintenanceBLL.Delete();
            mdcMaintenanceBLL.Delete();
            userBLL.Delete();
            // The single user written after the wipe has ID 0 and RoleID 0, the same ID given to
            // the role inserted below. Its Password field stores the result of
            // SecurityDES.ConvertSecString.
            UserInfo entityUser = new UserInfo();
            entityUser.ID = 0;
            entityUser.IsEffective = true;
            entityUser.Name = "Admin";
            entityUser.RoleID = 0;
            entityUser.Password = SecurityDES.ConvertSecString("111111");
            userBLL.Insert(entityUser);
            PercentCompleting(80);
            Role entityRole = new Role();
            entityRole.ID = 0;
            entityRole.Name = "超级管理员";
            // Delete precedes Insert, so the role written here comes after the clearing call.
            // rolePermissionBLL.Delete then runs, and this method adds no permission row back.
            roleBLL.Delete();
            roleBLL.Insert(entityRole);
            rolePermissionBLL.Delete();
            PercentCompleting(90);
            mdcInVouchersBLL.Delete();
            // The last progress value raised here is 90; completion is signalled only by the
            // method returning.
            mdcChsInVouchersBLL.Delete();
            #endregion

        }

        /// <summary> 
        /// 调整数据库数据 
        /// </summary> 
        public void AdjustData()
        {
            // Calls AdjustFast and nothing else, so both entry points do the same work.
            AdjustFast();
        }

        /// <summary> 
        /// 快速调整数据库数据
        /// </summary> 
        public void AdjustFast()
        {
            #region 快速调整
            // The pass keeps one order: it recovers any Temp table left by a stopped run and
            // copies the chosen tables aside with BackUpCurBatch. It then deletes, runs the adjust
            // steps, calls RestoreCurBatch on every copied table and finally calls DropCurBatch on
            // each Temp table. A Delete moved above its table's BackUpCurBatch would run before
            // that table's rows are copied.
            PercentCompleting(1);
            //删除临时表数据
            // A Temp table left by a run that stopped part way holds the only copy of its kept
            // rows, so what its live table lacks is put back before the table is dropped.
            if (sqlDatabase.IsExistTable("TempConsumption"))
            {
                consumptionBLL.RestoreCurBatch();
                consumptionBLL.DropCurBatch();
            }
            if (sqlDatabase.IsExistTable("TempGuideRecord"))
            {
                consumptionBLL.RestoreCurBatchGuideRecord();
                consumptionBLL.DropCurBatchGuideRecord();
            }
            PercentCompleting(2);
            if (sqlDatabase.IsExistTable("TempConsumptionPay"))
            {
                consumptionPayBLL.RestoreCurBatch();
                consumptionPayBLL.DropCurBatch();
            }
            PercentCompleting(3);
            if (sqlDatabase.IsExistTable("TempReturnedMedicine"))
            {
                returnedMedicineBLL.RestoreCurBatch();
                returnedMedicineBLL.DropCurBatch();
            }
            PercentCompleting(4);
            if (sqlDatabase.IsExistTable("TempOutContactShop"))
            {
                outContactShopBLL.RestoreCurBatch();
                outContactShopBLL.DropCurBatch();
            }

            PercentCompleting(5);
            if (sqlDatabase.IsExistTable("TempInStorageHistory"))
            {
                inStorageHistoryBLL.RestoreCurBatch();
                inStorageHistoryBLL.DropCurBatch();
            }
            // Some tables are copied aside right after their leftover check and others in the
            // backup block further down. Either way, the check for a table runs before its copy is
            // made.
            inStorageHistoryBLL.BackUpCurBatch();
            PercentCompleting(7);
            if (sqlDatabase.IsExistTable("TempInChsStorageHistory"))
            {
                inChsStorageHistoryBLL.RestoreCurBatch();
                inChsStorageHistoryBLL.DropCurBatch();
            }
            PercentCompleting(8);
            inChsStorageHistoryBLL.BackUpCurBatch();
            PercentCompleting(10);
            if (sqlDatabase.IsExistTable("TempRetailChs"))
            {
                retailChsBLL.RestoreCurBatch();
                retailChsBLL.DropCurBatch();
            }

            PercentCompleting(11);
            retailChsBLL.BackUpCurBatch();

            PercentCompleting(13);
            if (sqlDatabase.IsExistTable("TempRetail"))
            {
                retailBLL.RestoreCurBatch();
                retailBLL.DropCurBatch();
            }

            PercentCompleting(14);
            retailBLL.BackUpCurBatch();
            PercentCompleting(15);
            if (sqlDatabase.IsExistTable("TempMdcPrice"))
            {
                mdcPriceBLL.RestoreCurBatch();
                mdcPriceBLL.DropCurBatch();
            }
            mdcPriceBLL.BackUpCurBatch();
            PercentCompleting(16);
            if (sqlDatabase.IsExistTable("TempMdcChsPrice"))
            {
                mdcChsPriceBLL.RestoreCurBatch();
                mdcChsPriceBLL.DropCurBatch();
            }
            mdcChsPriceBLL.BackUpCurBatch();
            PercentCompleting(17);
            if (sqlDatabase.IsExistTable("TempMdcInVouchers"))
            {
                mdcInVouchersBLL.RestoreCurBatch();
                mdcInVouchersBLL.DropCurBatch();
            }
            mdcInVouchersBLL.BackUpCurBatch();
            PercentCompleting(18);
            if (sqlDatabase.IsExistTable("TempMdcChsInVouchers"))
            {
                mdcChsInVouchersBLL.RestoreCurBatch();
                mdcChsInVouchersBLL.DropCurBatch();
            }
            mdcChsInVouchersBLL.BackUpCurBatch();
            if (sqlDatabase.IsExistTable("TempRegisterPrescribe"))
            {
                registerPrescribeBLL.RestoreCurBatch();
                registerPrescribeBLL.DropCurBatch();
            }
            if (sqlDatabase.IsExistTable("TempMdcMaintenance"))
            {
                mdcMaintenanceBLL.RestoreCurBatch();
                mdcMaintenanceBLL.DropCurBatch();
            }
            if (sqlDatabase.IsExistTable("TempMdcChsMaintenance"))
            {
                mdcChsMaintenanceBLL.RestoreCurBatch();
                mdcChsMaintenanceBLL.DropCurBatch();
            }

            //备份数据
            consumptionBLL.BackUpCurBatch(true);
            consumptionBLL.BackUpCurBatchGuideRecord();
            PercentCompleting(19);
            consumptionBLL.BackUpCurBatch(false);
            PercentCompleting(20);
            consumptionPayBLL.BackUpCurBatch();
            PercentCompleting(22);
            returnedMedicineBLL.BackUpCurBatch();
            PercentCompleting(24);
            outContactShopBLL.BackUpCurBatch();
            PercentCompleting(25);
            registerPrescribeBLL.BackUpCurBatch();
            mdcMaintenanceBLL.BackUpCurBatch();
            mdcChsMaintenanceBLL.BackUpCurBatch();

            //删除数据
            PercentCompleting(26);
            // Every table copied above is deleted here. So is the data behind inStorageBLL,
            // inChsStorageBLL, interPlanBLL, interChsPlanBLL, outMdcStorageBLL and
            // outMdcChsStorageBLL, which gets no copy and which nothing in this method restores.
            retailBLL.Delete();
            PercentCompleting(27);
            retailChsBLL.Delete();
            PercentCompleting(28);
            inStorageHistoryBLL.Delete();
            PercentCompleting(29);
            inChsStorageHistoryBLL.Delete();
            PercentCompleting(30);
            outMdcChsStorageBLL.Delete();
            PercentCompleting(31);
            outMdcStorageBLL.Delete();
            PercentCompleting(32);
            consumptionBLL.Delete();
            consumptionBLL.DeleteGuideRecord();
            consumptionPayBLL.Delete();
            PercentCompleting(33);
            inChsStorageBLL.Delete();
            inStorageBLL.Delete();
            PercentCompleting(34);
            interChsPlanBLL.Delete();
            interPlanBLL.Delete();
            PercentCompleting(35);
            mdcPriceBLL.Delete();
            mdcChsPriceBLL.Delete();
            PercentCompleting(36);
            returnedMedicineBLL.Delete();
            PercentCompleting(39);
            // The room, member and user adjust calls run after the copied tables are deleted and
            // before their rows come back.
            mdcChsRoomBLL.AdjustData();
            PercentCompleting(42);
            mdcRoomBLL.AdjustData();
            memberCardBLL.AdjustMember();
            PercentCompleting(45);
            registerPrescribeBLL.Delete();
            outContactShopBLL.Delete();
            PercentCompleting(48);
            userBLL.Adjust();
            PercentCompleting(49);
            mdcInVouchersBLL.Delete();
            PercentCompleting(50);
            mdcChsInVouchersBLL.Delete();
            PercentCompleting(51);
            mdcMaintenanceBLL.Delete();
            mdcChsMaintenanceBLL.Delete();

            //恢复数据
            inStorageHistoryBLL.RestoreCurBatch();
            PercentCompleting(54);
            inChsStorageHistoryBLL.RestoreCurBatch();
            PercentCompleting(57);
            retailBLL.RestoreCurBatch();
            PercentCompleting(60);
            retailChsBLL.RestoreCurBatch();
            PercentCompleting(63);
            consumptionBLL.RestoreCurBatch();
            consumptionBLL.RestoreCurBatchGuideRecord();
            PercentCompleting(66);
            consumptionPayBLL.RestoreCurBatch();
            PercentCompleting(70);
            returnedMedicineBLL.RestoreCurBatch();
            PercentCompleting(71);
            outContactShopBLL.RestoreCurBatch();
            PercentCompleting(72);
            mdcPriceBLL.RestoreCurBatch();
            PercentCompleting(73);
            mdcChsPriceBLL.RestoreCurBatch();
            mdcInVouchersBLL.RestoreCurBatch();
            PercentCompleting(74);
            mdcChsInVouchersBLL.RestoreCurBatch();
            PercentCompleting(75);
            registerPrescribeBLL.RestoreCurBatch();
            mdcMaintenanceBLL.RestoreCurBatch();
            mdcChsMaintenanceBLL.RestoreCurBatch();
            //删除临时表
            PercentCompleting(76);
            // Temp tables are dropped only after every restore has run, so a run that stops before
            // this point leaves them for the leftover checks at the start of the next run.
            inStorageHistoryBLL.DropCurBatch();
            PercentCompleting(78);
            inChsStorageHistoryBLL.DropCurBatch();
            PercentCompleting(81);
            retailBLL.DropCurBatch();
            PercentCompleting(84);
            retailChsBLL.DropCurBatch();
            PercentCompleting(87);
            consumptionBLL.DropCurBatch();
            consumptionBLL.DropCurBatchGuideRecord();
            PercentCompleting(90);
            consumptionPayBLL.DropCurBatch();
            PercentCompleting(93);
            mdcChsPriceBLL.DropCurBatch();
            PercentCompleting(94);
            mdcPriceBLL.DropCurBatch();
            PercentCompleting(95);
            returnedMedicineBLL.DropCurBatch();
            PercentCompleting(96);
            outContactShopBLL.DropCurBatch();
            PercentCompleting(97);
            mdcInVouchersBLL.DropCurBatch();
            PercentCompleting(98);
            mdcChsInVouchersBLL.DropCurBatch();
            PercentCompleting(99);
            registerPrescribeBLL.DropCurBatch();
            mdcMaintenanceBLL.DropCurBatch();
            mdcChsMaintenanceBLL.DropCurBatch();
            #endregion
        }

        public void AdjustHisData()
        {
            // Both history tables are read whole up front, Chs rows first. Each row's batch is
            // then looked up by ID or bar code plus its in-storage date.
            System.Data.DataTable dt = inChsStorageHistoryBLL.GetInChsStorage();
            System.Data.DataTable dtIn = inStorageHistoryBLL.GetInStorage();

            int rowNum = dt.Rows.Count;
            // Progress runs once across both loops. With 30 Chs rows and 70 others, the last Chs
            // row reports 29, the first other row 30 and the last 99. With both tables empty
            // neither loop runs, so a totalNum of 0 is never divided by.
            int totalNum = rowNum + dtIn.Rows.Count;
            // Lets the UI handle pending messages once before the loops; no further call is made
            // while they run.
            Application.DoEvents();

            foreach (System.Data.DataRow row in dt.Rows)
            {
                int i = dt.Rows.IndexOf(row);
                string strID = row["ChsMdcID"].ToString();
                // DateTime.Parse follows the current culture, and an empty date column makes it
                // throw.
                DateTime inStorageDate = DateTime.Parse(row["InStorageDate"].ToString());
                MdcChsBatchView viewMdcChsBatch = mdcChsBatchBLL.GetMdcChsBatch(strID, inStorageDate);

                //如果药品列表中不存在该药品的批次，则直接删除
                if (viewMdcChsBatch.ID == null)
                {
                    // The retail rows and the history row that share this ID and date are removed
                    // together; rows whose batch is found are left as they are.
                    retailChsBLL.Delete(strID, inStorageDate);
                    inChsStorageHistoryBLL.Delete(strID, inStorageDate);
                }

                PercentCompleting(i * 100 / totalNum);
            }

            foreach (System.Data.DataRow row in dtIn.Rows)
            {
                // Adding rowNum carries the count on from the first loop, so the percent keeps
                // rising instead of restarting at 0.
                int i = dtIn.Rows.IndexOf(row) + rowNum;
                string strBarCode = row["BarCode"].ToString();
                DateTime inStorageDate = DateTime.Parse(row["InStorageDate"].ToString());
                MdcBatchView viewMdcBatch = mdcBatchBLL.GetMdcBatch(strBarCode, inStorageDate);

                //如果药品列表中不存在该药品的批次，则直接删除
                if (viewMdcBatch.BarCode == null)
                {
                    retailBLL.Delete(strBarCode, inStorageDate);
                    inStorageHistoryBLL.DeleteBatch(strBarCode, inStorageDate);
                }

                PercentCompleting(i * 100 / totalNum);
            }

            // Clear empties the two local tables; the database rows are not touched by it.
            dt.Clear();
            dtIn.Clear();
        }

        /// <summary> 
        /// 清空数据库数据,但不包括基础数据
        /// </summary> 
        public void ClearData()
        {
            #region 清除数据
            // Unlike AdjustFast, nothing is copied aside first, so every Delete here is final for
            // this pass. The price, voucher, maintenance and registerPrescribeBLL Delete calls are
            // not made, and member cards go through AdjustMember instead. The last value raised is
            // 75.
            PercentCompleting(0);
            consumptionBLL.Delete();
            consumptionPayBLL.Delete();
            PercentCompleting(10);
            inChsStorageBLL.Delete();
            inStorageBLL.Delete();
            PercentCompleting(20);
            interChsPlanBLL.Delete();
            interPlanBLL.Delete();
            PercentCompleting(30);
            returnedMedicineBLL.Delete();
            inChsStorageHistoryBLL.Delete();
            PercentCompleting(40);
            inStorageHistoryBLL.Delete();
            mdcChsRoomBLL.AdjustData();
            PercentCompleting(50);
            mdcRoomBLL.AdjustData();
            memberCardBLL.AdjustMember();
            PercentCompleting(60);
            retailChsBLL.Delete();
            retailBLL.Delete();
            outContactShopBLL.Delete();
            PercentCompleting(70);
            userBLL.Adjust();
            outMdcChsStorageBLL.Delete();
            outMdcStorageBLL.Delete();

            PercentCompleting(75);
            #endregion
        }
    }
}
