/*
 * Plain data holder of five string properties, with no logic or checks of its own.
 */
namespace CalmeVik.GBMMS.Model
{
    public class BaseInfo
    {
        public string MdsType { get; set; }
        public string NodeType { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ChsCode { get; set; }
    }
}
