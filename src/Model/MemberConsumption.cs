/*
 * One consumption record that links a CardID and IdentityCard to a ConsumptionID, with float
 * Consumption and Fraction values and a Date.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class MemberConsumption
    {
        public string CardID { get; set; }
        public string IdentityCard { get; set; }
        public string ConsumptionID { get; set; }
        public float Consumption { get; set; }
        public float Fraction { get; set; }
        public DateTime Date { get; set; }
    }
}
