using System;
using System.Security.Cryptography;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    public class KeyCode
    {
        // A code is valid on this machine when it decrypts, with the program's key, to this machine's name.
        public bool IsRegisterCode(string code)
        {
            try
            {
                byte[] key = SecurityDES.GetDayBytes("");
                byte[] data = Convert.FromBase64String(code);
                using (DES des = DES.Create())
                using (ICryptoTransform dec = des.CreateDecryptor(key, key))
                {
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length)) == Environment.MachineName;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
