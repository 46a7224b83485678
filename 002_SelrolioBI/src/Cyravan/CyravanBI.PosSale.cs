/*
 * Exposes point-of-sale operations as methods of the partial business class: item and member
 * lookups, stock reports, stocktaking approval, promotion pricing, sale saving and member top-up.
 * Each method creates an empty ReturnModel, calls a data-access object (_itemDI, _salesDI,
 * _personDI, _cyravanDI or _basisDI), and fills the model through CommonDealReturnModel.Success or
 * Fail. Where a try block is present, exceptions are logged with SysLogHelper on _sysLogChannel
 * and returned as code "-9" carrying the exception message. The sale save serializes work per
 * sheet number and reads a stored order result first, so a repeated submission gets the earlier
 * outcome back instead of saving again. The member payment lookup branches first on the ZhongTai
 * environment check, then on card type and product code; isWcfDuplex is not read by any method
 * here.
 */
using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
namespace Selrolio.BI.Cyravan
{
    /// <summary>
    /// 对外接口业务方法类
    /// </summary>
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 应用商品单品查询
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<MaPrGetPosItemDetailResp>.error为错误对象</returns>
        public ReturnModel<MaPrGetPosItemDetailResp> GetPosItemDetail(MaPrGetPosItemDetailReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<MaPrGetPosItemDetailResp>();  
			try  
			{
				// Only the first row of the returned list is used; the data layer signals success
				// with Ret "1".
				var resultList = _itemDI.GetPosItemDetail(req);
				var model = resultList?.FirstOrDefault();
			    // A null list, an empty list or a null row all leave model?.Ret null, which is not
			    // "1", so they fail with "-9" and a null message, the same code used for
			    // exceptions.
			    if (model?.Ret != "1")
			    {
			        return CommonDealReturnModel.Fail(result, "-9", model?.Msg, default(MaPrGetPosItemDetailResp));
			    }
                return CommonDealReturnModel.Success(result, model, null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(MaPrGetPosItemDetailResp)); 
			}  
		}
        /// <summary>
        /// 快速盘点审核
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<string>.error为错误对象</returns>
        public ReturnModel<string> ApproveFastStocktaking(MaPrApproveFastStocktakingReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<string>();  
			try  
			{
			    // Whatever the data call returns is converted to text and reported as success; a
			    // null req throws here and is caught below as "-9".
			    return CommonDealReturnModel.Success(result, _salesDI.ApproveFastStocktaking(req.OperId, req.SheetNo).ToString(), null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(string)); 
			}  
		}
        /// <summary>
        /// 门店规格查询
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<List<MaPrReportItemspecResp>>.error为错误对象</returns>
        public ReturnModel<List<MaPrReportItemspecResp>> ReportItemspec(MaPrReportItemspecReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<List<MaPrReportItemspecResp>>();  
			try  
			{
			    // The list is passed through unchanged, so an empty result is still a success.
			    return CommonDealReturnModel.Success<List<MaPrReportItemspecResp>>(result,_salesDI.ReportItemspec(req.ItemId, req.OperId,req.BranchId), null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail<List<MaPrReportItemspecResp>>(result, "-9", ex.Message, default(List<MaPrReportItemspecResp>)); 
			}  
		}
        /// <summary>
        /// 查询会员信息
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<MaPrGetPosVipDetailResp>.error为错误对象</returns>
        public ReturnModel<MaPrGetPosVipDetailResp> GetPosVipDetail(MaPrGetPosVipDetailReq req, bool isWcfDuplex = false)
        {
            
            var result = new ReturnModel<MaPrGetPosVipDetailResp>();

			try  
			{
				// A blank card number is rejected with "-29" before any data call is made.
				if (string.IsNullOrWhiteSpace(req.VipNo))
				    return CommonDealReturnModel.Fail(result, "-29", "会员卡号不能为空", default(MaPrGetPosVipDetailResp));

                var resultList = _personDI.GetPosVipDetail(req.VipNo);
				var model = resultList?.FirstOrDefault();
			    // "-16" marks a lookup that ran but did not return Ret "1"; a missing row supplies
			    // the fixed "no record" message instead of a null Msg.
			    if (model?.Ret != "1")
			    {
			        return CommonDealReturnModel.Fail(result, "-16", model?.Msg ?? "无返回记录", default(MaPrGetPosVipDetailResp));
			    }
                return CommonDealReturnModel.Success(result, model, null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(MaPrGetPosVipDetailResp)); 
			}  
		}
        /// <summary>
        /// 根据商品编码获取分店信息
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<DataTable>.error为错误对象</returns>
        public ReturnModel<DataTable> ReportIteminfo(MaPrReportIteminfoReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<DataTable>();  
			try  
			{
				// Only the first table of the returned DataSet is used; a null DataSet gives null
				// data under Success, while a DataSet with no tables throws and ends as "-9".
				return CommonDealReturnModel.Success(result, _salesDI.ReportIteminfo(req.ItemId, req.BranchId, req.Barcode)?.Tables[0], null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(DataTable)); 
			}  
		}
        /// <summary>
        /// 单品全部门店库存
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<List<MaPrReportItemstockBranchResp>>.error为错误对象</returns>
        public ReturnModel<List<MaPrReportItemstockBranchResp>> ReportItemstockBranch(MaPrReportItemstockBranchReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<List<MaPrReportItemstockBranchResp>>();  
			try  
			{
                // This call receives OperId, not BranchId, alongside ItemId and Barcode.
                return CommonDealReturnModel.Success(result, _salesDI.ReportItemstockBranch(req.ItemId, req.OperId, req.Barcode), null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(List<MaPrReportItemstockBranchResp>)); 
			}  
		}
        /// <summary>
        /// 库存信息综合查询
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<List<MaPrReportItemstockResp>>.error为错误对象</returns>
        public ReturnModel<List<MaPrReportItemstockResp>> ReportItemstock(MaPrReportItemstockReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<List<MaPrReportItemstockResp>>();  
			try  
			{
				// The eleven filter values are positional, so their order must match the data
				// method's parameter list.
				return CommonDealReturnModel.Success<List<MaPrReportItemstockResp>>(result,_salesDI.ReportItemstock(
				    req.ItemId, req.BranchId,req.ItemClsId, req.SupNo, req.ItemIdTemp, req.PageSize, req.Barcode, req.ItemBrand, req.Status, req.Computer,req.StockQty), null);
			}  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail<List<MaPrReportItemstockResp>>(result, "-9", ex.Message, default(List<MaPrReportItemstockResp>)); 
			}  
		}
        /// <summary>
        /// 销售保存
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<MaPrInsertPosSaleReResp>.error为错误对象</returns>
        public ReturnModel<MaPrInsertPosSaleReResp> InsertPosSaleRe(MaPrInsertPosSaleReReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<MaPrInsertPosSaleReResp>();
            // The lock is taken before the try, so a null req or SalesMaster throws straight to
            // the caller without reaching the finally block. Monitor.Exit below must receive the
            // same object, so this relies on GetLock returning one instance per sheet number.
            Monitor.Enter(LockHelper.GetLock(req.SalesMaster.SheetNo));
            try
            {
                // The stored order result acts as the record of an earlier call for this sheet;
                // when one exists, the saved outcome is returned and nothing is written again.
                var orderResultResponse = _salesDI.GetOrderResult(req?.SalesMaster?.SheetNo)?.FirstOrDefault();
                if (orderResultResponse != null)
                {
                    // A stored Ret of "0" is replayed as a "-16" failure that still carries the
                    // earlier flow number and points values.
                    if (orderResultResponse.Ret == "0")
                    {
                        return CommonDealReturnModel.Fail(result, "-16",
                            orderResultResponse.Msg,
                            new MaPrInsertPosSaleReResp
                            {
                                FlowNo = orderResultResponse.FlowNo,
                                Ret = orderResultResponse.Ret,
                                Msg = orderResultResponse.Msg,
                                NewJf = orderResultResponse.NewJf,
                                TotalJf = orderResultResponse.TotalJf,
                                VipNo = orderResultResponse.VipNo,
                            });
                    }
                    else
                    {
                        // Any other stored Ret is replayed as success, with a message saying the
                        // interface was already called successfully and cannot be called again.
                        return CommonDealReturnModel.Success(result,
                            new MaPrInsertPosSaleReResp
                            {
                                FlowNo = orderResultResponse.FlowNo,
                                Ret = orderResultResponse.Ret,
                                Msg = orderResultResponse.Msg,
                                NewJf = orderResultResponse.NewJf,
                                TotalJf = orderResultResponse.TotalJf,
                                VipNo = orderResultResponse.VipNo,
                            }, 1, 0, "接口已经调用成功，不能再次调用");
                    }
                }
                // Existing master, detail and payment rows for this sheet are deleted first, so
                // rows left by an earlier attempt that recorded no result are replaced rather than
                // duplicated.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", req.SalesMaster.SheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_payss_detail", "sheet_no", req.SalesMaster.SheetNo);
                // The master row goes in before any detail or payment row; a null or empty detail
                // or payment list simply inserts none of those rows.
                _salesDI.InsertSalessMaster(req.SalesMaster);
                if (req.SalesDetail != null && req.SalesDetail.Count > 0)
                {
                    foreach (var item in req.SalesDetail)
                    {
                        _salesDI.InsertSalessDetail(item);
                    }
                }
                if (req.SalesPayDetail != null && req.SalesPayDetail.Count > 0)
                {
                    foreach (var item in req.SalesPayDetail)
                    {
                        // A payment line named exactly "积分支付" (ordinal, case-sensitive match)
                        // takes its deducted points from the master's DeductJf and its TradeNo
                        // from the master's VipNo before insertion.
                        if (!string.IsNullOrWhiteSpace(item.PayName) && item.PayName.Equals("积分支付"))
                        {
                            item.DeductJf = req.SalesMaster.DeductJf.ToString();
                            item.TradeNo = req.SalesMaster.VipNo;
                        }
                        _salesDI.InsertPayssDetail(item);
                    }
                }

                // InsertSaleRe fills six outputs by position: 0 FlowNo, 1 VipNo, 2 NewJf, 3
                // TotalJf, 4 Ret, 5 Msg; any slot left null becomes a null string through
                // ?.ToString().
                var outputValues = new object[6];
                _salesDI.InsertSaleRe(req.SalesMaster.SheetNo, ref outputValues); //返回 值集合

                // Delete-then-insert keeps one order result per sheet. The result is stored even
                // when Ret is "0", so a later call for the same sheet replays the failure instead
                // of retrying the save.
                _salesDI.DeleteOrderResult(req.SalesMaster.SheetNo);
                _salesDI.InsertOrderResult(new PosTOrderResultResp()
                {
                    SheetNo = req.SalesMaster.SheetNo,
                    FlowNo = outputValues[0]?.ToString(),
                    VipNo = outputValues[1]?.ToString(),
                    NewJf = outputValues[2]?.ToString(),
                    TotalJf = outputValues[3]?.ToString(),
                    Ret = outputValues[4]?.ToString(),
                    Msg = outputValues[5]?.ToString()
                });

                var outputModel = new MaPrInsertPosSaleReResp();
                outputModel.FlowNo = outputValues[0]?.ToString();
                outputModel.VipNo = outputValues[1]?.ToString();
                outputModel.NewJf = outputValues[2]?.ToString();
                outputModel.TotalJf = outputValues[3]?.ToString();
                outputModel.Ret = outputValues[4]?.ToString();
                outputModel.Msg = outputValues[5]?.ToString();

                // Only Ret "0" is a failure. Any other value, including null when slot 4 was never
                // filled, is returned as success.
                if (outputModel.Ret == "0")
                {
                    return CommonDealReturnModel.Fail(result, "-16", outputModel.Msg, outputModel);
                }
                else
                {
                    return CommonDealReturnModel.Success(result, outputModel, 1);
                }
            }
            catch (Exception ex)
            {
                // An exception before the order result is stored leaves no record for the sheet,
                // so a later call deletes the partial rows and runs the whole save again.
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(MaPrInsertPosSaleReResp));
            }
            finally
            {
                // Runs on every return path after the try begins, releasing the per-sheet lock
                // taken above.
                Monitor.Exit(LockHelper.GetLock(req.SalesMaster.SheetNo));
            }
		}
        /// <summary>
        /// 获取商品分类结构（单品查询时使用）
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<List<MaPrGetItemclsListResp>>.error为错误对象</returns>
        public ReturnModel<List<MaPrGetItemclsListResp>> GetItemclsList(MaPrGetItemclsListReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<List<MaPrGetItemclsListResp>>();
			try  
			{
                // RowVersion and OperId are passed straight to the data layer, and the list it
                // returns is wrapped as success.
                return CommonDealReturnModel.Success(result, _itemDI.GetItemClsList(req.RowVersion, req.OperId));
            }  
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(List<MaPrGetItemclsListResp>)); 
			}  
		}
        /// <summary>
        /// 商品促销活动优惠计算
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<List<MaPrGetItemDetailPreResp>>.error为错误对象</returns>
        public ReturnModel<List<MaPrGetItemDetailPreResp>> GetItemDetailPre(MaPrGetItemDetailPreReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<List<MaPrGetItemDetailPreResp>>();
            try  
			{
                // The master row for the sheet is always replaced before the promotion calculation
                // runs.
                _cyravanDI.DeleteRowByColumn("ma_t_saless_master", "sheet_no", req.Master.SheetNo);
                _itemDI.InsertMaTSalessMaster(req.Master);
			    // Detail rows are deleted and re-inserted only when the request carries details,
			    // so a null or empty Detail list leaves any earlier detail rows for this sheet in
			    // place.
			    if (req.Detail != null && req.Detail.Count > 0)
			    {
                    _cyravanDI.DeleteRowByColumn("ma_t_saless_detail", "sheet_no", req.Master.SheetNo);
                    foreach (var item in req.Detail)
			        {
			            _itemDI.InsertMaTSalessDetail(item);
			        }
			    }

			    // The calculation is called only after the staging rows above have been written.
			    return CommonDealReturnModel.Success(result, _itemDI.GetItemDetailPre(req));
			}
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(List<MaPrGetItemDetailPreResp>)); 
			}  
		}
        /// <summary>
        /// 会员信息查询
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<MaPrGetVipPayDetailResp>.error为错误对象</returns>
        public ReturnModel<MaPrGetVipPayDetailResp> GetVipPayDetail(MaPrGetVipPayDetailReq req, bool isWcfDuplex = false)
        {
            // Unlike the other methods, this one has no try/catch, so exceptions from the ZhongTai
            // calls, the HTTP call or the explicit throw below reach the caller.
            var result = new ReturnModel<MaPrGetVipPayDetailResp>();
            //是否中台环境
            if (Selrolio.BI.ZhongTai.ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                // In a ZhongTai environment the member is looked up there; Item1 of the returned
                // tuple is the member detail, and Item2 is the message used if both lookups find
                // nothing.
                Selrolio.BI.ZhongTai.ZhongTaiBI objBZT = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.BI.ZhongTai.ZhongTaiBI>.GetInstrance(_sysLogChannel);
                var zhongTaiVipNLSD = objBZT.ZhongTaiGetVipInfoCore(req.VipNo);
                var VipDetail = zhongTaiVipNLSD.Item1;
                if (VipDetail != null)
                {
                    var outputModel = new MaPrGetVipPayDetailRespZT();
                    outputModel.Ret = "1";
                    outputModel.CardNo = VipDetail.cardNo;
                    // Balances arrive in cents, so a rechargeBalance of 12345 becomes "123.45",
                    // and a null one becomes "0.00".
                    outputModel.CardAmt = (VipDetail.rechargeBalance.GetValueOrDefault() * 0.01).ToString("#0.00");
                    outputModel.VipIntegral = VipDetail.currentIntegralB?.ToString();
                    outputModel.VipName = VipDetail.name;
                    outputModel.VipMobile = VipDetail.tel;
                    outputModel.VipBirthDate = VipDetail.birth?.ToString("yyyy-MM-dd");
                    // Unlike the recharge balance, a null consumBalance yields a null
                    // VipConsAmount rather than "0.00".
                    outputModel.VipConsAmount = (VipDetail.consumBalance.HasValue ? ((VipDetail.consumBalance / 100.0)) : null)?.ToString("#0.00");
                    outputModel.CardType = VipDetail.erpCode;
                    outputModel.CardTypeName = VipDetail.gradeName;
                    outputModel.Discount = VipDetail.discount.GetValueOrDefault().ToString();
                    outputModel.PreferentialType = (VipDetail.preferentialType.HasValue ? VipDetail.preferentialType.ToString() : "");
                    outputModel.userId = VipDetail.userId;
                    outputModel.CzFlag = "1";
                    outputModel.IsPwd = VipDetail.isPwd.HasValue ? VipDetail.isPwd.GetValueOrDefault().ToString() : null;
                    outputModel.AvoidPayPwdMaxMoney = VipDetail.avoidPayPwdMaxMoney;
                    // For product codes "18" and "32", CardType carries the grade id instead of
                    // the ERP code.
                    if(_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                    {
                        outputModel.CardType = VipDetail.gradeId.ToString();
                    }
                    CommonDealReturnModel.Success(result, outputModel);
                    return result;
                }
                else
                {
                    // When no member is found, the number is retried as an entity (shopping) card,
                    // and the fields a card lacks are filled with fixed values.
                    var VipZT = objBZT.ZhongTaiGetEntityCard(req.VipNo).Item1;
                    if (VipZT != null)
                    {
                        var outputModel = new MaPrGetVipPayDetailRespZT();
                        outputModel.Ret = "1";
                        outputModel.CardNo = VipZT.entityCardNo;
                        // defaultMoney is also treated as cents: 5000 becomes "50.00".
                        outputModel.CardAmt = (VipZT.defaultMoney * 0.01).ToString("#0.00");
                        outputModel.VipIntegral = "0";
                        outputModel.VipName = VipZT.name;
                        outputModel.VipMobile = VipZT.tel;
                        outputModel.VipBirthDate = "";
                        outputModel.VipConsAmount = "0";
                        outputModel.CardType = VipZT.erpCode;
                        outputModel.CardTypeName = "中台购物卡";
                        outputModel.Discount = "100";
                        outputModel.PreferentialType = "1";
                        outputModel.userId = VipZT.id;
                        outputModel.CzFlag = "1";
                        outputModel.IsPwd = "";
                        outputModel.CardSource = "1";
                        if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                        {
                            outputModel.CardType = VipZT.cardGradeId;
                        }
                        CommonDealReturnModel.Success(result, outputModel);
                        return result;
                    }
                    else
                    {
                        // Not found as member or card is still wrapped as Success; the failure is
                        // only visible as Ret "0" inside the data, and the message uses the member
                        // lookup's Item2.
                        return CommonDealReturnModel.Success(result, new MaPrGetVipPayDetailResp()
                        {
                            Ret = "0",
                            Msg = "中台" + req.VipNo + "会员查询失败:" + zhongTaiVipNLSD.Item2,
                        });
                    }
                }
            }

            // The blank-number check runs only after the ZhongTai branch, so a ZhongTai
            // environment receives blank numbers unchecked.
            if (string.IsNullOrWhiteSpace(req.VipNo))
            {
                return CommonDealReturnModel.Fail(result, "-25", "请求参数不存在", default(MaPrGetVipPayDetailResp));
            }
            // CardType "1" selects per-product handling; every other card type goes straight to
            // the data lookup with the request as received.
            if (req.CardType == "1")
            {
                switch (_sysLogChannel.productCode)
                {
                    case "18":
                    case "4":
                    case "19":
                    case "21":
                    case "29":
                    case "15":
                    case "32":
                        // For these product codes the card number is encrypted and written back
                        // into req.VipNo before the lookup, so the caller's request object is
                        // changed.
                        req.VipNo = EncryptHelper.WX_Sn_Encrypt(req.VipNo);
                        return CommonDealReturnModel.Success(result, _personDI.GetVipPayDetail(req));
                    // Product codes "5" and "24" look up the number unchanged.
                    case "5":
                    case "24":
                        return CommonDealReturnModel.Success(result, _personDI.GetVipPayDetail(req));
                    default:
                        // Other product codes read the configured value "pos_vipic_pw"; when it is
                        // empty, the number is looked up unchanged.
                        var pwd = _basisDI.GetConfigValue("pos_vipic_pw");
                        if (string.IsNullOrEmpty(pwd))
                        {
                            return CommonDealReturnModel.Success(result, _personDI.GetVipPayDetail(req));
                        }

                        // With a configured value, the merchant assistant service converts the
                        // card number using that value, and an empty reply throws with the
                        // service's message or a default one.
                        var strRequest = $"{AppConfigHelper._merchantassistantUrl}/api/MerchantAssistantApi/MerchantAssistant2/GetEncryptStr";
                        var strResponse = HttpHelper.PostHttp<ReturnModel<string>>(_sysLogChannel, strRequest, new { pwd, str = req.VipNo }.ToJsonStr());
                        var strDecode = strResponse.Item2?.Data;

                        if (string.IsNullOrWhiteSpace(strDecode))
                            throw new Exception(strResponse.Item2?.Message ?? "服务器解密失败");
                        // The converted number is looked up with only BranchNo copied from the
                        // request.
                        var outModel = _personDI.GetVipPayDetail(new MaPrGetVipPayDetailReq() { VipNo = strDecode, BranchNo = req.BranchNo });
                        // If that lookup returns null or a message containing "无法识别", the original
                        // request is looked up instead, so either form of number is accepted.
                        if (outModel == null || (outModel.Msg ?? "").Contains("无法识别"))
                            outModel = _personDI.GetVipPayDetail(req);
                        return CommonDealReturnModel.Success(result, outModel);
                }
            }
            else
            {
                return CommonDealReturnModel.Success(result, _personDI.GetVipPayDetail(req));
            }
        }
        /// <summary>
        /// 销售充值
        /// </summary>
        /// <param name="req">请求参数</param>
        /// <returns>ReturnModel<string>.error为错误对象</returns>
        public ReturnModel<string> InsertVipCost(MaPrInsertVipCostReq req, bool isWcfDuplex = false)
        {
            var result = new ReturnModel<string>();
			try  
			{
                // SaleWay is forced to "A" whatever the caller sent.
                req.SaleWay = "A";
			    var output = _personDI.InsertVipCost<string>(req);
                // Item1 is the success flag; Item2 becomes the data on success and the error
                // message, with code "-16", on failure.
                if (output.Item1)
                {
                    return CommonDealReturnModel.Success(result, output.Item2);
                }
                else
                {
                    return CommonDealReturnModel.Fail(result, "-16", output.Item2, default(string));
                }
            }
			catch (Exception ex)  
			{
				SysLogHelper.Error(_sysLogChannel, ex);
				return CommonDealReturnModel.Fail(result, "-9", ex.Message, default(string)); 
			}  
		}
    }
}
