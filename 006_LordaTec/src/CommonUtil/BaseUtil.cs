/*
 * Static helpers turn loosely typed values, such as DataTable cells, into int, double, decimal,
 * bool, DateTime and trimmed strings. IsEmpty decides first whether a fallback is returned, and it
 * treats null, DBNull and blank or whitespace-only strings alike. Two routines spell a money
 * amount in Chinese capital numerals: one collapses runs of zeros and one writes every digit. The
 * rest build and split key strings, take a message from an exception, and search, merge or
 * subtract object lists. Every member is static and keeps no state; the converters share only
 * their calls to IsEmpty and VarToStr.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

namespace LordaTec.CommonUtil
{
    public class BaseUtil
    {
        #region 是否为空
        /// <summary>
        /// 是否为空(如果为"" 也视为空)
        /// </summary>
        /// <param name="avalue"></param>
        /// <returns></returns>
        public static bool IsEmpty(object avalue)
        {
            // Strings are trimmed before the length test, so "   " counts as empty just like null
            // or DBNull; any other non-null object, including 0 or false, is not empty.
            if (avalue is string)
                return avalue.ToString().Trim().Length > 0 ? false : true;
            else
                return avalue == null || avalue == DBNull.Value;
        }
        #endregion

        #region 数据类型转换
        /// <summary>
        /// object 转换成Int
        /// </summary>
        /// <param name="o"></param>
        /// <param name="defaultReturnValue">默认值</param>
        /// <returns></returns>
        public static Int32 VarToInt(Object o, int defaultReturnValue)
        {

            // Empty input yields the default; anything else goes to Convert.ToInt32, which throws
            // for text that is not an integer instead of falling back the way VarToFloat does.
            if (IsEmpty(o))
                return defaultReturnValue;
            else
                return Convert.ToInt32(o);
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static Int32 VarToInt(Object o)
        {
            return VarToInt(o, 0);
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static double VarToFloat(Object o, int f)
        {
            // Rounds by formatting to f decimals and parsing back: VarToFloat(3.14159, 2) formats
            // "3.14" and returns 3.14. Formatting and parsing both use the current culture, so
            // they agree on the decimal separator.
            return VarToFloat(VarToFloat(o).ToString("f" + f.ToString()));
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static double VarToFloat(Object o)
        {
            if (IsEmpty(o))
                return 0;
            else
            {
                double v = 0;
                // Unparseable text returns 0 instead of throwing; the value is parsed from its
                // string form, so a boxed number round-trips through ToString.
                if (double.TryParse(o.ToString(), out v))
                {
                    return v;
                }
                else
                {
                    return 0;
                }
            }
        }
        public static string GetExceptMess(Exception ex)
        {
            // Only one level is unwrapped: the inner exception's message if there is one,
            // otherwise the outer message.
            return ex.InnerException != null ? ex.InnerException.Message : ex.Message;
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string VarToStr(Object o)
        {
            if (IsEmpty(o))
                return string.Empty;
            else
                return Convert.ToString(o).Trim();
        }

        /// <summary>
        /// 根据金额数目返回大写
        /// </summary>
        /// <param name="num">金额数目</param>
        /// <returns>返回大写金额</returns>
        public static string NumToChineseNum(decimal num)
        {
            // Digits map to capitals by index: words.Substring(u, 1) is the capital for digit u.
            string words = "零壹贰叁肆伍陆柒捌玖";
            // Place units for up to 15 digits, highest first, ending with 元, 角 and 分; only the
            // tail is kept so that each digit lines up with its place.
            string unit = "万仟佰拾亿仟佰拾万仟佰拾元角分";
            string strCur = "";
            string numstr = "";
            string chineseual = "";
            string strtem = "";
            string strbl = "";
            int lennumstr;
            int zerotimes = 0;
            // The sign is dropped and the amount is rounded to cents. Multiplying by 100 then
            // gives an integer digit string whose last two digits are 角 and 分.
            num = Math.Round(Math.Abs(num), 2);
            //将数字转化为字符串
            numstr = ((long)(num * 100)).ToString();
            lennumstr = numstr.Length;
            // More than 15 digits means an amount of 10^13 or more, which the unit table cannot
            // cover, so the overflow text is returned.
            if (lennumstr > 15)
            {
                return "溢出";
            }
            // Example: 1234.56 gives "123456", length 6, so unit keeps its last six characters
            // 仟佰拾元角分 and digit i pairs with unit[i]; the whole amount reads 壹仟贰佰叁拾肆元伍角陆分.
            unit = unit.Substring(15 - lennumstr);
            for (int i = 0; i < lennumstr; i++)
            {
                strCur = numstr.Substring(i, 1);//截取单个数字
                int u = Convert.ToInt32(strCur);
                // Positions lennumstr-3, -7, -11 and -15 hold the 元, 万, 亿 and top 万 places. A zero
                // there may still need its unit, while a zero anywhere else only extends the zero
                // run.
                if (i != (lennumstr - 3) && i != (lennumstr - 7) && i != (lennumstr - 11) && i != (lennumstr - 15))
                {
                    //当所取位数不为万位，元位，亿位，万亿位上的数时  
                    if (strCur == "0")
                    {
                        //当截取的相邻为“0”时
                        chineseual = "";
                        strbl = "";
                        // zerotimes counts consecutive zero digits; the next non-zero digit gets a
                        // single 零 in front and resets the count.
                        zerotimes++;
                    }
                    else
                    {
                        if (strCur != "0" && zerotimes != 0)
                        {
                            //当截取的相邻不全为“0”时，将在大写货币前加“零”
                            chineseual = "零" + words.Substring(u, 1);
                            strbl = unit.Substring(i, 1);
                            zerotimes = 0;
                        }
                        else
                        {
                            chineseual = words.Substring(u, 1);
                            strbl = unit.Substring(i, 1);
                            zerotimes = 0;
                        }
                    }
                }
                else
                {
                    // At a group place, a non-zero digit is handled as elsewhere. A zero after
                    // three or more zeros emits nothing, so a fully zero four-digit group drops
                    // its 万; any other zero still emits its place unit. Example: 100000000 gives
                    // 壹亿, and the 万 place that follows four zeros is skipped.
                    if (strCur != "0" && zerotimes != 0)
                    {
                        //当截取的相邻不全为“0”时，将在大写货币前加“零”
                        chineseual = "零" + words.Substring(u, 1);
                        strbl = unit.Substring(i, 1);
                        zerotimes = 0;
                    }
                    else
                    {
                        if (strCur != "0" && zerotimes == 0)
                        {
                            chineseual = words.Substring(u, 1);
                            strbl = unit.Substring(i, 1);
                            zerotimes = 0;
                        }
                        else
                        {
                            if (strCur == "0" && zerotimes >= 3)
                            {
                                chineseual = "";
                                strbl = "";
                                zerotimes++;
                            }
                            else
                            {
                                if (lennumstr >= 11)
                                {
                                    chineseual = "";
                                    strbl = unit.Substring(i, 1);
                                    zerotimes++;
                                }
                                else
                                {
                                    chineseual = "";
                                    strbl = unit.Substring(i, 1);
                                    zerotimes++;
                                }
                            }
                        }
                    }
                }
                // The 亿 and 元 units are forced here even when the branch above cleared them, so
                // 10000 reads 壹万元整 although four zeros come before the 元 place.
                if (i == (lennumstr - 11) || i == (lennumstr - 3))
                {
                    //如果该数字是万位或元位上的数字
                    strbl = unit.Substring(i, 1);
                }
                strtem = strtem + chineseual + strbl;
                // A final zero digit (no 分) appends 整; 1234.56 ends in 陆分 and gets none.
                if (i == lennumstr - 1 && strCur == "0")
                {
                    strtem += "整";
                }
            }
            // Zero would otherwise produce only 整, so it is replaced outright.
            if (num == 0)
            {
                strtem = "零圆整";
            }
            return strtem;
        }

        /// <summary>
        /// object 转换成 chinese大写
        /// </summary>
        /// <param name="numstr"></param>
        /// <returns></returns>
        public static string VarToChineseNum(Object numstr)
        {
            try
            {
                decimal num;
                // The value goes through its trimmed string form. Blank input becomes "" and
                // Convert.ToDecimal throws on it, so empty input returns the error text just as
                // non-numeric input does.
                num = Convert.ToDecimal(VarToStr(numstr));
                return NumToChineseNum(num);
            }
            catch
            {
                return "非数字形式！";
            }
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string VarToStr(Object o, string defaultVal)
        {
            if (IsEmpty(o))
                return defaultVal;
            else
                return Convert.ToString(o).Trim();
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static decimal VarToDecimal(Object o)
        {
            // Unlike VarToFloat, non-numeric text throws from Convert.ToDecimal instead of
            // returning 0.
            if (IsEmpty(o))
                return 0;
            else
                return Convert.ToDecimal(o);
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool VarToBool(Object o)
        {
            // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and the strings
            // True/False; text such as "1" throws.
            if (IsEmpty(o))
                return false;
            else
                return Convert.ToBoolean(o);
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static DateTime VarToDate(Object o, DateTime? defVal)
        {
            // A null default falls back to TimeUtil.MinDate. The default is also returned when o
            // is empty or its text does not parse.
            var time = defVal == null ? TimeUtil.MinDate : (DateTime)defVal;
            if (!IsEmpty(o))
            {
                DateTime parsed;
                if (DateTime.TryParse(VarToStr(o), out parsed))
                    time = parsed;
            }
            return time;
        }
        /// <summary>
        /// 数据库类型转换
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static DateTime VarToDate(Object o)
        {
            // TryParse leaves DateTime.MinValue in time when parsing fails, so empty or invalid
            // input returns DateTime.MinValue.
            DateTime time = DateTime.MinValue;
            DateTime.TryParse(VarToStr(o), out time);
            return time;
        }
        /// <summary>
        /// 判断在给定的集合内返回为TRUE
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destset"></param>
        /// <returns></returns>
        public static bool InSet(Object source, params Object[] destset)
        {
            bool isexist = false;
            foreach (Object o in destset)
            {
                // Matching compares ToString forms, so 1 and "1" are equal. source and every
                // element must be non-null because ToString is called on them, and an empty set
                // returns false.
                if (source.ToString() == o.ToString())
                {
                    isexist = true;
                    break;
                }
            }
            return isexist;
        }
        /// <summary>
        /// 转换成大写金额
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string TransformMoney(double money)
        {
            // Negative amounts get the 负 prefix and are then spelled as their absolute value.
            string mon = "";
            if (money < 0)
            {
                mon = "负";
                money = Math.Abs(money);
            }
            string[] units = new string[] { "分", "角", "圆", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿" };
            string[] nums = new string[] { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
            string chnStr = "";
            // Two decimals are forced and the point is removed, so the last two characters are 角
            // and 分 and units[len - i - 1] counts places from the right. Example: 12.3 gives
            // "1230", which becomes 壹拾 贰圆 叁角 零分 with each digit and unit wrapped in &nbsp;. Zeros
            // are written out, not collapsed.
            string m = money.ToString(".00");
            m = m.Replace(".", "");
            int len = m.Length;

            // Amounts needing more than 19 digits return an empty string.
            if (len > units.Length)// 如果传进来的实数位数大于units.Length，返回
            {
                return "";
            }
            else
            {
                for (int i = 0; i < len; i++)
                {
                    int n = Convert.ToInt32(m.Substring(i, 1));
                    chnStr += "&nbsp;" + nums[n] + "&nbsp;" + units[len - i - 1];
                }
                return mon + chnStr;
            }
        }
        #endregion
        /// <summary>
        /// 转换成key
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="addiMess"></param>
        /// <returns></returns>
        public static string EncodeKey(Object keyValue, string addiMess)
        {
            // A blank key yields "" whatever addiMess is; otherwise, for example, (5, "abc") gives
            // "[5] abc".
            if (VarToStr(keyValue).Trim() != "")
                return "[" + VarToStr(keyValue).Trim() + "] " + VarToStr(addiMess).Trim();
            else
                return "";
        }
        /// <summary>
        /// 解析Key
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static string[] DecodeKeys(string keys)
        {
            // Each piece keeps its bracketed key and text; nothing is trimmed or parsed.
            return keys.Split(';'); //[1]XXXX;[2]XXXXX
        }

        /// <summary>
        /// 解析Key
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static string[] DecodeKeys2(string keys)
        {
            return keys.Split(',');
        }


        /// <summary>
        /// 格式化金额
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string FormatMoney(double money)
        {
            return money.ToString("0.00");
        }

        /// <summary>
        /// 搜索List集合中包含某个属性，且该属性等于某个值的对象
        /// </summary>
        /// <param name="list"></param>
        /// <param name="propName">属性名</param>
        /// <param name="propValue">属性值</param>
        /// <returns></returns>
        public static object Search(IList list, string propName, object propValue)
        {
            object obj = null;
            foreach (object o in list)
            {
                if (o == null) continue;

                // Properties are looked up by name on each element's runtime type, so mixed lists
                // work. Null elements and elements without the property are skipped.
                PropertyInfo prop = o.GetType().GetProperty(propName);
                if (prop == null) continue;
                object value = prop.GetValue(o, null);
                // Equals on the boxed value is type-sensitive, so an int property does not match a
                // long propValue with the same number. The first match wins, and no match returns
                // null.
                if (value != null && value.Equals(propValue))
                {
                    obj = o;
                    break;
                }
            }

            return obj;
        }

        /// <summary>
        /// 合并两个List集合,重复的不会重复合并
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<object> Merge(List<object> list1, List<object> list2)
        {
            // list1 is changed in place and returned. IndexOf uses Equals, and because list1 grows
            // during the loop, duplicates within list2 are added once while duplicates already in
            // list1 stay.
            foreach (object o in list2)
            {
                if (list1.IndexOf(o) == -1)
                    list1.Add(o);
            }

            return list1;
        }

        /// <summary>
        /// 从List集合中移除与另外一个List相同的对象
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<object> Divide(List<object> list1, List<object> list2)
        {
            // list1 is changed in place. Remove drops only the first equal element for each item
            // in list2, so an object present twice in list1 but once in list2 leaves one copy.
            foreach (object o in list2)
            {
                if (list1.IndexOf(o) != -1)
                    list1.Remove(o);
            }

            return list1;
        }
    }
}
