/*
 * Static helpers for the forms that total a column over a grid's rows and turn lookup tables read
 * through one shared BaseInfoBLL into tree nodes or Bind arrays. They also make or check system
 * bar codes and IDs against two stores each. A new bar code comes from the larger of the
 * in-storage and room maximums, with its numeric tail raised by one. When the tail outgrows five
 * digits, it rolls over to the next letter. The existence checks ask the in-storage side first and
 * turn to the room side only when that finds no row.
 */
using System;
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Model;
using System.Windows.Forms;

namespace CalmeVik.GBMMS.Facade
{
    public class CommonFCD
    {
        /// <summary>
        /// Created once when the class is first used and shared by every tree and Bind method
        /// below.
        /// </summary>
        private static BaseInfoBLL baseInfoBll = new BaseInfoBLL();

        /// <summary> 
        /// 计算某张单子的总折扣 
        /// </summary> 
        /// <returns></returns> 
        public static float GetFraction(DataGridView dataGrid)
        {
            float fraction = 0.00f;

            // Adds the Fraction cell of each row and skips rows whose cell is null, so rows 0.5,
            // empty and 1.5 give 2.0. Text that isn't a number makes float.Parse throw, and the
            // parse follows the current culture's decimal separator, as in the two sums below.
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                if (row.Cells["Fraction"].Value != null)
                {
                    fraction += float.Parse(row.Cells["Fraction"].Value.ToString());
                }
            }

            return fraction;
        }


        /// <summary> 
        /// 计算某张单子的总件数 
        /// </summary> 
        /// <returns></returns> 
        public static float GetSum(DataGridView dataGrid)
        {
            float sum = 0.00f;

            // Same sum as GetFraction over the SUM column: cells 3, null and 2 give 5.
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                if (row.Cells["SUM"].Value != null)
                {
                    sum += float.Parse(row.Cells["SUM"].Value.ToString());
                }
            }

            return sum;
        }

        /// <summary> 
        /// 计算某张单子的总金额 
        /// </summary> 
        /// <returns></returns> 
        public static float GetCost(DataGridView dataGrid)
        {
            float cost = 0.00f;

            // Same sum over the Cost column; an empty grid returns 0.
            foreach (DataGridViewRow row in dataGrid.Rows)
            {
                if (row.Cells["Cost"].Value != null)
                {
                    cost += float.Parse(row.Cells["Cost"].Value.ToString());
                }
            }

            return cost;
        }

        /// <summary> 
        /// 生成药品分类的节点数据 
        /// </summary> 
        /// <returns></returns> 
        public static TreeNode GetMdcNodes()
        {
            // Each category row becomes a child whose text is Name and whose Tag holds Code, so a
            // selection handler can read the code while the tree shows the name. The ints passed
            // are image and selected-image indices into the tree's image list.
            System.Data.DataTable dtMdsType = baseInfoBll.GetMdsType();

            TreeNode root = new TreeNode("全部分类", 0, 12);
            TreeNode node;

            foreach (System.Data.DataRow row in dtMdsType.Rows)
            {
                node = new TreeNode(row["Name"].ToString(), 8, 12);
                node.Tag = row["Code"].ToString();
                root.Nodes.Add(node);
            }
            root.ExpandAll();

            return root;
        }

        /// <summary> 
        /// 生成中草药药品分类的节点数据 
        /// </summary> 
        /// <returns></returns> 
        public static TreeNode GetMdcChsNodes()
        {
            // Same tree as GetMdcNodes, built from GetChsMdsType and with a different image index
            // for the children.
            System.Data.DataTable dtMdsType = baseInfoBll.GetChsMdsType();

            TreeNode root = new TreeNode("全部分类", 0, 12);
            TreeNode node;

            foreach (System.Data.DataRow row in dtMdsType.Rows)
            {
                node = new TreeNode(row["Name"].ToString(), 5, 12);
                node.Tag = row["Code"].ToString();
                root.Nodes.Add(node);
            }
            root.ExpandAll();

            return root;
        }

        public static Bind[] GetMdsType()
        {
            System.Data.DataTable dt = baseInfoBll.GetMdsType();
            Bind[] binds = new Bind[dt.Rows.Count];
            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                // IndexOf returns the row's position, so binds[i] is filled in table order from 0
                // to Count-1. An empty table gives an empty array, never null.
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 药品单位 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetMdsUnit()
        {
            // Same copy as GetMdsType. Here and in the next methods only the source differs:
            // either a GetBaseInfos call with a letter and a two-letter kind, or GetChsMdsType.
            System.Data.DataTable dt = baseInfoBll.GetBaseInfos('X', "DW");
            Bind[] binds = new Bind[dt.Rows.Count];
            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 药品剂型 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetMdsDrugForm()
        {
            System.Data.DataTable dt = baseInfoBll.GetBaseInfos('X', "JX");
            Bind[] binds = new Bind[dt.Rows.Count];

            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 入库类型 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetInStorageType()
        {
            System.Data.DataTable dt = baseInfoBll.GetBaseInfos('C', "RK");
            Bind[] binds = new Bind[dt.Rows.Count];

            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 供应商 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetMdsSupplyFactory()
        {
            System.Data.DataTable dt = baseInfoBll.GetBaseInfos('X', "GY");
            Bind[] binds = new Bind[dt.Rows.Count];

            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 中草药供应商 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetMdsChsSupplyFactory()
        {
            System.Data.DataTable dt = baseInfoBll.GetBaseInfos('Z', "GY");
            Bind[] binds = new Bind[dt.Rows.Count];

            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 药品分类 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetMdsChsType()
        {
            System.Data.DataTable dt = baseInfoBll.GetChsMdsType();
            Bind[] binds = new Bind[dt.Rows.Count];

            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 中草药药品单位 
        /// </summary> 
        /// <returns></returns> 
        public static Bind[] GetMdsChsUnit()
        {
            System.Data.DataTable dt = baseInfoBll.GetBaseInfos('Z', "DW");
            Bind[] binds = new Bind[dt.Rows.Count];

            int i;
            foreach (System.Data.DataRow row in dt.Rows)
            {
                i = dt.Rows.IndexOf(row);
                binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return binds;
        }

        /// <summary> 
        /// 产生新的系统条码号 
        /// </summary> 
        public static string GetNewSysBarCode()
        {
            // The code is preHead plus one letter plus five digits, which is why length is 10 and
            // the Substring calls below start at 4 and 5.
            int length = 10;
            int iNo = 1;
            string preHead = "SYS_";
            string letter = "A";

            string maxBarCode = GetMaxSysBarCode(length, preHead);
            // With no stored code the result is SYS_A00001. Otherwise the letter and the
            // five-digit tail are read back, so SYS_A00042 gives letter A and iNo 43.
            // Convert.ToInt32 throws if the tail isn't digits.
            if (maxBarCode.Length != 0)
            {
                letter = maxBarCode.Substring(4, 1);
                iNo = Convert.ToInt32(maxBarCode.Substring(5, length - 5));
                iNo += 1;

                // Rolls over to the next letter once the counter outgrows its 5 digits, so the code
                // keeps the length that GetMaxSysBarCode looks for.
                if (iNo.ToString().Length > length - 5)
                {
                    // Example: SYS_A99999 gives iNo 100000, which has six digits, so the result is
                    // SYS_B00001.
                    iNo = 1;
                    char c = Convert.ToChar(letter);
                    letter = Convert.ToChar(c + 1).ToString();
                }
            }

            // Pads the counter to five digits, so 43 becomes 00043.
            return preHead + letter + iNo.ToString("00000");
        }

        private static string GetMaxSysBarCode(int length, string preHead)
        {
            InStorageBLL inStorageBll = new InStorageBLL();
            MdcRoomBLL mdcRoomBll = new MdcRoomBLL();

            // Each store reports its own largest code of this length and prefix, and the two are
            // compared below.
            string inStorageBarCode = inStorageBll.GetMaxSysBarCode(length, preHead);
            string mdcRoomBarCode = mdcRoomBll.GetMaxSysBarCode(length, preHead);

            // The codes share a prefix and a width, so text order matches letter-then-number order
            // and SYS_B00001 beats SYS_A99999. A null compares below any string, so a store with
            // no code yields the other's. On a tie the room store's value is returned.
            if (string.Compare(inStorageBarCode, mdcRoomBarCode) > 0)
            {
                return inStorageBarCode;
            }

            return mdcRoomBarCode;
        }

        /// <summary> 
        /// 产生新的系统ID 
        /// </summary> 
        public static int GetNewSysID()
        {
            InChsStorageBLL inChsStorageBll = new InChsStorageBLL();
            MdcChsRoomBLL mdcChsRoomBll = new MdcChsRoomBLL();

            // Returns the larger of the two stores' new IDs without adding anything, so 17 and 23
            // give 23. The result is therefore never below what either store proposed.
            int inChsStorageId = inChsStorageBll.GetNewID();
            int mdcChsRoomId = mdcChsRoomBll.GetNewID();

            if (inChsStorageId > mdcChsRoomId)
            {
                return inChsStorageId;
            }

            return mdcChsRoomId;
        }

        // <summary> 
        /// 检查系统条码号是否存在 
        /// </summary> 
        /// <param name="barCode"></param> 
        /// <returns></returns> 
        public static bool IsSysExistBarCode(string barCode)
        {
            InStorageBLL inStorageBll = new InStorageBLL();
            MdcRoomBLL mdcRoomBll = new MdcRoomBLL();

            // A row in the in-storage table ends the check as true; only otherwise is the room
            // store asked.
            System.Data.DataTable dt = inStorageBll.GetInStorageByBarCode(barCode);
            if (dt.Rows.Count > 0)
            {
                return true;
            }

            return mdcRoomBll.IsExistBarCode(barCode);
        }

        /// <summary> 
        /// 检查系统ID是否存在 
        /// </summary> 
        /// <param name="id"></param> 
        /// <returns></returns> 
        public static bool IsSysExistID(string id)
        {
            InChsStorageBLL inChsStorageBll = new InChsStorageBLL();
            MdcChsRoomBLL mdcChsRoomBll = new MdcChsRoomBLL();

            // Same two-step check as IsSysExistBarCode, asking InChsStorageBLL first and then
            // MdcChsRoomBLL.
            System.Data.DataTable dt = inChsStorageBll.GetInChsStorageByID(id);
            if (dt.Rows.Count > 0)
            {
                return true;
            }

            return mdcChsRoomBll.IsExistID(id);
        }

    }
}
