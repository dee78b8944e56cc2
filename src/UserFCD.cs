/*
 * Gives forms one object for user, role and permission work by passing each call to its own
 * UserBLL, RoleBLL, RolePermissionBLL or PermissionBLL instance. Most methods return the result
 * unchanged. A few add logic: role and permission tables become Bind arrays for list binding, new
 * IDs are the current maximum plus one, and a user's role ID is read from the first row of their
 * user record. IsOfficialCustomer checks the registration code. Progress from UserBLL is passed on
 * through this class's own DBCompleted event.
 */
using System;
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Model;
using System.Data;
namespace CalmeVik.GBMMS.Facade
{
    public sealed class UserFCD
    {
        /// <summary>
        /// Each UserFCD instance creates and owns its own set of BLL objects; nothing here is
        /// shared between instances.
        /// </summary>
        private UserBLL userBLL = new UserBLL();
        private RoleBLL roleBLL = new RoleBLL();
        private RolePermissionBLL rolePermissionBLL = new RolePermissionBLL();
        private PermissionBLL permissionBLL = new PermissionBLL();
        public delegate void DBCompletedEventHandler(int value);
        /// <summary>
        /// Raised only when UserBLL raises its own DBCompleted, through the subscription made in
        /// the constructor.
        /// </summary>
        public event DBCompletedEventHandler DBCompleted;
        /// <summary>
        /// Forwards the progress value to subscribers; when there are none, the value is dropped.
        /// </summary>
        private void DBCompleting(int value)
        {
            if (DBCompleted != null)
            {
                this.DBCompleted(value);
            }
        }
        public UserFCD()
        {
            // Only userBLL is hooked up, so role and permission operations raise no DBCompleted
            // here.
            userBLL.DBCompleted += new UserBLL.DBCompletedEventHandler(DBCompleting);
        }

        #region 查询方法
        /// <summary>
        /// 根据角色ID和父权限Code获取权限子项
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="preCode"></param>
        /// <returns></returns>
        public DataTable GetRolePermissionSubCode(int roleID, string preCode)
        {
            return rolePermissionBLL.GetSubCode(roleID,preCode);
        }

        /// <summary>
        /// 根据角色ID获取权限根节点编码
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public DataTable GetRolePermissionRootCode(int roleID)
        {
            return rolePermissionBLL.GetRootCode(roleID);
        }

        /// <summary>
        /// 获取用户登录信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserInfo()
        {
            return userBLL.GetUserInfo();
        }
        public DataTable GetUserInfo(int id)
        {
            return userBLL.GetUserInfo(id);
        }
        /// <summary>
        /// 获取绑定的角色信息
        /// </summary>
        /// <returns></returns>
        public Bind[] GetRole()
        {
            DataTable dtRole=roleBLL.GetRole();
            // The array is sized to the row count, so an empty role table gives an empty array
            // rather than null.
            Bind[] binds= new Bind[dtRole.Rows.Count];
            foreach (DataRow dr in dtRole.Rows)
            {
                // IndexOf finds the row's position so that each Bind lands at the same index as
                // its row; each Bind gets the row's Name and its ID as a string.
                int i=dtRole.Rows.IndexOf(dr);
                binds[i] = new Bind(dr["Name"].ToString(),dr["ID"].ToString());
            }
            return binds;
        }
        #endregion

        #region CommandMethod

        /// <summary>
        /// 插入用户记录
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public int InsertUser(UserInfo user)
        {
            return userBLL.Insert(user);
        }
        /// <summary>
        /// 更新用户记录
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public int UpdateUser(UserInfo user)
        {
            return userBLL.Update(user);
        }
        /// <summary>
        /// 删除用户记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteUser(int id)
        {
            return userBLL.Delete(id);
        }
        /// <summary>
        /// 判断要插入或更新的用户记录是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsExistUserName(string name)
        {
            return userBLL.IsExistName(name);
        }
        /// <summary>
        /// 更新密码
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool UpdatePassword(int id,string pwd)
        {
            // True when the update reports at least one affected row; zero means no user with that
            // id was changed.
            return userBLL.UpdatePassword(id, pwd)>0;
        }

        /// <summary>
        /// 根据用户ID得到其角色ID
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public int GetUserRoleID(string userID)
        {
            // userID must be numeric: int.Parse throws FormatException otherwise. If no user
            // matches, Rows[0] throws IndexOutOfRangeException.
            DataTable dt = userBLL.GetUserInfo(int.Parse(userID));
            string roleID = dt.Rows[0]["RoleID"].ToString();
            return int.Parse(roleID);
        }

        /// <summary>
        /// 获取新组用户记录ID
        /// </summary>
        /// <returns></returns>
        public int GetNewUserID()
        {
            // Example: if the highest stored user ID is 7, this returns 8. Nothing is inserted or
            // reserved by this call.
            return userBLL.GetMaxID()+1;
        }
        #endregion


        #region  与权限有关的方法
        /// <summary>
        /// 获取权限根入口项 Code,Name
        /// </summary>
        /// <returns></returns>
        public DataTable GetPermissionRoot()
        {
            return permissionBLL.GetPermissionRoot();
        }
        /// <summary>
        /// 根据父权限获取权限子项 Bind
        /// </summary>
        /// <param name="preSubCode"></param>
        /// <returns></returns>
        public Bind[] GetPermissionSubItem(string preSubCode)
        {
            DataTable dtPermission = permissionBLL.GetPermissionSubItem(preSubCode);
            Bind[] binds = new Bind[dtPermission.Rows.Count];
            for (int i = 0; i < dtPermission.Rows.Count; i++)
            {
                DataRow dr = dtPermission.Rows[i];
                // Same conversion as GetRole, but the second value is the permission Code instead
                // of an ID.
                binds[i]=new Bind(dr["Name"].ToString(),dr["Code"].ToString());
            }
            return binds;
        }
        /// <summary>
        /// 插入角色权限记录
        /// </summary>
        /// <param name="rolePerm"></param>
        /// <returns></returns>
        public int InsertRolePermission(RolePermission rolePerm)
        {
            return rolePermissionBLL.Insert(rolePerm);
        }
        /// <summary>
        /// 删除角色权限记录
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public int DeleteRolePermission(int roleId)
        {
            // Takes a role ID and passes it to RolePermissionBLL.Delete; the returned count comes
            // from that call.
            return rolePermissionBLL.Delete(roleId);
        }

        /// <summary>
        /// 获取角色权限记录
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public DataTable GetRolePermission(int roleID)
        {
            return rolePermissionBLL.GetRolePermission(roleID);
        }
        #endregion

        #region 角色记录表方法

        /// <summary>
        /// 获取角色新ID值
        /// </summary>
        /// <returns></returns>
        public int GetNewRoleID()
        {
            // Same maximum-plus-one rule as GetNewUserID, applied to the role table.
            return roleBLL.GetMaxID() + 1;
        }
        /// <summary>
        /// 插入角色表记录
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public int InsertRole(Role role)
        {
            return roleBLL.Insert(role);
        }
        /// <summary>
        /// 更新角色记录
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public int UpdateRole(Role role)
        {
            return roleBLL.Update(role);
        }
        /// <summary>
        /// 删除角色记录
        /// </summary>
        /// <param name="roleID"></param>
        /// <returns></returns>
        public int DeleteRole(int roleID)
        {
            return roleBLL.Delete(roleID);
        }
        #endregion

        public bool IsOfficialCustomer()
        {
            Common.KeyCode kc = new CalmeVik.GBMMS.Common.KeyCode();
            // As a side effect, the result is stored in the shared DataBaseInfo.IsRegister before
            // it is tested, so other code reading that flag sees the fresh value.
            CalmeVik.GBMMS.Common.DataBaseInfo.IsRegister =kc.IsRegisterCode(CalmeVik.GBMMS.Common.RegisterInfo.Code);
            if (Common.DataBaseInfo.IsRegister )//如果已经是注册用户返回正确值
            {
                return true;
            }
            if (Common.DataBaseInfo.EffectiveUse > 0)//次数大于零
            {
                return true; 
            }
            // Reached only when the code is not registered and EffectiveUse is zero or negative.
            return false;
        }
    }
}
