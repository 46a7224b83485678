/*
 * Maps a parameter row with code, value and description strings as virtual get/set pairs;
 * Serializable applies to the private fields, and a new instance has all three null.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
	/// <summary>
	/// SystStamp:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class SystStamp
	{
		public SystStamp()
		{}
		#region Model
		private string _param_code;
		private string _param_value;
		private string _describle;
		public virtual string param_code
		{
			set{ _param_code=value;}
			get{return _param_code;}
		}
		public virtual string param_value
		{
			set{ _param_value=value;}
			get{return _param_value;}
		}
		public virtual string describle
		{
			set{ _describle=value;}
			get{return _describle;}
		}
		#endregion Model

	}
}
