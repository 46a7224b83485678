/*
 * Maps a system-variable row of id, name and value, all strings, through virtual get/set pairs
 * over private fields; the value is untyped text, so callers convert it themselves.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
	/// <summary>
	/// SystSystem:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class SystSystem
	{
		public SystSystem()
		{}
		#region Model
		private string _sys_var_id;
		private string _sys_var_name;
		private string _sys_var_value;
		public virtual string sys_var_id
		{
			set{ _sys_var_id=value;}
			get{return _sys_var_id;}
		}
		public virtual string sys_var_name
		{
			set{ _sys_var_name=value;}
			get{return _sys_var_name;}
		}
		public virtual string sys_var_value
		{
			set{ _sys_var_value=value;}
			get{return _sys_var_value;}
		}
		#endregion Model

	}
}
