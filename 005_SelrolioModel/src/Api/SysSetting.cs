/*
 * Carries one system setting as a code, name, value and description, scoped to a tenant and a
 * store. Each property wraps a private field and performs no checks.
 */
namespace Selrolio.Model.Api
{
    /// <summary>
    /// 系统参数的实体
    /// </summary>
    public class syssetting
    {
		#region Model
		private string _varid;
		private string _varname;
		/// <summary>
		/// The value is typed as a string whatever it represents, so callers must convert it
		/// themselves.
		/// </summary>
		private string _varvalue;
		private string _vardesc;
		/// <summary>
		/// CustId reads 0 and BranchNo reads null when they are unassigned.
		/// </summary>
		private int _custId;
		private string _branchNo;
        /// <summary>
        /// 系统参数代码 
        /// </summary>
        public string VarId
        {
            set { _varid = value; }
            get { return _varid; }
        }
        /// <summary>
        /// 系统参数名称 
        /// </summary>
        public string VarName
        {
            set { _varname = value; }
            get { return _varname; }
        }
        /// <summary>
        /// 系统参数值 
        /// </summary>
        public string VarValue
        {
            set { _varvalue = value; }
            get { return _varvalue; }
        }
        /// <summary>
        /// 系统参数描述 
        /// </summary>
        public string VarDesc
        {
            set { _vardesc = value; }
            get { return _vardesc; }
        }
        /// <summary>
        /// 企业自编编码 
        /// </summary>
        public int CustId
        {
            set { _custId = value; }
            get { return _custId; }
        }
        /// <summary>
        /// 门店编码 
        /// </summary>
        public string BranchNo
        {
            set { _branchNo = value; }
            get { return _branchNo; }
        }
		#endregion Model

    }
}
