using System.Data;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 数据校验值：数据转JSON后取MD5，用于判断数据是否变化
    /// </summary>
    public static class DataMd5Helper
    {
        /// <summary>
        /// 计算表数据的校验值
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns>MD5校验值</returns>
        public static string CalCheckVal(DataTable dt)
        {
            return EncryptHelper2.EnMD5(JsonHelper.ToJsonStr(dt));
        }

        /// <summary>
        /// 计算对象的校验值
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>MD5校验值</returns>
        public static string CalCheckVal(object obj)
        {
            return EncryptHelper2.EnMD5(JsonHelper.ToJsonStr(obj));
        }

        /// <summary>
        /// 计算三张表合并的校验值
        /// </summary>
        /// <param name="dt1">表1</param>
        /// <param name="dt2">表2</param>
        /// <param name="dt3">表3</param>
        /// <returns>MD5校验值</returns>
        public static string CalCombineVal(DataTable dt1, DataTable dt2, DataTable dt3)
        {
            return EncryptHelper2.EnMD5(CalCheckVal(dt1) + CalCheckVal(dt2) + CalCheckVal(dt3));
        }
    }
}
