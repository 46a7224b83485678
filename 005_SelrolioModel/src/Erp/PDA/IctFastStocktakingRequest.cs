using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 快速盘点单上传请求
    /// </summary>
    public class IctFastStocktakingRequest
    {
        public IctFastStocktakingMasterRequest master { get; set; }

        public List<IctFastStocktakingDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
