/*
 * Pairs a BarCode and a PriceCode with one float Price and has no logic.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcPrice
    {
        public string BarCode { get; set; }
        public string PriceCode { get; set; }
        public float Price { get; set; }
    }
}
