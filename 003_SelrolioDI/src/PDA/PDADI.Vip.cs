/*
 * Wraps the member-related stored procedures used by the PDA data layer. They read a member's
 * payment detail, post a member spend inside a shared transaction, read refund sheet detail, bind
 * an openid to a member, read a card balance and read branch information. Each method builds a
 * DbPars array of inputs plus fixed-size VarChar output slots such as @ret and @msg. It then runs
 * the procedure through _dbDataSourceHelper or the inherited QueryData, and output values come
 * back through an object array passed by ref or out. Spends flow from InsertVipCost into the
 * common transaction helper, which is given InsertVipCostByProcedure as its per-request step, and
 * several branches depend on _sysLogChannel.productCode.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Selrolio.DI.PDA
{
    /// <summary>
    /// pda DI
    /// </summary>
    public partial class PDADI : BaseDI
    {
        /// <summary>
        /// 通过会员号获取会员余额
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private VipPayResponse GetVipPayDetailByProcedure(VipPayRequest req, string connectStr)
        {
            // For product codes in the IsWXAllSerie group this procedure is not offered, so
            // callers in that group get an exception instead of a query result or null.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                throw new Exception("线下没有提供过程");
            }
            // @vip_no is the only input; @ret, @msg and @ls_exei are outputs, with @ls_exei given
            // 8000 characters, the VarChar maximum, and the others 255.
            List<DbPars> dbParsLst = new List<DbPars>()
            {
                #region dbPars Values

                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@vip_no",
                    Value = req.VipNo
                },         
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,//长度不定
                    ParameterName = "@ret",
                    Value = ""
                },                          
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,//长度不定
                    ParameterName = "@msg",
                    Value = ""
                },   
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=8000,//长度不定
                    ParameterName = "@ls_exei",
                    Value =  ""
                }    

                #endregion
	        };

            // Unlike the other methods this one runs against the connection string it is given
            // rather than _currCustConStr.Value, mapping the rows to VipPayResponse.
            var vipPayResponseLst = _dbDataSourceHelper.QueryData<VipPayResponse>(connectStr, "ss_pr_get_vip_pay_detail", dbParsLst.ToArray(), CommandType.StoredProcedure, true, false, true);
            // A null list returns null, and an empty list also returns null through
            // FirstOrDefault, so callers get either the first row or null.
            if(vipPayResponseLst==null) return null;
            var vipPayResponse = vipPayResponseLst.FirstOrDefault();
            return vipPayResponse;
        }


        /// <summary>
        /// 会员消费通用事务
        /// </summary>
        /// <typeparam name="T">传入的实体</typeparam>
        /// <param name="req">实体</param>
        /// <param name="otherAction">自定义逻辑</param>
        /// <param name="arg1">自定义逻辑的参数</param>
        /// <returns></returns>
        public Tuple<bool, string> InsertVipCost<T>(VipPayInfoRequest req, Action<T, IDbTransaction> otherAction = null, T arg1 = default(T))
        {
            // Wraps the single request in a one-element list and hands it to the common helper
            // with InsertVipCostByProcedure, otherAction and arg1; the helper's Tuple of success
            // flag and message is returned unchanged.
            return VipCostOrRefundOrDepositOrIntegralCommonTran<VipPayInfoRequest, T>(InsertVipCostByProcedure, new List<VipPayInfoRequest>() { req }, otherAction, arg1);
        }
        /// <summary>
        /// 消费事务过程（旧系统过程）
        /// </summary>
        /// <param name="req"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private object[] InsertVipCostByProcedure(VipPayInfoRequest req, IDbTransaction tran)
        {
            // Base inputs sent on every spend call; @ret and @msg are the outputs that end up in
            // the array this method returns.
            List<DbPars> dbParsLst = new List<DbPars>()
            {
                #region dbPars Values

                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                     ParameterName = "@card_no",
                    Value = req.CardNo
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@branch_no",
                    Value = req.BranchNo
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@cashier_no",
                    Value = req.CashierNo
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@pay_amt",
                    Value = req.PayAmt//应付金额
                },
                                
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@order_no",
                    Value = req.OrderNo
                },         
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,//长度不定
                    ParameterName = "@ret",
                    Value = ""
                },                          
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,//长度不定
                    ParameterName = "@msg",
                    Value = ""
                }    

                #endregion
	        };
            // In the IsWXAllSerie group the balance travels encrypted: EncryptBalance is
            // decrypted, PayAmt subtracted, and the result encrypted again, written back onto req
            // and sent as @EncryptBalance. Example: a decrypted balance of 100.00 with PayAmt
            // 30.00 gives 70.00, which is encrypted and stored.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                // Convert.ToDecimal throws FormatException if the decrypted text is not a number,
                // which stops the spend before the procedure is called.
                var tempBalance = Convert.ToDecimal(EncryptHelper2.DecryptDES(req.EncryptBalance, "YOUR_DES_KEY")) - req.PayAmt;
                // req is changed here, before the procedure runs, so passing the same req object
                // through this method twice subtracts PayAmt twice.
                req.EncryptBalance = EncryptHelper2.EncryptDES(tempBalance.ToString(), "YOUR_DES_KEY");
                dbParsLst.Add(new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@EncryptBalance",
                    Value = req.EncryptBalance
                });
            }
            // Product codes "5" and "24" add two more inputs, @sale_amt and @deduct_jf, appended
            // after the output parameters; other codes send neither.
            if (_sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24")
            {
                dbParsLst.Add(new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@sale_amt",
                    Value = req.sale_amt//应付金额
                });
                dbParsLst.Add(new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@deduct_jf",
                    Value = req.deduct_jf
                });
            }
            // The two-slot array is replaced through the out parameter, so what is returned is
            // whatever ExecuteNonQuery assigns, not this preallocated array.
            object[] obj = new object[2];
            // Runs ss_pr_insert_vip_cost on the current customer connection inside tran, so the
            // spend belongs to the transaction the common helper opened.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ss_pr_insert_vip_cost", out obj, dbParsLst.ToArray(), CommandType.StoredProcedure, tran);
            return obj;
        }

        ///<summary>
        ///退货单明细
        ///</summary>
        public List<RefundGoodsResponse> GetRefundGoodsLst(RefundGoodsRequest req, ref object[] obj)
        {
            // @sheet_no is the only input; the refund amount, trade number, source number, @ret
            // and @msg all come back as 255-character VarChar outputs.
            DbPars[] dbPars = new DbPars[] 
            {
                #region dbPars Values

                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    ParameterName = "@sheet_no",
                    Value = req.SheetNo
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size=255,
                    Direction=ParameterDirection.Output,
                    ParameterName = "@ret_amt",
                    Value = ""
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size=255,
                    Direction=ParameterDirection.Output,
                    ParameterName = "@trade_no",
                    Value = ""
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size=255,
                    Direction=ParameterDirection.Output,
                    ParameterName = "@source_no",
                    Value = ""
                },
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size=255,
                    Direction=ParameterDirection.Output,
                    ParameterName = "@ret",
                    Value = ""
                },                          
                new DbPars
                {
                    SqlDbType = SqlDbType.VarChar,
                    Size=255,
                    Direction=ParameterDirection.Output,
                    ParameterName = "@msg",
                    Value = ""
                }   

                #endregion
	        };
            // Returns the detail rows as RefundGoodsResponse, while obj is reassigned through out
            // with the output values, so the array the caller passed by ref is replaced.
            return _dbDataSourceHelper.QueryData<RefundGoodsResponse>(_currCustConStr.Value, "ss_pr_get_ret_detail", out obj, dbPars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        /// 更新会员openId的过程（1.对于微信convertlinecenter和线下都适用；2.自动判断是否微信或者是线下请求：）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int SsPrUpdateVipOpenid(SsPrUpdateVipOpenidRequest req, ref object[] obj)
        {
            // A null or whitespace vipno or openid is sent as an empty string, so the procedure
            // always receives a string for both inputs.
            DbPars[] dbPar = new DbPars[] 
                {
                    #region dbPars Values

                    new DbPars
                    {
                        SqlDbType=SqlDbType.VarChar,
                        Value=string.IsNullOrWhiteSpace(req.vipno)?"":req.vipno,
                        ParameterName="@vip_no"
                    },
                    new DbPars
                    {
                        SqlDbType=SqlDbType.VarChar,
                        Value= string.IsNullOrWhiteSpace(req.openid)?"":req.openid,
                        ParameterName="@openid"
                    },
                    new DbPars
                    {
                        SqlDbType=SqlDbType.VarChar,
                        Size=255,
                        Direction= ParameterDirection.Output,
                        Value= "",
                        ParameterName="@ret"
                    },
                    new DbPars
                    {
                        SqlDbType=SqlDbType.VarChar,
                        Size=255,
                        Direction= ParameterDirection.Output,
                        Value= "",
                        ParameterName="@msg"
                    },
                    #endregion                              
                 };


            // Runs with a null transaction, so the update stands on its own; the caller gets the
            // count returned by ExecuteNonQuery and the @ret and @msg outputs in obj.
            int iResult = _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ss_pr_update_vip_openid", out obj, dbPar, CommandType.StoredProcedure, null);
            return iResult;
        }

        #region V5.0-3 pda获取会员可用余额

        /// <summary>
        /// 获取会员可用余额
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public GetCardbalanchResq GetCardBalanch(GetCardbalanchReq req)
        {

            // Only @vip_no is sent, with null or whitespace replaced by an empty string; this call
            // declares no output parameters.
            DbPars[] dbPar = new DbPars[] 
        {
            #region dbPars Values

            new DbPars
            {
                SqlDbType=SqlDbType.VarChar,
                Value=string.IsNullOrWhiteSpace(req.vip_no)?"":req.vip_no,
                ParameterName="@vip_no"
            },

            #endregion                              
         };
            // Goes through the inherited QueryData rather than _dbDataSourceHelper, passing only
            // the procedure name, parameters and flags; a null result returns null and an empty
            // one returns null through FirstOrDefault.
            var res = QueryData<GetCardbalanchResq>("ss_Pr_get_cardbalanch", dbPar, false, true, false, true);
            if (res == null) return null;
            return res.FirstOrDefault();
        }

        #endregion

        #region V5.0-8  手机PDA获取分店信息
        /// <summary>
        /// 手机PDA获取分店信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<SsPrGetBranchInfo> GetOfflineBranchInfo(SsPrGetBranchInfoRequest req, ref object[] obj)
        {
            // @branch_no is passed exactly as given, without the empty-string substitution used
            // elsewhere, while @branch_name, @ret and @msg are outputs.
            DbPars[] dbPar = new DbPars[] 
                {
                new DbPars
                {
                    SqlDbType=SqlDbType.VarChar,
                    Value=req.BranchNo,
                    ParameterName="@branch_no"
                },
                new DbPars
                {
                    SqlDbType=SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,
                    Value="",
                    ParameterName="@branch_name"
                },
                new DbPars
                {
                    SqlDbType=SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,
                    Value="",
                    ParameterName="@ret"
                },
                new DbPars
                {
                    SqlDbType=SqlDbType.VarChar,
                    Direction=ParameterDirection.Output,
                    Size=255,
                    Value="",
                    ParameterName="@msg"
                },
         
            };
            // Rows map to SsPrGetBranchInfo, and the branch name together with @ret and @msg reach
            // the caller through obj.
            return _dbDataSourceHelper.QueryData<SsPrGetBranchInfo>(_currCustConStr.Value, "ss_pr_get_branch_info",out obj, dbPar, CommandType.StoredProcedure, true);
        }
        #endregion
    }
}
