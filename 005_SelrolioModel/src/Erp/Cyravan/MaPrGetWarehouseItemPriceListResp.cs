namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 仓库商品价格列表
    /// </summary>
    public class MaPrGetWarehouseItemPriceListResp
    {
    }
}
