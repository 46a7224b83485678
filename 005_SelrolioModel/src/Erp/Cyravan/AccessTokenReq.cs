namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取访问服务器Token请求对象
    /// </summary>
    public class AccessTokenReq : BaseReq
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        public string CustId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 唯一标识
        /// </summary>
        public string Imei { get; set; }

        /// <summary>
        /// 用户账号
        /// </summary>
        public string UserNo { get; set; }

        /// <summary>
        /// 产品类型
        /// 0 收银宝
        /// 1 智能订货仓
        /// 2 移动管理
        /// 3 店员管理
        /// 4 九宫格
        /// 5 店员App管理
        /// </summary>
        public int ProductType { get; set; }

        /// <summary>
        /// 发起时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 授权方式
        /// </summary>
        public string GrantType { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string ProductModel { get; set; }

        /// <summary>
        /// 设备厂家
        /// </summary>
        public string BrandName { get; set; }

        /// <summary>
        /// 品牌型号
        /// </summary>
        public string BrandModel { get; set; }

        /// <summary>
        /// SimNo
        /// </summary>
        public string ProductId { get; set; }
    }

    /// <summary>
    /// 模板请求参数
    /// </summary>
    public class attachment
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 客户编号
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName { get; set; }
        /// <summary>
        /// 模板图片 
        /// </summary>
        public string ImgUrl { get; set; }
        /// <summary>
        /// 图片URL地址
        /// </summary>
        public string FileUrl { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// 标签纸宽
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 纸高
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 间隙
        /// </summary>
        public int Space { get; set; }
        /// <summary>
        /// 黑线
        /// </summary>
        public int BlackLine { get; set; }
        /// <summary>
        /// 模板类型
        /// </summary>
        public string CattyType { get; set; }

        /// <summary>
        /// 模板类型(PM:商品模板;FM:打印模板)
        /// </summary>
        public string TempType { get; set; }
    }

    /// <summary>
    /// Holds the same fields as attachment plus paging. PageIndex and PageSize are plain ints, so a
    /// caller that leaves them unset sends 0, not the 1 and 10 noted on them. Width, Height, Space
    /// and BlackLine also default to 0.
    /// </summary>
    public class AttachmentReq : BaseReq
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 客户编号
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName { get; set; }
        /// <summary>
        /// 模板图片
        /// </summary>
        public string ImgUrl { get; set; }
        /// <summary>
        /// 图片URL地址
        /// </summary>
        public string FileUrl { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// 分页索引 1
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// 每页显示数 10
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// 标签纸宽
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 标签纸高
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 标签纸间隙
        /// </summary>
        public int Space { get; set; }
        /// <summary>
        /// 标签纸黑线
        /// </summary>
        public int BlackLine { get; set; }
        /// <summary>
        /// 模板类型
        /// </summary>
        public string CattyType { get; set; }

        /// <summary>
        /// 模板类型(PM:商品模板;FM:打印模板)
        /// </summary>
        public string TempType { get; set; }
    }

    /// <summary>
    /// Upload request that carries the file content as a stream, next to the customer number and
    /// the file type.
    /// </summary>
    public class AttachmentUpLoad : BaseReq
    {
        public int CustId { get; set; }

        public string FileType { get; set; }

        public System.IO.Stream FileStreem { get; set; }
    }
    
    /// <summary>
    /// WCF message contract. MessageHeader members travel as SOAP headers and the MessageBodyMember
    /// becomes the message body. A Stream body member must be the only body member, which is why
    /// size and name travel as headers.
    /// </summary>
    [System.ServiceModel.MessageContract]
    public class UpFile
    {
        /// <summary>
        /// Declared length in bytes, sent as a header. Nothing here checks it against the stream.
        /// </summary>
        [System.ServiceModel.MessageHeader]
        public long FileSize { get; set;} //文件长度

        [System.ServiceModel.MessageHeader]
        public string FileName { get; set; } //文件名

        /// <summary>
        /// Must stay the only body member. Adding a second body member next to a Stream breaks this
        /// contract.
        /// </summary>
        [System.ServiceModel.MessageBodyMember]
        public System.IO.Stream FileStream { get; set; } //文件流

    }
    /// <summary>
    /// 权限校验
    /// </summary>
    public class AuthorityVerificationReq
    {
        /// <summary>
        /// TOKEN
        /// </summary>
        public string AccessToken{ get; set;}
    }
}
