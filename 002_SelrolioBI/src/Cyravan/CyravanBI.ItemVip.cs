/*
 * Serves member, member-points, coupon, supplier, category, item and counter requests. Each public
 * method sends its request either to a data-access object (_personDI, _itemDI, _basisDI) or to
 * ZhongTaiBI, then wraps the outcome in a ReturnModel through CommonDealReturnModel. DataSet
 * results become the first table as a DataTable, or that table reduced to a single JObject by
 * JsonHelper.FirstOrDefaultToJObject. Several member methods check
 * ZhongTaiBI.IsZhongTai(_sysLogChannel) first; when it is true they call the ZhongTai service and
 * copy its objects into DataTables or JObjects, and otherwise they query the local database.
 * Exceptions are logged to _sysLogChannel and returned as failure code "-9" with the exception
 * message.
 */
using Selrolio.BI.ZhongTai;
using Selrolio.Model.Sys;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using System;
using System.Data;
using System.Linq;
using Selrolio.Model.ZhongTai;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selrolio.BI.Cyravan
{
    /// <summary>
    /// 业务逻辑接口实现
    /// </summary>
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 会员积分支付/增加
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<string> VipIntegralPay(MaPrVipIntegralPayReq req, bool isWcfDuplex = false)
        {
            // The model is created before the try so that the success, failure and catch paths all
            // fill and return the same object.
            var resp = new ReturnModel<string>();
            try
            {
                // The tuple's Item1 is the success flag. Item2 is the payload on success and the
                // error text on failure.
                Tuple<bool, string> t = _personDI.InsertVipIntegralPay(req);
                if (t.Item1)
                {
                    return CommonDealReturnModel.Success(resp, t.Item2, null, 0, "成功");
                }
                else
                {
                    // "-16" is reserved for a points operation the data layer rejected, so callers
                    // can tell it apart from an exception, which returns "-9".
                    return CommonDealReturnModel.Fail(resp, "-16", t.Item2, null);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 中台预消费优惠券
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<ConsumeCouponResponse> ZhongTaiPreConsumeCoupon(PreConsumeCouponReqeust req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<ConsumeCouponResponse>();
            try
            {
                // The service tuple holds a success flag in Item1, the coupon response in Item2
                // and the error text in Item3.
                var t = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).PreConsumeCoupon(req.userId, req.goodsItems, req.branchNo, req.cashierNo);
                if (t.Item1)
                {
                    // The return values of Success and Fail are discarded here; the method relies
                    // on both of them filling resp, which is then returned after the branch.
                    CommonDealReturnModel.Success(resp, t.Item2, null, 1, "成功");
                }
                else
                {
                    // resp.Data has not been set on this path, so the failure carries whatever
                    // default Data the new model holds.
                    CommonDealReturnModel.Fail(resp, "-9", t.Item3, resp.Data);
                }
                return resp;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 中台取消预消费优惠券
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<ConsumeCouponResponse> ZhongTaiCancelPreConsumeCoupon(CancelPreConsumeCouponReqeust req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<ConsumeCouponResponse>();
            // An empty or null coupon list fails with "-11" before any service call. This check
            // sits outside the try, so an exception raised here is not logged by this method.
            if (req.coupons == null || req.coupons.Count == 0)
            {
                return CommonDealReturnModel.Fail<ConsumeCouponResponse>(resp, "-11", "用户无优惠券！", null);
            }
            try
            {
                // The order id, user, coupon list, branch and cashier are forwarded unchanged, and
                // the result tuple is read the same way as in the pre-consume method.
                var t = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiCancelPreConsumeCoupon(req.thirdOrderId, req.userId, req.coupons, req.branchNo, req.cashierNo);
                if (t.Item1)
                {
                    CommonDealReturnModel.Success(resp, t.Item2, null, 1, "成功");
                }
                else
                {
                    CommonDealReturnModel.Fail(resp, "-9", t.Item3, resp.Data);
                }                
                return resp;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<ConsumeCouponResponse>(resp, "-9", ex.Message,null);
            }
        }
        /// <summary>
        /// 中台_通知收银员登录
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> ZhongTaiCashierLogin(CashierRegisterZT req, bool isWcfDuplex = false)
        {
            // When ZhongTai is not enabled nothing is sent, but the method still reports success.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                //不等待结果
                var curTask = Task.Factory.StartNew(() =>
                {
                    ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiCashierLogin(req.cashierNo, req.cashierName, req.branchNo, req.branchName);
                });
            }
            var resp = new ReturnModel<string>();
            return CommonDealReturnModel.Success(resp, "成功", null, 1, "成功");
        }

        public ReturnModel<DataTable> GetSupList(GetSupInfoReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<DataTable>();
            try
            {
                // If the procedure returns no tables, Tables[0] throws and the request ends in the
                // "-9" catch.
                DataSet ds = _personDI.GetSupList(req.OperId);
                return CommonDealReturnModel.Success(resp, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        public ReturnModel<JObject> UpdateSupInfo(UpdateSupInfoReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<JObject>();
            try
            {
                DataSet ds = _personDI.UpdateSupInfo(req);
                // The update's result set is reduced to a single JObject instead of being returned
                // as a table.
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }
        public ReturnModel<JObject> GetSupDetail(GetSupDetailReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<JObject>();
            try
            {
                // Only SupId is passed, and the detail is returned as one JObject built from the
                // first table.
                DataSet ds = _personDI.GetSupDetail(req.SupId);
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }

        #region 品类/商品
        /// <summary>
        /// 品类增改
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<JObject> UpdateItemClsInfo(UpdateItemClsInfoReq req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<JObject>();
            try
            {
                // Parent number, own number and name are the only category fields sent; the data
                // layer decides whether this inserts or updates.
                DataSet ds = _itemDI.UpdateItemClsInfo(req.ItemClsParentNo, req.ItemClsNo, req.ItemClsName);
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }
        public ReturnModel<DataTable> GetItemStatusList(GetItemStatusReq req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<DataTable>();
            try
            {
                // The request's type value is the only filter passed to the status list query.
                DataSet ds = _itemDI.GetItemStatusList(req.type);
                return CommonDealReturnModel.Success(resp, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取商品品牌列表
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<DataTable> GetItemBrandList(GetItemBrandReq req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<DataTable>();
            try
            {
                // The request carries no filter, so the whole brand list from the first table is
                // returned.
                DataSet ds = _itemDI.GetItemBrandList();
                return CommonDealReturnModel.Success(resp, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取商品品类列表2
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<DataTable> GetItemClsList2(GetItemClsList2Req req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<DataTable>();
            try
            {
                DataSet ds = _itemDI.GetItemClsList2(req.OperId);
                return CommonDealReturnModel.Success(resp, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取商品列表2
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<DataTable> GetItemList2(GetItemList2Req req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<DataTable>();
            try
            {
                // Paging and search values are passed through as they arrive, with no range or
                // null checks at this layer.
                DataSet ds = _itemDI.GetItemList2(req.ItemClsNo, req.SeacharData, req.PageIndex, req.PageSize, req.BranchNo, req.OperId);
                return CommonDealReturnModel.Success(resp, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 获取商品库存信息
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<JObject> GetItemStockInfo(GetItemStockInfoReq req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<JObject>();
            try
            {
                // Stock is looked up by branch and item, and a single JObject is returned from the
                // first table.
                DataSet ds = _itemDI.GetItemStockInfo(req.BranchId, req.ItemId);
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// 商品增修
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<JObject> InsertOrUpdateItemInfo(InsertOrUpdateItemInfoReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<JObject>();
            try
            {
                // The whole request object goes to the data layer, which decides between insert
                // and update.
                DataSet ds = _itemDI.InsertOrUpdateItemInfo(req);
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }
        #endregion

        #region 会员
        /// <summary>
        /// 会员增修
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<JObject> InsertVipInfo(InsertVipInfoReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<JObject>();
            try
            {
                if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
                {
                    // The local member request fields are copied into the ZhongTai add-member
                    // request; the card type becomes gradeId and the current branch becomes
                    // storeCode.
                    var reqZhongTai=new addMemberReq() {
                        gradeId= req.CardType,
                        name= req.VipName,
                        sex= req.VipSex == "女" ? "2" : req.VipSex=="男"? "1":"0",
                        tel= req.MobilePhone,
                        birth=req.VipBirthDate,
                        entityCardNo= req.CardId,
                        bsalesmanId=req.OperId,
                        storeCode=req.CurBranchId,
                        extField=$"[{{\"key\":\"cyravanMemo\", \"value\":{JsonConvert.ToString(req.Memo ?? string.Empty)}}}]"
                    };
                    var retZhongTai = ZhongTaiBI.GetInstrance(_sysLogChannel).ZhongTaiAddMember(reqZhongTai);
                    if (retZhongTai.Success)
                    {
                        var jbj = new JObject();
                        // Only the new member id from the service is returned, under the key
                        // userId.
                        jbj["userId"] = retZhongTai.Data;                        
                        return CommonDealReturnModel.Success(resp, jbj);
                    }
                    else
                    {
                        // The ZhongTai status code and message are passed through instead of the
                        // generic "-9".
                        return CommonDealReturnModel.Fail(resp, retZhongTai.StatusNo , retZhongTai.Message,null);
                    }
                }
                else
                {
                    DataSet ds = _personDI.InsertVipInfo(req);
                    // Wrapping both the list and the product code in commas makes the match exact.
                    // For code 4 the search string ",4," is found, but for code 14 the string
                    // ",14," is not. The second table is used only when one exists; otherwise the
                    // first table is used.
                    if (",4,19,21,29,".Contains("," + _sysLogChannel.productCode + ",") && ds.Tables.Count >= 2)
                    {
                        return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[1]));
                    }
                    else
                    {
                        return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
                    }
                }                
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }
        public ReturnModel<JObject> GetVipDetail(GetVipDetailReq req, bool isWcfDuplex = false)
        {
            ReturnModel<JObject> model = new ReturnModel<JObject>();
            try
            {
                // Only card type "1" has its card number encrypted before lookup. Every other
                // value, null included, is looked up with the card id unchanged.
                if (!string.IsNullOrWhiteSpace(req.CardType) && req.CardType == "1")
                {
                    var key = _sysLogChannel.productCode;
                    // For product codes 27, 2 and 9, encryption is done by a remote service using
                    // the configured pos_vipic_pw value. All other codes encrypt locally.
                    if (key == "27" || key == "2" || key == "9")
                    {
                        string vipic_pw = _basisDI.GetConfigValue("pos_vipic_pw");
                        var sn_number = req.CardId;
                        //卡号密文转换
                        string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MerchantAssistant2/GetEncryptStr";
                        var dic_param = new { pw = vipic_pw, sn = sn_number };
                        // A failed POST throws with the response text, so it reaches the catch and
                        // returns "-9" with that text as the message.
                        Tuple<bool, string> resphelper = HttpHelper.PostHttpWithToken(_sysLogChannel, url, JsonHelper.ToJsonStr(dic_param));
                        if (resphelper.Item1 == false)
                        {
                            throw new Exception(resphelper.Item2.ToString());
                        }
                        //返回msg只是一个密文的sn
                        string en_sn = resphelper.Item2;
                        // A new request carrying only the encrypted CardId and the CardType is
                        // built, so no other field of req is forwarded on this path.
                        DataSet dsresult = _personDI.GetVipDetail(new GetVipDetailReq { CardId = en_sn, CardType = req.CardType });
                        CommonDealReturnModel.Success(model, JsonHelper.FirstOrDefaultToJObject(dsresult.Tables[0]));
                        return model;
                    }
                    else
                    {
                        // req.CardId is overwritten in place, so after this call the caller's
                        // request object holds the encrypted value.
                        req.CardId = EncryptHelper.WX_Sn_Encrypt(req.CardId);
                        DataSet ds = _personDI.GetVipDetail(req);
                        return CommonDealReturnModel.Success(model, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
                    }    
                }
                else
                {
                    DataSet ds = _personDI.GetVipDetail(req);
                    return CommonDealReturnModel.Success(model, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));                
                }                
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(model, "-9", ex.Message, null);
            }
        }
        public ReturnModel<DataTable> GetVipType(GetVipTypeReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<DataTable>();
            try
            {
                if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
                {
                    var retZhongTai = ZhongTaiBI.GetInstrance(_sysLogChannel).ZhongTaiGetMemberGrade();
                    if (retZhongTai.Success)
                    {
                        // The table's columns are added without types, so they default to string.
                        // They are filled from the service's id, erpCode and name.
                        var result = new DataTable();
                        result.Columns.Add("CardTypeId");
                        result.Columns.Add("CardTypeNO");
                        result.Columns.Add("CardTypeName");
                        foreach (var item in retZhongTai.Data)
                        {
                            var newRow = result.NewRow();
                            newRow["CardTypeId"] = item.id;
                            newRow["CardTypeNO"] = item.erpCode;
                            newRow["CardTypeName"] = item.name;
                            result.Rows.Add(newRow);
                        }
                        return CommonDealReturnModel.Success(resp, result);
                    }
                    else
                    {
                        // The service's own status code and message are returned in place of "-9".
                        return CommonDealReturnModel.Fail(resp, retZhongTai.StatusNo, retZhongTai.Message, null);
                    }
                }
                else
                {
                    DataSet ds = _personDI.GetVipType(req);
                    return CommonDealReturnModel.Success(resp, ds.Tables[0]);
                }                
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        public ReturnModel<DataTable> GetVipList(GetVipListReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<DataTable>();
            try
            {
                if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
                {
                    // On the ZhongTai path only VipNo is used; every other field of req is
                    // ignored.
                    var dtZhongTai = GetVipDetailListZT(req.VipNo);
                    return CommonDealReturnModel.Success(resp, dtZhongTai);                    
                }
                else
                {
                    DataSet ds = _personDI.GetVipList(req);
                    return CommonDealReturnModel.Success(resp, ds.Tables[0]);
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        /// <summary>
        /// Looks a member up in ZhongTai in two stages: first through the core member list, and
        /// only if that result is null through the entity-card list. Both stages fill the same five
        /// columns in the same order.
        /// </summary>
        private DataTable GetVipDetailListZT(string VipNo)
        {
            var dt = new DataTable();
            dt.Columns.Add("CardId",typeof(string));
            dt.Columns.Add("VipName", typeof(string));
            dt.Columns.Add("VipTel", typeof(string));
            dt.Columns.Add("CardTypeName", typeof(string));
            dt.Columns.Add("EntityCardStatus", typeof(string));

            var bi= ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);
            // A non-null member list returns at once, even when it is empty. The entity-card
            // fallback runs only when Item1 is null.
            var retZhongTai = bi.ZhongTaiGetVipInfoCoreList(VipNo);            
            if (retZhongTai.Item1 != null)
            {
                foreach (var item in retZhongTai.Item1)
                {
                    var newRow = dt.NewRow();
                    newRow[0] = item.cardNo;
                    newRow[1] = item.name;
                    newRow[2] = item.tel;
                    newRow[3] = item.gradeName;
                    if (item.entityCards != null)
                    {
                        // Only the entity card whose number equals the trimmed VipNo counts; if
                        // there is none, or its status is null, the status column gets "". If
                        // entityCards itself is null the column is left as DBNull.
                        var entityCard= item.entityCards.Where(x => x.entityCardNo == VipNo?.Trim()).FirstOrDefault();
                        newRow[4] = entityCard?.status == null ? "" : entityCard?.status.ToString();
                    }
                    dt.Rows.Add(newRow);
                }
                return dt;
            }            
            // This fallback searches by entity card number, and the card number comes from the
            // card record itself.
            var retZhongTai2 = bi.ZhongTaiGetEntityCardList(VipNo);
            if (retZhongTai2.Item1 != null)
            {
                foreach (var item in retZhongTai2.Item1)
                {
                    var newRow = dt.NewRow();
                    newRow[0] = item.entityCardNo;
                    newRow[1] = item.name;
                    newRow[2] = item.tel;
                    // Entity-card records carry no grade here, so the grade column is left blank.
                    newRow[3] = "";
                    newRow[4] = item.status.ToString();                    
                    dt.Rows.Add(newRow);
                }
                return dt;
            }
            // When both lookups return null, the table has columns but no rows, and GetVipList
            // still reports success.
            return dt;
        }
        #endregion

        #region 柜台
        public ReturnModel<DataTable> GetCounterList(GetCounterListReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<DataTable>();
            try
            {
                // The whole request goes to the data layer, and the first table is returned as the
                // counter list.
                DataSet ds = _personDI.GetCounterList(req);
                return CommonDealReturnModel.Success(resp, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(resp, "-9", ex.Message, null);
            }
        }
        public ReturnModel<JObject> GetCounterDetail(GetCounterDetailReq req, bool isWcfDuplex = false)
        {
            var resp = new ReturnModel<JObject>();
            try
            {
                // The counter detail is reduced to one JObject built from the first table.
                DataSet ds = _personDI.GetCounterDetail(req);
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 柜台增修删
        /// </summary>
        /// <param name="req"></param>
        public ReturnModel<JObject> InsertCounterInfo(InsertCounterInfoReq req, bool isWcfDuplex = false) {
            var resp = new ReturnModel<JObject>();
            try
            {
                // The data layer handles add, update and delete through one call, and its first
                // result table becomes the returned JObject.
                DataSet ds = _personDI.InsertCounterInfo(req);
                return CommonDealReturnModel.Success(resp, JsonHelper.FirstOrDefaultToJObject(ds.Tables[0]));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<JObject>(resp, "-9", ex.Message, null);
            }
        }
        #endregion
    }
}
