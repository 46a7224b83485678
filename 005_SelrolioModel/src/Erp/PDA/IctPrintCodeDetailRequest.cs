namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 标签打印单明细 ic_t_print_code_detail
    /// </summary>
    public class IctPrintCodeDetailRequest
    {
        public string sheet_no { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string real_qty { get; set; }

        public string sale_price { get; set; }
    }
}
