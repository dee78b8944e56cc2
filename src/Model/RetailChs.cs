/*
 * Has the same shape as Retail, except that ChsMdcID takes the place of BarCode as the item key;
 * the prices are floats and Count is an int.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class RetailChs
    {
        public string ChsMdcID { get; set; }
        public string ConsumptionID { get; set; }
        public int Count { get; set; }
        public float Discount { get; set; }
        public float InPrice { get; set; }
        public float OutPrice { get; set; }
        public DateTime RetailDate { get; set; }
        public string UnitCode { get; set; }
        public DateTime InStorageDate { get; set; }
        public string PriceCode { get; set; }
    }
}
