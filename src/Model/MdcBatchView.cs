/*
 * Adds nothing to MdcBatch; it is the same shape under another name.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcBatchView : MdcBatch
    {
    }
}
