using System;
using CalmeVik.GBMMS.BLL;
using System.Data;
using CalmeVik.GBMMS.Model;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 基本信息窗口
    /// </summary>
    public class BaseInfoFCD
    {
        /// <summary>
        /// 医药代码格式
        /// </summary>
        private const string CODE_FORMAT = "000000";
        /// <summary>
        /// 基本信息BLL
        /// </summary>
        private BaseInfoBLL  baseInfoBll = new BaseInfoBLL();
        /// <summary>
        /// 药品字典表BLL
        /// </summary>
        private DictionaryMdcBLL dictionaryMdcBLL = new DictionaryMdcBLL();
        /// <summary>
        /// 中药字典表BLL
        /// </summary>
        private DictionaryMdcChsBLL dictionaryMdcChsBLL = new DictionaryMdcChsBLL();
        /// <summary>
        /// 药品供货厂家BLL
        /// </summary>
        private SupplyFactoryMdcBLL supplyFactoryMdcBLL=new SupplyFactoryMdcBLL();

        /// <summary>
        /// 中药供货厂家BLL
        /// </summary>
        private SupplyFactoryMdcChsBLL supplyFactoryMdcChsBLL = new SupplyFactoryMdcChsBLL();
        /// <summary>
        /// 药品供货厂商BLL
        /// </summary>
        private SupplyMdcBLL supplyMdcBLL=new SupplyMdcBLL();
        /// <summary>
        /// 中药供货厂商BLL
        /// </summary>
        private SupplyMdcChsBLL supplyMdcChsBLL = new SupplyMdcChsBLL();

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value) {
            // Doubles every single quote so a value can sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 删除供货厂家关系
        /// </summary>
        /// <param name="supplyFactoryCode"></param>
        public void DeleteSupplyFactoryMdc(string supplyFactoryCode) {
            // The factory row is deleted first and its supplier links second, both matched on the
            // same escaped code; the two calls are not wrapped together, so a failure in the
            // second leaves links without their factory.
            supplyFactoryMdcBLL.Delete(string.Format(" where SupplyFactoryCode='{0}'", EscapeSql(supplyFactoryCode)));
            // Removes every supplier link tied to the factory so no link is left pointing at a
            // deleted factory code.
            supplyMdcBLL.DeleteSupplyMdc(string.Format(" where SupplyFactoryCode='{0}'", EscapeSql(supplyFactoryCode)));
        }

        /// <summary>
        /// 删除供货厂家关系
        /// </summary>
        /// <param name="supplyFactoryCode"></param>
        public void DeleteSupplyFactoryMdcChs(string supplyFactoryCode) {
            // Same two-step removal as the drug version, against the herb factory and herb
            // supplier tables.
            supplyFactoryMdcChsBLL.Delete(string.Format(" where SupplyFactoryCode='{0}'", EscapeSql(supplyFactoryCode)));
            // Clears the herb supplier links for this factory code after the factory row itself is
            // gone.
            supplyMdcChsBLL.DeleteSupplyMdcChs(string.Format(" where SupplyFactoryCode='{0}'", EscapeSql(supplyFactoryCode)));
        }

        #region 基本信息管理
        /// <summary>
        /// 获取基本信息
        /// </summary>
        /// <param name="mdsType"></param>
        /// <param name="nodeType"></param>
        /// <returns></returns>
        public DataTable GetBaseInfos(char mdsType, string nodeType) { 
            // mdsType picks the catalogue and nodeType the kind of entry; elsewhere in these files
            // 'C' with "CK" gives dispensing points and 'X' or 'Z' with "WL" gives contact shops.
            return baseInfoBll.GetBaseInfos(mdsType,nodeType);
        }

        /// <summary>
        /// 删除基本信息
        /// </summary>
        /// <param name="baseInfo"></param>
        /// <returns></returns>
        public int Delete(BaseInfo baseInfo) {
            return baseInfoBll.Delete(baseInfo);
        }
        /// <summary>
        /// 检查名称是否冲突
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsExistName(char mdsType, string nodeType, string name) {
            // Uniqueness of a name is only checked within one mdsType and nodeType pair, so the
            // same name may exist under other pairs.
            return baseInfoBll.IsExistName(mdsType,nodeType, name);
        }

        /// <summary>
        /// 获取最大编码
        /// </summary>
        /// <returns></returns>
        public int GetMaxCode(char mdsType,string nodeType) {
            
            // A new code is normally this value plus one, formatted as six digits.
            return baseInfoBll.GetMaxCode(mdsType,nodeType);
        }

        /// <summary>
        /// 插入基本信息
        /// </summary>
        /// <param name="baseInfo"></param>
        /// <returns></returns>
        public int Insert(BaseInfo baseInfo){
            return baseInfoBll.Insert(baseInfo);
        }

        /// <summary>
        /// 更新基本信息
        /// </summary>
        /// <param name="baseInfo"></param>
        /// <returns></returns>
        public int Update(BaseInfo baseInfo) { 
            return baseInfoBll.Update(baseInfo);
        }
        #endregion

        #region 字典表管理
        /// <summary>
        /// 获取最近更新的药品字典表
        /// </summary>
        /// <returns></returns>
        public DataTable GetNewDictionaryMdc(){
            return dictionaryMdcBLL.GetNewDictionaryMdc();
        }

        /// <summary>
        /// 按条形码获取药品字典信息
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcByBarCode(string barCode) { 
            // An empty table means no drug carries this bar code.
            return dictionaryMdcBLL.GetDictionaryMdcByBarCode(barCode);
        }

        /// <summary>
        /// 获取所有的药品窗口
        /// </summary>
        /// <returns></returns>
        public DataTable GetDictionaryMdc() { 
            return dictionaryMdcBLL.GetDictionaryMdc();
        }

        /// <summary>
        /// 是否存在药品名称和规格
        /// </summary>
        /// <param name="name"></param>
        /// <param name="standards"></param>
        /// <returns></returns>
        public bool IsExistDictionaryMdc(string name, string standards, string productionFactoryCode) {
            // A drug counts as a duplicate only when name, standards and production factory all
            // match.
            return dictionaryMdcBLL.IsExistDictionaryMdc(name, standards, productionFactoryCode);
        }

        /// <summary>
        /// 按条形码判断药品字典中是否存在该药品
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public bool IsExistDictionaryMdc(string barCode)
        {
            // Existence is judged by row count alone, so any number of matching rows gives true.
            DataTable dt = dictionaryMdcBLL.GetDictionaryMdcByBarCode(barCode);
           if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按拼音码获取药品字典信息
        /// </summary>
        /// <param name="chsCode"></param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcByChsCode(string chsCode) {
            // With the fuzzy setting on, a leading % is added so the pinyin code may match
            // anywhere in the stored code rather than only at its start, for example "gm" matching
            // "xgm".
            if (SysDispositionFCD.ChsCodeLike) {
                chsCode = "%" + chsCode;
            }
            return dictionaryMdcBLL.GetDictionaryMdcByChsCode(chsCode);
        }

        /// <summary>
        /// 删除字典表药品
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteDictionaryMdc(int id) {
            return dictionaryMdcBLL.Delete(id);
        }

        /// <summary>
        /// 获取药品字典表最大序号
        /// </summary>
        /// <returns></returns>
        public int GetDictionaryMdcMaxNo() {
            // Gives the highest serial number in use for drugs; callers are expected to add one
            // for a new entry.
            return dictionaryMdcBLL.GetDictionaryMdcMaxNo();
        }
        /// <summary>
        /// 插入药品
        /// </summary>
        /// <param name="dictionaryMdc"></param>
        /// <returns></returns>
        public int Insert(DictionaryMdc dictionaryMdc) { 
            return dictionaryMdcBLL.Insert(dictionaryMdc);
        }

        /// <summary>
        /// 修改药品
        /// </summary>
        /// <param name="dictionaryMdc"></param>
        /// <returns></returns>
        public int Update(DictionaryMdc dictionaryMdc) {
            return dictionaryMdcBLL.Update(dictionaryMdc);
        }
        /// <summary>
        /// 获取最近插入的中药字典
        /// </summary>
        /// <returns></returns>
        public DataTable GetNewDictionaryMdcChs() {
            return dictionaryMdcChsBLL.GetNewDictionaryMdcChs();
        }

        /// <summary>
        /// 获取所有的饮片
        /// </summary>
        /// <returns></returns>
        public DataTable GetDictionaryMdcChs() { 
            return dictionaryMdcChsBLL.GetDictionaryMdcChs();
        }

        /// <summary>
        /// 获取饮片字典最大序号
        /// </summary>
        /// <returns></returns>
        public int GetDictionaryMdcChsMaxNo() {
            return dictionaryMdcChsBLL.GetDictionaryMdcChsMaxNo();
        }

        /// <summary>
        /// 按拼音码获取中药字典信息
        /// </summary>
        /// <param name="chsCode"></param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcChsByChsCode(string chsCode) {
            if (SysDispositionFCD.ChsCodeLike) {
                chsCode = "%" + chsCode;
            }
            // The BLL method name carries a doubled "Get" and must be called as written.
            return dictionaryMdcChsBLL.GetDictionaryMdcChsByChsCode(chsCode);
        }

        /// <summary>
        /// 删除字典表饮片
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteDictionaryMdcChs(int id) {
            return dictionaryMdcChsBLL.Delete(id);
        }
        
        /// <summary>
        /// 插入中药
        /// </summary>
        /// <param name="dictionaryMdc"></param>
        /// <returns></returns>
        public int Insert(DictionaryMdcChs dictionaryMdc) { 
            return dictionaryMdcChsBLL.Insert(dictionaryMdc);
        }

        /// <summary>
        /// 修改中药
        /// </summary>
        /// <param name="dictionaryMdc"></param>
        /// <returns></returns>
        public int Update(DictionaryMdcChs dictionaryMdc) { 
            return dictionaryMdcChsBLL.Update(dictionaryMdc);
        }

        /// <summary>
        /// 是否存在中药名称、规格、产地和单位
        /// </summary>
        /// <param name="name"></param>
        /// <param name="standards"></param>
        /// <param name="productionAreaCode"></param>
        /// <param name="unitCode"></param>
        /// <returns></returns>
        public bool IsExistDictionaryMdcChs(string name, string standards,string productionAreaCode, string unitCode) {
            // A herb counts as a duplicate only when name, standards, production area and unit all
            // match.
            return dictionaryMdcChsBLL.IsExistDictionaryMdcChs(name, standards,productionAreaCode, unitCode);
        }

        /// <summary>
        /// 获取字典表代码
        /// </summary>
        /// <param name="mdsType">类型</param>
        /// <param name="nodeType">节点</param>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public string GetDictionaryCode(char mdsType,string nodeType,string name) {
            // Starts as the all-zero format string; it is always overwritten in both branches
            // below.
            string code = CODE_FORMAT;          //编码
            //判断是否存在该名称
            if (baseInfoBll.IsExistName(mdsType, nodeType, name)) {
                // An existing name keeps its stored code, so repeated calls with the same name
                // never create a second entry.
                code = baseInfoBll.GetBaseInfoCode(mdsType, nodeType, name);
            }
            else {//不存在则插入
                BaseInfo baseInfo = new BaseInfo();
                // The pinyin code is built from the name so the new entry can be found by the
                // pinyin searches.
                baseInfo.ChsCode = Tool.ToChsCode(name);
                baseInfo.MdsType = mdsType.ToString();
                baseInfo.Name = name;
                baseInfo.NodeType = nodeType;
                // Next code is the current maximum for this mdsType and nodeType plus one, for
                // example a maximum of 41 gives 42.
                int maxCode = baseInfoBll.GetMaxCode(mdsType, nodeType) + 1;
                // Formats the number as six digits, so 42 becomes "000042"; the same string is
                // both stored and returned.
                baseInfo.Code = code=maxCode.ToString(CODE_FORMAT);
                // The maximum is read and the insert made in separate calls, so two callers at
                // once can produce the same code.
                baseInfoBll.Insert(baseInfo);
            
            }

            return code;
        }
        #endregion
    }
}
