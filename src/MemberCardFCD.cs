using System;
using CalmeVik.GBMMS.BLL;
using System.Data;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 会员卡
    /// </summary>
    public class MemberCardFCD
    {
      //会员卡BLL
        private MemberCardBLL memberCardBLL = new MemberCardBLL();
        /// <summary>
        /// 零售BLL
        /// </summary>
        private RetailBLL retailBLL = new RetailBLL();

        /// <summary>
        /// 中药零售BLL
        /// </summary>
        private RetailChsBLL retailChsBLL = new RetailChsBLL();

        /// <summary>
        /// 按电话获取会员卡信息
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public DataTable GetMemberCardByPhone(string phone) {
            // Looks the card up by phone number.
            return memberCardBLL.GetMemberCardByPhone(phone);
        }

        #region 卡的状态管理
        /// <summary>
        /// 获取会员卡状态说明
        /// </summary>
        /// <returns></returns>
        public DataTable GetMemberCardsStateInfo() {
            return memberCardBLL.GetMemberCardsStateInfo();
        }
        #endregion
        
        /// <summary>
        /// 按唯一卡号修改醒余额和积分
        /// </summary>
        /// <param name="id">唯一卡号</param>
        /// <param name="identityCard">身份证</param>
        /// <param name="cash">返回的余额</param>
        /// <param name="fraction">返回的积分</param>
        /// <returns></returns>
        public int UpdateReturn(string id, string identityCard, float cash, float fraction) {
            // Writes the given balance and points onto the card matched by card ID and identity
            // number; the values replace what is stored rather than being added.
            return memberCardBLL.Update(id, identityCard, cash, fraction);
        }


        #region 会员管理窗口  属性MemberShip
        
        /// <summary>
        /// 获取所有的会员卡窗口
        /// </summary>
        /// <returns></returns>
        public DataTable GetMemberCard() {
            return memberCardBLL.GetMemberCard();
        }

        /// <summary>
        /// 按ID获取会员卡
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetMemberCardByID(string id) {
            return memberCardBLL.GetMemberCardByID(id);
        }

        /// <summary>
        /// 按身份证获取会员卡窗口
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public DataTable GetMemberCardByIdentity(string identity) {
            return memberCardBLL.GetMemberCardByIdentity(identity);
        }

        /// <summary>
        /// 按姓名获取会员卡窗口
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DataTable GetMemberCardByName(string name) {
            // A leading % is added and the look-up adds a trailing one, so the text matches
            // anywhere in the stored name, for example "Wang" or "Li" matching "Wang Li"; this is
            // not controlled by the fuzzy pinyin setting.
            name = "%" + name;
            return memberCardBLL.GetMemberCardByName(name);
        }

        /// <summary>
        /// 按身份证获取会员卡充值记录
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public DataTable GetMemberFillCashByIdentity(string identity)
        {
            return memberCardBLL.GetMemberFillCashByIdentity(identity);
        }

        /// <summary>
        /// 按卡号和身份证获取会员消费
        /// </summary>
        /// <param name="id"></param>
        /// <param name="identityCard"></param>
        /// <returns></returns>
        public DataTable GetMemberConsumption(string id, string identityCard)
        {
            return memberCardBLL.GetMemberConsumption(id, identityCard);
        }

        /// <summary>
        /// 按卡号、身份证和日期范围获取会员消费
        /// </summary>
        /// <param name="id"></param>
        /// <param name="identityCard"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public DataTable GetMemberConsumption(string id, string identityCard, DateTime start, DateTime end) {
            return memberCardBLL.GetMemberConsumption(id, identityCard, start, end);
        }

        /// <summary>
        /// 按身份证删除会员卡
        /// </summary>
        /// <param name="identityCard"></param>
        /// <returns></returns>
        public int DeleteMemberCard(string identityCard) {
            // Removes only the card row; top-up and purchase records are removed by their own
            // calls below.
            return memberCardBLL.Delete(identityCard);
        }

        /// <summary>
        /// 按身份证删除会员充值记录
        /// </summary>
        /// <param name="identityCard"></param>
        /// <returns></returns>
        public int DeleteMemberFillCash(string identityCard) {
            // Clears every top-up record for the identity number.
            return memberCardBLL.DeleteMemberFillCash(identityCard);
        }

        /// <summary>
        /// 按身份证删除会员消费记录
        /// </summary>
        /// <param name="identityCard"></param>
        /// <returns></returns>
        public int DeleteMemberConsumption(string identityCard) {
            // Clears every purchase record for the identity number.
            return memberCardBLL.DeleteMemberConsumption(identityCard);
        }

        /// <summary>
        /// 插入会员卡充值记录
        /// </summary>
        /// <param name="memberFillCash"></param>
        /// <returns></returns>
        public int InsertMemberFillCash(MemberFillCash memberFillCash) {
            return memberCardBLL.InsertMemberFillCash(memberFillCash);
        }

        /// <summary>
        /// 按身份证修改会员卡余额
        /// </summary>
        /// <param name="identityCard">身份证</param>
        /// <param name="cash">余额</param>
        /// <returns></returns>
        public int Update(string identityCard, float cash) { 
            // Sets the balance to the given value; callers work out the new total before calling.
            return memberCardBLL.Update(identityCard,cash);
        }

        /// <summary>
        /// 按身份证修改会员卡状态
        /// </summary>
        /// <param name="identityCard"></param>
        /// <param name="isEffective"></param>
        /// <param name="cardState"></param>
        /// <param name="stateChangeDate"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        public int Update(string identityCard,bool isEffective,char cardState,DateTime stateChangeDate,string worker){
            // Records the validity flag, state code, change date and operator together for one
            // card.
            return memberCardBLL.Update(identityCard, isEffective, cardState, stateChangeDate, worker);
        }

        
        /// <summary>
        /// 按身份证查询会员卡是已存在
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public bool IsMemberCardExistIdentity(string identity) {
            return memberCardBLL.IsExistIdentity(identity);
        }


        /// <summary>
        /// 按ID查询会员卡是已存在
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsMemberCardExistId(string id) {
            // A card counts as existing if any row comes back for the ID.
            DataTable dt = memberCardBLL.GetMemberCardByID(id);
            if (dt.Rows.Count > 0) { 
                return true;
            }
            return false;
        }

        /// <summary>
        /// 修改会员卡
        /// </summary>
        /// <param name="memberCard"></param>
        /// <returns></returns>
        public  int Update(MemberCard memberCard) { 
            return memberCardBLL.Update(memberCard);
        }

        /// <summary>
        /// 插入会员
        /// </summary>
        /// <param name="memberCard"></param>
        /// <returns></returns>
        public int Insert(MemberCard memberCard) {
            return memberCardBLL.Insert(memberCard);
        }
        #endregion

        #region 折扣查询窗口
        /// <summary>
        /// 按消费记录流水账号获取零售详细表
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <returns></returns>
        public DataTable GetRetailList(string consumptionID) { 
            // Lists the drug sale lines recorded under one purchase number.
            return retailBLL.GetRetailList(consumptionID);
        }

        /// <summary>
        /// 按消费记录流水账号获取中药零售详细表
        /// </summary>
        /// <param name="consumptionID"></param>
        /// <returns></returns>
        public DataTable GetRetailChsList(string consumptionID)
        {
            // Lists the herb sale lines recorded under one purchase number.
            return retailChsBLL.GetRetailChsList(consumptionID);
        }
        #endregion
    }
}
