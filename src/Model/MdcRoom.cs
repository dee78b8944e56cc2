/*
 * Property bag for one item keyed by BarCode, with its ChsCode, its unit, type, drug-form and
 * production-factory codes, its LicenseTitle, storage bounds, and discount and fraction settings.
 * As in MdcChsRoom, each float setting has a bool beside it, but nothing in this class ties them
 * together.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcRoom
    {
        public string BarCode { get; set; }
        public string ChsCode { get; set; }
        public string Name { get; set; }
        public string Standards { get; set; }
        public string UnitCode { get; set; }
        public string TypeCode { get; set; }
        public string DrugFormCode { get; set; }
        public string ProductionFactoryCode { get; set; }
        public string LicenseTitle { get; set; }
        public int MinStorage { get; set; }
        public int MaxStorage { get; set; }
        public float Discount { get; set; }
        public bool IsDiscount { get; set; }
        public float FractionBase { get; set; }
        public bool IsFraction { get; set; }
        public bool IsUnSell { get; set; }
    }
}
