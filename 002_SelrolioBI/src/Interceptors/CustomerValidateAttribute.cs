using System;

namespace Selrolio.BI.Interceptors
{
    /// <summary>
    /// 业务方法的提交校验说明（按单号防重复提交）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CustomerValidateAttribute : Attribute
    {
        public CustomerValidateAttribute(CustomValidationType validationType)
        {
            ValidationType = validationType;
        }

        /// <summary>
        /// 校验类型
        /// </summary>
        public CustomValidationType ValidationType { get; }

        /// <summary>
        /// 共享标识
        /// </summary>
        public string ShareStr { get; set; }

        /// <summary>
        /// 请求中单号的属性路径
        /// </summary>
        public string SheetNoColumnName { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string MsgInfo { get; set; }
    }
}
