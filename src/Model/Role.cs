/*
 * A role made of an int ID and a Name, with no logic.
 */
namespace CalmeVik.GBMMS.Model
{
    public class Role
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
