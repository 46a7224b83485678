/*
 * Wraps the stored procedures for fresh distribution bills (新鲜配单) and two platform order
 * operations in data-access methods of the partial SalesDI class. Most methods copy request fields
 * into DbPars and call QueryData, which returns a DataSet or a typed list. Several methods add
 * extra parameters only when the channel's productCode is in a comma-delimited list, so the
 * parameter set sent to a procedure differs by product. The branch-detail update runs inside a
 * transaction the caller supplies. The two order methods choose between a headquarters database,
 * whose connection string is built from a config row, and the local customer database.
 * UpdateWPTOrderStatus then copies the headquarters order rows into the local database inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {

        #region 新鲜配单

        /// <summary>
        /// 更新新鲜配单的单据分配信息Par参数列表
        /// </summary>
        /// <param name="req">更新新鲜配单的单据分配信息Req1</param>
        /// <returns>执行sql语句返回的影响行数</returns>
        public Int32 GetUpdateFreashPrBillBranchDetailParmList( Model.Erp.Cyravan.UpdateFreashPrBillBranchDetailReq1 req,IDbTransaction tran)
        {
            // Every field of the request is sent as a fixed parameter, and the product-specific
            // parameters below are appended after them. The list is a List rather than an array so
            // those optional entries can be added.
            var parms = new List<DbPars>
                {
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sheet_no", Value = req.SheetNo },
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@branchno", Value = req.BranchNo },
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@ItemId", Value = req.ItemId },
                    new DbPars {SqlDbType = SqlDbType.Decimal, Size = 100, ParameterName = "@DistributeQty", Value = req.DistributeQty },
                    new DbPars {SqlDbType = SqlDbType.Decimal, Size = 100, ParameterName = "@DeliverQty", Value = req.DeliverQty },
                    new DbPars {SqlDbType = SqlDbType.Int, Size = 500, ParameterName = "@count", Value = req.Count },
                    new DbPars {SqlDbType = SqlDbType.Int, Size = 500, ParameterName = "@flowid", Value = req.FlowId },
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@operid", Value = req.OperId },
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@waveno", Value = req.WaveNo },
                    new DbPars {SqlDbType = SqlDbType.Decimal, Size = 100, ParameterName = "@Pcs", Value = req.Pcs },
                    new DbPars {SqlDbType = SqlDbType.Decimal, Size = 100, ParameterName = "@TareQty", Value = req.TareQty },
                    new DbPars {SqlDbType = SqlDbType.Decimal, Size = 100, ParameterName = "@WeightQty", Value = req.WeightQty },
                };
            // The productCode is wrapped in commas before the Contains test so only whole entries
            // match. Code "4" becomes ",4," and matches this list, while a code such as "1"
            // matches nothing even though ",13," contains the digit.
            if (",2,27,5,24,4,18,32,13,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@billstatus", Value = req.billstatus });
            }
            // Same list as the @CustFlag check below, but without "4". Code "4" therefore sends
            // @billstatus and none of the price or flag parameters.
            if (",2,27,5,24,18,32,13,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@PsPrice", Value = req.PsPrice });
            }
            if (",2,27,5,24,18,32,13,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@CustFlag", Value = req.CustFlag });
            }
            Object[] _refParaList = null;
            // Runs the procedure on the current customer connection inside the caller's
            // transaction. The output parameter array is discarded and the affected-row count is
            // returned, so committing or rolling back is left to the caller.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_update_freashPrBill_branchdetail", out _refParaList, parms.ToArray(), CommandType.StoredProcedure, tran);
        }

        /// <summary>
        /// 获取新鲜配单配送明细表
        /// </summary>
        /// <param name="req">获取新鲜配单配送明细表Req</param>
        /// <returns>新鲜配单配送明细表DTO集合</returns>
        public DataSet GetFreashPrBillPsDetail(Model.Erp.Cyravan.GetFreashPrBillPsDetailReq req)
        {
            // The sheet number and item id together select the delivery-detail rows.
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@itemid", Value=req.ItemId},
                };
            return QueryData("ma_pr_get_freashPrBill_psdetail", parms, false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单采购单信息
        /// </summary>
        /// <param name="req">获取新鲜配单采购单信息Req</param>
        /// <returns>采购单信息DTO集合</returns>
        public DataSet GetFreashPrBillPurchaseBill(Model.Erp.Cyravan.GetFreashPrBillPurchaseBillReq req)
        {
            // Built as a List so @CollectNo can be appended for the listed product codes.
            var parms = new List<DbPars>
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@prstatus", Value=req.PrStatus},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@restatus", Value=req.ReStatus},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@itemno", Value=req.ItemNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@itemclsno", Value=req.ItemClsno},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@operid", Value=req.OperId},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@waveno", Value=req.WaveNo},
                };
            // Unlike the lists above, this one contains "22" and leaves out "4" and "13". Code
            // "22" gets @CollectNo here, but code "13" does not.
            if (",2,27,5,24,18,32,22,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars {SqlDbType = SqlDbType.VarChar,Size = 500,ParameterName = "@CollectNo",Value = req.CollectNo});
            }
            return QueryData("ma_pr_get_freashPrBill_purchasebill", parms.ToArray(), false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单采购订单信息
        /// </summary>
        /// <param name="req">获取新鲜配单采购订单信息Req</param>
        /// <returns>采购订单信息DTO集合</returns>
        public DataSet GetFreashPrBillPurchaseOrder(GetFreashPrBillPurchaseOrderReq req)
        {
            // Sheet, operator and wave are sent unchanged. The same three parameters feed the
            // pips-order query and the two insert methods below.
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@operid", Value=req.OperId},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@waveno", Value=req.WaveNo},
                };

            return QueryData("ma_pr_get_freashPrBill_purchaseorder", parms, false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单门店订货单信息
        /// </summary>
        /// <param name="req">获取新鲜配单门店订货单信息Req</param>
        /// <returns>门店订货单信息DTO集合</returns>
        public DataSet GetFreashPrBillPipsOrder(GetFreashPrBillPipsOrderReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@operid", Value=req.OperId},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@waveno", Value=req.WaveNo},
                };
            return QueryData("ma_pr_get_freashPrBill_pipsorder", parms, false, true, false);
        }

        /// <summary>
        ///插入新鲜配单采购单信息
        /// </summary>
        /// <param name="req">插入新鲜配单采购单信息Req</param>
        /// <returns>采购单信息DTO集合</returns>
        public DataSet InsertFreashPrBillPr(InsertFreashPrBillPrReq req)
        {
            // The insert runs through the same QueryData path as the readers, so whatever the
            // procedure selects comes back as a DataSet.
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@operid", Value=req.OperId},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@waveno", Value=req.WaveNo},
                };
            return QueryData("ma_pr_insert_freashPrBill_pr", parms, false, true, false);
        }
        /// <summary>
        /// 插入新鲜配单门店订货单信息
        /// </summary>
        /// <param name="req">插入新鲜配单门店订货单信息Req</param>
        /// <returns>门店订货单信息DTO集合</returns>
        public DataSet InsertFreashPrBillPips(InsertFreashPrBillPipsReq req)
        {
            var parms = new List<DbPars>
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@operid",Value=req.OperId},
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@waveno",Value = req.WaveNo},
                };
            // @billstatus is added for the same product codes as in UpdateFreashPrBillStatus and
            // GetFreashPrBillWaveStatus. This list includes "4", unlike the @PsPrice and @CustFlag
            // lists.
            if (",2,27,5,24,18,32,4,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@billstatus", Value = req.billstatus });
            }
            return QueryData("ma_pr_insert_freashPrBill_pips", parms.ToArray(), false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单产品汇总统计信息
        /// </summary>
        /// <param name="req">获取新鲜配单产品汇总统计信息Req</param>
        /// <returns>新鲜配单产品汇总统计信息DTO集合</returns>
        public DataSet GetFreashPrBillCpReport(GetFreashPrBillCpReportReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo}
                };
            return QueryData("ma_pr_get_freashPrBill_cpreport", parms, false, true, false);
        }

        /// <summary>
        /// 更新新鲜配单单据状态
        /// </summary>
        /// <param name="req">更新新鲜配单单据状态Req</param>
        /// <returns>新鲜配单单据信息表DTO集合</returns>
        public DataSet UpdateFreashPrBillStatus(UpdateFreashPrBillStatusReq req)
        {
            // Sheet number and operator are always sent. The status and approval parameters below
            // depend on the product code.
            var parms = new List<DbPars>
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheet_no", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@OperId", Value=req.OperId},
                };
            if (",2,27,5,24,18,32,4,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars{SqlDbType = SqlDbType.VarChar,Size = 500,ParameterName = "@billstatus",Value = req.billstatus});
            }
            // Only codes "2" and "27" get the approval pair. Both codes also appear in the
            // @billstatus list above, so for them the procedure receives all five parameters.
            if (",2,27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars{SqlDbType = SqlDbType.VarChar,Size = 500,ParameterName = "@ApproveBill",Value = req.ApproveBill});
                parms.Add(new DbPars{SqlDbType = SqlDbType.VarChar,Size = 500,ParameterName = "@BillNos",Value = req.BillNos});
            }
            return QueryData("ma_pr_update_freashPrBill_status", parms.ToArray(), false, true, false);
        }

        /// <summary>
        /// 获取拣货完成订单汇总列表
        /// </summary>
        /// <param name="req">拣货完成订单汇总列表Req</param>
        /// <returns>拣货完成订单汇总信息DTO集合</returns>
        public DataSet GetFreashPrBillCpReportList(GetFreashPrBillCpReportListReq req)
        {
            // An empty array is sent, so the procedure runs with no parameters.
            DbPars[] parms = new DbPars[]
            {
            };
            return QueryData("ma_pr_get_freashPrBill_cpreport_list", parms, false, true, false);
        }

        /// <summary>
        /// 获取门店清点明细列表
        /// </summary>
        /// <param name="req">门店清点明细Req</param>
        /// <returns>门店清点明细DTO集合</returns>
        public DataSet GetFreashPrBillCpReportBill(GetFreashPrBillCpReportBillReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@branchno",Value=req.BranchNo},
                };
            return QueryData("ma_pr_get_freashPrBill_cpreport_bill", parms, false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单采购单信息
        /// </summary>
        /// <param name="req">获取新鲜配单采购单信息Req</param>
        /// <returns>采购单信息DTO集合</returns>
        public virtual DataSet GetFreashPrBillPurchaseBillCls(GetFreashPrBillPurchaseBillReq req)
        {
            // The sheet parameter is named @sheetno here, unlike @sheet_no in
            // GetFreashPrBillPurchaseBill, even though both methods take the same request type.
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheetno", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@operid", Value=req.OperId},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@waveno", Value=req.WaveNo},
                };
            return QueryData("ma_pr_get_freashPrBill_purchasebill_clslist", parms, false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单波次头表
        /// </summary>
        /// <param name="req">获取新鲜配单波次头表Req</param>
        /// <returns>DataSet集合</returns>
        public DataSet GetFreashPrBillWavelist(FreashPrBillWaveReq req)
        {
            // No parameters are sent, so the wave header list does not depend on any field of the
            // request.
            return QueryData("ma_pr_get_freashPrBill_wavelist", (DbPars[])(null), false, true, false);
        }

        /// <summary>
        /// 获取新鲜配单波次明细表
        /// </summary>
        /// <param name="req">获取新鲜配单波次明细表Req</param>
        /// <returns>DataSet集合</returns>
        public DataSet GetFreashPrBillWaveDetail(FreashPrBillWaveReq req)
        {
            // The wave number alone selects the detail rows.
            DbPars[] parms = new DbPars[]
                {
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500,ParameterName="@WaveNo",Value=req.WaveNo},
                };
            return QueryData("ma_pr_get_freashPrBill_wavedetail", parms, false, true, false);
        }

        /// <summary>
        /// 保存波次
        /// </summary>
        /// <param name="req">保存波次Req</param>
        /// <returns>保存波次DTO集合</returns>
        public List<FreashPrBillWaveDTO> InsertFreashPrBillWave(FreashPrBillWaveReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@WaveNo", Value=req.WaveNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@WaveName", Value=req.WaveName},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@memo", Value=req.Memo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=8000, ParameterName="@itemclsnos", Value=req.ItemClsnos},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@operid", Value=req.OperId},
                };
            // Uses the generic QueryData, so the rows are mapped to FreashPrBillWaveDTO objects
            // instead of a DataSet.
            return QueryData<FreashPrBillWaveDTO>("ma_pr_insert_freashPrBill_wave", parms, false, true, false);
        }

        /// <summary>
        /// 检查当前配货单是否有营业新品单
        /// </summary>
        /// <param name="req">检查当前配货单是否有营业新品单Req</param>
        /// <returns>检查当前配货单是否有营业新品单DTO集合</returns>
        public DataSet GetfreashPrBillCheckNewRequestBill(FreashPrBillWaveReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheetno", Value=req.SheetNo},
                    new DbPars {SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@waveno", Value=req.WaveNo},
                };
            return QueryData("ma_pr_get_freashPrBill_CheckNewRequestBill", parms, false, true, false);
        }

        /// <summary>
        /// 补充分配营业新品单
        /// </summary>
        /// <param name="req">补充分配营业新品单Req</param>
        /// <returns>补充分配营业新品单DTO集合</returns>
        public List<FreashBillWaveDTO> GetfreashPrBillAddNewRequestBill(FreashPrBillWaveReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheetno", Value=req.SheetNo},
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500 ,ParameterName="@operid",Value=req.OperId},
                };
            // The typed result is mapped to FreashBillWaveDTO, a different DTO from the one
            // InsertFreashPrBillWave returns.
            return QueryData<FreashBillWaveDTO>("ma_pr_get_freashPrBill_AddNewRequestBill", parms, false, true, false);
        }
        /// <summary>
        /// 获取当前重量申请单分配过的波次
        /// </summary>
        /// <param name="req">获取当前重量申请单分配过的波次Req</param>
        /// <returns>获取当前重量申请单分配过的波次DTO集合</returns>
        public DataSet GetFreashPrBillWaveListChoose(FreashPrBillWaveReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars{SqlDbType=SqlDbType.VarChar,Size=500, ParameterName="@sheetno", Value=req.SheetNo},
                };
            return QueryData("ma_pr_get_freashPrBill_WaveListChoose", parms, false, true, false);
        }

        /// <summary>
        /// 检查新鲜配单商品
        /// </summary>
        /// <param name="req">检查新鲜配单商品Req</param>
        /// <returns>检查新鲜配单商品DataSet集合</returns>
        public DataSet GetFreashPrBillItemCheck(FreashPrBillWaveReq req)
        {
            DbPars[] parms = new DbPars[]
                {
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size = 500,ParameterName = "@sheetno",Value = req.SheetNo},
                    new DbPars{SqlDbType = SqlDbType.VarChar,Size = 500,ParameterName = "@ItemId",Value = req.ItemId},
                };
            return QueryData("ma_pr_get_freashPrBill_ItemCheck", parms, false, true, false);
        }
        public DataSet GetFreashPrBillWaveStatus(FreashPrBillWaveReq req)
        {
            var parms = new List<DbPars>
                {
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@sheetno", Value=req.SheetNo},
                };
            if (",2,27,5,24,18,32,4,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parms.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@billstatus", Value = req.billstatus });
            }
            return QueryData("ma_pr_get_freashPrBill_WaveStatus", parms.ToArray(), false, true, false);
        }
        #endregion

        /// <summary>
        /// 检查平台订单是否存在
        /// </summary>
        /// <param name="req">订单编号</param>
        /// <returns>存在与否</returns>
        public bool CheckWPTOrderExist(UpdateWPTOrderStatusReq req)
        {
            string posHqDbCon = null;
            // The headquarters path needs both conditions: the product is in the YS_ZY series, and
            // the customer's configured branch type is a sub-branch. Otherwise posHqDbCon stays
            // null and the local database is queried.
            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) &&
                BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
            {
                //多门店连锁版猫腻
                MaPrGetZbDbsetResp2 ybconfig =
                    QueryData< MaPrGetZbDbsetResp2>("ma_kmmicro_Pr_get_zb_dbset", null,false,true,false)?.FirstOrDefault();

                // The switch must be exactly the string "1". A missing config row or any other
                // value leaves posHqDbCon null and falls back to the local database.
                if (ybconfig != null && ybconfig.PosHq00 == "1")
                {
                    //启用非IC会员卡总部付款
                    if (string.IsNullOrWhiteSpace(ybconfig.PosHqip))
                    {
                        // The headquarters mode is switched on but no host is set, so the lookup
                        // cannot continue.
                        throw new Exception("erp【启用非IC会员卡总部付款】参数设置错误");
                    }
                    // Host and port are joined by a comma, so host h and port p give "Data
                    // Source=h,p". The catalog comes from PosHqdb.
                    posHqDbCon = "Data Source=" + ybconfig.PosHqip + "," + ybconfig.PosHqport + ";User ID=pos_user;Password=YOUR_DB_PASSWORD; Initial Catalog=" + ybconfig.PosHqdb;
                }
            }
            if (posHqDbCon != null)
            {
                DbPars[] parms = new DbPars[] {
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@SheetNo", Value = req.SheetNo},
                };
                // Queries the headquarters database directly through its own connection string
                // with a stored procedure. The order exists if the first row is present.
                GetMainOrderMasterResp rst = _dbDataSourceHelper.QueryData<GetMainOrderMasterResp>(posHqDbCon, "ma_kmmicro_Pr_get_ordermaster", parms, CommandType.StoredProcedure, true)?.FirstOrDefault();
                if (rst != null)
                {
                    return true;
                }
            }
            else
            {
                DbPars[] parms = new DbPars[] {
                    new DbPars {SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@SheetNo", Value = req.SheetNo},
                };
                // The local path uses an inline parameterized SELECT rather than a procedure. The
                // same first-row test decides existence.
                GetMainOrderMasterResp rst = QueryData<GetMainOrderMasterResp>("SELECT * from kmmicro_t_order_master where Sheet_No=@SheetNo", parms, true, true, false, false)?.FirstOrDefault();
                if (rst != null)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Applies a platform order status change. When headquarters mode applies, the status is
        /// written at headquarters and the order master, detail and payment rows are copied into
        /// the local database. Otherwise the status is changed locally. Local writes share one
        /// transaction.
        /// </summary>
        public void UpdateWPTOrderStatus(UpdateWPTOrderStatusReq req)
        {
            // Declared before the try so catch and finally can test them for null.
            IDbTransaction tran = null;
            IDbConnection conn = null;
            string posHqDbCon = null;
            try
            {
                // Same headquarters conditions as CheckWPTOrderExist, nested here so that
                // non-series products can reach the status "13" check.
                if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
                {
                    if (BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
                    {
                        //多门店连锁版猫腻
                        MaPrGetZbDbsetResp2 ybconfig =
                            QueryData<MaPrGetZbDbsetResp2>("ma_kmmicro_Pr_get_zb_dbset", null,false,true,false)?.FirstOrDefault();

                        if (ybconfig != null && ybconfig.PosHq00 == "1")
                        {
                            //启用非IC会员卡总部付款
                            if (string.IsNullOrWhiteSpace(ybconfig.PosHqip))
                            {
                                throw new Exception("erp【启用非IC会员卡总部付款】参数设置错误");
                            }
                            posHqDbCon = "Data Source=" + ybconfig.PosHqip + "," + ybconfig.PosHqport + ";User ID=pos_user;Password=YOUR_DB_PASSWORD; Initial Catalog=" + ybconfig.PosHqdb;
                        }
                    }
                }
                else if (req.Status == "13")
                {
                    throw new Exception("暂不支持同意部分退款");
                }
                if (posHqDbCon != null)
                {
                    if (req.Status == "13")
                    {
                        // The headquarters update is passed a null transaction and runs before the
                        // local transaction starts. A later failure and rollback therefore does
                        // not undo it.
                        this.UpdateWPTOrderPartRefund(req.extInfo, null, posHqDbCon);
                    }
                    else
                    {
                        this.UpdateWPTOrderStatusByProcedure(req, null, posHqDbCon);
                    }

                }
                /*
                 * 这里从总部数据库查订单是因为本地数据库不一定有订单，退货就是指在POS机下单但是在本地数据库并不存在订单
                 */
                GetMainOrderMasterResp order = null;
                // These stay null on the local path, which skips the copy steps below.
                List<GetMainOrderDetailResp> orderDetail = null;
                List<GetPayflowPreResp> orderPay = null;
                if (posHqDbCon != null)
                {
                    DbPars[] parms = new DbPars[] {
                        new DbPars {SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@SheetNo", Value = req.SheetNo},
                    };
                    // All three reads use the same @SheetNo parameter array against headquarters.
                    order = _dbDataSourceHelper.QueryData<GetMainOrderMasterResp>(posHqDbCon, "ma_kmmicro_Pr_get_ordermaster", parms, CommandType.StoredProcedure, true)?.FirstOrDefault();
                    orderDetail = _dbDataSourceHelper.QueryData<GetMainOrderDetailResp >(posHqDbCon, "ma_kmmicro_Pr_get_orderdetail", parms, CommandType.StoredProcedure, true);
                    orderPay = _dbDataSourceHelper.QueryData<GetPayflowPreResp>(posHqDbCon, "ma_kmmicro_Pr_get_payflow_pre", parms, CommandType.StoredProcedure, true);
                    // Only the master row is required. Empty detail or payment lists are allowed
                    // and simply copy nothing.
                    if (order == null)
                    {
                        throw new Exception("未找到订单信息" + req.SheetNo);
                    }
                }
                // The transaction is opened on the current customer connection only after the
                // headquarters reads succeed. Its connection is kept so finally can close it.
                tran = _dbDataSourceHelper.BeginTransaction(_currCustConStr.Value);
                conn = tran.Connection;
                // order is non-null only on the headquarters path, because that path throws when
                // no master row is found.
                if (order != null)
                {
                    InsertBranchMasterTrans(order, tran);
                }
                if (orderDetail != null && orderDetail.Count > 0)
                {
                    for (int i = 0; i < orderDetail.Count; i++)
                    {
                        // Row numbers are 1-based strings, so three detail rows are inserted as
                        // "1", "2" and "3". Payment rows below are numbered the same way.
                        InsertBranchDetailTrans(orderDetail[i], (i + 1).ToString(), tran);
                    }
                }
                if (orderPay != null && orderPay.Count > 0)
                {
                    for (int i = 0; i < orderPay.Count; i++)
                    {
                        InsertMainPayInfoToBranchTrans(orderPay[i], (i + 1).ToString(), tran);
                    }
                }
                // Without headquarters, the status change joins the local transaction, so it
                // commits or rolls back together with the other writes.
                if (posHqDbCon == null)
                {
                    if (req.Status == "13")
                    {
                        this.UpdateWPTOrderPartRefund(req.extInfo, tran, null);
                    }
                    else
                    {
                        this.UpdateWPTOrderStatusByProcedure(req, tran, null);
                    }
                }
                // For series products, status "9" also runs FinishWPTOrderTrans in the same
                // transaction, on either path.
                if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && req.Status == "9")
                {
                    FinishWPTOrderTrans(req, tran);
                }
                // Everything written through tran becomes visible only here.
                tran.Commit();

            }
            catch (Exception ex)
            {
                // tran is null if the failure happened before the transaction opened, for example
                // a missing headquarters order. In that case there is nothing to roll back.
                if (tran != null)
                {
                    tran.Rollback();
                }
                SysLogHelper.Error(_sysLogChannel, ex);
                // The exception is logged and then rethrown, so callers still see the failure.
                throw ex;
            }
            finally
            {
                try
                {
                    // conn is null when no transaction was opened. A failure while closing is also
                    // logged and rethrown.
                    if (conn != null)
                    {
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, ex);
                    throw ex;
                }
            }
        }
    }
}
