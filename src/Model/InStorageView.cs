/*
 * Adds nothing to InStorage; it is the same shape under another name.
 */
namespace CalmeVik.GBMMS.Model
{
    public class InStorageView : InStorage
    {
    }
}
