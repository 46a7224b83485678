using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存会员消费，并对已销售的单据进行收款的请求
    /// 由于存在拆单情况，则将此“会员消费”视为“与拆单数量相等的多次消费”，并统一在此处进行插入；
    /// </summary>
    public class MaPrVipCostAndPayReq : BaseReq
    {
        /// <summary>保存会员消费-当前请求的会员信息</summary>
        public  MaPrInsertVipCostReq MaPrInsertVipCostModel { get; set; } = new MaPrInsertVipCostReq();

        /// <summary>保存会员消费-额外的拆单会员信息</summary>
        public List<MaPrInsertVipCostReq> MaPrInsertVipCostList { get; set; } = new List<MaPrInsertVipCostReq>();

        /// <summary>对已销售的单据进行收款</summary>
        public  MaPrInsertPosSaleReReq MaPrInsertPosSaleModel { get; set; } = new MaPrInsertPosSaleReReq();
    }
}
