/*
 * Holds one transfer line with the same names and types as CotTransferRequestDetailAddRequest, but
 * as plain auto-properties that are not virtual.
 */
namespace Selrolio.Model.Erp.PDA
{
	///// 明细实体类
	public class TransferRequestDetailResp
	{
		public decimal  flow_id{ get; set; }
		public string  sheet_no{ get; set; }
		public string  item_no{ get; set; }
		public string  item_subno{ get; set; }
		public string  unit_no{ get; set; }
		public decimal  unit_factor{ get; set; }
		public decimal  actural_price{ get; set; }
		public decimal  actural_qty{ get; set; }
		public decimal  sub_amt{ get; set; }
	}
}
