/*
 * Plain data holder like MdcBatch, but with a string ID in place of BarCode and with no batch
 * number, production date or effective date.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcChsBatch
    {
        public string ID { get; set; }
        public System.DateTime InStorageDate { get; set; }
        public string SupplyFactoryCode { get; set; }
        public int InCount { get; set; }
        public int Count { get; set; }
        public float InPrice { get; set; }
        public float OutPrice { get; set; }
        public string PriceCode { get; set; }
    }
}
