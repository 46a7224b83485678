using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 工序单请求
    /// </summary>
    public class MaPrWorkOrderReq:BaseReq
    {
        /// <summary>
        /// 产品集合
        /// </summary>
        public List<ProductItem> Product { set; get; }

        /// <summary>
        /// 原料
        /// </summary>
        public List<MaterialItem> Material { set; get; }

        /// <summary>
        /// 主表
        /// </summary>
        public Master Master { set; get; }

    }

    /// <summary>
    /// 产品项（材料）
    /// </summary>
    public class ProductItem
    {
        /// <summary>单据号</summary>
        public string SheetNo { get; set; }

        /// <summary>流水账号</summary>
        public string FlowId { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>展示柜台</summary>
        public string ItemSubno { get; set; }

        /// <summary>包装单位</summary>
        public string UnitNo { get; set; }

        /// <summary>包装换算</summary>
        public string UnitFactor { get; set; }
        
        /// <summary>实际数量</summary>
        public string ActuralQty { get; set; }

        /// <summary>实际价格</summary>
        public string SalePrice { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }
    }

    /// <summary>
    /// 材料项（材料）
    /// </summary>
    public class MaterialItem
    {
        /// <summary>单据号</summary>
        public string SheetNo { get; set; }

        /// <summary>流水账号</summary>
        public string FlowId { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>展示柜台</summary>
        public string ItemSubno { get; set; }

        /// <summary>包装单位</summary>
        public string UnitNo { get; set; }

        /// <summary>包装换算</summary>
        public string UnitFactor { get; set; }

        /// <summary>实际数量</summary>
        public string ActuralQty { get; set; }

        /// <summary>实际价格</summary>
        public string SalePrice { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }
    }

    /// <summary>
    /// 主表
    /// </summary>
    public class Master
    {
        /// <summary>单据号</summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 数据库门店名称
        /// </summary>
        public string BranchIdDb { get; set; }

        /// <summary>
        /// 组合拆分类
        /// </summary>
        public string CombSplitType { get; set; }

        /// <summary>
        /// 简述，商品介绍
        /// </summary>
        public string SheetBrief { get; set; }

        /// <summary>
        /// 组合拆分
        /// </summary>
        public string BomNo { get; set; }

        /// <summary>
        /// 组合拆分数量
        /// </summary>
        public string BomQty { get; set; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 创建日期字符串
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }


        /// <summary>
        /// 抹零标志
        /// </summary>
        public string UpFlag { get; set; }
    }

    /// <summary>
    /// 物料收集单（商品收集表）
    /// </summary>
   public class ma_t_gather_item
    {

        /// <summary>
        /// 单据编号
        /// </summary>
        public string GuidNo { get; set; }

        /// <summary>
        /// 物料编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 附加属性值
        /// </summary>
        public string ItemValue { get; set; }
    }
}
