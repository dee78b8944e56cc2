/*
 * Data holder for one card: its ID, the holder's IdentityCard, Name, Phone and Address, float Cash
 * and Fraction values, an IsEffective flag with a CardState text and its change date, the Worker
 * and the CreateDate.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class MemberCard
    {
        public string ID { get; set; }
        public string IdentityCard { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public float Cash { get; set; }
        public float Fraction { get; set; }
        public bool IsEffective { get; set; }
        public string CardState { get; set; }
        public DateTime StateChangeDate { get; set; }
        public string Worker { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
