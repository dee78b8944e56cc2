/*
 * Adds no members to MdcInVouchers, so it has the same shape under another type name.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcInVouchersView : MdcInVouchers
    {
    }
}
