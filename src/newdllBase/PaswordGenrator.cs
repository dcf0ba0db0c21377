namespace newdllBase
{
    using System.Security.Cryptography;

    public static class PaswordGenrator
    {
        /// <summary>
        /// AES in ECB mode with PKCS7 padding. A key that is not 16, 24 or 32 bytes long throws.
        /// </summary>
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = key;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
