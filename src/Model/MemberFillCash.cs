/*
 * One record per CardID and IdentityCard, with a float Cash, its Date, a float Surplus and the
 * Worker; it holds values only.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class MemberFillCash
    {
        public string CardID { get; set; }
        public string IdentityCard { get; set; }
        public float Cash { get; set; }
        public DateTime Date { get; set; }
        public float Surplus { get; set; }
        public string Worker { get; set; }
    }
}
