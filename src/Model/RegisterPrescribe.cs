/*
 * Holds one registration keyed by ConsumptionID: a person's Name, Sex, Age, Address and Telephone,
 * the Illness and Doctor, where and when it was registered, the part type, who took and who
 * checked it, and a Memo.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class RegisterPrescribe
    {
        public string ConsumptionID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Sex is a bool, so it fits only two values; this class does not fix what true means.
        /// </summary>
        public bool Sex { get; set; }
        public int Age { get; set; }
        public string Address { get; set; }
        public string Telephone { get; set; }
        public string Illness { get; set; }
        public string Doctor { get; set; }
        public string RegAddress { get; set; }
        public DateTime RegDate { get; set; }
        public string RegPartType { get; set; }
        public string Taker { get; set; }
        public string Checker { get; set; }
        public string Memo { get; set; }
    }
}
