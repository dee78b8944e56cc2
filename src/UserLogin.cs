/*
 * Keeps the logged-in user's name, ID, role ID and role name in static fields that
 * LoginFCD.SetUserLogin fills after login. Until then both IDs are -1 and both names are null,
 * which marks that no user is logged in.
 */
namespace CalmeVik.GBMMS.Facade
{
    public class UserLogin
    {
        private static string userName = null;
        private static int userID = -1;
        private static int roleID = -1;
        private static string roleName = null;

        public static string UserName
        {
            get { return UserLogin.userName; }
            set { UserLogin.userName = value; }
        }
        public static int UserID
        {
            get { return UserLogin.userID; }
            set { UserLogin.userID = value; }
        }
        public static int RoleID
        {
            get { return UserLogin.roleID; }
            set { UserLogin.roleID = value; }
        }
        public static string RoleName
        {
            get { return UserLogin.roleName; }
            set { UserLogin.roleName = value; }
        }
    }
}
