/*
 * Reads and writes a small DES-encrypted text file whose first line goes to Value and second line
 * to LastLogin. The key also serves as the IV, so Read needs the same key that Write used.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    // The trial file: the days left and the last login date, one a line, DES-encrypted with the key given.
    public static class UseEffective
    {
        public static string Value = "";
        public static string LastLogin = "";

        public static void Read(string file, byte[] key)
        {
            byte[] data = File.ReadAllBytes(file);
            using (DES des = DES.Create())
            using (ICryptoTransform dec = des.CreateDecryptor(key, key))
            {
                // Text 15, newline, abc gives Value "15" and LastLogin "abc"; with no newline,
                // LastLogin becomes empty.
                string[] lines = Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length)).Split('\n');
                Value = lines[0];
                LastLogin = lines.Length > 1 ? lines[1] : "";
            }
        }

        public static void Write(string file, byte[] key)
        {
            // A newline inside Value would shift the fields on the next Read.
            byte[] data = Encoding.UTF8.GetBytes(Value + "\n" + LastLogin);
            using (DES des = DES.Create())
            using (ICryptoTransform enc = des.CreateEncryptor(key, key))
            {
                File.WriteAllBytes(file, enc.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
