using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// JSON序列化
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            Converters = { new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" } }
        };

        /// <summary>
        /// 对象转JSON字符串
        /// </summary>
        public static string ToJsonStr(this object obj)
        {
            return JsonConvert.SerializeObject(obj, _settings);
        }

        /// <summary>
        /// JSON字符串转对象
        /// </summary>
        public static T ToJsonT<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, _settings);
        }

        /// <summary>
        /// JSON字符串转对象
        /// </summary>
        public static T JsonConvertDeserialize<T>(string json)
        {
            return ToJsonT<T>(json);
        }

        /// <summary>
        /// 取表的第一行转为JObject，无数据返回null
        /// </summary>
        public static JObject FirstOrDefaultToJObject(this DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            JObject obj = new JObject();
            foreach (DataColumn col in dt.Columns)
            {
                object val = dt.Rows[0][col];
                obj[col.ColumnName] = val == System.DBNull.Value ? null : JToken.FromObject(val);
            }
            return obj;
        }
    }
}
