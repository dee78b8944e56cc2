/*
 * Data holder for one voucher record: its number, VoucherDate, InStorageType and SupplyFactory
 * strings, the InWorker, an IsIn flag and a Memo.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class MdcInVouchers
    {
        public string ID { get; set; }
        public string VoucherNo { get; set; }
        public DateTime VoucherDate { get; set; }
        public string InStorageType { get; set; }
        public string SupplyFactory { get; set; }
        public string InWorker { get; set; }
        public bool IsIn { get; set; }
        public string Memo { get; set; }
    }
}
