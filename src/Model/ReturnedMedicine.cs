/*
 * One return record keyed by BarCode and ConsumptionID. It holds the sale's count, discount,
 * prices, PayWay, date and worker next to the return's date, worker and Reason, and it has no
 * InStorageDate or PriceCode, unlike Retail.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class ReturnedMedicine
    {
        public string BarCode { get; set; }
        public string ConsumptionID { get; set; }
        public int Count { get; set; }
        public float Discount { get; set; }
        public float InPrice { get; set; }
        public float OutPrice { get; set; }
        public string PayWay { get; set; }
        public DateTime RetailDate { get; set; }
        public string RetailWorker { get; set; }
        public DateTime ReturnDate { get; set; }
        public string ReturnWorker { get; set; }
        public string UnitCode { get; set; }
        public string Reason { get; set; }
    }
}
