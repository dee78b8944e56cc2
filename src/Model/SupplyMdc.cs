/*
 * One item offered by the factory named in SupplyFactoryCode: an int ID, the item's BarCode, Name,
 * ChsCode, Standards, unit and production-factory codes, and a float Price.
 */
namespace CalmeVik.GBMMS.Model
{
    public class SupplyMdc
    {
        public int ID { get; set; }
        public string SupplyFactoryCode { get; set; }
        public string BarCode { get; set; }
        public string Name { get; set; }
        public string ChsCode { get; set; }
        public string Standards { get; set; }
        public string UnitCode { get; set; }
        public string ProductionFactoryCode { get; set; }
        public float Price { get; set; }
    }
}
