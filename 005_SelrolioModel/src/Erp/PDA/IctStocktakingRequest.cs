using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 盘点单上传请求
    /// </summary>
    public class IctStocktakingRequest
    {
        public IctStocktakingMasterRequest master { get; set; }

        public List<IctStocktakingDetailRequest> detail { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
