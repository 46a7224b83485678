/*
 * These are the service entry points for this part of the class. Each method builds parameters,
 * calls a data-access object or a remote HTTP API, and wraps the outcome in a ReturnModel through
 * CommonDealReturnModel. Most methods catch exceptions, log them to _sysLogChannel and return
 * failure code "-9"; CheckAppVersion instead turns an exception into success. _sysLogChannel also
 * supplies the custId and productCode that several methods branch on. The image upload downloads
 * each picture, PUTs it to object storage with a signed request, then sends one batched INSERT
 * script to a remote API. The member recharge checks a DES signature and holds a per-order lock
 * before routing to ZhongTaiBI or the ERP procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.IO;
using System.Threading;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using Selrolio.Lib.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selrolio.BI.ZhongTai;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
        /// <summary>
        /// 门店批量上传图片
        /// </summary>
        /// <param name="custId">租户Id</param>
        /// <param name="Items">图片信息集合</param>
        public void uploadImageOss(int custId, List<YouPiItemsImageResp> Items)
        {
            // The table suffix is custId % 20, so custId 45 writes to youpiitemimgs_t5. Only the
            // statement head is built here, and the loop appends one VALUES tuple per uploaded
            // image.
            string sql = string.Format(@"INSERT INTO youpiitemimgs_t{0} ( custId,  itemNo,  mainImg,  otherImgs,  createDate,  updateDate, memo  ) VALUES ", (custId % 20));

            // isFirst stays true until a row is appended. It decides where commas go and, after
            // the loop, whether the script is sent at all.
            bool isFirst = true;
            foreach (var item in Items)
            {
                // An item with a blank picture URL is skipped and adds no row.
                if (!string.IsNullOrWhiteSpace(item.ItemPicUrl))
                {
                    // The try is per item, so a failed download, read or upload for one image is
                    // logged and the loop goes on with the next item.
                    try
                    {
                        // The same URL feeds the file name, the local path and the storage key
                        // below. Two items whose URLs end in the same file name for one custId
                        // therefore share both the local file and the storage key.
                        SysLogHelper.Info(_sysLogChannel, "开始处理图片：", item.ItemPicUrl);
                        //获取文件名及扩展名
                        string fileName = Path.GetFileName(item.ItemPicUrl);
                        string fileExt = Path.GetExtension(item.ItemPicUrl);

                        //本地物理路径
                        string localPath = string.Format("C://Image/{0}/{1}", custId, fileName);

                        //请求方式及内容类型
                        string method = "PUT";
                        // The content type is part of the signed string below and is also passed
                        // to HttpRequest, so the two values must stay identical.
                        string contentType = "image/jpeg";
                        // The date is taken once because it appears both in the string to sign and
                        // in the request. If the two differed, the signature would not match the
                        // request.
                        string date = OSSHelper.ToGMTString();

                        //加密字符生成规则
                        string canonicalizedResource = method + "\n\n" + contentType + "\n" + date + "\n/" + OSSHelper.BucketName + "/" + string.Format("mytest/{0}/{1}", custId, fileName);

                        //签名校验码
                        string sign = OSSHelper.HmacSha1Sign(OSSHelper.AccessKeySecret, canonicalizedResource);

                        //存储Key值
                        string ossKey = string.Format("{0}/{1}/{2}", AppConfigHelper.MPYouPiFileName, custId, fileName);

                        //服务器访问地址
                        string url = "http://" + OSSHelper.BucketName + "." + OSSHelper.Endpoint + "/" + ossKey;

                        // An upload is attempted only when the download reports success. A failed
                        // download leaves no row for that item.
                        if (OSSHelper.DowloadImage(item.ItemPicUrl, localPath))
                        {
                            //加载文件
                            byte[] filebyte = File.ReadAllBytes(localPath);
                            // Any non-null response counts as a successful upload, and only that
                            // adds the item's row.
                            var result= OSSHelper.HttpRequest(url, filebyte, sign, contentType, date);

                            //上传成功
                            if (result != null)
                            {
                                // A comma is written before every tuple except the first, which
                                // keeps the VALUES list valid.
                                if (!isFirst)
                                {
                                    sql += ",";
                                }
                                isFirst = false;

                                // custId goes in unquoted. ItemId and ossKey have their single
                                // quotes doubled, so an item id O'1 becomes 'O''1'. otherImgs and
                                // memo are empty, and both dates are the current time.
                                sql += string.Format(@"({0},  '{1}',  '{2}',  '',  '{3:yyyy-MM-dd HH:mm:ss}','{4:yyyy-MM-dd HH:mm:ss}','') ", custId, Convert.ToString(item.ItemId)?.Replace("'", "''"), ossKey.Replace("'", "''"), DateTime.Now, DateTime.Now);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                }
            }

            // The whole script is logged before the send decision, so it is logged even when no
            // rows were added.
            SysLogHelper.Info(_sysLogChannel, "图片地址插入云商服务器返回：", sql);

            if (!isFirst)
            {
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MPYouPi/InsertItemImagePath2";

                // The script goes out as the JSON body {"SqlScript": sql}. Item1 of the response
                // is read as the success flag and Item2 is logged.
                var result = HttpHelper.PostHttp<ReturnModel<string>>(_sysLogChannel, url, JsonHelper.ToJsonStr(new
                {
                    SqlScript = sql
                }));

                // A null response and Item1 false are both treated as failure. The method returns
                // void, so the outcome is visible only in the log.
                if (result != null && result.Item1)
                {
                    SysLogHelper.Info(_sysLogChannel, "图片地址插入云商服务器成功，返回：", result?.Item2.ToString());
                }
                else
                {
                    SysLogHelper.Info(_sysLogChannel, "图片地址插入云商服务器失败，返回：", result?.Item2.ToString());
                }
            }
            else
            { 
                //如果无新图片时，不需要同步给云商，对方会因为无Sql返回失败
            }
        }

        /// <summary>
        ///  门店商品按新品促销查询
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> SearchNewPromoteItemList(SearchNewPromoteItemReq req, bool isWcfDuplex = true)
        {
            ReturnModel<DataTable> result = new ReturnModel<DataTable>();
            // Only NewPromote is validated. When it is missing, "-25" is returned before any
            // remote call.
            if (req.NewPromote == null)
            {
                return CommonDealReturnModel.Fail<DataTable>(result, "-25", "请求参数不存在");
            }
            
            try
            {
                //1.从云商获取商品编码
                string url = AppConfigHelper._merchantassistantUrl + "/api/MerchantAssistantApi/MPYouPi/GetCustAllItemNosForOnSale";
                // The remote service gets the channel's custId and, as Type, the branch number. It
                // returns the item codes against which the ERP rows are filtered below.
                var TDmodel= HttpHelper.PostHttp<KmmResult<List<string>>>(_sysLogChannel, url, new { CustId= _sysLogChannel.custId ,Type=req.BranchNo});

                // A failed call or an empty code list ends with success, null data and the message
                // after the if block, and the ERP procedure is not run.
                if(TDmodel.Item1 && TDmodel.Item2.data!=null && TDmodel.Item2.data.Count>0)
                {
                    //2.组装参数订完桌
                    List<DbPars> pars = new List<DbPars>();
                    pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@BranchId", Value = req.BranchNo });
                    // @CustId carries erpCustomerId only when yBranchId is blank. When yBranchId
                    // is given, @CustId is an empty string.
                    pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@CustId", Value =string.IsNullOrWhiteSpace(req.yBranchId) ? req.erpCustomerId:"" });
                    pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@NewPromote", Value = req.NewPromote });

                    //投屏和云端收银的产品类型才需要传yBranchId
                    if (new string[] { "2", "4", "27" }.Contains(_sysLogChannel.productCode))
                    {
                        pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 100, ParameterName = "@yBranchId", Value = req.yBranchId });
                    }

                    //3。执行erp查询过程获取商品
                    DataSet ds = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_get_ShoppingCar_list_NewPromote_weixin", pars.ToArray(), "0");

                    // The procedure must return exactly one table with at least one row. Any other
                    // shape returns success with null data and "erp无数据".
                    if (ds != null && ds.Tables?.Count == 1 && ds.Tables[0].Rows.Count > 0)
                    {
                        //4.获取有效结果集
                        DataTable dataTable = ds.Tables[0].Clone();
                        // pos counts only rows that pass the remote filter, so paging runs over
                        // the filtered list. With size 10 and page 2, filtered rows 11 to 20 are
                        // kept.
                        int pos = 0;
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // The value is trimmed because Contains is an exact string match, and
                            // padding would make an otherwise listed item miss.
                            string ItemId = row["ItemId"]?.ToString()?.Trim();
                            //过滤出云端的商品
                            if (TDmodel.Item2.data.Contains(ItemId))
                            {
                                pos++;
                                //移动游标，过滤无用数据
                                if (pos > (req.size * (req.page - 1)) && pos <= (req.size * req.page))
                                {
                                    dataTable.ImportRow(row);
                                }
                            }
                        }

                        // A page past the end of the filtered rows still returns success, with an
                        // empty table that keeps the columns.
                        return CommonDealReturnModel.Success(result, dataTable);
                    }
                    return CommonDealReturnModel.Success<DataTable>(result, null, null, 0, "erp无数据");
                }

                return CommonDealReturnModel.Success<DataTable>(result, null, null, 0, "线上无上架商品");

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 获取客户端计算机名，用户名及RestClient IP
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ReturnModel<object> GetCurrentPCinfo(BaseReq req,bool isWcfDuplex = true)
        {
            // All values describe the machine this service runs on, not the caller. The REST
            // address comes from configuration as "RestIP:RestPort".
            CustSetComModel custSetComModel = CustConfigHelper.GetCustSetComInstrance();
            // GetEnvironmentVariable returns null when the variable is not set, and the field is
            // then passed on as null.
            string pcname=Environment.GetEnvironmentVariable("ComputerName");
            string pcUser=Environment.GetEnvironmentVariable("UserName");

            string[] strIpArr= MacHelper.GetCurSysIP();
            string pcip = string.Join(",", strIpArr);

            return CommonDealReturnModel.Success(new ReturnModel<object>(),new { pcname,pcUser ,pcip, RestIp= custSetComModel.RestIP + ":" + custSetComModel.RestPort });
        }

        /// <summary>
        /// APP打开前版本校验
        /// </summary>
        /// <returns></returns>
        public ReturnModel<string> CheckAppVersion(MaPrCheckAppVersion req,bool isWcfDuplex = true)
        {
            ReturnModel<string> result = new ReturnModel<string>();

            //非POS 不检查
            if (_sysLogChannel.productCode != "18" && _sysLogChannel.productCode != "32")
            {
                return CommonDealReturnModel.Success(result, "", null, 0, "成功");
            }

            try
            {
                //1.组装参数
                List<DbPars> pars = new List<DbPars>();
                // Only @app_version is passed, with no explicit type or size.
                pars.Add(new  DbPars { ParameterName = "@app_version", Value = req.appVersion });

                //2、执行erp查询过程获取最新版本信息
                DataSet ds = _cyravanDI.RunErpProcedureCommonFunc("ma_pr_check_appversion", pars.ToArray(), "0");


                // The result is a failure only when the first row's ret is "0". Any other ret, an
                // empty table or no table falls through to success.
                if (ds.Tables.Count >= 1 && ds.Tables[0]?.Rows?.Count >= 1)
                {
                    if (ds.Tables[0].Rows[0]["ret"].ToString() == "0")
                    {
                        string appVersionInfo = AppConfigHelper.GetVersionInstrance();
                        // The failure carries the procedure's msg and, as extra data, the version
                        // information from AppConfigHelper.
                        return CommonDealReturnModel.Fail<string>(result, "-9", ds.Tables[0].Rows[0]["msg"].ToString(),appVersionInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // An exception here is logged but returned as success with the exception text, so
                // the caller is not stopped by an error in the check itself.
                return CommonDealReturnModel.Success(result, "", null, 0, ex.Message);
            }

            return CommonDealReturnModel.Success(result, "", null, 0, "成功");
        }

        #region ------------------ 盘点 -------------------

          /// <summary>
        /// 23 盘点列表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetPreCheckLists(PreStockCheckReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> result = new ReturnModel<DataTable>();
            try
            {
                // Only the first table of the procedure result is returned, and any further tables
                // are dropped. A DataSet with no tables throws and becomes "-9".
                DataSet ds = _salesDI.GetPreCheckLists(req);
                return CommonDealReturnModel.Success<DataTable>(result, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 24 盘点详情
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetPreCheckDetail(PreStockCheckReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> result = new ReturnModel<DataTable>();
            try
            {
                // Like the list method, this returns only Tables[0] of the detail query.
                DataSet ds = _salesDI.GetPreCheckDetail(req);
                return CommonDealReturnModel.Success<DataTable>(result, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message);
            }
        }
        
       
        /// <summary>
        /// 25 保存盘点数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<MaPrInsertStocktakingResp> SavePreCheckDetail(SavePreStockCheckReq req, bool isWcfDuplex = false)
        {
            ReturnModel<MaPrInsertStocktakingResp> result = new ReturnModel<MaPrInsertStocktakingResp>();
            try
            {
                // The null-conditional chain means a null request or a null master yields "-25"
                // instead of an exception.
                string sheetNo = req?.preStockCheckMaster?.SheetNo;
                if (string.IsNullOrWhiteSpace(sheetNo))
                {
                    return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(result, "-25", "主表SheetNo不能为空");
                }

                // The master and detail rows for the sheet are deleted before inserting. Saving
                // the same SheetNo again replaces the stored data instead of adding a second copy.
                _cyravanDI.DeleteRowByColumn("ma_t_pre_check_master", "sheetNo", sheetNo);
                _cyravanDI.DeleteRowByColumn("ma_t_pre_check_detail", "sheetNo", sheetNo);

                // The master row is inserted even when there are no detail rows.
                _salesDI.InsertPreStockCheckMaster(req.preStockCheckMaster);
                if (req.preStockCheckDetails != null && req.preStockCheckDetails.Count > 0)
                {
                    _salesDI.InsertPreStockCheckDetail(req.preStockCheckDetails);
                }

                // InsertPreStockCheck runs only after both inserts. Its first result, or null if
                // it returns nothing, becomes the response data.
                return CommonDealReturnModel.Success<MaPrInsertStocktakingResp>(result, _salesDI.InsertPreStockCheck(sheetNo)?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<MaPrInsertStocktakingResp>(result, "-9", ex.Message);
            }
        }


        /// <summary>
        /// 26 更新通天塔位置列表
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetPreCheckShelfList(PreStockCheckReq req,bool isWcfDuplex=false)
        {
            ReturnModel<DataTable> result = new ReturnModel<DataTable>();
            try
            {
                // This returns only the first table of the shelf query.
                DataSet ds = _salesDI.GetPreCheckShelfList(req);
                return CommonDealReturnModel.Success<DataTable>(result, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message);
            }
        }

        #region ------------------ 原盘点接口的调整 ------------------
        /// <summary>
        /// 盘点列表(原盘点接口的调整)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataTable> GetPreCheckListsWhenStockTaking(PreStockCheckWhenStockTakingReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataTable> result = new ReturnModel<DataTable>();
            try
            {
                // This returns only the first table of the stock-taking list query.
                DataSet ds = _salesDI.GetPreCheckListsWhenStockTaking(req);
                return CommonDealReturnModel.Success<DataTable>(result, ds.Tables[0]);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataTable>(result, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 盘点详情(原盘点接口的调整)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetPreCheckDetailWhenStockTaking(PreStockCheckWhenStockTakingReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> result = new ReturnModel<object>();
            try
            {
                DataSet ds = _salesDI.GetPreCheckDetailWhenStockTaking(req);
                // Two tables are required, and the second must have at least one row. Otherwise
                // "-25" is returned.
                if (ds?.Tables?.Count < 2 || !(ds?.Tables[1]?.Rows?.Count > 0))
                {
                    return CommonDealReturnModel.Fail<object>(result, "-25", "过程返回结果集异常");
                }

                // detail is the whole first table, while master is the single cell at row 0,
                // column 0 of the second table.
                return CommonDealReturnModel.Success(result, new
                {
                    detail = ds?.Tables[0],//明细
                    master = ds?.Tables[1]?.Rows[0][0]//主表
                });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<object>(result, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 修改盘点中对应仓位(原盘点接口的调整)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> UpdatePreCheckShelf(PreStockCheckWhenStockTakingReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> result = new ReturnModel<string>();
            try
            {
                // The integer returned by the update is handed back as its decimal string, for
                // example 3 becomes "3".
                int resvalue = _salesDI.UpdatePreCheckShelf(req);
                return CommonDealReturnModel.Success<string>(result, resvalue.ToString());
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<string>(result, "-9", ex.Message);
            }
        }
        #endregion

        #endregion

        #region ------------------ 报表组 -------------------
        /// <summary>
        /// 98 报表组关系表设置
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetReportGroupSet(MaPrReportGroupSetReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> result = new ReturnModel<object>();
            try
            {
                DataSet ds = _salesDI.GetReportGroupSet(req);
                // Fewer than two tables returns "-25". Otherwise the first two tables are returned
                // under the names below.
                if (ds?.Tables?.Count < 2)
                {
                    return CommonDealReturnModel.Fail<object>(result, "-25", "过程返回结果集异常");
                }
                return CommonDealReturnModel.Success(result, new
                {
                    reportGroupList = ds?.Tables[0],//报表组名称
                    reportList = ds?.Tables[1],//报表名称
                });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 99 报表组查询条件
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<object> GetReportGroupCondition(MaPrReportGroupConditionReq req, bool isWcfDuplex = false)
        {
            ReturnModel<object> result = new ReturnModel<object>();
            try
            {
                DataSet ds = _salesDI.GetReportGroupCondition(req);
                if (ds?.Tables?.Count < 5)
                {
                    return CommonDealReturnModel.Fail<object>(result, "-25", "过程返回结果集异常");
                }


                return CommonDealReturnModel.Success(result, new
                {
                    lableValueList = ds?.Tables[0],//Value1、Value2默认Text与Value有效键值对列表
                    Value3List = ds?.Tables[1],//Value3下拉值列表
                    Value4List = ds?.Tables[2],//Value4下拉值列表
                    saleUserValue1List = ds?.Tables[3],//业务员Value1的下拉值列表
                    saleUserValue2List = ds?.Tables[4],//业务员Value2的下拉值列表
                    otherValueList = ds?.Tables[5],//其他Value1、Value2默认Text与Value有效键值对列表
                });
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail(result, "-9", ex.Message);
            }
        }

        /// <summary>
        /// 100 公共查询数据统一接口
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataSet> GetReportGroupDataCommon(MaPrReportGroupDataCommonProcedureReq req, bool isWcfDuplex = false)
        {
            ReturnModel<DataSet> result = new ReturnModel<DataSet>();
            try
            {
                // The procedure name is required, and the name from the request is passed straight
                // to the data layer.
                if (string.IsNullOrWhiteSpace(req.ProName))
                {
                    return CommonDealReturnModel.Fail<DataSet>(result, "-9", "参数ProName不能为空");
                }
                List<DbPars> pars = new List<DbPars>();
                // Parms is parsed as a JSON object. Each property becomes a parameter named "@"
                // plus the property name, with its value as a string.
                var parmsDir = JsonHelper.ToJsonT<JObject>(req.Parms);
                if (parmsDir != null)
                {
                    foreach (KeyValuePair<string, JToken> keyValue in parmsDir)
                    {
                        // The size is twice the value's string length, or 20 for an empty value.
                        // "abc" gives 6 and "" gives 20.
                        int length = keyValue.Value.ToString().Length * 2;
                        pars.Add(new DbPars { Size = length == 0 ? 20 : length, ParameterName = "@" + keyValue.Key, Value = keyValue.Value.ToString() });
                    }
                }

                // The procedure's whole DataSet is returned, with no check on its table count.
                return CommonDealReturnModel.Success<DataSet>(result, _salesDI.GetReportGroupDataCommon(req.ProName, pars.ToArray()));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataSet>(result, "-9", ex.Message);
            }
        }
        #endregion

        #region ------------------ 会员充值 -------------------

        /// <summary>
        /// 16.1.1.会员卡充值
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<string> InsertDepositMoneyInVipCard(MaPrInsertVipDepositMoneyReq req, bool isWcfDuplex = false)
        {
            ReturnModel<string> result = new ReturnModel<string>();

            // This check also covers a null request, since req?.order_no is then null.
            if (string.IsNullOrWhiteSpace(req?.order_no))
            {
                return CommonDealReturnModel.Fail<string>(result, "-9", "充值单号不能为空");
            }

            //1.0 校验数据合法性
            string Sign = req.order_no + req.branch_no + req.pay_amt + req.cz_amt + req.zs_amt;
            // DataSign is decrypted with a fixed key. The plaintext must equal the concatenation
            // of order_no, branch_no, pay_amt, cz_amt and zs_amt.
            string decriptInput = EncryptHelper2.DecryptDES(req.DataSign, "********");
            // The comparison ignores case. An empty decryption result fails the same way as a
            // mismatch.
            if (string.IsNullOrWhiteSpace(decriptInput) || string.Compare(Sign, decriptInput, true) != 0)
            {
                return CommonDealReturnModel.Fail<string>(result, "-9", "数据签名验证不通过");
            }

            // LockHelper supplies one object per order number, and Monitor makes calls for the
            // same order run one at a time.
            var controlObj = LockHelper.GetLock(req.order_no);
            Monitor.Enter(controlObj);
            // A call is rejected while ExpireDate is still in the future. This early return must
            // release the monitor itself because the try/finally starts only further down.
            if (controlObj.ExpireDate != null && controlObj.ExpireDate >= DateTime.Now)
            {
                Monitor.Exit(controlObj);
                return CommonDealReturnModel.Fail<string>(result, "-9", "3s内不能重复保存");
            }
            // ExpireDate is set three seconds ahead before the work starts, and the finally block
            // clears it again.
            controlObj.ExpireDate = DateTime.Now.AddSeconds(3);

            try
            {
                //设置记录的状态
                req.Status = "1";
                // CreateDate is stored as a formatted string, such as "2000-01-31 08:05:09".
                req.CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                //调用中台
                if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
                {
                    // Amounts are sent to ZhongTaiBI in integer hundredths, so cz_amt 12.34
                    // becomes 1234.
                    int cz_amt = Convert.ToInt32(req.cz_amt * 100); ;
                    int zs_amt = Convert.ToInt32(req.zs_amt * 100);
                    // CardSource "1" recharges an entity card by card_no. Any other value
                    // recharges the member by userId.
                    if (req.CardSource == "1")
                    {
                        var czResp = ZhongTaiBI.GetInstrance(_sysLogChannel).ZhongTaiEntityCardRecharge(cz_amt, req.TradeNo, req.pay_way, req.czsuit_no, req.order_no, req.card_no, zs_amt, req.branch_no, req.cler_no);

                        if (czResp.Success)
                        {
                            // currentMoney comes back in hundredths and is divided by 100 to two
                            // decimals, so 1234 becomes "12.34". Balance B is fixed at "0" on this
                            // path.
                            return result = CommonDealReturnModel.Success<string>(result, "1", new { currentBalanceA = (Convert.ToInt32(czResp.Data.currentMoney) / 100.00).ToString("f2"), currentBalanceB = "0" });
                        }
                        else
                        {
                            return result = CommonDealReturnModel.Fail<string>(result, czResp.StatusNo, czResp.Message);
                        }
                    }
                    else
                    {
                        var czResp = ZhongTaiBI.GetInstrance(_sysLogChannel).ZhongTaiMemberRecharge(cz_amt, req.TradeNo, req.pay_way, req.czsuit_no, req.order_no, req.userId, zs_amt, req.branch_no, req.cler_no);

                        if (czResp.Success)
                        {
                            // The member path reports rechargeBalance in hundredths as balance A
                            // and passes currentIntegralB through unchanged.
                            return result = CommonDealReturnModel.Success<string>(result, "1", new { currentBalanceA = (Convert.ToInt32(czResp.Data.rechargeBalance) / 100.00).ToString("f2"), currentBalanceB = czResp.Data.currentIntegralB });
                        }
                        else
                        {
                            return result = CommonDealReturnModel.Fail<string>(result, czResp.StatusNo, czResp.Message);
                        }
                    }
                }
                else
                {
                    //3.0 利用单据编号调用存储过程检查是否已经存在该编号单据，已存在则直接返回成功
                    var temRet = _personDI.InsertDepositMoneyInVipCard(req);
                    // Item1 is the success flag, Item2 a message, and Item3 and Item4 are value
                    // arrays. Indexes 2 and 3 hold balances A and B.
                    if (temRet.Item1)
                    {
                        //正常返回
                        if (temRet.Item3 != null && temRet.Item3.Length >= 4)
                        {
                            string currentBalanceA = temRet.Item3[2]?.ToString();
                            string currentBalanceB = temRet.Item3[3]?.ToString();

                            // When Item4 has at least four values it takes precedence over Item3
                            // for both balances.
                            if (temRet.Item4 != null && temRet.Item4.Length >= 4)
                            {
                                currentBalanceA = temRet.Item4[2]?.ToString();
                                currentBalanceB = temRet.Item4[3]?.ToString();
                            }

                            return result = CommonDealReturnModel.Success<string>(result, "1", new { currentBalanceA = currentBalanceA, currentBalanceB = currentBalanceB });
                        }
                        else
                        {
                            // When the arrays are too short, the case is logged as an error, yet
                            // the caller still receives success with Item2 as data.
                            SysLogHelper.Error(_sysLogChannel, "会员充值", "对接异常,未返回结果", "");
                            return result = CommonDealReturnModel.Success<string>(result, temRet.Item2);
                        }
                    }
                    else
                    {
                        // A failed ERP call returns "-16" with the procedure's message.
                        return result = CommonDealReturnModel.Fail<string>(result, "-16", temRet.Item2);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                return result = CommonDealReturnModel.Fail<string>(result, "-9", ex.Message);
            }
            finally
            {
                // The finally block runs on every path past the lock check, including the returns
                // inside try. It clears the expiry and releases the monitor.
                controlObj.ExpireDate = null;
                Monitor.Exit(controlObj);
            }
        }

        #endregion

        #region  ------- 聚合凑单 ------- 

        /// <summary>
        /// 121 保存商品聚合凑单数据
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isWcfDuplex"></param>
        /// <returns></returns>
        public ReturnModel<DataSet> InsertAgrpGather(InsertAgrpGatherReq req,bool isWcfDuplex = false)
        {
            ReturnModel<DataSet> result = new ReturnModel<DataSet>();
            // The GUID tags this call's detail rows so the main procedure and the cleanup touch
            // only them.
            string guid = Guid.NewGuid().ToString();//生成唯一值
            // isDetailSave is set only after the detail insert returns. The catch block then
            // removes temporary rows only when they were written.
            bool isDetailSave = false;
            try
            {
                //1、保存聚合凑单详情
                _itemDI.InsertAgrpGatherDetail(guid,req.Details);
                isDetailSave = true;

                //2、执行聚合凑单主表过程保存商品聚合凑单信息
                CommonDealReturnModel.Success<DataSet>(result, _itemDI.MaInsertAgrpGather(guid, req));

                //3、删除临时表数据
                _itemDI.DeleteAgrpGatherDetailByGuidNo(guid);

                // This returns result, which was passed to the Success call above. That call's own
                // return value is not used.
                return result;
            }
            catch (Exception ex)
            {
                // If saving the details succeeded but a later step threw, the tagged detail rows
                // are deleted before the failure is returned. A throw from the step-3 delete leads
                // to this delete being tried again.
                if (isDetailSave)
                {
                    _itemDI.DeleteAgrpGatherDetailByGuidNo(guid);
                }
                SysLogHelper.Error(_sysLogChannel, ex);
                return CommonDealReturnModel.Fail<DataSet>(result, "-9", ex.Message);
            }
        }
        #endregion
    }
}
