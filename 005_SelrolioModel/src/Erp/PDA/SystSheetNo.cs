/*
 * Maps a row with a sheet id, a name and a decimal value, exposed as virtual get/set pairs over
 * private fields; a new instance has null strings and value 0.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
	/// <summary>
	/// SystSheetNo:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class SystSheetNo
	{
		public SystSheetNo()
		{}
		#region Model
		private string _sheet_id;
		private string _sheet_name;
		private decimal _sheet_value;
		public virtual string sheet_id
		{
			set{ _sheet_id=value;}
			get{return _sheet_id;}
		}
		public virtual string sheet_name
		{
			set{ _sheet_name=value;}
			get{return _sheet_name;}
		}
		public virtual decimal sheet_value
		{
			set{ _sheet_value=value;}
			get{return _sheet_value;}
		}
		#endregion Model

	}
}
