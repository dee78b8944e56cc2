using System;
using System.Security.Cryptography;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    public static class SecurityDES
    {
        private const string KEY = "CalmeVik";

        // DES over the UTF-8 text with the program's key (also the IV), as Base64.
        public static string ConvertSecString(string text)
        {
            byte[] key = GetDayBytes("");
            using (DES des = DES.Create())
            using (ICryptoTransform enc = des.CreateEncryptor(key, key))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }

        // An 8-byte DES key: the given text, filled up from the program's key.
        public static byte[] GetDayBytes(string text)
        {
            return Encoding.ASCII.GetBytes((text + KEY).Substring(0, 8));
        }
    }
}
