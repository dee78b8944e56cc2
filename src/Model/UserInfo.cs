/*
 * One login user: an int ID, a Name, a Password string, a RoleID and an IsEffective flag.
 */
namespace CalmeVik.GBMMS.Model
{
    public class UserInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int RoleID { get; set; }
        public bool IsEffective { get; set; }
    }
}
