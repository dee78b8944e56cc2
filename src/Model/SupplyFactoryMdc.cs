/*
 * Contact details for one supply factory keyed by SupplyFactoryCode; the tests pass this same type
 * to both the Mdc and the Chs factory methods.
 */
namespace CalmeVik.GBMMS.Model
{
    public class SupplyFactoryMdc
    {
        public string SupplyFactoryCode { get; set; }
        public string Name { get; set; }
        public string LinkMan { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
    }
}
