/*
 * Carries an item's ID, Name, Standards, unit and area codes, a float OutPrice and an int Count,
 * with no logic of its own.
 */
namespace CalmeVik.GBMMS.Model
{
    public class MdcChsPriceTag
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Standards { get; set; }
        public string UnitCode { get; set; }
        public string ProductionAreaCode { get; set; }
        public float OutPrice { get; set; }
        public int Count { get; set; }
    }
}
