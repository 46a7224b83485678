using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 小票打印设置实体
    /// </summary>
    public class PrintSettingResp
    {
        /// <summary>
        /// 开头上半部分分割线
        /// </summary>
        public int TopUpLine { get; set; }
        /// <summary>
        /// 开头下半部分分割线
        /// </summary>
        public int TopLowerLine { get; set; }
        /// <summary>
        /// 结尾上半部分分割线
        /// </summary>
        public int BottomUpLine { get; set; }
        /// <summary>
        /// 结尾下半部分分割线
        /// </summary>
        public int BottomLowerLine { get; set; }
        /// <summary>
        /// 开头内容
        /// </summary>
        public List<ContentText> TopContent { get; set; }
        /// <summary>
        /// 结尾内容
        /// </summary>
        public List<ContentText> BottomContent { get; set; }
    }

    
    /// <summary>
    /// One line of receipt text in TopContent or BottomContent. Those lists have no initializer, so
    /// a response without them holds null rather than an empty list.
    /// </summary>
    public class ContentText
    {
        /// <summary>
        /// 标题(标题|内容|占位)
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 对其方式
        /// </summary>
        public string Align { get; set; }
    }
}
