/*
 * Maps a record pairing pda_id with serial_id, both strings, through virtual get/set pairs; the
 * empty constructor leaves both null.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
	/// <summary>
	/// SystPdaInfo:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class SystPdaInfo
	{
		public SystPdaInfo()
		{}
		#region Model
		private string _pda_id;
		private string _serial_id;
		public virtual string pda_id
		{
			set{ _pda_id=value;}
			get{return _pda_id;}
		}
		public virtual string serial_id
		{
			set{ _serial_id=value;}
			get{return _serial_id;}
		}
		#endregion Model

	}
}
