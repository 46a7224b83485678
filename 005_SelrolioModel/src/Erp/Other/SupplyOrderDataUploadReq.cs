using System.Collections.Generic;

namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// Type decides which master and detail pair is meant, and the other pairs stay null. The
    /// detail lists are not pre-created, so each is null until assigned.
    /// </summary>
    public class SupplyOrderDataUploadReq
    {
        /// <summary>
        /// 档口业务大类型
        ///     采购订单  supplyorder
        ///     采购入库  supplyin
        ///     采购退货  supplyreturn
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 采购订单主表信息
        /// </summary>
        public supplyordermaster OrderMaster { get; set; }
        /// <summary>
        /// 采购订单明细表信息
        /// </summary>
        public List<supplyorderdetail> OrderDetail { get; set; }
        /// <summary>
        /// 采购入库主表信息
        /// </summary>
        public supplyinmaster InMaster { get; set; }
        /// <summary>
        /// 采购入库明细表信息
        /// </summary>
        public List<supplyindetail> InDetail { get; set; }
        /// <summary>
        /// 采购退货主表信息
        /// </summary>
        public supplyreturnmaster ReturnMaster { get; set; }
        /// <summary>
        /// 采购退货明细表信息
        /// </summary>
        public List<supplyreturndetail> ReturnDetail { get; set; }
    }
}
