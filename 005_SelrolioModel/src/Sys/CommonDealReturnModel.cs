namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 通用返回结果处理
    /// </summary>
    public static class CommonDealReturnModel
    {
        /// <summary>
        /// 失败
        /// </summary>
        public static ReturnModel<T> Fail<T>(ReturnModel<T> rm, string statusNo, string message, T data = default(T))
        {
            rm.Success = false;
            rm.StatusNo = statusNo;
            rm.Message = message;
            rm.Data = data;
            return rm;
        }

        /// <summary>
        /// 成功
        /// </summary>
        public static ReturnModel<T> Success<T>(ReturnModel<T> rm)
        {
            rm.Success = true;
            rm.StatusNo = "0";
            rm.Message = "成功";
            return rm;
        }

        /// <summary>
        /// 成功
        /// </summary>
        public static ReturnModel<T> Success<T>(ReturnModel<T> rm, T data, object recordCount = null, int statusNo = 0, string msg = "成功")
        {
            rm.Success = true;
            rm.StatusNo = statusNo.ToString();
            rm.Message = msg;
            rm.Data = data;
            if (recordCount != null)
            {
                rm.RecordCount = recordCount;
            }
            return rm;
        }
    }
}
