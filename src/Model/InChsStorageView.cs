/*
 * Adds nothing to InChsStorage; it is the same shape under another name.
 */
namespace CalmeVik.GBMMS.Model
{
    public class InChsStorageView : InChsStorage
    {
    }
}
