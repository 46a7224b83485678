namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 按操作员编号查询操作员请求
    /// </summary>
    public class SatOperatorRequest1
    {
        public string oper_id { get; set; }

        public string branch_no { get; set; }
    }
}
