/*
 * Plain data holder pairing a ChsMdcID and a PriceCode with one float Price.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcChsPrice
    {
        public string ChsMdcID { get; set; }
        public string PriceCode { get; set; }
        public float Price { get; set; }
    }
}
