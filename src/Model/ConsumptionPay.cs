/*
 * Plain holder: a ConsumptionID string with a float Pay and a PayWay.
 */
namespace CalmeVik.GBMMS.Model
{
    public class ConsumptionPay
    {
        public string ConsumptionID { get; set; }
        public float Pay { get; set; }
        public string PayWay { get; set; }
    }
}
