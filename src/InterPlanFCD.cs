/*
 * Passes calls from the Windows Forms screens through to business-layer objects for order plans,
 * supplier lists, supplier-quoted items and dictionary lookups. Most methods hand their arguments
 * to one BLL field and return its result unchanged. Nearly every operation exists twice with the
 * same shape: once for the InterPlan and SupplyMdc tables, once for their Chs counterparts. A few
 * methods do work of their own: the code lookups may add a leading wildcard, the type lists build
 * Bind arrays that start with a "全部" entry, and ToInterPlan and ToInterChsPlan turn a grid row
 * into an entity stamped with today's date and the logged-in user, ready for the Insert or Update
 * calls. Beyond the BLL fields, the only shared state read is the static
 * SysDispositionFCD.ChsCodeLike and UserLogin.UserName.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    ///InterPlanFCD 的摘要说明
    /// </summary>
    public class InterPlanFCD
    {
        /// <summary>
        /// One BLL object per table, created with the facade and reused by every call on that
        /// instance. The plan methods touch only interPlanBLL or interChsPlanBLL, and the type
        /// lists use baseInfoBll.
        /// </summary>
        private BaseInfoBLL baseInfoBll = new BaseInfoBLL();
        private InterPlanBLL interPlanBLL = new InterPlanBLL();
        private InterChsPlanBLL interChsPlanBLL = new InterChsPlanBLL();
        /// <summary>
        /// These two serve only the stock-in statistics queries, GetInPlanRoom and GetInChsPlanRoom
        /// with or without a type code.
        /// </summary>
        private MdcRoomBLL mdcRoomBLL = new MdcRoomBLL();
        private MdcChsRoomBLL mdcChsRoomBLL = new MdcChsRoomBLL();
        #region 方法的说明
        /// <summary>
        /// Supplier-list objects. supplyFactoryMdcChsBLL is also fed the SupplyFactoryMdc model by
        /// the Chs methods below, so both supplier lists share one entity type.
        /// </summary>
        private SupplyFactoryMdcBLL supplyFactoryMdcBLL = new SupplyFactoryMdcBLL();
        private SupplyFactoryMdcChsBLL supplyFactoryMdcChsBLL = new SupplyFactoryMdcChsBLL();
        private SupplyMdcBLL supplyMdcBLL = new SupplyMdcBLL();
        /// <summary>
        /// The dictionary objects are used only by the code lookups GetDictionaryMdcByChs and
        /// GetDictionaryMdcChsByChs.
        /// </summary>
        private DictionaryMdcBLL dictionaryMdcBLL = new DictionaryMdcBLL();
        private SupplyMdcChsBLL supplyMdcChsBLL = new SupplyMdcChsBLL();
        private DictionaryMdcChsBLL dictionaryMdcChsBLL = new DictionaryMdcChsBLL();


        #endregion
        #region 方法的说明
        //更新InterPlan表中指定的记录
       public int UpdateInterPlan(InterPlan interPlan, string barCode, string name)
        {
            // The entity and the barCode and name pair go to the BLL together. The single-argument
            // UpdateInterPlan overload further down passes only the entity.
            return interPlanBLL.Update(interPlan, barCode, name);
        }
       //更新InterChsPlan表中指定的记录
       public int UpdateInterChsPlan(InterChsPlan interPlan, string id, string name)
       {
           // Same pattern for the Chs table, with id in place of a bar code. This id matches the
           // ID grid column that ToInterChsPlan copies into ChsMdcID.
           return interChsPlanBLL.Update(interPlan, id, name);
       }
        /// <summary>
        /// 返回指定供货单位为空的中药记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterChsPlanBySFNull()
        {
            // No-argument form; the typeCode overload below narrows the same query, and which rows
            // count as having no supplier is decided in the BLL.
            return interChsPlanBLL.GetInterChsPlanBySFNull();
        }

        /// <summary>
        /// 返回指定供货单位为空的中药记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterChsPlanBySFNull(string typeCode)
        {

            // typeCode is passed as given. GetAutoChsPlanType offers "*" as the code of its "全部"
            // entry, so a caller that forwards that choice passes "*" here.
            return interChsPlanBLL.GetInterChsPlanBySFNull(typeCode);
        }

        /// <summary>
        /// 按供厂家查询InterChsPlan表
        /// </summary>
        /// <param name="SupplyFactoryCode"></param>
        /// <returns></returns>
        public DataTable GetInterChsPlanBySF(string SupplyFactoryCode)
        {
            // The supplier code goes to the BLL unchanged. The two-argument overload below adds a
            // type filter.
            return interChsPlanBLL.GetInterChsPlanBySF(SupplyFactoryCode);
        }

        /// <summary>
        /// The arguments are in the order typeCode, then supplyFactoryCode, the same order the BLL
        /// call takes.
        /// </summary>
        public DataTable GetInterChsPlanBySF(string typeCode,string supplyFactoryCode )
        {
            return interChsPlanBLL.GetInterChsPlanBySF(typeCode,supplyFactoryCode );
        }

        /// <summary>
        /// 返回指定供货单位为空的西药记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterPlanBySFNull()
        {
            // InterPlan counterpart of GetInterChsPlanBySFNull, also without a type filter.
            return interPlanBLL.GetInterPlanBySFNull();
        }

        /// <summary>
        /// 返回指定供货单位为空的西药记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterPlanBySFNull(string typeCode)
        {
            // Type-filtered form; the code comes from the GetAutoPlanType list, whose first entry
            // uses "*".
            return interPlanBLL.GetInterPlanBySFNull(typeCode);
        }

        /// <summary>
        ///按供厂家查询InterPlan表
        /// </summary>
        /// <param name="supplyFactoryCode"></param>
        /// <returns></returns>
        public DataTable GetInterPlanBySF(string supplyFactoryCode)
        {
            // The supplier code is forwarded without change.
            return interPlanBLL.GetInterPlanBySF(supplyFactoryCode);
        }
        public DataTable GetInterPlanBySF(string typeCode,string supplyFactoryCode)
        {
            // typeCode first, then supplyFactoryCode, matching the BLL signature.
            return interPlanBLL.GetInterPlanBySF(typeCode,supplyFactoryCode);
        }

        /// <summary>
        /// 删除InterPlan中所有记录
        /// </summary>
        /// <returns></returns>
        public int DeleteInterPlan()
        {
            // Takes no filter. The DeleteInterPlan(barCode, name) overload further down removes a
            // single entry.
            return interPlanBLL.Delete();
        }

        /// <summary>
        /// 删除InterChsPlan中所有记录
        /// </summary>
        /// <returns></returns>
        public int DeleteInterChsPlan()
        {
            // Chs counterpart of the parameterless DeleteInterPlan, with no filter either.
            return interChsPlanBLL.Delete();
        }

        /// <summary>
        /// 从自动订货计划表中查询所有指定品种的记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterPlan()
        {
            // Unfiltered form; the overload below adds a type code.
            return interPlanBLL.GetInterPlan();
        }
        public DataTable GetInterPlan(string typeCode)
        {
            // typeCode is passed through as given.
            return interPlanBLL.GetInterPlan(typeCode);
        }
        /// <summary>
        /// 清空指定记录
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public int DeleteInterPlan(string barCode, string name)
        {
            // Removes by the same barCode and name pair that IsInterPlanExistName checks and the
            // three-argument UpdateInterPlan passes.
            return interPlanBLL.Delete(barCode,name);
        }

        /// <summary>
        /// 根据西药房备货码查找记录
        /// </summary>
        /// <param name="chsCode"></param>
        /// <returns></returns>
        public DataTable GetInterPlanByChsCode(string chsCode)
        {
            // When the ChsCodeLike setting is on, a "%" is put in front, so "abc" is sent as
            // "%abc", a leading wildcard in SQL LIKE syntax. When it is off, the code goes through
            // unchanged. The setting is read on every call, so a change applies from the next
            // lookup.
            if (SysDispositionFCD.ChsCodeLike)
                chsCode = "%" + chsCode;
            return interPlanBLL.GetInterPlanByChsCode(chsCode);
        }

        /// <summary>
        /// 根据中药房备货码查找记录
        /// </summary>
        /// <param name="chsCode"></param>
        /// <returns></returns>
        public DataTable GetInterChsPlanByChsCode(string chsCode)
        {
            // Same wildcard rule as GetInterPlanByChsCode, applied before the Chs lookup.
            if (SysDispositionFCD.ChsCodeLike)
                chsCode = "%" + chsCode;
            return interChsPlanBLL.GetInterChsPlanByChsCode(chsCode);
        }

        /// <summary>
        /// 从自动订货计划表中查询所有指定品种的记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterChsPlan()
        {
            // Unfiltered Chs form; the overload below adds a type code.
            return interChsPlanBLL.GetInterChsPlan();
        }

        /// <summary>
        /// 从自动订货计划表中查询所有指定品种的记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetInterChsPlan(string typeCode)
        {
            // typeCode is forwarded as given, including "*" if the caller passes the "全部" entry's
            // code.
            return interChsPlanBLL.GetInterChsPlan(typeCode);
        }

        /// <summary>
        /// 清空指定记录
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public int DeleteInterChsPlan(string barCode, string name)
        {
            // Chs counterpart of DeleteInterPlan(barCode, name). The first argument is handed on
            // as a bar code even though the Chs update above keys on an id.
            return interChsPlanBLL.Delete(barCode, name);
        }

        /// <summary>
        /// 判断指定的条码和品名是否已存在于InterPlan记录中
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsInterPlanExistName(string barCode, string name)
        {
            // Returns the BLL's answer directly. It uses the same two keys as
            // DeleteInterPlan(barCode, name).
            return interPlanBLL.IsExistName(barCode, name);
        }

        /// <summary>
        /// 更新指定的计划单
        /// </summary>
        /// <param name="interPlan"></param>
        /// <returns></returns>
        public int UpdateInterPlan(InterPlan interPlan)
        {
            // Entity-only update; the overload at the top also passes barCode and name.
            return interPlanBLL.Update(interPlan);
        }

        /// <summary>
        /// 增加新的计划单
        /// </summary>
        /// <param name="interPlan"></param>
        /// <returns></returns>
        public int InsertInterPlan(InterPlan interPlan)
        {
            // Inserts the entity as given. Entities built by ToInterPlan already carry today's
            // date and the current user.
            return interPlanBLL.Insert(interPlan);
        }


        /// <summary>
        /// 判断指定的条码和品名是否已存在于InterChsPlan记录中
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsInterChsPlanExistName(string barCode, string name)
        {
            // Chs counterpart of IsInterPlanExistName, with the same two arguments.
            return interChsPlanBLL.IsExistName(barCode, name);
        }

        /// <summary>
        /// 更新指定的计划单
        /// </summary>
        /// <param name="interPlan"></param>
        /// <returns></returns>
        public int UpdateInterChsPlan(InterChsPlan interPlan)
        {
            // Entity-only Chs update; the three-argument overload also passes id and name.
            return interChsPlanBLL.Update(interPlan);
        }

        /// <summary>
        /// 增加新的计划单
        /// </summary>
        /// <param name="interPlan"></param>
        /// <returns></returns>
        public int InsertInterChsPlan(InterChsPlan interPlan)
        {
            // Inserts the Chs entity as given, for example one built by ToInterChsPlan.
            return interChsPlanBLL.Insert(interPlan);
        }
        /// <summary>
        /// 返回自动订货查找条件中所有类型, 、全部
        /// </summary>
        /// <returns></returns>
        public Bind[] GetAutoPlanType()
        {
            // The result has one more slot than the table has rows. Index 0 always holds the "全部"
            // entry with code "*", and table row k goes to k+1. With three type rows the array has
            // four entries; with an empty table it holds only "全部".
            DataTable tbl = baseInfoBll.GetMdsType();
            Bind[] Binds = new Bind[tbl.Rows.Count + 1];
            Binds[0] = new Bind("全部", "*");
            int i;
            foreach (DataRow row in tbl.Rows)
            {
                // IndexOf gives the row's position in the table, so the Bind order follows the
                // table order.
                i = tbl.Rows.IndexOf(row) + 1;
                // Name becomes the display text and Code the value. ToString turns a DBNull cell
                // into an empty string rather than throwing.
                Binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return Binds;
        }

        /// <summary>
        /// 返回自动订货查找条件中所有类型, 、全部
        /// </summary>
        /// <returns></returns>
        public Bind[] GetAutoChsPlanType()
        {
            // Same layout as GetAutoPlanType, but the rows come from GetChsMdsType.
            DataTable tbl = baseInfoBll.GetChsMdsType();
            Bind[] Binds = new Bind[tbl.Rows.Count + 1];
            Binds[0] = new Bind("全部", "*");
            int i;
            foreach (DataRow row in tbl.Rows)
            {
                i = tbl.Rows.IndexOf(row) + 1;
                Binds[i] = new Bind(row["Name"].ToString(), row["Code"].ToString());
            }
            return Binds;
        }
        /// <summary>
        /// 入库统计表西药房部分
        /// </summary>
        /// <returns></returns>
        public DataTable GetInPlanRoom()
        {
            // InterPlan-side room data for the stock-in report, from mdcRoomBLL.
            return mdcRoomBLL.GetInPlanRoom();
        }
        /// <summary>
        /// 入库统计表中药房部分
        /// </summary>
        /// <returns></returns>
        public DataTable GetInChsPlanRoom()
        {
            // Chs-side room data for the same report, from mdcChsRoomBLL.
            return mdcChsRoomBLL.GetInPlanRoom();
        }

        /// <summary>
        /// 入库统计表按条件 、西药查找
        /// </summary>
        /// <param name="typeCode">类型码</param>
        /// <returns></returns>
        public DataTable GetInPlanRoom(string typeCode)
        {
            // Type-filtered form of GetInPlanRoom; typeCode is forwarded unchanged.
            return mdcRoomBLL.GetInPlanRoom(typeCode);
        }

        /// <summary>
        /// 入库统计表按条件、中药查找
        /// </summary>
        /// <param name="typeCode">类型码</param>
        /// <returns></returns>
        public DataTable GetInChsPlanRoom(string typeCode)
        {
            // Type-filtered form of GetInChsPlanRoom.
            return mdcChsRoomBLL.GetInPlanRoom(typeCode);
        }

        /// <summary>
        /// 将计划单GridView中的记录转换为实体类为插入数据作准备
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        public InterPlan ToInterPlan(System.Windows.Forms.DataGridViewRow dataRow)
        {
            // Builds a fresh entity from named grid cells. The row must have every column named
            // below, or the Cells indexer throws ArgumentException.
            InterPlan interPlan = new InterPlan();
            // BarCode is read without a null check, so an empty BarCode cell throws
            // NullReferenceException. Each other text cell falls back to "".
            interPlan.BarCode = dataRow.Cells["BarCode"].Value.ToString();
            if (dataRow.Cells["ChsCode"].Value == null)
                interPlan.ChsCode = "";
            else
                interPlan.ChsCode = dataRow.Cells["ChsCode"].Value.ToString();
            // A null InCount leaves Count as the new InterPlan holds it. Text that is not an
            // integer makes int.Parse throw FormatException: "12" parses, "12.5" does not.
            if (dataRow.Cells["InCount"].Value != null)
                interPlan.Count = int.Parse(dataRow.Cells["InCount"].Value.ToString());
            // Only the date part of the local clock is kept, so the time of day is dropped.
            interPlan.InDate = System.DateTime.Now.Date;
            if (dataRow.Cells["LicenseTitle"].Value == null)
                interPlan.LicenseTitle = "";
            else
                interPlan.LicenseTitle = dataRow.Cells["LicenseTitle"].Value.ToString();
            if (dataRow.Cells["Name"].Value == null)
                interPlan.Name = "";
            else
                interPlan.Name = dataRow.Cells["Name"].Value.ToString();
            // A null or empty InPrice gives price 0, and any other text goes to float.Parse.
            if (dataRow.Cells["InPrice"].Value == null || dataRow.Cells["InPrice"].Value.ToString() == "")
                interPlan.Price = 0f;
            else
                interPlan.Price = float.Parse(dataRow.Cells["InPrice"].Value.ToString());
            // Each text field from here to DrugFormCode follows the same rule: null becomes "",
            // anything else goes through ToString.
            if (dataRow.Cells["ProductionFactoryCode"].Value == null)
                interPlan.ProductionFactoryCode = "";
            else
                interPlan.ProductionFactoryCode = dataRow.Cells["ProductionFactoryCode"].Value.ToString();
            if (dataRow.Cells["Standards"].Value == null)
                interPlan.Standards = "";
            else
                interPlan.Standards = dataRow.Cells["Standards"].Value.ToString();
            if (dataRow.Cells["SupplyFactoryCode"].Value == null)
                interPlan.SupplyFactoryCode = "";
            else
                interPlan.SupplyFactoryCode = dataRow.Cells["SupplyFactoryCode"].Value.ToString();
            if (dataRow.Cells["TypeCode"].Value == null)
                interPlan.TypeCode = "";
            else
                interPlan.TypeCode = dataRow.Cells["TypeCode"].Value.ToString();
            if (dataRow.Cells["UnitCode"].Value == null)
                interPlan.UnitCode = "";
            else
                interPlan.UnitCode = dataRow.Cells["UnitCode"].Value.ToString();
            // DrugFormCode is set only on this side; ToInterChsPlan has no such field.
            if (dataRow.Cells["DrugFormCode"].Value == null)
                interPlan.DrugFormCode = "";
            else
                interPlan.DrugFormCode = dataRow.Cells["DrugFormCode"].Value.ToString();
            // The user name is read from UserLogin when the row is converted, not when it is
            // inserted.
            interPlan.Worker = UserLogin.UserName;
            return interPlan;
        }

        public InterChsPlan ToInterChsPlan(System.Windows.Forms.DataGridViewRow dataRow)
        {
            InterChsPlan interPlan = new InterChsPlan();
            // The grid's ID column becomes ChsMdcID. Like BarCode in ToInterPlan, it has no null
            // check.
            interPlan.ChsMdcID = dataRow.Cells["ID"].Value.ToString();
            if (dataRow.Cells["ChsCode"].Value == null)
                interPlan.ChsCode = "";
            else
                interPlan.ChsCode = dataRow.Cells["ChsCode"].Value.ToString();
            // Same Count rule as ToInterPlan: a null cell skips the assignment, and non-integer
            // text throws.
            if (dataRow.Cells["InCount"].Value != null)
                interPlan.Count = int.Parse(dataRow.Cells["InCount"].Value.ToString());
            interPlan.InDate = System.DateTime.Now.Date;
            if (dataRow.Cells["Name"].Value == null)
                interPlan.Name = "";
            else
                interPlan.Name = dataRow.Cells["Name"].Value.ToString();
            // A null or empty InPrice again gives 0.
            if (dataRow.Cells["InPrice"].Value == null || dataRow.Cells["InPrice"].Value.ToString() == "")
                interPlan.Price = 0f;
            else
                interPlan.Price = float.Parse(dataRow.Cells["InPrice"].Value.ToString());
            // This side reads ProductionAreaCode where ToInterPlan reads ProductionFactoryCode,
            // and it sets no LicenseTitle or DrugFormCode.
            if (dataRow.Cells["ProductionAreaCode"].Value == null)
                interPlan.ProductionAreaCode = "";
            else
                interPlan.ProductionAreaCode = dataRow.Cells["ProductionAreaCode"].Value.ToString();
            if (dataRow.Cells["Standards"].Value == null)
                interPlan.Standards = "";
            else
                interPlan.Standards = dataRow.Cells["Standards"].Value.ToString();
            if (dataRow.Cells["SupplyFactoryCode"].Value == null)
                interPlan.SupplyFactoryCode = "";
            else
                interPlan.SupplyFactoryCode = dataRow.Cells["SupplyFactoryCode"].Value.ToString();
            if (dataRow.Cells["TypeCode"].Value == null)
                interPlan.TypeCode = "";
            else
                interPlan.TypeCode = dataRow.Cells["TypeCode"].Value.ToString();
            if (dataRow.Cells["UnitCode"].Value == null)
                interPlan.UnitCode = "";
            else
                interPlan.UnitCode = dataRow.Cells["UnitCode"].Value.ToString();
            // Stamped from UserLogin at conversion time, as in ToInterPlan.
            interPlan.Worker = UserLogin.UserName;
            return interPlan;
        }

        #region 供货单位维护的方法
        public int InsertSupplyFactoryMdc(SupplyFactoryMdc sfMdc)
        {
            // Supplier-list operations hand the entity or condition straight to
            // supplyFactoryMdcBLL.
            return supplyFactoryMdcBLL.Insert(sfMdc);
        }

        public int UpdateSupplyFactoryMdc(SupplyFactoryMdc sfMdc)
        {
            return supplyFactoryMdcBLL.Update(sfMdc);
        }

        public int DeleteSupplyFactoryMdc()
        {
            // No condition is passed; the overload below takes one.
            return supplyFactoryMdcBLL.Delete();
        }

        public int DeleteSupplyFactoryMdc(string strSqlWhere)
        {
            // strSqlWhere is forwarded as given, with no checking in this layer.
            return supplyFactoryMdcBLL.Delete(strSqlWhere);
        }

        public DataTable GetSupplyFactoryMdc()
        {
            // Returns whatever Select yields, unfiltered.
            return supplyFactoryMdcBLL.Select();
        }

        public bool IsExistSupplyFactory(string supplyFactoryCode)
        {
            // Returns the BLL's existence check for the given supplier code.
            return supplyFactoryMdcBLL.IsExistSupplyFactory(supplyFactoryCode);
        }
        #endregion

        #region 中药的供货单位的维护方法
        public int InsertSupplyFactoryMdcChs(SupplyFactoryMdc sfMdc)
        {
            // The Chs supplier list takes the same SupplyFactoryMdc entity as the other supplier
            // list.
            return supplyFactoryMdcChsBLL.Insert(sfMdc);
        }

        public int UpdateSupplyFactoryMdcChs(SupplyFactoryMdc sfMdc)
        {
            return supplyFactoryMdcChsBLL.Update(sfMdc);
        }

        public int DeleteSupplyFactoryMdcChs()
        {
            // Parameterless Chs delete; the overload below takes a condition string.
            return supplyFactoryMdcChsBLL.Delete();
        }

        public int DeleteSupplyFactoryMdcChs(string strSqlWhere)
        {
            // The condition string is forwarded unchanged.
            return supplyFactoryMdcChsBLL.Delete(strSqlWhere);
        }

        public DataTable GetSupplyFactoryMdcChs()
        {
            // Unfiltered select of the Chs supplier list.
            return supplyFactoryMdcChsBLL.Select();
        }

        public bool IsExistSupplyFactoryChs(string supplyFactoryCode)
        {
            // Same existence check as IsExistSupplyFactory, against the Chs supplier list.
            return supplyFactoryMdcChsBLL.IsExistSupplyFactory(supplyFactoryCode);
        }
        #endregion

        #region 西药供应商计划管理

        /// <summary>
        /// 增加供应商报价品种
        /// </summary>
        /// <param name="supplyMdc"></param>
        /// <returns></returns>
        public int InsertSupplyMdc(SupplyMdc supplyMdc)
        {
            // Entity forwarded as is; the BLL's int result is returned unchanged.
            return supplyMdcBLL.InsertSupplyMdc(supplyMdc);
        }

        /// <summary>
        /// 更新供应商报价品种
        /// </summary>
        /// <param name="supplyMdc"></param>
        /// <returns></returns>
        public int UpdateSupplyMdc(SupplyMdc supplyMdc)
        {
            // Update counterpart of InsertSupplyMdc.
            return supplyMdcBLL.UpdateSupplyMdc(supplyMdc);
        }

        /// <summary>
        /// 根据条件查询所有供应商报价品种
        /// </summary>
        /// <param name="strSQLWhere"></param>
        /// <returns></returns>
        public DataTable GetSupplyMdc(string strSQLWhere)
        {
            // The condition string is passed through as is. GetSupplyMdcByID calls the same BLL
            // method, so the BLL receives a where clause and an ID through the same call.
            return supplyMdcBLL.GetSupplyMdc(strSQLWhere);
        }

        /// <summary>
        /// 根据ID查询指定供应商报价品种
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetSupplyMdcByID(string id)
        {
            return supplyMdcBLL.GetSupplyMdc(id);
        }

        /// <summary>
        /// 删除符合条件的供应商报价品种
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <returns></returns>
        public int DeleteSupplyMdc(string strSqlWhere)
        {
            // The condition string is forwarded as is. DeleteSupplyMdcByID below calls the same
            // BLL method with an id.
            return supplyMdcBLL.DeleteSupplyMdc(strSqlWhere);
        }

        /// <summary>
        /// 根据ID删除指定供应商报价品种
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteSupplyMdcByID(string id)
        {
            return supplyMdcBLL.DeleteSupplyMdc(id);
        }

        /// <summary>
        /// 获取供应商报价记录的最大ID
        /// </summary>
        /// <returns></returns>
        public int GetMaxID()
        {
            // Returns the BLL's largest supplier-item ID as an int.
            return supplyMdcBLL.GetMaxID();
        }

        /// <summary>
        /// 根据拼音查询所有西药字典项
        /// </summary>
        /// <param name="chsCode"></param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcByChs(string chsCode)
        {
            // The code is passed without the "%" prefix that the plan lookups may add.
            return dictionaryMdcBLL.GetDictionaryMdcByChsCode(chsCode);
        }
        #endregion

        #region 中药供应商计划管理

        /// <summary>
        /// 插入供应商供应的中药品种
        /// </summary>
        /// <param name="supplyMdc"></param>
        /// <returns></returns>
        public int InsertSupplyMdcChs(SupplyMdcChs supplyMdc)
        {
            // Chs counterpart of InsertSupplyMdc, using the SupplyMdcChs entity.
            return supplyMdcChsBLL.InsertSupplyMdcChs(supplyMdc);
        }

        /// <summary>
        /// 更新供应商供应的中药品种
        /// </summary>
        /// <param name="supplyMdc"></param>
        /// <returns></returns>
        public int UpdateSupplyMdcChs(SupplyMdcChs supplyMdc)
        {
            // Update counterpart of InsertSupplyMdcChs.
            return supplyMdcChsBLL.UpdateSupplyMdcChs(supplyMdc);
        }

        /// <summary>
        /// 根据条件查询指定供应商供应的中药品种
        /// </summary>
        /// <param name="strSQLWhere"></param>
        /// <returns></returns>
        public DataTable GetSupplyMdcChs(string strSQLWhere)
        {
            // The condition string is forwarded as is. GetSupplyMdcChsByID below calls the same
            // BLL method with an id.
            return supplyMdcChsBLL.GetSupplyMdcChs(strSQLWhere);
        }

        /// <summary>
        /// 根据ID查询指定供应商供货的中药品种
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetSupplyMdcChsByID(string id)
        {
            return supplyMdcChsBLL.GetSupplyMdcChs(id);
        }

        /// <summary>
        /// 根据条件删除供应商供应的中药品种
        /// </summary>
        /// <param name="strSqlWhere"></param>
        /// <returns></returns>
        public int DeleteSupplyMdcChs(string strSqlWhere)
        {
            // The condition is forwarded as is, and DeleteSupplyMdcChsByID calls the same BLL
            // method with an id.
            return supplyMdcChsBLL.DeleteSupplyMdcChs(strSqlWhere);
        }

        /// <summary>
        /// 根据ID删除指定供应商供应的中药品种
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteSupplyMdcChsByID(string id)
        {
            return supplyMdcChsBLL.DeleteSupplyMdcChs(id);
        }

        /// <summary>
        /// 获取供应商供应中药品种的最大ID
        /// </summary>
        /// <returns></returns>
        public int GetMaxChsID()
        {
            // Largest ID from the Chs supplier-item table, separate from GetMaxID.
            return supplyMdcChsBLL.GetMaxID();
        }

        /// <summary>
        /// 根据拼音查询所有中药字典项
        /// </summary>
        /// <param name="chsCode"></param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcChsByChs(string chsCode)
        {
            // Like GetDictionaryMdcByChs, no wildcard is added here.
            return dictionaryMdcChsBLL.GetDictionaryMdcChsByChsCode(chsCode);
        }
        #endregion

        #endregion
    }
}
