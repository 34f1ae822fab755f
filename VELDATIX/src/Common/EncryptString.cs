/*
 * Provides MD5 hex digests for passwords and authenticated encryption of cookie text. MyEncrypt
 * returns hex of a random 16-byte IV, the AES ciphertext (CBC with PKCS7 padding, the Aes
 * defaults) and an HMAC-SHA256 over IV plus ciphertext. DeMyEnncrypt checks the length and the MAC
 * before decrypting and turns every failure into "". Both keys are SHA-256 digests of fixed
 * strings, computed once when the class is first used.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// 加密：登录密码的MD5，权限Cookie的可逆加密
    /// </summary>
    public static class EncryptString
    {
        //固定的内部密钥（AES用一个，校验用一个）
        private static readonly byte[] AesKey = Sha256("VELDATIX.Common.EncryptString.Aes");
        /// <summary>
        /// Each digest is 32 bytes long, so the AES key selects AES-256.
        /// </summary>
        private static readonly byte[] MacKey = Sha256("VELDATIX.Common.EncryptString.Mac");

        /// <summary>
        /// MD5：UTF-8字节的散列，32位大写十六进制
        /// </summary>
        public static string EncryptMD5(string text)
        {
            // A null text throws ArgumentNullException from GetBytes, whereas "" hashes normally.
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// 可逆加密，结果为十六进制（可直接放入Cookie）：随机IV + AES密文 + HMAC校验。
        /// flag调用处固定传true，不影响结果
        /// </summary>
        public static string MyEncrypt(string text, bool flag)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = AesKey;
                // A fresh IV on every call means the same text gives different hex each time, so
                // two results cannot be compared to test whether the texts are equal.
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                // Example layout: a 5-byte text pads to one 16-byte block, giving 16 + 16 data
                // bytes plus a 32-byte MAC, which is 64 bytes or 128 hex characters.
                byte[] data = aes.IV.Concat(cipher).ToArray();
                return ToHex(data.Concat(Mac(data)).ToArray());
            }
        }

        /// <summary>
        /// 解密MyEncrypt的结果；null、空串或被改动过的文本返回""，不抛异常。
        /// n调用处固定传6，不影响结果
        /// </summary>
        public static string DeMyEnncrypt(string text, int n)
        {
            // Odd lengths are rejected here, because FromHex halves the length and would otherwise
            // silently drop the last character.
            if (string.IsNullOrEmpty(text) || text.Length % 2 != 0)
            {
                return "";
            }
            try
            {
                byte[] all = FromHex(text);
                // The shortest valid input is an IV, one cipher block and a MAC, which is 64
                // bytes.
                if (all.Length < 16 + 16 + 32)
                {
                    return "";
                }
                byte[] data = all.Take(all.Length - 32).ToArray();
                // A change to any byte of the IV or ciphertext fails this check, so decryption
                // only runs on data this class produced with the same key.
                if (!Mac(data).SequenceEqual(all.Skip(data.Length)))
                {
                    return "";
                }
                using (Aes aes = Aes.Create())
                {
                    aes.Key = AesKey;
                    aes.IV = data.Take(16).ToArray();
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                    }
                }
            }
            catch (Exception)
            {
                // This catch covers non-hex characters (Convert.ToByte throws FormatException) and
                // padding errors during decryption.
                return "";
            }
        }

        private static byte[] Mac(byte[] data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(MacKey))
            {
                return hmac.ComputeHash(data);
            }
        }

        private static byte[] Sha256(string s)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(s));
            }
        }

        private static string ToHex(byte[] bytes)
        {
            // BitConverter gives "AB-CD", so removing the dashes leaves uppercase hex such as
            // "ABCD".
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        private static byte[] FromHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
