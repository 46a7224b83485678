/*
 * Decrypts software authorization values according to product code. DecryKMSoftAuthTableByProduct
 * returns null for a blank value. Codes in the first list go to the native Decrypt_CY_Ext routine
 * with a fixed key, and codes in the second list go to DES decryption with an 8-character key
 * derived from encryKey and encryIndex. Any other code gives null.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 软件认证结果解密处理
    /// </summary>
    public class SysSoftWareAuthDecryptHelper
    {
        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process, and the native path refuses to run there.
        /// </summary>
        private static bool is64bit = IntPtr.Size == 8;
        
        [DllImport("Encrypt_EEC.dll")]
        extern static int Decrypt_CY_Ext(string DecryptStr, string key, StringBuilder DesStr);

        private static string Decrypt_KMCSErpOssCustId(string DecryptStr,string key)
        {
            if (is64bit)
            {
                throw new Exception("不支持64位");
            }
            // The native routine writes its output into this buffer, created with a capacity of
            // 1000 characters.
            StringBuilder original = new StringBuilder(1000);
            Decrypt_CY_Ext(DecryptStr, key, original);
            var res = original.ToString();
            return res;
        }

        /// <summary>
        /// 解析旧授权客户ID（DES加密算法）
        /// </summary>
        private static string DecryString(string encryptString, string flag, int index)
        {
            var newFlag = ModifyEncryFlagByIndex(flag, index);
            return EncryptHelper2.DecryptDES(encryptString, newFlag);
        }

        private static string ModifyEncryFlagByIndex(string flag, int index)
        {
            // The key is made exactly 8 characters long: short flags are left-padded with '_' and
            // long ones are cut to their first 8. For example, "abc" becomes "_____abc", and with
            // a non-zero index it is reversed to "cba_____".
            string res = flag.PadLeft(8, '_');
            if (res.Length > 8)
            {
                res = res.Substring(0, 8);
            }
            if (index != 0)
            {
                var flagCharList = res.Reverse();
                string flagNew = "";
                foreach (var flagChar in flagCharList)
                {
                    flagNew += flagChar.ToString();
                }
                res = flagNew;
            }
            return res;
        }

        public static string DecryKMSoftAuthTableByProduct(string productCode, string value, string encryKey,int encryIndex)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            // Codes are matched with commas on both sides, so only whole codes count: "2" matches
            // ",2," while "12" matches neither list, and a null code matches none.
            if (("," + "0,26,5,24,2,27,6" + ",").Contains("," + productCode + ","))
            {
                return Decrypt_KMCSErpOssCustId(value, "DECRYPT_KEY_PLACEHOLDER");
            }
            else if (("," + "4,18,15,21,19,29,1,28,32" + ",").Contains("," + productCode + ","))
            {
                // 宽松手机验印，新理财记账系统，应收账款管理系统
                return DecryString(value, encryKey, encryIndex);
            }

            return null;
        }

    }
}
