/*
 * Extends MdcChsRoom with an int Count so that a row can carry a quantity.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcChsRoomView : MdcChsRoom
    {
        public int Count { get; set; }
    }
}
