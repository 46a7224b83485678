using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 加解密帮助类：MD5、DES、AES、Base64及科脉密码加密
    /// </summary>
    public static class EncryptHelper2
    {
        /// <summary>
        /// DES默认向量
        /// </summary>
        private static readonly byte[] _desIV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        /// <summary>
        /// 科脉密码加密密钥
        /// </summary>
        private const string KmEncryptKey = "KM_ENCRYPT_KEY_PLACEHOLDER";

        /// <summary>
        /// 御商密码加密密钥
        /// </summary>
        private const string KmEncryptForYsKey = "YS_ENCRYPT_KEY_PLACEHOLDER";

        #region MD5
        /// <summary>
        /// MD5加密（UTF-8，32位小写）
        /// </summary>
        /// <param name="str">明文</param>
        /// <returns>密文</returns>
        public static string EnMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
        #endregion MD5

        #region DES
        /// <summary>
        /// DES加密（密钥取前8位，结果Base64），失败返回原文
        /// </summary>
        /// <param name="encryptString">明文</param>
        /// <param name="encryptKey">密钥</param>
        /// <returns>密文</returns>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            try
            {
                byte[] input = Encoding.UTF8.GetBytes(encryptString);
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(GetDesKey(encryptKey), _desIV), CryptoStreamMode.Write))
                    {
                        cs.Write(input, 0, input.Length);
                        cs.FlushFinalBlock();
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch (Exception)
            {
                return encryptString;
            }
        }

        /// <summary>
        /// DES解密（密钥取前8位，密文Base64），失败返回原文
        /// </summary>
        /// <param name="decryptString">密文</param>
        /// <param name="decryptKey">密钥</param>
        /// <returns>明文</returns>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                byte[] input = Convert.FromBase64String(decryptString);
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(GetDesKey(decryptKey), _desIV), CryptoStreamMode.Write))
                    {
                        cs.Write(input, 0, input.Length);
                        cs.FlushFinalBlock();
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception)
            {
                return decryptString;
            }
        }

        /// <summary>
        /// DES密钥：取前8位，不足8位右补空格
        /// </summary>
        private static byte[] GetDesKey(string key)
        {
            return Encoding.UTF8.GetBytes((key ?? string.Empty).PadRight(8).Substring(0, 8));
        }
        #endregion DES

        #region AES
        /// <summary>
        /// AES加密（ECB，PKCS7，密钥按UTF-8取字节，结果Base64）
        /// </summary>
        /// <param name="str">明文</param>
        /// <param name="key">密钥（16/24/32位）</param>
        /// <returns>密文</returns>
        public static string AESEncrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            byte[] input = Encoding.UTF8.GetBytes(str);
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform transform = aes.CreateEncryptor())
                {
                    byte[] result = transform.TransformFinalBlock(input, 0, input.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }
        #endregion AES

        #region Base64
        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="str">明文</param>
        /// <param name="encodingName">字符编码名，如utf-8</param>
        /// <returns>Base64字符串</returns>
        public static string EnBase64String(string str, string encodingName = "utf-8")
        {
            return Convert.ToBase64String(Encoding.GetEncoding(encodingName).GetBytes(str ?? string.Empty));
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        /// <param name="str">Base64字符串</param>
        /// <param name="encodingName">字符编码名，如utf-8</param>
        /// <returns>明文</returns>
        public static string DeBase64String(string str, string encodingName = "utf-8")
        {
            return Encoding.GetEncoding(encodingName).GetString(Convert.FromBase64String(str ?? string.Empty));
        }
        #endregion Base64

        #region 科脉密码加密
        /// <summary>
        /// 科脉ERP操作员密码加密
        /// </summary>
        /// <param name="str">明文密码</param>
        /// <returns>密文</returns>
        public static string KmEncrypt(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            return EncryptHelper.f_encrypt_str2(str, KmEncryptKey);
        }

        /// <summary>
        /// 御商ERP操作员密码加密
        /// </summary>
        /// <param name="str">明文密码</param>
        /// <returns>密文</returns>
        public static string KmEncryptForYs(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            return EncryptHelper.f_encrypt_str2(str, KmEncryptForYsKey);
        }
        #endregion 科脉密码加密
    }
}
