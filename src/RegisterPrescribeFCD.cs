/*
 * Passes calls through to one RegisterPrescribeBLL held per facade object and adds only two steps
 * of its own. GetRegisterPrescribe maps the first row of the lookup table onto a RegisterPrescribe
 * entity. IsExistRegisterPrescribe runs the same lookup just to see whether any row comes back.
 */
using System;
using CalmeVik.GBMMS.Model;
using System.Data;

namespace CalmeVik.GBMMS.Facade
{
    public class RegisterPrescribeFCD
    {
        private BLL.RegisterPrescribeBLL registerPrescribeBLL = new BLL.RegisterPrescribeBLL();

        public DataTable GetRetailBatch(string consumptionID)
        {
            return this.registerPrescribeBLL.GetRetailBatch(consumptionID);
        }

        public DataTable GetRetailChsBatch(string consumptionID)
        { 
            return this.registerPrescribeBLL.GetRetailChsBatch(consumptionID);
        }

        /// <summary>
        /// 添加挂号表记录
        /// </summary>
        /// <param name="registerPrescribe"></param>
        /// <returns></returns>
        public int Insert(RegisterPrescribe registerPrescribe)
        {
            return registerPrescribeBLL.Insert(registerPrescribe);
        }

        /// <summary>
        /// 更新挂号表记录
        /// </summary>
        /// <param name="registerPrescribe"></param>
        /// <returns></returns>
        public int Update(RegisterPrescribe registerPrescribe)
        {
            return registerPrescribeBLL.Update(registerPrescribe);
        }

        /// <summary>
        /// 获取挂号处方记录
        /// </summary>
        /// <param name="id">消费ID</param>
        /// <returns></returns>
        public RegisterPrescribe GetRegisterPrescribe(string id)
        {
            // The entity is built up front but returned only when the lookup finds a row. With no
            // row the method returns null, so callers must check before use. If several rows
            // match, only the first is read.
            RegisterPrescribe entity = new RegisterPrescribe();

            DataTable dt = this.registerPrescribeBLL.GetRegisterPrescribe(id);
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                entity.ConsumptionID = row["ConsumptionID"].ToString();
                entity.Address = row["Address"].ToString();
                // Age, RegDate and Sex are parsed from text, and a null column becomes an empty
                // string that makes each Parse throw. bool.Parse accepts only True or False, in
                // any letter case.
                entity.Age = int.Parse(row["Age"].ToString());
                entity.Checker = row["Checker"].ToString();
                entity.Doctor = row["Doctor"].ToString();
                entity.Illness = row["Illness"].ToString();
                entity.Memo = row["Memo"].ToString();
                entity.Name = row["Name"].ToString();
                entity.RegAddress = row["RegAddress"].ToString();
                entity.RegDate = DateTime.Parse(row["RegDate"].ToString());
                entity.RegPartType = row["RegPartType"].ToString();
                entity.Sex = bool.Parse(row["Sex"].ToString());
                entity.Taker = row["Taker"].ToString();
                entity.Telephone = row["Telephone"].ToString();

                return entity;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 删除登记处方记录
        /// </summary>
        /// <param name="id">处方ID</param>
        /// <returns></returns>
        public int Delete(string id)
        {
            return registerPrescribeBLL.Delete(id);
        }

        /// <summary>
        /// 根据处方ID判断是否存在该登记记录
        /// </summary>
        /// <param name="id">处方ID</param>
        /// <returns></returns>
        public bool IsExistRegisterPrescribe(string id)
        {
            // True when the lookup returns at least one row, which is the same case in which
            // GetRegisterPrescribe returns an entity, but no column is parsed.
            DataTable dt = this.registerPrescribeBLL.GetRegisterPrescribe(id);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
