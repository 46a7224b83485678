/*
 * Request for one item's detail at a branch, with a vip number, a count and an integer PriceType.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class SsPrGetItemDetailRequest
    {
        /// <summary>
        ///  (10) 门店编号[*]
        /// </summary>
        public string BranchNo
        {
            get;
            set;
        }

        /// <summary>
        /// (18) 商品小条码[*]
        /// </summary>
        private string _itemSubNo;
        /// <summary>
        /// (18) ItemSubNo
        /// </summary>
        public string ItemSubNo
        {
            get { return _itemSubNo; }
            set
            {
                // The setter stores the value as given, with no trimming or validation.
                _itemSubNo = value;
            }
        }

        /// <summary>
        ///  (32) 会员卡号
        /// </summary>
        public string Vip_No
        {
            get;
            set;
        }

        public string sig { get; set; }


        /// <summary>
        /// count and PriceType are ints, so they default to zero when a caller leaves them out.
        /// </summary>
        public int count { get; set; }

        public string access_token { get; set; }

        public int PriceType { get; set; }
    }
}
