/*
 * Adds nothing to MdcChsBatch; it is the same shape under another name.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcChsBatchView : MdcChsBatch
    {
    }
}
