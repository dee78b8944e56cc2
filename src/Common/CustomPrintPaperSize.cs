using System.Linq;
using System.Drawing.Printing;

namespace CalmeVik.GBMMS.Common
{
    public static class CustomPrintPaperSize
    {
        // The raw kind of the named paper on the named printer ("默认打印机" is the default one); -1 when there is none.
        public static int GetPaperSizeRawKind(string printer, string paperName)
        {
            PrinterSettings ps = new PrinterSettings();
            if (printer != "默认打印机")
            {
                if (!PrinterSettings.InstalledPrinters.Cast<string>().Contains(printer))
                {
                    return -1;
                }
                ps.PrinterName = printer;
            }
            if (!ps.IsValid)
            {
                return -1;
            }
            foreach (PaperSize size in ps.PaperSizes)
            {
                if (size.PaperName == paperName)
                {
                    return size.RawKind;
                }
            }
            return -1;
        }
    }
}
