namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 标签打印单主表 ic_t_print_code_master
    /// </summary>
    public class IctPrintCodeMasterRequest
    {
        public string sheet_no { get; set; }

        public string branch_no { get; set; }

        public string oper_date { get; set; }

        public string oper_id { get; set; }

        public string memo { get; set; }
    }
}
