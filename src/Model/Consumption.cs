/*
 * Plain data holder: a string ID, a date, three single-precision amounts and a Worker string, with
 * no checks.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class Consumption
    {
        public string ID { get; set; }
        public DateTime ConsumptionDate { get; set; }
        public float Sum { get; set; }
        public float Cost { get; set; }
        public float Fraction { get; set; }
        public string Worker { get; set; }
    }
}
