/*
 * Carries the BarCode, Name, Standards, unit and production-factory codes, a float OutPrice and an
 * int Count for one item, and holds values only.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcPriceTag
    {
        public string BarCode { get; set; }
        public string Name { get; set; }
        public string Standards { get; set; }
        public string UnitCode { get; set; }
        public string ProductionFactoryCode { get; set; }
        public float OutPrice { get; set; }
        public int Count { get; set; }
    }
}
