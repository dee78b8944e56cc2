/*
 * Extends MdcRoom with an int Count so that a row can carry a quantity.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcRoomView : MdcRoom
    {
        public int Count { get; set; }
    }
}
