/*
 * Holds a transfer header; d_branch_no and branch_no are separate branch codes, oper_date is a
 * DateTime and total_amt a string.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
	///// 主表实体类
	public class TransferRequestMasterResp
	{
		public string  sheet_no{ get; set; }
		public string d_branch_no { get; set; }
		public string  branch_no{ get; set; }
		public string  oper_id{ get; set; }
		public DateTime  oper_date{ get; set; }
		public string  total_amt{ get; set; }
	

	}
}
