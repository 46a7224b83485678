/*
 * Reads and writes backup copies of sales, payment and member-cost records, and calls stored
 * procedures for return bills and fresh-product reports. A payment backup goes through
 * InsertPayssDetailBak. That method may rewrite the pay way and may split one payment into a
 * user-paid row and a discount row before InsertPayBak writes each row. Several methods pick their
 * SQL text or parameter list from _sysLogChannel.productCode, so one call can write different
 * columns under different product codes. The two fresh-product detail inserts run on the caller's
 * transaction through _dbDataSourceHelper. The other methods use the inherited QueryData and
 * ExecuteNonQuery helpers.
 */
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    public partial class SalesDI : BaseDI
    {
        #region 上传宝贝云数据

        /// <summary>
        /// When the platform and shop discounts add up to more than zero, two rows are written. The
        /// first holds UserAmount with FreeFlag "0". The second holds the sum of both discounts
        /// with FreeFlag "1". For example, UserAmount 80, platform 15 and shop 5 give rows 80/"0"
        /// and 20/"1". In that case req.PayAmt and req.FreeFlag are not used. With no discount, req
        /// is written as it stands.
        /// </summary>
        public void InsertPayssDetailBak(MaTPayssDetailReq req)
        {
            #region ProductCode特殊处理(这样处理的好处是，调用这个方法的方法只需要传入正常的支付方式E)
            // The pay way is changed on the caller's own object, so the caller still sees "E"
            // after this method returns.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode)
                && req.PayWay == "D")
            {
                req.PayWay = "E";
            }
            #endregion

            if (req.PlatformDiscountAmount + req.ShopDiscountAmount > 0)
            {

                //用户实际支付的金额
                MaTPayssDetailReq req1 = new MaTPayssDetailReq()
                {
                    SheetNo = req?.SheetNo,
                    PayWay = req?.PayWay,
                    PayAmt = req?.UserAmount ?? 0,
                    CoinNo = req?.CoinNo,
                    SellWay = req?.SellWay,
                    TradeNo = req?.TradeNo,
                    FreeFlag = "0",
                    DeductJf = req.DeductJf
                };
                // Row for the amount the user actually paid, taken from UserAmount rather than
                // PayAmt.
                InsertPayBak(req1);

                //平台优惠的金额
                MaTPayssDetailReq req2 = new MaTPayssDetailReq()
                {
                    SheetNo = req?.SheetNo,
                    PayWay = req?.PayWay,
                    PayAmt = (req?.PlatformDiscountAmount ?? 0) + (req?.ShopDiscountAmount ?? 0),
                    CoinNo = req?.CoinNo,
                    SellWay = req?.SellWay,
                    TradeNo = req?.TradeNo,
                    FreeFlag = "1",
                    DeductJf = req.DeductJf
                };
                // The platform and shop discounts are stored together in one row, so the backup
                // cannot tell them apart later.
                InsertPayBak(req2);
            }
            else
            {
                // A discount of zero or less takes this path, and PayAmt and FreeFlag come
                // straight from req.
                InsertPayBak(req);
            }



        }


        /// <summary>
        /// Writes one payment backup row and returns the affected-row count from ExecuteNonQuery.
        /// Blank or null strings are stored as empty strings, not as NULL. For YS_ZY-series product
        /// codes the insert gains an eighth column, other1, which carries DeductJf.
        /// </summary>
        private int InsertPayBak(MaTPayssDetailReq req)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("INSERT INTO [ma_t_payss_detail_bak]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag])");
            sbSql.Append("values(@sheet_no,@pay_way,@pay_amt,@coin_no,@sell_way,@trade_no,@free_flag)");

            List<DbPars> pars = new List<DbPars>() {
                new DbPars{ SqlDbType = SqlDbType.VarChar,Size=255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                new DbPars{ SqlDbType = SqlDbType.VarChar,Size=255, ParameterName = "@pay_way", Value = string.IsNullOrWhiteSpace(req.PayWay) ? "" : req.PayWay },
                new DbPars{ SqlDbType = SqlDbType.Decimal,Size=255, ParameterName = "@pay_amt", Value = req.PayAmt },
                new DbPars{ SqlDbType = SqlDbType.VarChar,Size=255, ParameterName = "@coin_no", Value = string.IsNullOrWhiteSpace(req.CoinNo) ? "" : req.CoinNo },
                new DbPars{ SqlDbType = SqlDbType.VarChar,Size=255, ParameterName = "@sell_way", Value = string.IsNullOrWhiteSpace(req.SellWay) ? "" : req.SellWay },
                new DbPars{ SqlDbType = SqlDbType.VarChar,Size=255, ParameterName = "@trade_no", Value = string.IsNullOrWhiteSpace(req.TradeNo) ? "" : req.TradeNo },
                new DbPars{ SqlDbType = SqlDbType.VarChar,Size=255, ParameterName = "@free_flag", Value = string.IsNullOrWhiteSpace(req.FreeFlag) ? "" : req.FreeFlag }
            };
            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode))
            {
                // The builder must be cleared first, or the wider statement would be appended
                // after the seven-column one. The seven parameters already built are reused, and
                // only @other1 is added.
                sbSql.Clear();
                sbSql.Append("INSERT INTO [ma_t_payss_detail_bak]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag],[other1])");
                sbSql.Append("values(@sheet_no,@pay_way,@pay_amt,@coin_no,@sell_way,@trade_no,@free_flag,@other1)");
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@other1", Value = string.IsNullOrWhiteSpace(req.DeductJf) ? "" : req.DeductJf });
            }
            // The true flag matches the other plain-text statements here; the procedure calls
            // leave it out and pass a procedure name instead.
            return ExecuteNonQuery(sbSql.ToString(), pars.ToArray(), true);
        }

        /// <summary>
        /// 判断该订单是否处理过0表示未处理过，1表示已经处理过
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public bool IsOrderProcessed1(string sheet_no)
        {
            // A blank or null sheet number is sent as an empty string, so it only matches rows
            // whose sheet_no is empty.
            DbPars[] pars = new DbPars[] {
                new DbPars{ ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no },
            };
            // count(1) with no GROUP BY always returns one row, so the scalar is a number even
            // when nothing matches.
            string str = @"SELECT count(1) as up_flag FROM ma_t_saless_master_bak where sheet_no = @sheet_no ";
            
            var up_flag = int.Parse(ExecuteScalar<string>(str, pars, true)?.ToString()?.Trim());
            // Any count of one or more counts as processed, so duplicate backup rows for a sheet
            // still give true.
            if (up_flag >= 1)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 轮训获取订单处理结果

        /// <summary>
        /// Returns every row in ma_t_order_result for the sheet. Unlike the lookups below, the
        /// sheet number is passed unchanged, not turned into an empty string.
        /// </summary>
        public List<PosTOrderResultResp> GetOrderResult(string sheet_no)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from [ma_t_order_result] where SheetNo= @SheetNo");
            DbPars[] pars = new DbPars[] {
                new DbPars{ SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@SheetNo", Value = sheet_no }
            };
            return QueryData<PosTOrderResultResp>(sbSql.ToString(), pars, true);
        }

        #endregion 

        #region 定时上传

        public List<MaTSalessMasterBakRequest> GetAllMasterBakData()
        {
            StringBuilder sbSql = new StringBuilder();
            // A master backup row is kept when xq_ordertype is not '1' and oper_date is at most 5
            // day boundaries back, so a row from five calendar days ago is included. Rows where
            // xq_ordertype or oper_date is NULL fail the comparison in SQL and are left out.
            sbSql.Append("select * from ma_t_saless_master_bak where xq_ordertype!='1' and DateDiff(dd,oper_date,getdate())<=5");
            // No parameters are needed, since the filter uses only the server's current date.
            return QueryData<MaTSalessMasterBakRequest>(sbSql.ToString(), isSqlText: true);
        }

        public MaTSalessMasterRequest GetMasterBySheetNo(string sheet_no)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from ma_t_saless_master where sheet_no=@sheet_no");
            DbPars[] pars = new DbPars[] {
                new DbPars{ SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no }
            };
            var res = QueryData<MaTSalessMasterRequest>(sbSql.ToString(), pars, true);
            // Returns null both when QueryData gives null and, through FirstOrDefault, when no row
            // matches. If several rows share the sheet number, only the first is returned.
            if (res == null)
            {
                return null;
            }
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Works like GetMasterBySheetNo, but reads the backup master table.
        /// </summary>
        public MaTSalessMasterBakRequest GetMasterBakBySheetNo(string sheet_no)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from ma_t_saless_master_bak where sheet_no=@sheet_no");
            DbPars[] pars = new DbPars[] {
                new DbPars{ SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no }
            };
            var res = QueryData<MaTSalessMasterBakRequest>(sbSql.ToString(), pars, true);
            if (res == null)
            {
                return null;
            }
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Returns the QueryData result without a null check, unlike the two master lookups, so
        /// callers may get null or an empty list.
        /// </summary>
        public List<MaTSalessDetailReq> GetDetailBakBySheetNo(string sheet_no)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from ma_t_saless_detail_bak where sheet_no=@sheet_no");
            DbPars[] pars = new DbPars[] {
                new DbPars{ SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no }
            };
            var res = QueryData<MaTSalessDetailReq>(sbSql.ToString(), pars, true);
            return res;
        }

        /// <summary>
        /// Looks up by OrderNo rather than sheet number, the same key DeleteSalessVipCostBak uses,
        /// and passes it unchanged.
        /// </summary>
        public List<MaPrInsertVipCostReq> GetVipCostBakBySheetNo(string OrderNo)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from ma_t_saless_vipcost_bak where OrderNo=@OrderNo");
            DbPars[] pars = new DbPars[] {
                new DbPars{ SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@OrderNo", Value = OrderNo }
            };
            var res = QueryData<MaPrInsertVipCostReq>(sbSql.ToString(), pars, true);
            return res;
        }

        /// <summary>
        /// Returns every payment backup row for the sheet. A discounted payment written above
        /// appears here as two rows, told apart by FreeFlag.
        /// </summary>
        public List<MaTPayssDetailReq> GetPayDetailBakBySheetNo(string sheet_no)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select * from  ma_t_payss_detail_bak where sheet_no=@sheet_no");
            DbPars[] pars = new DbPars[] {
                new DbPars{ SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no }
            };
            return QueryData<MaTPayssDetailReq>(sbSql.ToString(), pars, true);
        }

        #endregion

        #region 退款单查询
        /// <summary>
        /// With no isSqlText flag, the first argument is the stored procedure name, and its result
        /// sets come back as a DataSet.
        /// </summary>
        public DataSet GetReturnBill(GetReturnBillReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@FlowNo", Value = req.FlowNo },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@VipNo", Value = req.VipNo } ,
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@branchid", Value = req.BranchId }
            };
            return QueryData("ma_pos_get_returnBill", pars);
        }

        /// <summary>
        /// Runs ma_pos_get_returnBill_detail for one flow number and branch, in the same way as
        /// GetReturnBill.
        /// </summary>
        public DataSet GetReturnBillDetail(GetReturnBillDetailReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@FlowNo", Value = req.FlowNo },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@branchid", Value = req.BranchId }
            };
            return QueryData("ma_pos_get_returnBill_detail", pars);
        }

        #endregion

        #region 会员入账积分操作日志表

        /// <summary>
        /// For ZY-series product codes or code "9", one row is written per item in reqList and req
        /// is ignored; a null list writes nothing. For every other code only req is written and
        /// reqList is ignored. Each row is its own insert call with no shared transaction, so a
        /// failure partway leaves the earlier rows in place.
        /// </summary>
        public void InsertSalessVipCostBak(MaPrInsertVipCostReq req, string SheetNo, List<MaPrInsertVipCostReq> reqList)
        {
            if (ProductCodeType.IsZYAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "9")
            {
                if (reqList != null)
                {
                    foreach (var item in reqList)
                    {
                        InsertSalessVipCostBak(item, SheetNo);
                    }
                }
            }
            else
            {
                InsertSalessVipCostBak(req, SheetNo);
            }
        }

        /// <summary>
        /// The sheet number comes from the argument, not from req, so every row written in one list
        /// call gets the same SheetNo. Every parameter, PayAmt included, is sent as VarChar.
        /// </summary>
        private int InsertSalessVipCostBak(MaPrInsertVipCostReq req, string SheetNo)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("INSERT INTO [ma_t_saless_vipcost_bak]([SheetNo],[CardNo],[BranchNo],[CashierNo],[PayAmt],[OrderNo],[EncryptBalance])");
            sbSql.Append("values(@SheetNo,@CardNo,@BranchNo,@CashierNo,@PayAmt,@OrderNo,@EncryptBalance)");
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@SheetNo", Value = SheetNo },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@CardNo", Value = req.CardNo } ,
                  new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@BranchNo", Value = req.BranchNo } ,
                   new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@CashierNo", Value = req.CashierNo } ,
                    new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@PayAmt", Value = req.PayAmt } ,
                     new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@OrderNo", Value = req.OrderNo } ,
                     new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@EncryptBalance", Value = req.EncryptBalance }
            };
            return ExecuteNonQuery(sbSql.ToString(), pars, true);
        }

        /// <summary>
        /// Removes all backup cost rows for the order and returns how many were deleted, zero when
        /// none match.
        /// </summary>
        public int DeleteSalessVipCostBak(string orderNo)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("delete from ma_t_saless_vipcost_bak where OrderNo=@OrderNo");
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=50, ParameterName = "@OrderNo", Value = orderNo }
            };
            return ExecuteNonQuery(sbSql.ToString(), pars, true);
        }
        #endregion

        #region 将线上会员支付的订单重新上传
        /// <summary>
        /// Finds sales that were not uploaded (up_flag=0), have a member number, are at most 7 day
        /// boundaries old and do not start with POS_TEMP, and that have a payment with pay way 'D'.
        /// The inner join gives one row per matching payment, so a sheet with two 'D' payments
        /// appears twice. LEN ignores trailing spaces, so a member number of spaces only is left
        /// out.
        /// </summary>
        public List<SheetNos> GetTransportVipOrderToERPFail()
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"select a.Sheet_No from ma_t_saless_master a inner join ma_t_payss_detail b on a.sheet_no=b.sheet_no
                        where a.up_flag=0 and LEN(a.vip_no)>=1 and DateDiff(dd,a.oper_date,getdate())<=7 and a.sheet_no not like'POS_TEMP%' and b.pay_way='D'");
            return QueryData<SheetNos>(sbSql.ToString(), isSqlText: true);
        }

        #endregion

        #region 活鲜运营报表相关接口

        /// <summary>
        /// Runs ma_pr_get_freashPrBill_status for a branch and wave number and returns its result
        /// sets.
        /// </summary>
        public DataSet GetFreashPrBillStatus(GetFreashPrBillStatusReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@branchno", Value = req.BranchNo },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@waveno", Value = req.WaveNo } ,
            };
            return QueryData("ma_pr_get_freashPrBill_status", pars);
        }

        /// <summary>
        /// Calls ma_pr_get_system_pslist with an empty parameter array, so the result does not
        /// depend on req.
        /// </summary>
        public DataSet GetFreashPrBillSystemSet(UpdateFreashPrBillSystemSetReq req)
        {
            DbPars[] pars = new DbPars[] {};
            return QueryData("ma_pr_get_system_pslist", pars);
        }

        /// <summary>
        /// The update runs through QueryData, so any result set the procedure returns goes back to
        /// the caller as a DataSet.
        /// </summary>
        public DataSet UpdateFreashPrBillSystemSet(UpdateFreashPrBillSystemSetReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@SysVarId", Value = req.SysVarId },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@SysVarValue", Value = req.SysVarValue }
            };
            return QueryData("ma_pr_update_system_pslist", pars);
        }

        /// <summary>
        /// Passes the start and end dates as VarChar, so the procedure itself must turn them into
        /// dates.
        /// </summary>
        public DataSet GetFreashPrBillBranch(GetFreashPrBillBranchReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@startdate", Value = req.StartDate },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@enddate", Value = req.EndDate } ,
                  new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@branchno", Value = req.BranchNo }
            };
            return QueryData("ma_pr_get_freashPrBill_branch", pars);
        }

        /// <summary>
        /// Same date range and branch as GetFreashPrBillBranch, plus the operator id, sent to
        /// ma_pr_get_freashPrBill.
        /// </summary>
        public DataSet GetFreashPrBill(GetFreashPrBillReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@startdate", Value = req.StartDate },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@enddate", Value = req.EndDate } ,
                  new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@branchno", Value = req.BranchNo},
                  new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@operid", Value = req.OperId}
            };
            return QueryData("ma_pr_get_freashPrBill", pars);
        }

        /// <summary>
        /// Returns the branches the procedure links to the given operator id.
        /// </summary>
        public DataSet GetFreashPrBillPsBranch(GetFreashPrBillPsBranchReq req) {

            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@operid", Value = req.OperId }
            };
            return QueryData("ma_pr_get_freashPrBill_psbranch", pars);
        }

        /// <summary>
        /// Fetches procurement detail rows for one sheet and item through
        /// ma_pr_get_freashPrBill_prdetail.
        /// </summary>
        public DataSet GetFreashPrBillPrDetail(GetFreashPrBillPrDetailReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value = req.SheetNo },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@itemid", Value = req.ItemId }
            };
            return QueryData("ma_pr_get_freashPrBill_prdetail", pars);
        }

        /// <summary>
        /// Runs the insert procedure on the caller's transaction, over the connection string in
        /// _currCustConStr, and returns the ExecuteNonQuery count. The procedure's output values
        /// are discarded. The caller owns the commit or rollback. Extra parameters are added by
        /// product code, so the procedure on each deployment must declare every parameter it is
        /// sent.
        /// </summary>
        public int GetInsertFreashPrBillPrDetailParms(InsertFreashPrBillPrDetailReq1 req, IDbTransaction tran)
        {


            List<DbPars> pars = new List<DbPars>() {
                 new DbPars{ SqlDbType = SqlDbType.Int,Size=500, ParameterName = "@flowid", Value = req.FlowId },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value = req.SheetNo } ,
                  new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@supno", Value = req.SupNo } ,
                   new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@ItemId", Value = req.ItemId } ,
                    new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@Pcs", Value = req.Pcs } ,
                     new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@WeightQty", Value = req.WeightQty } ,
                      new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@TareQty", Value = req.TareQty },
                       new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@NetQty", Value = req.NetQty },
                        new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@ActuralPrice", Value = req.ActuralPrice },
                         new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@SubAmt", Value = req.SubAmt },
                          new DbPars{ SqlDbType = SqlDbType.Int,Size=100, ParameterName = "@count", Value = req.Count },
                          new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@operid", Value = req.OperId } ,
                          new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@prstatus", Value = req.PrStatus } ,
                          new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@waveno", Value = req.WaveNo }
            };
            // Code "4" also reaches the TotalNetQty branch below, so it sends both IndustryAmt and
            // TotalNetQty.
            if (_sysLogChannel.productCode == "4")
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@IndustryAmt", Value = req.IndustryAmt });
            }
            // Commas around the code make the match exact. Code "4" becomes ",4," and is found,
            // while code "1" becomes ",1," and is not matched against the "18" entry.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode)||",4,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@TotalNetQty", Value = req.TotalNetQty });
            }
            // OldSupNo is sent only for codes 2, 27, 31, 5 and 24, using the same comma-delimited
            // match.
            if (",2,27,31,5,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@OldSupNo", Value = req.OldSupNo });
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_insert_freashPrBill_prdetail", out object[] returnValue, pars.ToArray(), CommandType.StoredProcedure, tran);
        }

        /// <summary>
        /// Fetches detail rows for one sheet and item through ma_pr_get_freashPrBill_pidetail, in
        /// the same way as the procurement-detail query.
        /// </summary>
        public DataSet GetFreashPrBillPiDetail(GetFreashPrBillPiDetailReq req)
        {
            DbPars[] pars = new DbPars[] {
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value = req.SheetNo },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@itemid", Value = req.ItemId }
            };
            return QueryData("ma_pr_get_freashPrBill_pidetail", pars);
        }


        /// <summary>
        /// Works like GetInsertFreashPrBillPrDetailParms on the caller's transaction, but for the
        /// pidetail procedure. It has no price, amount or status fields, and only the TotalNetQty
        /// parameter is optional.
        /// </summary>
        public int GetInsertFreashPrBillPiDetailParms(InsertFreashPrBillPiDetailReq1 req, IDbTransaction tran)
        {

            List<DbPars> pars = new List<DbPars>() {
                 new DbPars{ SqlDbType = SqlDbType.Int,Size=500, ParameterName = "@flowid", Value = req.FlowId },
                 new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@sheet_no", Value = req.SheetNo } ,
                  new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@supno", Value = req.SupNo } ,
                   new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@ItemId", Value = req.ItemId } ,
                    new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@Pcs", Value = req.Pcs } ,
                     new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@WeightQty", Value = req.WeightQty } ,
                      new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@TareQty", Value = req.TareQty },
                       new DbPars{ SqlDbType = SqlDbType.Decimal,Size=100, ParameterName = "@NetQty", Value = req.NetQty },
                         new DbPars{ SqlDbType = SqlDbType.Int,Size=255, ParameterName = "@count", Value = req.Count },
                          new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@operid", Value = req.OperId }  ,
                          new DbPars{ SqlDbType = SqlDbType.VarChar,Size=500, ParameterName = "@waveno", Value = req.WaveNo }
            };
            // This code list differs from the one in the procurement-detail insert: code 27 is
            // included here, and codes 32 and the YS_ZY series are not.
            if (",2,27,5,24,4,18,".Contains("," + _sysLogChannel.productCode + ","))
            {
                pars.Add(new DbPars { SqlDbType = SqlDbType.VarChar, Size = 500, ParameterName = "@TotalNetQty", Value = req.TotalNetQty });
            }
            // The count returned is whatever ExecuteNonQuery reports for the procedure. The output
            // values are dropped, as in the procurement-detail insert.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ma_pr_insert_freashPrBill_pidetail", out object[] returnValue, pars.ToArray(), CommandType.StoredProcedure, tran);
        }
        #endregion
    }
}
