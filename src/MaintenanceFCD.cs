using System;
using System.Data;
using System.Windows.Forms;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Model;


namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// Thin facade over the two business objects: part repair calls go to mdcMaintenanceBLL and
    /// whole-unit repair calls go to mdcChsMaintenanceBLL. Apart from the suffix rule on code
    /// lookups, every method returns the business layer result unchanged.
    /// </summary>
    public class MaintenanceFCD
    {
         /// <summary>
         /// Each facade instance creates its own pair of business objects when it is constructed;
         /// the two fields are never reassigned.
         /// </summary>
         MdcMaintenanceBLL mdcMaintenanceBLL = new MdcMaintenanceBLL();
        MdcChsMaintenanceBLL mdcChsMaintenanceBLL = new MdcChsMaintenanceBLL();

        /// <summary>
        /// 根据ID查询整机维修记录
        /// </summary>
        /// <param name="id">记录ID</param>
        /// <returns>记录数据</returns>
        public DataTable GetMdcChsMaintenance(string id)
        {
            return mdcChsMaintenanceBLL.GetMdcChsMaintenance(id);

        }

        /// <summary>
        /// 根据ID查询配件维修记录
        /// </summary>
        /// <param name="id">记录ID</param>
        /// <returns>记录数据</returns>
        public DataTable GetMdcMaintenance(string id)
        {
            return mdcMaintenanceBLL.GetMdcMaintenance(id);
        }

        //未配套配件维修
        /// <summary>
        ///  根据条形码查询未配套配件维修记录
        /// </summary>
        /// <param name="barCode">配件条形码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>查询记录表</returns>
        public DataTable GetUnMdcMaintenanceByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            return mdcMaintenanceBLL.GetUnMdcMaintenanceByBarCode(barCode, startDate, endDate);
        }

        /// <summary>
        ///  根据编号查询未配套记录
        /// </summary>
        /// <param name="chsCode">配件编号</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>查询记录表</returns>
        public DataTable GetUnMdcMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            // When the ChsCodeLike setting is on, a leading "%" is prepended so the code can match
            // as a suffix, e.g. "0123" becomes "%0123" and would match "A-0123"; no trailing "%"
            // is added, so a code that only contains the text in the middle does not match. With
            // the setting off the code is passed through unchanged.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return mdcMaintenanceBLL.GetUnMdcMaintenanceByChsCode(chsCode, startDate, endDate);
        }


        //已配套的配件查询
        /// <summary>
        ///   根据条形码查询已配套配件维修
        /// </summary>
        /// <param name="barCode">条形码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcMaintenanceByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {

            return mdcMaintenanceBLL.GetMdcMaintenanceByBarCode(barCode, startDate, endDate);
        }
        /// <summary>
        /// 根据编号查询已经配套的编码
        /// </summary>
        /// <param name="chsCode">配件编号</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            // Same suffix rule as the unassembled part lookup: with ChsCodeLike on, "%" is put in
            // front of the code only, so matching is by ending and not by containment. Keep the
            // four code lookups consistent if this rule changes.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return mdcMaintenanceBLL.GetMdcMaintenanceByChsCode(chsCode, startDate, endDate);
        }

        /// <summary>
        /// 根据条形码查询未配套配件维修维修
        /// </summary>
        /// <param name="barCode">配件条形码</param>
        /// <returns>查询记录表</returns>
        public DataTable GetUnMdcMaintenanceByBarCode(string barCode)
        {
            // The overload without dates passes only the barcode, so no time range is applied
            // here.
            return mdcMaintenanceBLL.GetUnMdcMaintenanceByBarCode(barCode);
        }


        /// <summary>
        ///  根据 时间查询所有未配套记录
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetUnMdcMaintenance(DateTime startDate, DateTime endDate)
        {
            return mdcMaintenanceBLL.GetUnMdcMaintenance(startDate, endDate);
        }


        /// <summary>
        /// 根据 时间编码  查询所有未配套记录
        /// </summary>
        /// <param name="typeCode">类型码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetUnMdcMaintenance( string typeCode, DateTime startDate, DateTime endDate)
        {
            return mdcMaintenanceBLL.GetUnMdcMaintenance( typeCode,startDate, endDate);
        }

        /// <summary>
        ///  根据时间查询已配套记录
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcMaintenance(DateTime startDate, DateTime endDate)
        {
            return mdcMaintenanceBLL.GetMdcMaintenance( startDate, endDate);
        }

        /// <summary>
        ///  根据  时间编码查询已配套记录
        /// </summary>
        /// <param name="typeCode">类型码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            return mdcMaintenanceBLL.GetMdcMaintenance(typeCode, startDate, endDate);
        }


        /// <summary>
        /// 配件维修新增
        /// </summary>
        /// <param name="mdcMaintenance">配件维修记录</param>
        /// <returns>影响行数</returns>
        public int Insert(MdcMaintenance mdcMaintenance)
        {
            // Returns the affected row count from the business layer; this method does not check
            // it.
            return mdcMaintenanceBLL.Insert(mdcMaintenance);
        }

        /// <summary>
        /// 配件维修修改
        /// </summary>
        /// <param name="mdcMaintenance">配件维修记录</param>
        /// <returns>影响行数</returns>
        public int Update(MdcMaintenance mdcMaintenance)
        {
            return mdcMaintenanceBLL.Update(mdcMaintenance);
        }

        /// <summary>
        /// 获取配件维修记录ID
        /// </summary>
        public string GetNewMaintenanceID()
        {
            // Hands out a new part repair record number from the part business object; whole-unit
            // records use GetNewChsMaintenanceID instead.
            return mdcMaintenanceBLL.GetNewMaintenanceID();
        }

        //配套组件修理
        /// <summary>
        ///  根据条形码查询未配套整机配件维修记录
        /// </summary>
        /// <param name="barCode">配件条形码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>查询记录表</returns>
        public DataTable GetUnMdcChsMaintenanceByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            // The barcode is passed to the lookup by ChsMdcID, so for whole-unit records the
            // barcode argument is used as that identifier rather than through a separate barcode
            // query.
            return mdcChsMaintenanceBLL.GetUnMdcChsMaintenanceByChsMdcID(barCode, startDate, endDate);
        }

        /// <summary>
        ///  根据编号查询未配套整机配件维修记录
        /// </summary>
        /// <param name="chsCode">配件编号</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>查询记录表</returns>
        public DataTable GetUnMdcChsMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            // Suffix matching for unassembled whole-unit records follows the same ChsCodeLike
            // rule; the "%" is added here, before the business layer call, so callers pass the
            // plain code.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return mdcChsMaintenanceBLL.GetUnMdcChsMaintenanceByChsCode(chsCode, startDate, endDate);
        }



        /// <summary>
        ///   根据条形码查询已配套组件内容维修
        /// </summary>
        /// <param name="barCode">条形码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcChsMaintenanceByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {

            // As in the unassembled case, the barcode goes to the ChsMdcID lookup; the
            // unassembled and the assembled barcode methods call the GetUnMdc... and GetMdc...
            // variants of that lookup respectively.
            return mdcChsMaintenanceBLL.GetMdcChsMaintenanceByChsMdcID(barCode, startDate, endDate);
        }

        /// <summary>
        /// 根据编号查询已经配套的组件内容维修
        /// </summary>
        /// <param name="chsCode">配件编号</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcChsMaintenanceByChsCode(string chsCode, DateTime startDate, DateTime endDate)
        {
            // Same prepended "%" as the other code lookups; the setting is read on every call, so
            // a change to it applies to the next query without rebuilding this object.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return mdcChsMaintenanceBLL.GetMdcChsMaintenanceByChsCode(chsCode, startDate, endDate);
        }

        /// <summary>
        /// 根据条形码查询未配套整机配件维修维修
        /// </summary>
        /// <param name="barCode">配件条形码</param>
        /// <returns>查询记录表</returns>
        public DataTable GetUnMdcChsMaintenanceByBarCode(string barCode)
        {
            // The overload without dates hands the barcode to the ChsMdcID lookup with no time
            // range.
            return mdcChsMaintenanceBLL.GetUnMdcChsMaintenanceByChsMdcID(barCode);
        }




        /// <summary>
        ///  根据 时间查询所有未配套记录
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetUnMdcChsMaintenance(DateTime startDate, DateTime endDate)
        {
            return mdcChsMaintenanceBLL.GetUnMdcChsMaintenance(startDate, endDate);
        }


        /// <summary>
        /// 根据 时间编码  查询所有未配套记录
        /// </summary>
        /// <param name="typeCode">类型码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetUnMdcChsMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            return mdcChsMaintenanceBLL.GetUnMdcChsMaintenance(typeCode, startDate, endDate);
        }

        /// <summary>
        ///  根据时间查询已配套记录
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcChsMaintenance(DateTime startDate, DateTime endDate)
        {
            return mdcChsMaintenanceBLL.GetMdcChsMaintenance(startDate, endDate);
        }

        /// <summary>
        ///  根据  时间编码查询已配套记录
        /// </summary>
        /// <param name="typeCode">类型码</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>记录表</returns>
        public DataTable GetMdcChsMaintenance(string typeCode, DateTime startDate, DateTime endDate)
        {
            return mdcChsMaintenanceBLL.GetMdcChsMaintenance(typeCode, startDate, endDate);
        }


        /// <summary>
        /// 整机维修新增
        /// </summary>
        /// <param name="mdcMaintenance">整机维修记录</param>
        /// <returns>影响行数</returns>
        public int Insert(MdcChsMaintenance mdcMaintenance)
        {
            // Overloaded with the part Insert; the argument type decides which business object
            // receives the record.
            return mdcChsMaintenanceBLL.Insert(mdcMaintenance);
        }

        /// <summary>
        /// 整机维修修改
        /// </summary>
        /// <param name="mdcMaintenance">整机维修记录</param>
        /// <returns>影响行数</returns>
        public int Update(MdcChsMaintenance mdcMaintenance)
        {
            // Overloaded with the part Update; the argument type decides which business object
            // receives the record.
            return mdcChsMaintenanceBLL.Update(mdcMaintenance);
        }

        /// <summary>
        /// 获取整机维修记录ID
        /// </summary>
        public string GetNewChsMaintenanceID()
        {
            // Uses the whole-unit business object, so its numbers are issued separately from
            // GetNewMaintenanceID.
            return mdcChsMaintenanceBLL.GetNewMaintenanceID();
        }

    }
}
