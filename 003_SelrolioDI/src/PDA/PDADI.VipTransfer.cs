/*
 * Maps handheld-terminal requests for cashiers, tills, items, stock, suppliers, members and
 * transfer requests onto stored procedures and SQL statements. Most public methods copy request
 * fields into DbPars, turning null or blank strings into "", and pass them to the base QueryData
 * or ExecuteScalar helpers, or to _dbDataSourceHelper.ExecuteNonQuery on the current customer
 * connection string. Several item and supplier queries pick a cyravan_ or a pda_ procedure
 * depending on whether the product code is in the WX series. Member payment work can span the
 * store database and a headquarters database whose connection settings are read from
 * ss_pr_get_zb_dbset, so the two are committed or rolled back together.
 */
using Selrolio.Lib;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Selrolio.DI.PDA
{
    public partial class PDADI : BaseDI
    {

        /// <summary>
        /// 获取收银员列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<SsPrGetCashierList> GetCashierList(SsPrGetCashierListRequest req)
        {
            // The branch number is sent as "" when it is null or whitespace, so the procedure
            // always gets a non-null string.
            DbPars[] pars ={
                                new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                 Size=50,
                                ParameterName="@branch_no",
                                Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  }
                            };
            // The same four flags are passed to every procedure query in this class. Rows come
            // back as a typed list.
            return base.QueryData<SsPrGetCashierList>("ss_pr_get_cashierlist", pars, false, true, false, true);
        }

        /// <summary>
        /// 获取收银机列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<Selrolio.Model.Erp.Other.PdaPosCodeModel> SsPrGetCashlist(SsPrGetCashlistRequest req)
        {
            // Unlike the cashier query, no Size is set on this parameter, so its length is left to
            // DbPars and the provider.
            DbPars[] pars ={
                          new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                  ParameterName="@branch_no",
                                  Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  }
                                  };
            // The result type comes from the Other model namespace rather than the PDA one, so the
            // procedure's columns must match PdaPosCodeModel.
            return base.QueryData<Selrolio.Model.Erp.Other.PdaPosCodeModel>("ss_pr_get_cashlist", pars, false, true, false, true);
        }

        /// <summary>
        /// 更新金额核对状态
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int SsPrRefreshRecheckStatus(SsPrRefreshRecheckStatusRequest req, ref object[] obj)
        {
            // resp is never filled or returned. The result comes back only through the return
            // value and obj.
            SsPrRefreshRecheckStatus resp = new SsPrRefreshRecheckStatus();
            // Two inputs, sheet and operator, are followed by two 255-character output parameters,
            // @ret and @msg, which the procedure fills.
            DbPars[] pars = { new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                  ParameterName="@sheet_no",
                                  Value=string.IsNullOrWhiteSpace(req.sheet_no)?"":req.sheet_no,
                                  },
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                  ParameterName="@oper_no",
                                  Value=string.IsNullOrWhiteSpace(req.oper_no)?"":req.oper_no,
                                  },
                              new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                  Size=255,Direction=ParameterDirection.Output,
                                  ParameterName="@ret",
                                  Value="",
                                  },
                              new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                  Size=255,Direction=ParameterDirection.Output,
                                  ParameterName="@msg",
                                  Value="",
                                  }
                              };

            // Runs directly on the current customer connection as a stored procedure. The helper
            // assigns obj through its out argument, and because obj is a ref parameter the caller
            // sees that array after the call.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ss_pr_refresh_recheck_status", out obj, pars, CommandType.StoredProcedure);
        }


        /// <summary>
        /// 获取包含商品信息的数据
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<BitItemInfo2> GetItemListByItemNo(BitItemInfoRequest3 req)
        {
            // The parameter set depends on the product series, so pars is declared first and built
            // in one of two branches.
            DbPars[] pars;
            // For the WX series the lookup is by flow id and branch. Otherwise it is by item
            // number alone.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                // The branch number is bound to @branch_id here, not @branch_no. flow_id is passed
                // as it stands, with no blank check.
                pars = new DbPars[]{
                         new DbPars(){ SqlDbType=SqlDbType.Decimal,
                                 Size=100,
                                ParameterName="@FlowID",
                                Value=req.flow_id,
                                  },
                         new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                 Size=100,
                                ParameterName="@branch_id",
                                Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  }
                            };

                // Any itemno in the request is ignored on this path.
                return base.QueryData<BitItemInfo2>("cyravan_pr_get_item_info_ext", pars, false, true, false, true);
            }
            else
            {
                // @item_no allows up to 2000 characters. Blank input becomes "".
                pars = new DbPars[]{
                              new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=2000,
                                ParameterName="@item_no",
                                 Value=string.IsNullOrWhiteSpace(req.itemno)?"":req.itemno,
                                  }
                };
                // Any branch_no and flow_id in the request are ignored on this path.
                return base.QueryData<BitItemInfo2>("pda_pr_get_item_info_ext", pars, false, true, false, true);

            }
        }

        /// <summary>
        /// 获取包含商品信息的商品数量
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string GetItemCount(BitItemInfoRequest4 req)
        {
            // Uses the same product-series test as GetItemListByItemNo, so the count should come
            // from the procedure family that serves the list.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                DbPars[] pars ={
                              new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=100,
                                ParameterName="@branch_id",
                                Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  }
                };
                // The scalar is returned as a string, so the caller must parse it if a number is
                // needed.
                return base.ExecuteScalar<string>("cyravan_pr_get_item_info_cnt", pars, false, true, false);
            }
            else
            {
                // The non-WX count procedure is called with null parameters, so the count does not
                // depend on branch.
                return base.ExecuteScalar<string>("pda_pr_get_item_info_cnt", null, false, true, false);
            }

        }

        /// <summary>
        /// 查询门店库存
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string GetWarehouseItemPriceCount(WarehouseItemPriceCountRequest req)
        {

            // Counts stock price rows for one branch. The matching list query is
            // GetWarehouseItemPrice.
            DbPars[] pars ={
                              new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=50,
                                ParameterName="@branch_no",
                                 Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  }
            };
            // Returns the count as a string scalar, like the other count methods.
            return base.ExecuteScalar<string>("pda_pr_get_warehouse_item_price_cnt", pars, false, true, false);
        }



        /// <summary>
        /// 查询门店库存
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<WarehouseItemPrice> GetWarehouseItemPrice(WarehouseItemPriceRequest req)
        {

            // This is the only method here that uses req?.: with a null req, req?.branchno is
            // null, IsNullOrWhiteSpace returns true, and "" is bound without touching
            // req.branchno.
            DbPars[] pars ={
                              new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=50,
                                ParameterName="@branch_no",
                                 Value=string.IsNullOrWhiteSpace(req?.branchno)?"":req.branchno,
                                  },new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=50,
                                ParameterName="@item_no",
                                 Value=string.IsNullOrWhiteSpace(req?.itemno)?"":req.itemno,
                                  }
            };
            // With both branch and item bound, the list can be narrowed to one item at one branch.
            return base.QueryData<WarehouseItemPrice>("pda_pr_get_warehouse_item_price_ext", pars, false, true, false, true);

        }

        /// <summary>
        /// 获取商品供应商
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<ItemSup> GetItemSup(ItemSupRequest req)
        {
            // The same two parameters serve both supplier procedures, so they are built once
            // before the product-series branch.
            DbPars[] pars =
                   {
                          new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=50,
                                ParameterName="@branch_no",
                                 Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  },
                          new DbPars(){ SqlDbType=SqlDbType.VarChar,
                                Size=50,
                                ParameterName="@item_no",
                                 Value=string.IsNullOrWhiteSpace(req.itemno)?"":req.itemno,
                                  }
                   };

            // Chooses the cyravan_ procedure for the WX series and the pda_ procedure otherwise,
            // with identical arguments.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                return base.QueryData<ItemSup>("cyravan_pr_get_item_sup_ext", pars, false, true, false, true);
            }
            else
            {
                return base.QueryData<ItemSup>("pda_pr_get_item_sup_ext", pars, false, true, false, true);
            }
        }
        /// <summary>
        /// 获取商品供应商的数量
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public string GetItemSupCount(ItemSupCountRequest req)
        {
            // This parameter sets neither SqlDbType nor Size, so its database type is whatever
            // DbPars and the provider infer from the string value.
            DbPars[] pars =
               {
                              new DbPars(){ ParameterName="@branch_no",
                                 Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,
                                  }
               };
            // The count follows the same product-series split as GetItemSup.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                return base.ExecuteScalar<string>("cyravan_pr_get_item_sup_cnt", pars, false, true, false);

            }
            else
            {
                return base.ExecuteScalar<string>("pda_pr_get_item_sup_cnt", pars, false, true, false);
            }
        }


        #region 增加新会员

        /// <summary>
        /// 增加会员
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int GetNewVip(SsPrNewVipRequest req, ref object[] obj)
        {
            // The first four entries are inputs, with blanks sent as "". The rest are outputs
            // filled by ss_pr_new_vip. @ls_exei allows up to 8000 characters and the others 255.
            // @card_jf is declared VarChar but is seeded with the integer 0.
            DbPars[] pars = {
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@vip_type",
                                               Value=string.IsNullOrWhiteSpace(req.vip_type)?"":req.vip_type,  },
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@tel_phone",
                                                Value=string.IsNullOrWhiteSpace(req.tel_phone)?"":req.tel_phone,},
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@ls_exeo",
                                                Value=string.IsNullOrWhiteSpace(req.ls_exeo)?"":req.ls_exeo,},
                                     new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@branch_no",
                                               Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no,},
                                 new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=8000,ParameterName="@ls_exei",
                                               Value="",},
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@ret",
                                               Value="",},
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@msg",
                                               Value="",},
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@card_no",
                                               Value="",},
                                     new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output,Size=255,ParameterName="@card_name",
                                               Value="",},
                                     new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output, Size=255,ParameterName="@card_jf",
                                               Value=0,},
                                       new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output,Size=255,ParameterName="@type_no",
                                               Value="",},
                                       new DbPars(){ SqlDbType=SqlDbType.VarChar,Direction=ParameterDirection.Output,Size=255,ParameterName="@type_nam",
                                               Value="",}
                    };
            // Runs on the current customer connection. The procedure's outputs are reached through
            // obj, which the helper assigns.
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ss_pr_new_vip", out obj, pars, CommandType.StoredProcedure);
        }
        #endregion

        /// <summary>
        /// 新会员类型选择
        /// </summary>
        public List<SsPrGetVipType> GetVipTypeList(SsPrGetVipTypeListRequest req)
        {
            // Called with no parameters, so the list is the same for every request.
            return base.QueryData<SsPrGetVipType>("ss_pr_get_viptype_list", null, false, true, false, true);
        }

        #region 总部调拨

        /// <summary>
        /// 获取调拨申请单主档
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<TransferRequestMasterResp> GetTransferRequestMasterList(TransferRequestMasterRequest req)
        {
            // Filters transfer-request headers by approval date and branch. Both values are
            // strings, and blanks become "".
            DbPars[] pars ={
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@approve_date",
                                               Value=string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date},
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@branch_no",
                                                Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no}
                    };
            // The detail counterpart is GetTransferRequestDetailList, which takes the same two
            // filters.
            return base.QueryData<TransferRequestMasterResp>("pda_pr_get_transferrequest_master", pars, false, true, false, true);
        }


        /// <summary>
        /// 获取调拨申请单明档
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<TransferRequestDetailResp> GetTransferRequestDetailList(TransferRequestDetailRequest req)
        {

            // Uses the same approve-date and branch filters as the header query, so header and
            // detail lists describe the same sheets.
            DbPars[] pars ={
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@approve_date",
                                               Value=string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date},
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,ParameterName="@branch_no", Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no}
                    };
            // Each returned row is a line of one of the sheets selected by those filters.
            return base.QueryData<TransferRequestDetailResp>("pda_pr_get_transferrequest_detail", pars, false, true, false, true);
        }

        /// <summary>
        /// 调拨申请单保存
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int TransferRequestUpload(TransferRequestRequest req)
        {

                //删除
                DeleteRowByColumn("co_t_transferrequest_master_add", "sheet_no", req.master.sheet_no);
                //保存mast
                var stm = new StringBuilder();
                // The master row is inserted with parameterized SQL text, not a procedure.
                // req.master must be non-null, because sheet_no is read from it before any check.
                stm.Append("insert into co_t_transferrequest_master_add(sheet_no,in_branch_no,out_branch_no,oper_id,oper_date,total_amt,up_flag,approve_flag)");
                // The VALUES placeholders match the column list one-for-one and in order, so the
                // DbPars names below must stay in step with both.
                stm.Append(" values (@sheet_no,@in_branch_no,@out_branch_no,@oper_id,@oper_date,@total_amt,@up_flag,@approve_flag)");
                // The first flag is true wherever raw SQL text is passed in this class and false
                // where a procedure name is passed. The row count returned here is discarded.
                base.ExecuteNonQuery(stm.ToString(),
                new DbPars[] {
                           new DbPars(){SqlDbType=SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no},
                           new DbPars(){SqlDbType=SqlDbType.VarChar,Size=50, ParameterName="@in_branch_no",Value=string.IsNullOrWhiteSpace(req.master.in_branch_no)?"":req.master.in_branch_no},
                           new DbPars(){SqlDbType=SqlDbType.VarChar,Size=50, ParameterName="@out_branch_no",Value=string.IsNullOrWhiteSpace(req.master.out_branch_no)?"":req.master.out_branch_no},
                           new DbPars(){SqlDbType=SqlDbType.VarChar,Size=50,ParameterName="@oper_id",Value=string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id},
                           new DbPars(){SqlDbType=SqlDbType.VarChar, ParameterName="@oper_date",Value=string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date},
                           new DbPars(){SqlDbType=SqlDbType.Decimal, ParameterName="@total_amt",Value=req.master.total_amt},
                           new DbPars(){SqlDbType=SqlDbType.Decimal,ParameterName="@up_flag",Value=req.master.up_flag},
                           new DbPars(){SqlDbType=SqlDbType.VarChar,ParameterName="@approve_flag",Value=string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag}
                    }, true, false, true, false);
                //保存detail
                if (req.detail != null && req.detail.Count > 0)
                {
                    // Old detail rows are deleted only when new ones are sent. An upload with no
                    // detail list leaves any stored lines for that sheet in place.
                    DeleteRowByColumn("co_t_transferrequest_detail_add", "sheet_no", req.master.sheet_no);

       
                    // The StringBuilder is reused. Clear drops the master SQL before the detail
                    // statement is built.
                    stm.Clear();
                    // The SQL text is built once and reused for every detail row. Only the
                    // parameter values change on each pass.
                    stm.Append("insert into co_t_transferrequest_detail_add(flow_id,sheet_no,item_no,item_subno,unit_no,unit_factor,actural_price,actural_qty,sub_amt)");
                    stm.Append(" values (@flow_id,@sheet_no,@item_no,@item_subno,@unit_no,@unit_factor,@actural_price ,@actural_qty,@sub_amt )");
                    // Each detail row is inserted by its own call. The sheet number comes from the
                    // detail object, not from req.master.
                    foreach (TransferRequestDetail detail in req.detail)
                    {
                        // Decimal fields are passed through unchecked, so null or zero values
                        // reach the table as they are.
                        base.ExecuteNonQuery(stm.ToString(),
                               new DbPars[] {
                           new DbPars(){ SqlDbType=SqlDbType.Decimal,Size=50, ParameterName="@flow_id",Value=detail.flow_id},
                           new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(detail.sheet_no)?"":detail.sheet_no},
                           new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=50, ParameterName="@item_no",Value=string.IsNullOrWhiteSpace(detail.item_no)?"":detail.item_no},
                           new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=50,ParameterName="@item_subno",Value=string.IsNullOrWhiteSpace(detail.item_subno)?"":detail.item_subno},
                           new DbPars(){ SqlDbType=SqlDbType.VarChar, Size=50,ParameterName="@unit_no",Value=string.IsNullOrWhiteSpace(detail.unit_no)?"":detail.unit_no},
                           new DbPars(){ SqlDbType=SqlDbType.Decimal, ParameterName="@unit_factor",Value=detail.unit_factor},
                           new DbPars(){ SqlDbType=SqlDbType.Decimal, ParameterName="@actural_price",Value=detail.actural_price},
                           new DbPars(){ SqlDbType=SqlDbType.Decimal, ParameterName="@actural_qty",Value=detail.actural_qty},
                           new DbPars(){ SqlDbType=SqlDbType.Decimal, ParameterName="@sub_amt",Value=detail.sub_amt}
                               }, true, false, true, false);
                    }
                }

                //保存申请单到co_service_demand，co_t_lock_demand_head，co_t_lock_demand_line
                return base.ExecuteNonQuery("pda_pr_insert_transferrequest",
                new DbPars[] {
                           new DbPars(){SqlDbType=SqlDbType.VarChar,Size=50, ParameterName="@sheet_no",Value=string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no}
                }, false, false, true, false);

        }

        #endregion


        /// <summary>
        /// 要货单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<BegGoodsFormMaster> GetBegGoodsFormMasterList(BegGoodsFormRequest req)
        {

            // These parameters are VarChar with Size 8000, wider than those used in the
            // transfer-request queries above.
            DbPars[] pars ={
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@approve_date",
                                               Value=string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date},
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@branch_no",
                                                Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no}
                    };
            // The procedure name, pda_pr_get_transfer_request_master, differs from
            // pda_pr_get_transferrequest_master used above, so the two methods hit different
            // procedures.
            return base.QueryData<BegGoodsFormMaster>("pda_pr_get_transfer_request_master", pars, false, true, false, true);
        }

        /// <summary>
        /// Returns the detail lines for the same approve-date and branch filters as
        /// GetBegGoodsFormMasterList, using the same request type.
        /// </summary>
        public List<BegGoodsFormDetail> GetBegGoodsFormDetailList(BegGoodsFormRequest req)
        {
            DbPars[] pars ={
                                   new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@approve_date",
                                               Value=string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date},
                                  new DbPars(){ SqlDbType=SqlDbType.VarChar,Size=8000,ParameterName="@branch_no", Value=string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no}
                    };
            // Calls pda_pr_get_transfer_request_detail with the same two parameters as the master
            // query.
            return base.QueryData<BegGoodsFormDetail>("pda_pr_get_transfer_request_detail", pars, false, true, false, true);
        }

        #region 会员付款，会员退款，会员存款的事务处理

        /// <summary>
        /// 会员付款，退款，存款
        /// </summary>
        /// <param name="curAction"></param>
        /// <param name="reqList"></param>
        /// <returns></returns>
        private Tuple<bool, string> VipCostOrRefundOrDepositOrIntegralCommonTran<R, T>(Func<R, IDbTransaction, object[]> curAction, List<R> reqList, Action<T, IDbTransaction> otherAction = null, T arg2 = default)
        {

            // Runs curAction for each request inside a store transaction, and inside a
            // headquarters transaction too when one is configured. Both are committed only if
            // every call succeeds. In each returned array, slot 0 holds "0" for failure and slot 1
            // holds the message.
            IDbTransaction mdMcs = null;//门店数据库事务对象
            //获取总部连接事务对象
            IDbTransaction hqMcs = null;//总部数据库事务对象
            // The connections are captured separately so the finally block can close them after
            // the transactions have been committed or rolled back.
            IDbConnection mdConn = null, hqConn = null;

            try
            {

                // Headquarters work is considered only for YS_ZY-series products running as a
                // sub-branch. Every other setup uses the store transaction alone.
                if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) && BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
                {
                    // Only the first row of the headquarters database settings is used. No rows
                    // means no headquarters transaction.
                    var resultDbsetPos = base.QueryData<VipDbConnectResponse>("ss_pr_get_zb_dbset", null, false, true, false, true);

                    VipDbConnectResponse pos = resultDbsetPos?.FirstOrDefault();
                    // The headquarters switch is on only when pos_vip_HQ00 equals "1".
                    if (pos != null && pos.pos_vip_HQ00 == "1")
                    {
                        // A missing host throws before any transaction is open. The catch block
                        // then has nothing to roll back, and it logs and rethrows.
                        if (string.IsNullOrWhiteSpace(pos.posvip_hqip))
                        {
                            throw new Exception("erp【启用非IC会员卡总部付款】参数设置错误");
                        }
                        //总部连接字符串
                        hqMcs = _dbDataSourceHelper.BeginTransaction("Data Source=" + pos.posvip_hqip + "," + pos.posvip_hqport + ";User ID=<db_user>;Password=<db_password>; Initial Catalog=" + pos.posvip_hqdb);//获取总部数据库事务对象
                        // The headquarters transaction is opened before the store one.
                        hqConn = hqMcs?.Connection;

                    }

                }
                // The store transaction is always opened. With no headquarters setup, everything
                // below runs against this transaction alone.
                mdMcs = _dbDataSourceHelper.BeginTransaction(_currCustConStr.Value);//获取门店数据库事务对象
                mdConn = mdMcs?.Connection;

                // exec starts true and turns false at the first failure. msg then holds the text
                // returned to the caller.
                bool exec = true;
                string msg = string.Empty;

                object[] mdObj = null;
                object[] hqObj = null;

                // Stops at the first failing request. With three requests where the second fails
                // at the store, msg becomes "门店 " plus that message, the third request never runs,
                // and both transactions roll back.
                foreach (var item in reqList)
                {

                    // The same request is sent to both databases. The store call comes first, so
                    // it has already run when the headquarters call fails.
                    mdObj = curAction.Invoke(item, mdMcs);
                    if (hqMcs != null)
                    {//总部连接存在
                        hqObj = curAction.Invoke(item, hqMcs);

                        // Moves on to the next request only when neither result reports "0".
                        if (!(mdObj[0]?.ToString() == "0") && !(hqObj[0]?.ToString() == "0"))
                        {//门店跟总部都成功就继续
                            continue;
                        }

                        exec = false;
                        // A store failure is reported first, even if headquarters failed too.
                        if (mdObj[0]?.ToString() == "0")
                        {
                            msg = "门店 " + mdObj[1]?.ToString();
                            break;
                        }
                        else if (!(hqObj[0]?.ToString() == "0"))
                        {
                            break;
                        }
                        else
                        {
                            // At this point the store result is not "0", so the headquarters
                            // result must be "0". Its message is used, prefixed with 总部.
                            msg = "总部 " + hqObj[1]?.ToString();
                        }
                        break;
                    }
                    else
                    {//门店只连接
                        // Store only: a "0" status stops the loop and uses the store message
                        // without a prefix.
                        if (mdObj[0]?.ToString() == "0")
                        {
                            exec = false;
                            msg = mdObj[1]?.ToString();
                            break;
                        }

                    }
                }

                // otherAction runs after the loop whether or not it failed, and only on the store
                // transaction. Its work is therefore committed or rolled back together with the
                // store changes.
                if (otherAction != null)
                {
                    otherAction.Invoke(arg2,mdMcs);
                }

                // The store is committed first and headquarters second, in two separate commits.
                // An error in the second commit reaches the catch block after the store commit has
                // already happened.
                if (exec)
                {//提交事务
                    mdMcs.Commit();
                    if (hqMcs != null)
                    {
                        hqMcs.Commit();
                    }
                    // On success the message is the fixed text "成功", not a message from either
                    // database.
                    return new Tuple<bool, string>(exec, "成功");
                }
                else
                {//回滚
                    // Both transactions are rolled back. The Tuple carries false and the failure
                    // message back to the caller instead of throwing.
                    mdMcs.Rollback();
                    if (hqMcs != null)
                    {
                        hqMcs.Rollback();
                    }
                    return new Tuple<bool, string>(exec, msg);
                }
            }
            catch (Exception e)
            {
                // A rollback is tried only while the transaction still reports a connection.
                if (mdMcs != null && mdMcs.Connection != null)
                {//回滚
                    mdMcs.Rollback();
                }
                if (hqMcs != null && hqMcs.Connection != null)
                {
                    hqMcs.Rollback();
                }
                // The exception is logged to the channel before it is rethrown, so callers still
                // see the failure.
                Selrolio.Lib.Helper.SysLogHelper.Error(_sysLogChannel, e);
                throw e;
            }
            finally
            {
                // Both captured connections are closed on every exit path. A failure while closing
                // is logged and rethrown, which replaces any result or exception already on its
                // way out.
                try
                {
                    if (mdConn != null)
                    {//释放
                        mdConn.Close();
                    }

                    if (hqConn != null)
                    {//释放
                        hqConn.Close();
                    }
                }
                catch (Exception e)
                {
                    Selrolio.Lib.Helper.SysLogHelper.Error(_sysLogChannel, e);
                    throw e;
                }

            }

        }
        #endregion



        /// <summary>
        /// 会员付款，退款，存款查询
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public VipPayResponse GetVipPayDetail(VipPayRequest req)
        {
            // conStr stays null unless a headquarters connection is configured and enabled. It
            // decides below whether the headquarters query runs.
            string conStr = null;
            try
            {
                // This test also admits product code "6", which the transaction method above does
                // not. The sub-branch and pos_vip_HQ00 checks follow the same pattern.
                if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "6")
                {
                    if (BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
                    {
                        var resultDbsetPos = base.QueryData<VipDbConnectResponse>("ss_pr_get_zb_dbset", null, false, true, false, true);

                        VipDbConnectResponse pos = resultDbsetPos?.FirstOrDefault();
                        if (pos != null && pos.pos_vip_HQ00 == "1")
                        {//启用非IC会员卡总部付款
                            if (string.IsNullOrWhiteSpace(pos.posvip_hqip))
                            {
                                // Thrown inside the try block, so the catch block logs it before
                                // rethrowing.
                                throw new Exception("erp【启用非IC会员卡总部付款】参数设置错误");
                            }
                            //总部连接字符串
                            conStr = "Data Source=" + pos.posvip_hqip + "," + pos.posvip_hqport + ";User ID=<db_user>;Password=<db_password>; Initial Catalog=" + pos.posvip_hqdb;
                        }

                    }
                }
                // The store query always runs, on the current customer connection, even when the
                // headquarters result will be returned instead.
                VipPayResponse  mobj = GetVipPayDetailByProcedure(req, _currCustConStr.Value);//门店

                // When headquarters is configured, its result is returned. The store result is
                // used only to decide whether to sync.
                if (!string.IsNullOrWhiteSpace(conStr))//总部
                {
                    //总部
                    VipPayResponse hobj = GetVipPayDetailByProcedure(req, conStr);

                    // The sync runs only when headquarters returns ret "1", the store returns ret
                    // "2", and headquarters supplies non-blank ls_exei text.
                    if (hobj?.ret?.ToString() == "1")
                    {//需要同步到门店
                        if (mobj?.ret?.ToString() == "2")
                        {
                            if (!string.IsNullOrWhiteSpace(hobj?.ls_exei))
                            {
                                //执行sql同步到门店
                                base.ExecuteNonQuery(hobj?.ls_exei, null, true, false, true, false);
                                // The synced SQL text is written to the debug log after it runs.
                                SysLogHelper.Debug(_sysLogChannel, "GetVipPayDetail总部sql同步到门店", hobj?.ls_exei);
                            }
                        }
                    }
                    // The headquarters response is returned whether or not the sync took place.
                    return hobj;
                }
                else
                {
                    // With no headquarters connection string, the store response is the result.
                    return mobj;
                }
            }
            catch (Exception e)
            {
                // Errors from either query or from the sync are logged here and rethrown.
                SysLogHelper.Error(_sysLogChannel, e);
                throw e;
            }

        }
    }
}
