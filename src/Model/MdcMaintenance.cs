/*
 * Holds one maintenance record tied to a BarCode: its date, plus Content, Result, Worker and Memo,
 * which are all free text.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class MdcMaintenance
    {
        public string ID { get; set; }
        public string BarCode { get; set; }
        public DateTime MaintenanceDate { get; set; }
        public string Content { get; set; }
        public string Result { get; set; }
        public string Worker { get; set; }
        public string Memo { get; set; }
    }
}
