namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨出库原单主表下载请求
    /// </summary>
    public class IctTransferOutOriMasterRequest
    {
        public string approve_date { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
