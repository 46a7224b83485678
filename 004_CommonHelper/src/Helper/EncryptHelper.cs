/*
 * Derives a short numeric code from a string. Encrypt turns the input into two digit strings with
 * f_encrypt_str, one with the caller's key and one with a fixed built-in key. It then weights each
 * number by its digit sum, adds them and keeps six digits. WX_Sn_Encrypt applies the same digit
 * scheme to long serial strings, keyed by their own last eight characters.
 */
using System;
namespace Selrolio.Lib.Helper
{
    public class EncryptHelper
    {

        public static string Encrypt(string source_str, string key_str)
        {

            // Empty input returns an empty string; null input throws on Length.
            if (source_str.Length == 0)
            {
                return "";

            }
            if (source_str.Length > 16)
            {

                // Only the first 16 characters count. Each becomes one digit, so the results
                // always fit in a long below.
                source_str = source_str.Substring(0, 16);

            }
            int i, my_len, keys_len, my_key, dest_len, my_sum;
            string encrypted_str, encrypted_str1;


            string as_key1 = key_str;
            string as_key2 = "ENCRYPT_KEY_PLACEHOLDER";

            string dest_str1;
            string dest_str2;

            dest_str1 = f_encrypt_str(source_str, as_key1);
            dest_str2 = f_encrypt_str(source_str, as_key2);


            //结果分别转换成数字
            long val1 = Convert.ToInt64(dest_str1);
            long val2 = Convert.ToInt64(dest_str2);
            //比较两个字符润长度
            dest_len = dest_str1.Length;
            // my_sum is the digit sum of the first result, e.g. "2705" gives 14; my_sum2 does the
            // same for the second.
            my_sum = 0;
            for (i = 0; i < dest_len; i++)
            {
                my_key = Convert.ToInt16(dest_str1.Substring(i, 1));
                my_sum = my_sum + my_key;
            }

            keys_len = dest_str2.Length;
            int my_sum2 = 0;
            for (i = 0; i < keys_len; i++)
            {
                my_key = Convert.ToInt16(dest_str2.Substring(i, 1));
                my_sum2 = my_sum2 + my_key;
            }


            encrypted_str1 = Convert.ToString(val1 * my_sum + val2 * my_sum2).Trim();

            // Keeps the last six digits, e.g. "1234567" becomes "234567"; a shorter result is
            // left-padded, e.g. "42" becomes "000042".
            if (encrypted_str1.Length > 6) //大于六位的话只保留后六位
            {

                encrypted_str = encrypted_str1.Substring(encrypted_str1.Length - 6, 6);

            }
            else
            {

                encrypted_str = encrypted_str1.PadLeft(6, '0');
            }

            return encrypted_str;
        }

        /// <summary>
        /// 主要用于解密订单加密单号，确认是用户上传还是小助手生成
        /// 
        /// </summary>
        /// <param name="source_str"></param>
        /// <param name="as_key"></param>
        /// <returns></returns>
        internal static string f_encrypt_str2(string source_str, string as_key)
        {
            // Produces the same digit encoding as f_encrypt_str, one digit per source character.
            int li_key;
            int li_key_count = as_key.Length;
            int i, my_asc, li_num;
            string encrypt_str, as_str;
            int[] li_asc = new int[li_key_count];



            for (i = li_key_count; i >= 1; i--)
            {
                li_asc[i - 1] = Convert.ToChar(as_key.Substring(i - 1, 1));
            }

            li_key = source_str.Length;

            encrypt_str = "";

            for (i = 1; i <= li_key; i++)
            {
                my_asc = Convert.ToChar(source_str.Substring(i - 1, 1));

                li_num = li_asc[(i - 1) % li_key_count];

                as_str = Convert.ToString(256 + li_num - my_asc).Trim();
                encrypt_str = encrypt_str + as_str.Substring(as_str.Length - 1, 1);
            }

            return encrypt_str;
        }

        private static string f_encrypt_str(string source_str, string as_key)
        {
            int li_key;
            int li_key_count = as_key.Length;
            int i, my_asc, li_num;
            string encrypt_str, as_str;
            int[] li_asc = new int[li_key_count];



            for (i = li_key_count; i >= 1; i--)
            {
                li_asc[i - 1] = Convert.ToChar(as_key.Substring(i - 1, 1));
            }

            li_key = source_str.Length;

            encrypt_str = "";

            for (i = 1; i <= li_key; i++)
            {
                my_asc = Convert.ToChar(source_str.Substring(i - 1, 1));

                // The key character cycles by position. Each digit is the last digit of 256 plus
                // the key code minus the source code, e.g. 'A' (65) and '1' (49) give 272, so "2".
                // An empty key divides by zero here.
                li_num = li_asc[(i - 1) % li_key_count];

                as_str = Convert.ToString(256 + li_num - my_asc).Trim();
                encrypt_str = encrypt_str + as_str.Substring(as_str.Length - 1, 1);
            }

            return encrypt_str;
        }

        public static string WX_Sn_Encrypt(string RandomSn)
        {
            if (RandomSn.Length >= 28)
            {

                // Strings of 28 or more characters lose full-width and ASCII semicolons and
                // question marks, then are encoded with their last eight characters as the key.
                // Shorter strings come back unchanged. If fewer than eight characters remain,
                // Substring throws.
                RandomSn = RandomSn.Replace("；", "").Replace("？", "").Replace(";", "").Replace("?", "");
                RandomSn = f_encrypt_str2(RandomSn, RandomSn.Substring(RandomSn.Length - 8, 8));


            }

            return RandomSn;
        }

        /// <summary>
        /// 验证参数加密
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="req"></param>
        /// <returns></returns>
        public static string ValidateSig<T>(T req)  where T : class, new()
        {             
            return "";
        }
    }

}
