using System;
using System.Security.Cryptography;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    public class KeyCode
    {
        // The maker's public key; its private half is nowhere in this program, so only the maker can sign a code.
        private const string PUBLIC_KEY = "<RSAKeyValue><Modulus>z3xH+bYFisIujkdXSCeILy89rrh+g3wrpzSZf1jR0O4RUmdQikkbLznZ/5fA/5iwlfktEozvz079mpxiEqVdfJeHBzzUyCjRyNqkwF6R8TTpTwI1tuEQk+m3Wdt6+/1R2TwSELkan5IH+4MIJ2KsU09NuPQl1e2YofOTIlXqqIU=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        // A code is valid on this machine when it is the maker's signature (Base64) over this machine's name.
        public bool IsRegisterCode(string code)
        {
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(PUBLIC_KEY);
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(Environment.MachineName), "SHA256", Convert.FromBase64String(code));
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
