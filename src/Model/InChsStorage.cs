/*
 * Plain data holder with no logic; InChsStorageHistory and InChsStorageView derive from it.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class InChsStorage
    {
        public string InStorageID { get; set; }
        public string ChsMdcID { get; set; }
        public string ChsCode { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Count is a whole number and Price a single-precision float, so prices keep about seven
        /// significant digits.
        /// </summary>
        public int Count { get; set; }
        public float Price { get; set; }
        public string Standards { get; set; }
        public string SupplyFactoryCode { get; set; }
        public string TypeCode { get; set; }
        public string UnitCode { get; set; }
        public string ProductionAreaCode { get; set; }
        public DateTime InDate { get; set; }
        public string Worker { get; set; }
    }
}
