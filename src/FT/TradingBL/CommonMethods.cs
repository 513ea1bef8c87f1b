/*
 * Decrypts Base64 Triple DES ciphertext back to a UTF-8 string, using the MD5 hash of the given
 * key text as the cipher key.
 */
namespace FT.TradingBL {
    public class CommonMethods {
        public static string DecryptTDES(string cipherText, string key) {
            System.Security.Cryptography.TripleDESCryptoServiceProvider tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            // MD5 gives 16 bytes, which Triple DES takes as a two-key key.
            tdes.Key = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
            tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
            tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            // Invalid Base64 throws FormatException, and a wrong key or damaged data usually fails
            // the padding check with CryptographicException.
            byte[] cipherBytes = System.Convert.FromBase64String(cipherText);
            return System.Text.Encoding.UTF8.GetString(tdes.CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
        }
    }
}
