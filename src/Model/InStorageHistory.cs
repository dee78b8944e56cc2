using System;

namespace CalmeVik.GBMMS.Model
{
    public class InStorageHistory
    {
        public string InStorageID { get; set; }
        public string BarCode { get; set; }
        public string ChsCode { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
        public float Price { get; set; }
        public string Standards { get; set; }
        public string LicenseTitle { get; set; }
        public string SupplyFactoryCode { get; set; }
        public string TypeCode { get; set; }
        public string UnitCode { get; set; }
        public string DrugFormCode { get; set; }
        public string ProductionFactoryCode { get; set; }
        public DateTime ProductionDate { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime InDate { get; set; }
        public string BatchNumber { get; set; }
        public string Worker { get; set; }
        public DateTime InStorageDate { get; set; }
    }
}
