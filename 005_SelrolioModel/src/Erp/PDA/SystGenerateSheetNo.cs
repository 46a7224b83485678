/*
 * Maps a sheet-number counter row: bill type, bill month, an integer serial and a table name, as
 * virtual get/set pairs over private fields. Serializable lets field-based serializers capture the
 * private fields.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
	/// <summary>
	/// SystGenerateSheetNo:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class SystGenerateSheetNo
	{
		public SystGenerateSheetNo()
		{}
		#region Model
		private string _billtype;
		private string _billmonth;
		private int _lsh;
		private string _billtable;
		public virtual string BillType
		{
			set{ _billtype=value;}
			get{return _billtype;}
		}
		public virtual string BillMonth
		{
			set{ _billmonth=value;}
			get{return _billmonth;}
		}
		public virtual int LSH
		{
			set{ _lsh=value;}
			get{return _lsh;}
		}
		public virtual string BillTable
		{
			set{ _billtable=value;}
			get{return _billtable;}
		}
		#endregion Model

	}
}
