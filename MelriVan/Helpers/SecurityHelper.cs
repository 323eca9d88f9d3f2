using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace MelriVan.Helpers
{
    public static class SecurityHelper
    {
        /// <summary>
        /// Heslo pro prihlaseni: Triple-DES (CBC, PKCS7) klicem key nad UTF-8 bajty userOrSalt + pwd.
        /// Server overuje auth_pwd stejnym vypoctem.
        /// </summary>
        [SecurityCritical]
        public static byte[] GetPwdBytes(ICryptoKey key, string userOrSalt, string pwd)
        {
            byte[] data = Encoding.UTF8.GetBytes(userOrSalt + pwd);
            using (TripleDES tdes = TripleDES.Create())
            {
                tdes.Mode = CipherMode.CBC;
                tdes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform enc = tdes.CreateEncryptor(key.Key, key.IV))
                {
                    return enc.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
