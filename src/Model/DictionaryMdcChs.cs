/*
 * Plain data holder with an int ID and six strings: the shape of DictionaryMdc without BarCode,
 * DrugFormCode or LicenseTitle, and with ProductionAreaCode in place of ProductionFactoryCode.
 */
namespace CalmeVik.GBMMS.Model
{
    public class DictionaryMdcChs
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string ChsCode { get; set; }
        public string Standards { get; set; }
        public string UnitCode { get; set; }
        public string TypeCode { get; set; }
        public string ProductionAreaCode { get; set; }
    }
}
