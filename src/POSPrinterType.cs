/*
 * Four print output kinds, from a plain file to three report kinds.
 */
namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 打印类型
    /// </summary>
    public enum POSPrinterType
    {
        File,
        NetReport,
        CrystalReport,
        OtherReport,
    }
}
