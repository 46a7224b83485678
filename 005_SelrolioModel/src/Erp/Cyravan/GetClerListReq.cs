namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取某门店下理货员列表参数
    /// </summary>
    public class GetClerListReq : BaseReq
    {
        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>是否显示所有业务员</summary>
        public string ShowAll { get; set; }
    }
}
