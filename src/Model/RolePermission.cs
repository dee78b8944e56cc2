/*
 * Links one RoleID to one permission Code, so a role with several permissions takes several rows.
 */
namespace CalmeVik.GBMMS.Model
{
    public class RolePermission
    {
        public int RoleID { get; set; }
        public string Code { get; set; }
    }
}
