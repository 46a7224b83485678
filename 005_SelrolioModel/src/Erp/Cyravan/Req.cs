using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;


namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// Every request type in this file derives from this class, so AccessToken, Sig and
    /// XWZXBranchNo go out with each call. The element and response types (YouPiIteminfo,
    /// YouPiItemSubinfo, YouPiItemsResp, InsertOperRolesListReq, MaTSalessMasterReq1,
    /// MaTSalessDetailReq1) do not derive from it. GetMachineCodeReq is the only derived type
    /// marked for data-contract serialization. Under that serializer only members with [DataMember]
    /// take part, so a field added there needs the attribute.
    /// </summary>
    public class BaseReq
    {
        /// <summary>
        /// 访问令牌
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// 签名值
        /// </summary>
        public string Sig { get; set; }

        /// <summary>
        /// This sits on the base, so a request that also declares its own BranchNo carries two
        /// branch fields, for example MaPrGetBranchListQueryXWZXReq. Neither is filled from the
        /// other, and each has to be set on purpose.
        /// </summary>
        public string XWZXBranchNo { get; set; }
    }

    /// <summary>
    /// The members are lower camel case, unlike most requests here. A serializer that uses member
    /// names sends them as written, so changing even the case of a name changes the key that goes
    /// out. index starts at 0. The int members read 0 when unset, so an unset size cannot be told
    /// apart from a size of 0.
    /// </summary>
    public class CommonOrderCmdReq : BaseReq
    {
        /// <summary>
        /// 客户号
        /// </summary>
        public string custId { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string sheetNo { get; set; }

        /// <summary>
        /// 明细总数
        /// </summary>
        public int detailTotalCount { get; set; }

        /// <summary>
        /// 分页查询:下标起始  0
        /// </summary>
        public int index { get; set; }

        /// <summary>
        /// 分页查询:查询条数
        /// </summary>
        public int size { get; set; }

        /// <summary>
        /// 客户端配置ID
        /// </summary>
        public string sysSettingId { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string payId { get; set; }

        /// <summary>
        /// 过滤商品
        /// </summary>
        public string stockFlagItem { get; set; }

        /// <summary>
        /// 过滤生鲜
        /// </summary>
        public string stockFlagFreash { get; set; }
    }

    /// <summary>
    /// 认证获取机器码
    /// </summary>
    [DataContract]
    public class GetMachineCodeReq : BaseReq
    {
        /// <summary>
        /// IMEI
        /// </summary>
        [DataMember]
        public string Imei { get; set; }
        /// <summary>
        /// 型号
        /// </summary>
        [DataMember]
        public string PhoneModel { get; set; }
        /// <summary>
        /// 分辨率
        /// </summary>
        [DataMember]
        public string ScreenSize { get; set; }
        /// <summary>
        /// 应用程序版本
        /// </summary>
        [DataMember]
        public string AppVersion { get; set; }
        /// <summary>
        /// 操作系统版本
        /// </summary>
        [DataMember]
        public string SystemVersion { get; set; }
    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public class SqlServerTimeReq : BaseReq
    {

    }

    /// <summary>
    /// 强制前台用户下线
    /// </summary>
    public class ForceUserOfflineReq : BaseReq
    {
        /// <summary>
        /// 客户号
        /// </summary>
        public string CustId { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// IMI
        /// </summary>
        public string Imei { get; set; }

        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserNo { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// （PDA掌柜,手机掌柜,POS , 管理工具,掌柜商城）
        /// </summary>
        public int ProductType { get; set; }
    }
    #region 友品商品录入图片字段修改
    /// <summary>
    /// itemNos holds several item numbers in one string, split on commas. "A01,A02" names two
    /// items, so an item number that contains a comma would be read as two. custId is an int here
    /// but a string in CommonOrderCmdReq and ForceUserOfflineReq, so moving a value between them
    /// needs a conversion.
    /// </summary>
    public class InsertCategoryItemsImageReq : BaseReq
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public string branchNo { get; set; }
        /// <summary>
        /// 一级分类编号
        /// </summary>
        public int categoryId { get; set; }
        /// <summary>
        /// 客户号
        /// </summary>
        public int custId { get; set; }
        /// <summary>
        /// 商品货号集合  （逗号分隔）
        /// </summary>
        public string itemNos { get; set; }
        /// <summary>
        /// 主图名称集合
        /// </summary>
        public List<YouPiIteminfo> iteminfos { get; set; }
    }
    /// <summary>
    /// This is an element type, not a request: it does not derive from BaseReq and carries no token
    /// or signature of its own. HotSaleState and NewItemRecommend are strings here but ints in
    /// YouPiItemsResp, so copying between the two needs a parse, and blank or non-numeric text has
    /// no int form. By its comment, NewItemRecommend works as two flags: 1 is new, 2 is
    /// recommended, and 3 is 1 + 2, both at once. The mainImg format comment joins links with '@'
    /// separators, so a link that itself contains '@' cannot be told apart from a separator.
    /// </summary>
    public class YouPiIteminfo {
        /// <summary>
        /// This is an int, so it reads 0 when unset. 0 cannot be told apart from a real id of 0.
        /// </summary>
        public int id { get; set; }
        public int custId { get; set; }
        public string branchNo { get; set; }
        public int categoryId { get; set; }
        public string itemNo { get; set; }   //商品货号
        public int status { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset createDate or updateDate is DateTime.MinValue,
        /// never null. Code reading it cannot detect "not given" by a null check.
        /// </summary>
        public DateTime createDate { get; set; }
        public DateTime updateDate { get; set; }
        public string memo { get; set; }
        public int minOrdQua { get; set; }

        /// <summary>
        /// This is an int here, while YouPiItemsResp.UnitFlag is a string. Copying between the two
        /// needs a parse, and a blank string has no int value.
        /// </summary>
        public int unitFlag { get; set; }

        //商品标签
        public string ProductLabel { get; set; }
        //生鲜 保质期天数
        public string ProductDate { get; set; }
        /// <summary>
        /// ‘0’：不热卖，‘1’：热卖
        /// </summary>
        public string HotSaleState { get; set; }
        /// <summary>
        /// 0-不是新品，1-商城新品，2-商城推荐产品，3-商城新品并且商城推荐产品
        /// </summary>
        public string NewItemRecommend { get; set; }
        /// <summary>
        /// 商品主图链接
        /// </summary>
        public string mainImg { get; set; }// 商品图片链接信息:格式：主图链接地址 @@主图链接地址@（副图可有多张）@副图链接地址
        /// <summary>
        /// 商品详情图链接
        /// </summary>
        public string otherImgs { get; set; }//副图链接地址

        public string categoryName { get; set; }

        /// <summary>
        /// Each entry repeats custId and itemNo that the parent item already holds. Nothing in
        /// these types keeps the copies in step with the parent.
        /// </summary>
        public List<YouPiItemSubinfo> subList { get; set; }
    }
    public class YouPiItemSubinfo
    {
        public int id { get; set; }
        public int custId { get; set; }
        /// <summary>
        /// This is an int, like YouPiIteminfo.id, and not the string ItemId used by YouPiItemsResp.
        /// The two kinds of id are not interchangeable.
        /// </summary>
        public int itemId { get; set; } //商品Id
        public string itemNo { get; set; } //商品货号
        public string itemSubNo { get; set; }
        public string unit { get; set; }
        public int status { get; set; }
        /// <summary>
        /// Same as the parent's dates: these are non-nullable, so an unset value is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime createDate { get; set; }
        public DateTime updateDate { get; set; }
        public string memo { get; set; }
    }
    /// <summary>
    /// 获取友品商品列表
    /// </summary>
    public class YouPiItemsResp
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemSubno { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }
        public string UnitNo { get; set; }
        /// <summary>
        /// 商品规格因子
        /// </summary>
        public string UnitFactor { get; set; }
        public string ItemClsId { get; set; }
        public string ItemSize { get; set; }
        /// <summary>
        /// 商品品牌
        /// </summary>
        public string ItemBrand { get; set; }
        /// <summary>
        /// 销售单价
        /// </summary>
        public string SalePrice { get; set; }
        /// <summary>
        /// 批发单价
        /// </summary>
        public string PfPrice { get; set; }
        /// <summary>
        /// 产地
        /// </summary>
        public string ProductArea { get; set; }
        /// <summary>
        /// 商品积分
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 是否新品：0-否,1-是
        /// </summary>
        public string NewFlag { get; set; }
        /// <summary>
        /// '是否促销：0-否,1-是
        /// </summary>
        public string PromoteFlag { get; set; }
        /// <summary>
        /// This is a string, unlike the int unitFlag on YouPiIteminfo. Compare it as text, for
        /// example "1", not as a number.
        /// </summary>
        public string UnitFlag { get; set; }
        /// <summary>
        /// 销售标志
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 原批发单价'
        /// </summary>
        public string SourcePfPrice { get; set; }
        /// <summary>
        /// 生鲜标志：0-否，1-是
        /// </summary>
        public string FreshFlag { get; set; }
        /// <summary>
        /// 面积
        /// </summary>
        public string PsSpec { get; set; }
        /// <summary>
        /// 商品主图
        /// </summary>
        public string mainImg { get; set; }
        /// <summary>
        /// 商品副图
        /// </summary>
        public string otherImgs { get; set; }
        /// <summary>
        /// 最小订货数量
        /// </summary>
        public int minOrdQua { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public int youPiItemId { get; set; }
        /// <summary>
        /// 门店分类ID
        /// </summary>
        public int categoryId { get; set; }
        /// <summary>
        /// 上下架状态  0：下架   1：上架
        /// </summary>
        public string isSaleStatus { get; set; }
        /// <summary>
        /// 商品摘要
        /// </summary>
        public string onlineMemo { get; set; }
        /// <summary>
        /// 是否称重  0：不称重   1:称重
        /// </summary>
        public string onlineUnitFlag { get; set; }
        /// <summary>
        /// 库存数量
        /// </summary>
        public string StockQty { get; set; }
        /// <summary>
        /// 保质期天数
        /// </summary>
        public string ValidDays { get; set; }
        /// <summary>
        /// 友品商品标签（老鹰咀特产,只要老鹰咀梨）
        /// </summary>
        public string ProductLabel { get; set; }
        /// <summary>
        /// 友品商品生产日期（加工日期）
        /// </summary>
        public string ProductDate { get; set; }
        /// <summary>
        /// 0-不是热卖产品，1-热卖推荐产品
        /// </summary>
        public int HotSaleState { get; set; }
        /// <summary>
        /// 0-不是新品，1-商城新品，2-商城推荐产品，3-商城新品和商城推荐产品
        /// </summary>
        public int NewItemRecommend { get; set; }
        /// <summary>
        /// 友品商品促销参考信息
        /// </summary>
        public string PromotionMemo { get; set; }
        /// <summary>
        /// 批发规格数
        /// </summary>
        public string PfFactor { get; set; }
        /// <summary>
        /// 批发单位
        /// </summary>
        public string PfUnitNo { get; set; }
        /// <summary>
        /// 销售规格数：商城销售因子
        /// </summary>
        public string YhFactor { get; set; }
        /// <summary>
        /// 销售单位： 商城销售规格
        /// </summary>
        public string YhUnitNo { get; set; }
        /// <summary>
        /// 一级分类ID
        /// </summary>
        public int firstCategoryId { get; set; }
        /// <summary>
        /// 一级分类名称
        /// </summary>
        public string firstCategoryName { get; set; }
        /// <summary>
        /// 二级分类ID
        /// </summary>
        public int secondCategoryId { get; set; }
        /// <summary>
        /// 二级分类名称
        /// </summary>
        public string secondCategoryName { get; set; }
        /// <summary>
        /// 商品主图url
        /// </summary>
        public string ItemPicUrl { get; set; }
    }
    /// <summary>
    /// 获取友品商品图片
    /// </summary>
    public class YouPiItemsImageResp
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 商品主图url
        /// </summary>
        public string ItemPicUrl { get; set; }
    }
    #endregion
    /// <summary>
    /// 新增角色信息
    /// </summary>
    public class InsertOperRolesReq : BaseReq
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        public string RoleId { get; set; }
        /// <summary>
        /// 英文名
        /// </summary>
        public string RoleNo { get; set; }
        /// <summary>
        /// 角色名
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// 角色权限树
        /// </summary>
        public List<InsertOperRolesListReq> Details { get; set; }
    }

    /// <summary>
    /// 新增角色信息
    /// </summary>
    public class InsertOperRolesListReq
    {
        /// <summary>
        /// 权限Id
        /// </summary>
        public string FFuncId { get; set; }
        /// <summary>
        /// 1是选中
        /// </summary>
        public string FValue { get; set; }
    }

    /// <summary>
    /// Its fields have no doc comments. OperId and SheetNo mean the same here as in the other
    /// approve requests below. The approve requests share this two-field shape, so only the request
    /// type tells which kind of sheet is being approved. Two of them must not be swapped, even
    /// though they compile alike.
    /// </summary>
    public class MaPrApproveDeliveryReceivingReq : BaseReq
    {
        public string OperId { get; set; }

        public string SheetNo { get; set; }
    }

    public class MaPrApproveDeliveryReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveDeliveryReturnReceivingReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 操作人Id
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrApproveDeliveryReturnReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrApproveFastStocktakingReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApprovePriceadjustmentReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    /// <summary>
    /// Beyond the two fields common to approve requests, this one carries header values as strings:
    /// TotalAmt and RowQty are text, with no arithmetic and no range checks in this type. No detail
    /// rows travel with it, so nothing here ties RowQty to an actual row count.
    /// </summary>
    public class MaPrApprovePurchaseOrderReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        //订货返馈的订货类型
        public string OrderType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { get; set; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public string TotalAmt { get; set; }

        /// <summary>
        /// 合计行数
        /// </summary>
        public string RowQty { get; set; }

        /// <summary>
        /// 销售方式
        /// </summary>
        public string SaleWay { get; set; }

        public string ApproveFlag { get; set; }

        /// <summary>
        /// BranchId, GBranchNo and the inherited XWZXBranchNo all travel together on this request.
        /// None is derived from another, so each must be set separately.
        /// </summary>
        public string GBranchNo { get; set; }
    }

    public class MaPrApproveReceivingNoteReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveReceivingReturnReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveRequestReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveSalesOrderReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveSalesReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveSalesReturnReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveTransferinReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrApproveTransferoutReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    /// <summary>
    /// appVersion is lower case here, while GetMachineCodeReq and MaPrGetOperGrantReq use
    /// AppVersion. A case-sensitive, name-based serializer sends the two spellings under different
    /// keys.
    /// </summary>
    public class MaPrCheckAppVersion : BaseReq
    {
        /// <summary>
        /// App版本号
        /// </summary>
        public string appVersion { get; set; }
    }

    public class MaPrDiscardSalesOrderReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    /// <summary>
    /// AsFrom and AsTo are strings like the other date ranges here. No format or ordering is
    /// checked in this type.
    /// </summary>
    public class MaPrDsSheetListReq : BaseReq
    {
        /// <summary>
        /// 操作人
        /// </summary>
        public string AsOperNo { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string AsFrom { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string AsTo { get; set; }
    }

    public class MaPrGetBranchListQueryDefaultReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据类型
        /// </summary>
        public string SheetType { get; set; }

        /// <summary>
        /// 字段属性
        /// </summary>
        public string ColumnType { get; set; }
    }

    /// <summary>
    /// This adds BranchNo on top of the default query. It is a separate member from the
    /// XWZXBranchNo inherited through BaseReq.
    /// </summary>
    public class MaPrGetBranchListQueryXWZXReq : MaPrGetBranchListQueryDefaultReq
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// This is the deepest of the three query types. It inherits OperId, SheetType, ColumnType and
    /// BranchNo, so an instance can be passed wherever either parent type is expected. DeliveryFlag
    /// is a string, so its switch value is the text "1".
    /// </summary>
    public class MaPrGetBranchListQueryWXReq : MaPrGetBranchListQueryXWZXReq
    {
        /// <summary>
        /// 配送门店标记(1查询总部信息)
        /// </summary>
        public string DeliveryFlag { get; set; }
    }

    /// <summary>
    /// This belongs with MaPrGetBranchListReq2 but is keyed by RowVersion instead of OperId. The
    /// two share no members beyond the base.
    /// </summary>
    public class MaPrGetBranchListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }
    }

    public class MaPrGetBranchListReq2 : BaseReq
    {
        /// <summary>
        /// 操作人Id
        /// </summary>
        public string OperId { get; set; }
    }

    /// <summary>
    /// 获取收银员信息
    /// </summary>
    public class MaPrGetCashierReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// 获取收银员信息
    /// </summary>
    public class GetCashierByCashierNoReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// This is the only member beyond those of MaPrGetCashierReq, which has RowVersion and
        /// BranchNo. The two types are not related by inheritance.
        /// </summary>
        public string CashierNo { get; set; }
    }

    /// <summary>
    /// The sheet number goes here as CheckNo, not SheetNo as in the other sheet requests. A value
    /// held under SheetNo elsewhere has to be copied in by hand.
    /// </summary>
    public class MaPrGetCheckInitReq : BaseReq
    {
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string CheckNo { get; set; }
    }

    public class MaPrGetCustomerListQueryReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrGetCustomerListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }
    }

    /// <summary>
    /// This has no members of its own, so only the base token, signature and branch go out. Being a
    /// separate type, it can gain fields without changing other calls.
    /// </summary>
    public class MaPrGetCustomerPifaPriceClassListReq : BaseReq
    {

    }

    /// <summary>
    /// QueryCount is an int, so it reads 0 when the caller never sets it. 0 cannot be told apart
    /// from "not given".
    /// </summary>
    public class MaPrGetCustpriceListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 客户销售单位值
        /// </summary>
        public string UnitNo { get; set; }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int QueryCount { get; set; }

        /// <summary>
        /// 客户编号
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    public class MaPrGetDeliveryInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    /// <summary>
    /// The dates here are strings, so this type enforces no format and does not check that
    /// BeginDate comes before EndDate. The same holds for every BeginDate/EndDate pair in this
    /// file.
    /// </summary>
    public class MaPrGetDeliveryListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// 配送主表
    /// </summary>
    public class MaPrGetDeliveryMasterReq : BaseReq
    {
        /// <summary>
        /// 配送日期
        /// </summary>
        public string ApproveDate { get; set; }

        /// <summary>
        /// 调入门店
        /// </summary>
        public string BranchNo { get; set; }
    }

    public class MaPrGetDeliveryOrilistReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrGetDeliveryReceivingInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetDeliveryReceivingListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    public class MaPrGetDeliveryReceivingOrilistReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrGetDeliveryReturnInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetDeliveryReturnListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    public class MaPrGetDeliveryReturnOrilistReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrGetDeliveryReturnReceivingInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetDeliveryReturnReceivingListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// 门店特价商品
    /// </summary>
    public class MaPrGetDeliveryspecPriceReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchId { get; set; }
    }

    /// <summary>
    /// 获取手持下载模板配置
    /// </summary>
    public class MaPrGetDownStampReq : BaseReq
    {
        public string TableName { get; set; }
    }

    /// <summary>
    /// This repeats TableName from MaPrGetDownStampReq instead of deriving from it. A change made
    /// to one of these types does not reach the other.
    /// </summary>
    public class GetDownStampNewReq : BaseReq
    {
        public string TableName { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 模板编号
        /// </summary>
        public string TemplateNo { get; set; }
        /// <summary>
        /// 门店大类
        /// </summary>
        public string ClassId { get; set; }
    }

    public class MaPrGetFaststocktakingInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetFaststocktakingListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    public class MaPrGetItemBarcodeListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }
    }

    public class MaPrGetItemclsListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    /// <summary>
    /// ClassId and DClassId share the same doc comment but are distinct members. Setting one leaves
    /// the other null.
    /// </summary>
    public class MaPrGetItemdeliveryclasspriceListReq : BaseReq
    {

        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }


        /// <summary>
        ///  门店大类
        /// </summary>
        public string ClassId { get; set; }


        /// <summary>
        /// 配送标志
        /// </summary>
        public string SysClass { get; set; }


        /// <summary>
        /// 查询数量
        /// </summary>
        public int QueryCount { get; set; }


        /// <summary>
        /// 门店大类
        /// </summary>
        public string DClassId { get; set; }

    }

    /// <summary>
    /// BranchId and DBranchId are both plain strings, so swapping the supplying branch and the
    /// receiving branch still compiles. QueryCount is an int and reads 0 when unset.
    /// </summary>
    public class MaPrGetItemdeliverypriceListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 供货门店编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 调入门店编号
        /// </summary>
        public string DBranchId { get; set; }

        /// <summary>
        /// This has the same int default as the other QueryCount members: 0 when unset.
        /// </summary>
        public int QueryCount { get; set; }
    }

    /// <summary>
    /// 获取商品信息
    /// </summary>
    public class MaPrGetItemDetailPreReq : BaseReq
    {
        /// <summary>
        /// 销售--主要信息
        /// </summary>
        public MaTSalessMasterReq1 Master { get; set; }

        /// <summary>
        /// 销售--明细信息
        /// </summary>
        public List<MaTSalessDetailReq1> Detail { get; set; }
        /// <summary>
        /// 会员优惠类型
        /// </summary>
        public string VipType { get; set; }
        /// <summary>
        /// 优惠类型： 0 金额 ,1 折数
        /// </summary>
        public string PreferentialType { get; set; }
        /// <summary>
        /// 折数 > 0 , 优惠金额（DiscountType=0）
        /// 折数（优惠类型=1）
        /// </summary>
        public string Discount { get; set; }
    }

    /// <summary>
    /// 销售--主要信息
    /// </summary>
    public class MaTSalessMasterReq1
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 折让扣
        /// </summary>
        public decimal SubAmt { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        public string VipNo { get; set; }
        /// <summary>
        /// 收银员编码
        /// </summary>
        public string CashierNo { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 机号
        /// </summary>
        public string CashNo { get; set; }
        /// <summary>
        /// 上传标识
        /// </summary>
        public string UpFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 销售方式
        /// </summary>
        public string SaleWay { get; set; }
        /// <summary>
        /// 来单号
        /// </summary>
        public string SourceSheetNo { get; set; }
    }

    /// <summary>
    /// 销售--明细信息
    /// </summary>
    public class MaTSalessDetailReq1
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemSubno { get; set; }
        /// <summary>
        /// 原始售价
        /// </summary>
        public decimal OriginalPrice { get; set; }
        /// <summary>
        /// 销售价格
        /// </summary>
        public decimal SalePrice { get; set; }
        /// <summary>
        /// 实际数量
        /// </summary>
        public decimal ActuralQty { get; set; }
        /// <summary>
        /// 折让扣
        /// </summary>
        public decimal SubAmt { get; set; }
        /// <summary>
        /// 折扣比例 1表示无折扣
        /// </summary>
        public decimal DeductRate { get; set; }
        /// <summary>
        /// 特价促销标识
        /// </summary>
        public string SpecFlag { get; set; }
        /// <summary>
        /// 特价销售序号
        /// </summary>
        public string SpecFlowId { get; set; }
        /// <summary>
        /// 消除低额项目标识
        /// </summary>
        public string ResItem { get; set; }
        /// <summary>
        /// 商品大类
        /// </summary>
        public string ItemClsId { get; set; }
        /// <summary>
        /// 营业员
        /// </summary>
        public string ClerNo { get; set; }
    }


    /// <summary>
    /// 查询商品档案-扩展
    /// </summary>
    public class MaPrGetItemInfoExtReq : BaseReq
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemNo { get; set; }
    }

    public class MaPrGetItemListReq : BaseReq
    {
        /// <summary>
        /// 货号
        /// </summary>
        public string ItemNo { get; set; }

        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 查询条数
        /// </summary>
        public int QueryCount { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    public class MaPrGetItemSmPriceListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        public string BranchNo { get; set; }
    }

    /// <summary>
    /// GetItemSupListNewReq below repeats most of these members. It has no Flag and no
    /// RowersionPrice, and it does not derive from this type.
    /// </summary>
    public class MaPrGetItemSupListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupId { get; set; }

        /// <summary>
        /// 记录查询
        /// </summary>
        public string Flag { get; set; }

        /// <summary>
        /// 查询条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int QueryCount { get; set; }
        /// <summary>
        /// This is a separate string from RowVersion. Setting one does not set the other, and each
        /// must be carried on its own.
        /// </summary>
        public string RowersionPrice { get; set; }
    }

    /// <summary>
    /// 获取商品供应商(扩展)
    /// </summary>
    public class GetItemSupListNewReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupId { get; set; }

        /// <summary>
        /// 查询条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int QueryCount { get; set; }
    }

    public class MaPrGetItemUnitListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int QueryCount { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 查询条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// This looks up by ItemNo, while MaPrGetItemUnitListReq uses ItemId and Barcode. These are
    /// different members, and one does not fill the other.
    /// </summary>
    public class GetItemUnitList2Req : BaseReq
    {
        /// <summary>
        /// 货号
        /// </summary>
        public string ItemNo { get; set; }
    }

    public class MaPrGetOperatorListReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// This has the same RowVersion and BranchNo as MaPrGetOperatorListReq, plus OperId, but it
    /// does not derive from that type.
    /// </summary>
    public class GetOperatorByIdReq : BaseReq
    {
        /// <summary>
        /// 行值
        /// </summary>
        public string RowVersion { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 操作人编码
        /// </summary>
        public string OperId { get; set; }
    }

    public class MaPrGetOperGrantReq : BaseReq
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        public string AppVersion { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    /// <summary>
    /// This has no members of its own; only the inherited base fields are sent.
    /// </summary>
    public class MaPrGetPaymentListReq : BaseReq
    {

    }

    /// <summary>
    /// This has no members of its own and is a separate type from MaPrGetPaymentListReq, so a field
    /// added to one does not appear on the other.
    /// </summary>
    public class GetPaymentListsPayReq : BaseReq
    {

    }

    /// <summary>
    /// Discount cannot be read on its own, because PreferentialType decides how it is meant.
    /// sellway and saleQty are strings: the sale-way codes are compared as text, and the quantity
    /// has to be parsed before any arithmetic.
    /// </summary>
    public class MaPrGetPosItemDetailReq : BaseReq
    {
        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemSubno { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string VipNo { get; set; }

        /// <summary>
        /// 商品号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 机号
        /// </summary>
        public string CounterNo { get; set; }

        /// <summary>
        /// 会员优惠类型
        /// </summary>
        public string VipType { get; set; }

        /// <summary>
        /// 0 直接折扣
        /// 1 固定折数
        /// </summary>
        public string PreferentialType { get; set; }

        /// <summary>
        /// (VipType=0 0,VipType=1 5(50%))
        /// </summary>
        public string Discount { get; set; }

        /// <summary>
        /// 销售方式： 0 称重 1计数 2电子秤口 3条码秤
        /// </summary>
        public string sellway { get; set; }
        /// <summary>
        /// 实际数量
        /// </summary>
        public string saleQty { get; set; }

    }

    /// <summary>
    /// 会员卡信息
    /// </summary>
    public class MaPrGetPosVipDetailReq : BaseReq
    {
        /// <summary>
        /// 会员号
        /// </summary>
        public string VipNo { get; set; }
    }

    /// <summary>
    /// 价格调整门店
    /// </summary>
    public class MaPrGetPriceadjustmentBranchListReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetPriceadjustmentInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetPriceadjustmentListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
    }

    /// <summary>
    /// 获取价格标签
    /// </summary>
    public class MaPrGetPrintCodeInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    /// <summary>
    /// 获取价格标签列表
    /// </summary>
    public class MaPrGetPrintCodeListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
    }

    /// <summary>
    /// MaPrGetRequestInfoReq and MaPrGetSalesOrderInfoReq have exactly this shape, but the three
    /// types are not related by inheritance. A change to one does not reach the others.
    /// </summary>
    public class MaPrGetPurchaseOrderInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 单据类型（1查看订货单({0}操作员订货量)）
        /// </summary>
        public string SheetType { get; set; }
    }

    public class MaPrGetPurchaseOrderListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }
    }

    public class MaPrGetPurchaseOrderOrilistReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { get; set; }
    }

    public class MaPrGetReceivingNoteInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetReceivingNoteListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }
    }

    public class MaPrGetReceivingNoteOriinfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetReceivingNoteOrilistReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { get; set; }
    }

    public class MaPrGetReceivingReturnInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    public class MaPrGetReceivingReturnListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }
    }

    public class MaPrGetRegionListReq : BaseReq
    {
        public string AreaType { get; set; }
    }

    public class MaPrGetRequestInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 单据类型（1查看订货单({0}操作员订货量)）
        /// </summary>
        public string SheetType { get; set; }
    }

    public class MaPrGetRequestListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }
    }

    public class MaPrGetRequestOrilistReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }
}

    public class MaPrGetSalesDetailReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }
    }

    /// <summary>
    /// SheetType has the same name as in the purchase-order and request info types, but its codes
    /// mean normal versus cashier-opened sheets here. Its values do not carry over between those
    /// types.
    /// </summary>
    public class MaPrGetSalesInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 单据类型（0正常单 1收银打开单）
        /// </summary>
        public string SheetType { get; set; }
    }

    /// <summary>
    /// SheetNo is the only member in this file with an initializer. It starts as an empty string,
    /// not null, so an unset sheet number is "" here, while every other string member in this file
    /// reads null until set.
    /// </summary>
    public class MaPrGetSalesListReq : BaseReq
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 会员(客户)编号
        /// </summary>
        public string CustNo { get; set; }

        /// <summary>
        /// 付款状态( 0未付款 1已付款 空所有)
        /// </summary>
        public string PayStatus { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { set; get; } = "";
    }

    public class MaPrGetSalesOrderInfoReq : BaseReq
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 单据类型（1查看订货单({0}操作员订货量)）
        /// </summary>
        public string SheetType { get; set; }
    }



}
