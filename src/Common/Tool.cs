using System;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    public static class Tool
    {
        // First GB2312 code of each initial among the level-1 characters, which are in pinyin order (0xB0A1 to 0xD7F9)
        private static readonly int[] Starts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481 };
        private const string Initials = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string ToChsCode(string name)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            StringBuilder code = new StringBuilder();
            foreach (char c in name)
            {
                byte[] bytes = gb2312.GetBytes(c.ToString());
                int n = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
                int i = Array.FindLastIndex(Starts, start => start <= n);
                code.Append(i >= 0 && n <= 55289 ? Initials[i] : char.ToUpperInvariant(c));
            }
            return code.ToString();
        }
    }
}
