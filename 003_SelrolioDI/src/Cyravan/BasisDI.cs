/*
 * Runs stored procedures and a few inline SQL statements for branch lists, row-version stamps,
 * regions, templates, shopping carts, branch areas and barcode/label printing. Every method
 * follows the same path: it packs its arguments into named DbPars entries, mostly VarChar with
 * size 500. It then hands them to an inherited call and returns either a typed list or a raw
 * DataSet. The only shared input is the product code on _sysLogChannel, which decides whether
 * optional parameters are appended before the call. Label printing has a write path and a read
 * path keyed by the same FlowId: InsertPrintData bulk-copies item rows and GetItemPrintData
 * queries by that id.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    /// <summary>
    /// Declares no fields of its own, so calls need no particular order. It relies on BaseDI for
    /// QueryData (typed and DataSet overloads), ExecuteScalar, ExecuteNonQuery, _sysLogChannel,
    /// _dbDataSourceHelper and _currCustConStr.
    /// </summary>
    public class BasisDI : BaseDI
    {
        /// <summary>
        /// The channel goes straight to BaseDI; every product-code check below reads
        /// _sysLogChannel.productCode rather than anything stored here.
        /// </summary>
        public BasisDI(SysLogChannel sysLogChannel) : base(sysLogChannel) { }




        /// <summary>
        /// 获取门店列表
        /// </summary>
        /// <param name="rowVersion"></param>
        /// <returns></returns>
        public List<MaPrGetBranchListResp> GetBranchList(string rowVersion)
        {
            // rowVersion is passed as given, with no blank-to-empty normalization, so a null
            // argument reaches the parameter unchanged. The typed QueryData overload maps the
            // result rows onto MaPrGetBranchListResp.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@row_version",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=rowVersion
                               }
                            };
            List<MaPrGetBranchListResp> lst = this.QueryData<MaPrGetBranchListResp>("ma_pr_get_branch_list", pars);
            return lst;
        }

        /// <summary>
        /// 获取门店列表2
        /// </summary>
        /// <param name="operid"></param>
        /// <returns></returns>
        public DataSet GetBranchList2(string operid)
        {
            // Same single-parameter shape as GetBranchList but keyed on operid. It returns the
            // untyped DataSet, so callers read tables and columns themselves.
            DbPars[] pars = {
                            new DbPars {
                                ParameterName="@operid",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value= operid
                            }
                            };
            DataSet ds = QueryData("ma_pr_get_branch_list2", pars);

            return ds;
        }


        /// <summary>
        /// 获取门店列表查询
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public List<MaPrGetBranchListQueryResp> GetBranchListQuery(string operId, string sheetType, string columnType, string branchNo,string deliveryFlag)
        {
            // Each argument is normalized so that null, empty or whitespace becomes "". For
            // example, a branchNo of "  " is sent as "" and the procedure never sees null for
            // these four parameters. A List is used instead of an array so an extra parameter can
            // be appended below.
            List<DbPars> dbpars = new List<DbPars>{
                               new DbPars {
                                    ParameterName="@OperId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                   Value=String.IsNullOrWhiteSpace(operId)?"":operId
                               },
                               new DbPars {
                                    ParameterName="@SheetType",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                   Value=String.IsNullOrWhiteSpace(sheetType)?"":sheetType
                               },
                               new DbPars {
                                    ParameterName="@ColumnType",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                   Value=String.IsNullOrWhiteSpace(columnType)?"":columnType
                               },
                               new DbPars {
                                    ParameterName="@BranchNo",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                   Value=String.IsNullOrWhiteSpace(branchNo)?"":branchNo
                               }
                 };

            // @DeliveryFlag is appended only when the product code is "22" or "18", or when
            // IsWXSerie accepts it. For every other product the procedure gets four parameters and
            // no @DeliveryFlag at all. Unlike the four above, deliveryFlag is not normalized, so
            // null passes through.
            if (_sysLogChannel.productCode == "22" || Model.Sys.ProductCodeType.IsWXSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "18")
            {
                dbpars.Add(new DbPars
                {
                    ParameterName = "@DeliveryFlag",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = deliveryFlag
                });
            }


            // ToArray is needed because QueryData takes an array; the list order is the order the
            // parameters are supplied.
            List<MaPrGetBranchListQueryResp> lst = this.QueryData<MaPrGetBranchListQueryResp>("ma_pr_get_branch_list_query", dbpars.ToArray());
            return lst;
        }


        /// <summary>
        /// 获取子公司特价商品数量
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetDcBranchItemQty(GetDcBranchItemQtyReq req)
        {
            // req is dereferenced directly, so a null req throws NullReferenceException before any
            // database call. The DbranchNo and ItemId values are passed without blank
            // normalization.
            List<DbPars> dbs = new List<DbPars>{
                                new DbPars {
                                    ParameterName="@Dbranch_no",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.DbranchNo
                               }, new DbPars {
                                    ParameterName="@ItemId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.ItemId
                               }
            };

            // Wrapping both the list and the code in commas makes this a whole-token match rather
            // than a substring match. Code "18" becomes ",18," and is found, while code "8"
            // becomes ",8," and is not, though "8" occurs inside "18". A null code yields ",," and
            // never matches. Only product "18" therefore adds @branch_no.
            if (",18,".Contains("," + _sysLogChannel.productCode + ","))
            {
                dbs.Add(new DbPars
                {
                    ParameterName = "@branch_no",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = req.BranchNo
                });
            }

            DataSet ds = this.QueryData("ma_pr_get_dcbranchitem_qty", dbs.ToArray());

            return ds;
        }


        /// <summary>
        /// 获取联盟商城门店详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetLeagueBranchCredit(GetLeagueBranchCreditReq req)
        {
            // Always sends the same three parameters, with no product-code variation and no
            // normalization of the request fields.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@OperId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.OperId
                               },
                               new DbPars {
                                    ParameterName="@BranchNo",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.BranchNo
                               },
                               new DbPars {
                                    ParameterName="@Dbranch_no",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.DbranchNo
                               }
                 };
            DataSet ds = this.QueryData("ma_pr_get_leaguebranch_credit", pars);
            return ds;
        }


        /// <summary>
        /// 获取门店的赊购额度
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<MaPrGetPaymentListResp> GetPaymentList(MaPrGetPaymentListReq req)
        {
            // Passes null instead of a parameter array, so the procedure is called with no
            // parameters and the result depends only on the connection's data.
            List<MaPrGetPaymentListResp> ds = this.QueryData<MaPrGetPaymentListResp>("ma_pr_get_payment_list", null);
            return ds;
        }

        /// <summary>
        /// 获取门店的赊购清单
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetPaymentListsPay(GetPaymentListsPayReq req)
        {
            // Same parameterless call as GetPaymentList, but returns the untyped DataSet.
            DataSet ds = this.QueryData("ma_pr_get_payment_lists_pay", null);
            return ds;
        }


        /// <summary>
        /// 获取门店·（返回最大行版本号）
        /// </summary>
        /// <returns></returns>
        public string GetDownStamp(string tableNo)
        {
            // The table number is normalized, so a null or blank tableNo is sent as "".
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@table_No",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=String.IsNullOrWhiteSpace(tableNo)?"":tableNo
                               }
                            };
            List<MaPrGetDownStampResp> lst = this.QueryData<MaPrGetDownStampResp>("ma_pr_get_down_stamp", pars);
            // The null-conditional chain covers three cases at once: a null list, an empty list,
            // and a first row whose MaxRowVersion is null. All three leave str null.
            var str = lst?.FirstOrDefault()?.MaxRowVersion;
            // Falls back to "0" so callers always get a non-null stamp. A table with no rows yet
            // therefore reads as version "0", not as a missing value.
            if (str == null)
            {
                str = "0";
            }
            return str;
        }

        /// <summary>
        /// 下载数据按门店分开
        /// </summary>
        /// <param name="tableNo"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        public string GetDownStampNew(string tableNo, string branchNo,string templateNo,string classId)
        {

            // Extends GetDownStamp with a per-branch filter. Both the table and branch numbers are
            // normalized to "" when blank.
            List<DbPars> dbs = new List<DbPars> { 
                                new DbPars {
                                    ParameterName="@table_No",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=String.IsNullOrWhiteSpace(tableNo)?"":tableNo
                               },
                                new DbPars {
                                   ParameterName="@branchno",
                                   SqlDbType=System.Data.SqlDbType.VarChar,
                                   Size=500,
                                   Value=String.IsNullOrWhiteSpace(branchNo)?"":branchNo}
                               };
            // Only product codes "2" and "27" add @templateNo and @ClassId, using the same
            // comma-token match described above, so "7" or "22" do not qualify. Those two values
            // are also normalized from blank to "".
            if (",2,27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                dbs.Add(new DbPars
                {
                    ParameterName = "@templateNo",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = String.IsNullOrWhiteSpace(templateNo) ? "" : templateNo
                });
                dbs.Add(new DbPars
                {
                    ParameterName = "@ClassId",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = String.IsNullOrWhiteSpace(classId) ? "" : classId
                });
            }
            // Reads the result with the same fallback as GetDownStamp: no list, no row or a null
            // MaxRowVersion all return "0".
            List<MaPrGetDownStampResp> lst = this.QueryData<MaPrGetDownStampResp>("ma_pr_get_down_stamp_new", dbs.ToArray());
            var str = lst?.FirstOrDefault()?.MaxRowVersion;
            if (str == null)
            {
                str = "0";
            }
            return str;
        }

        /// <summary>
        /// 获取地区列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetRegionList(MaPrGetRegionListReq req)
        {
            // A single @AreaType parameter is taken straight from req, so a null req throws before
            // the query.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@AreaType",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.AreaType
                               }
                            };
            DataSet ds = this.QueryData("ma_pr_get_region_list", pars);
            return ds;
        }


        /// <summary>
        /// 获取行业接口URL列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetSystemList(MaPrGetSystemListReq req)
        {
            // Parameterless procedure call that returns the whole DataSet.
            DataSet ds = this.QueryData("ma_pr_get_system_list", null);
            return ds;
        }


        /// <summary>
        /// 获取当前行业的系统参数链接配置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetConfigValue(string key)
        {
            // The key is the only parameter and is not normalized, so a null key is passed through
            // as null.
            DbPars[] pars = {
                               new DbPars
                               {
                                    ParameterName="@key",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=key
                               }
                            };
            // Inline SQL text rather than a stored procedure. The key stays a bound parameter
            // instead of being concatenated into the string.
            string sql = "select sys_var_value from sys_t_system where sys_var_id=@key";
            // Returns the single scalar as a string. What happens when no row matches depends on
            // the inherited ExecuteScalar.
            string confValue =  this.ExecuteScalar<string>(sql, pars, true, true, false);
            return confValue;
        }


        /// <summary>
        /// 获取条码打印列表表头
        /// </summary>
        /// <param name="SheetNo">单据编号</param>
        public List<MaPrGetPrintCodeInfoResp> GetPrintCodeInfo(string SheetNo)
        {
            // The sheet number is normalized to "" when blank.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@sheet_no",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(SheetNo)?"":SheetNo
                               }
                 };
            // Header rows for barcode printing, mapped onto MaPrGetPrintCodeInfoResp.
            List<MaPrGetPrintCodeInfoResp> lst = this.QueryData<MaPrGetPrintCodeInfoResp>("ma_pr_get_print_code_info", pars);
            return lst;
        }


        /// <summary>
        /// 获取条码打印单据列表
        /// </summary>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="OperId">操作员</param>
        public List<MaPrGetPrintCodeListResp> GetPrintCodeList(string BeginDate, string EndDate, string OperId, string BranchNo)
        {
            // Dates are passed as VarChar strings, not date types, so their format is whatever the
            // caller supplies. Blank values become "".
            List<DbPars> pars = new List<DbPars>{
                               new DbPars {
                                    ParameterName="@begin_date",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(BeginDate)?"":BeginDate
                               },
                               new DbPars {
                                    ParameterName="@end_date",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(EndDate)?"":EndDate
                               },
                               new DbPars {
                                    ParameterName="@OperId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(OperId)?"":OperId
                               }
                 };

            // The condition is inverted compared with the other checks: @BranchNo is appended only
            // when the product is NOT in the IsWXAllSerie set. BranchNo itself is not normalized.
            if (!Model.Sys.ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                pars.Add(new DbPars
                {
                    ParameterName = "@BranchNo",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = BranchNo
                });
            }
            List<MaPrGetPrintCodeListResp> lst = this.QueryData<MaPrGetPrintCodeListResp>("ma_pr_get_print_code_list", pars.ToArray());
            return lst;
        }

        /// <summary>
        /// 插入打印数据
        /// </summary>
        public void InsertPrintData(MaPrItemPrintReq req)
        {
            // Builds an in-memory table with five string columns. Rows below fill it by index, so
            // dr[0] to dr[4] must stay aligned with this column order.
            DataTable dt2 = new DataTable();
            dt2.Columns.Add("FlowId", typeof(string));
            dt2.Columns.Add("ItemId", typeof(string));
            dt2.Columns.Add("ItemSubno", typeof(string));
            dt2.Columns.Add("SheetNo", typeof(string));
            dt2.Columns.Add("BranchId", typeof(string));
            // Only ItemId and ItemSubno vary per row; FlowId, SheetNo and BranchNo are copied onto
            // every row from req. A null req.Items throws NullReferenceException here. An empty
            // Items list produces a table with columns but no rows.
            foreach (var item in req.Items)
            {
                DataRow dr = dt2.NewRow();
                dr[0] = req.FlowId;
                dr[1] = item.ItemId;
                dr[2] = item.ItemSubno;
                dr[3] = req.SheetNo;
                dr[4] = req.BranchNo;
                dt2.Rows.Add(dr);
            }
            // The whole table is sent in one bulk operation through the base helper, using the
            // current customer connection string and "ma_pr_getItemPrint_list" as the target name.
            this._dbDataSourceHelper.BulkCopy(this._currCustConStr.Value, dt2, "ma_pr_getItemPrint_list");
        }


        /// <summary>
        /// 获取指定唯一行的大标签打印数据
        /// </summary>
        public DataSet GetItemPrintData(MaPrItemPrintReq req)
        {
            // Keyed by req.FlowId, the same value InsertPrintData writes onto every bulk-copied
            // row. A blank FlowId is sent as "".
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@flowid",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.FlowId)?"":req.FlowId
                               }
                 };
            DataSet ds = this.QueryData("ma_pr_getItemPrintData", pars);
            return ds;
        }


        /// <summary>
        /// 获取大标签打印列配置
        /// </summary>
        public List<MaPrItemPrintResp> GetItemPrintColumn(ItemPrintColumnReq req)
        {
            // Parameterless call that returns the column configuration as a typed list.
            var JsonData = this.QueryData<MaPrItemPrintResp>("ma_pr_getItemPrintColumn", null);
            return JsonData;
        }

        /// <summary>
        /// 获取购物车列表
        /// </summary>
        public DataSet GetShoppingCartList(ShoppingCartReq req)
        {
            // The eight base parameters are always sent. The paging values are typed Int, and the
            // others are passed from req without normalization.
            List<DbPars> dbPars = new List<DbPars>{
                               new DbPars {
                                    ParameterName="@BranchId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.BranchNo
                               },
                               new DbPars {
                                    ParameterName="@SupNo",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.SupNo
                               },
                               new DbPars {
                                    ParameterName="@BillType",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.BillType
                               },
                               new DbPars {
                                    ParameterName="@OperId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.OperId
                               },
                               new DbPars {
                                    ParameterName="@Itemcls",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.Itemcls
                                },
                                new DbPars {
                                    ParameterName="@SeacharData",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.SeacharData
                                },
                                new DbPars {
                                    ParameterName="@pageIndex",
                                    SqlDbType=System.Data.SqlDbType.Int,
                                    Size=500,
                                    Value=req.PageIndex
                                },
                                new DbPars {
                                    ParameterName="@pageSize",
                                    SqlDbType=System.Data.SqlDbType.Int,
                                    Size=500,
                                    Value=req.PageSize
                                }
            };
            // @DCBranchID is added only for products in the IsWXAllSerie set, with code "15"
            // explicitly excluded even if that set contains it.
            if (Model.Sys.ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) && _sysLogChannel.productCode != "15")
            {
                dbPars.Add(new DbPars
                {
                    ParameterName = "@DCBranchID",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = req.DCBranchId
                });
            }

            // These two Int parameters are added for every product, after the optional @DCBranchID
            // and before the product-specific ones below.
            dbPars.Add(new DbPars
            {
                ParameterName = "@ShowZeroStockItem",
                SqlDbType = System.Data.SqlDbType.Int,
                Size = 500,
                Value = req.ShowZeroStockItem
            });
            dbPars.Add(new DbPars
            {
                ParameterName = "@ItemOrderType",
                SqlDbType = System.Data.SqlDbType.Int,
                Size = 500,
                Value = req.ItemOrderType
            });


            // @ItemDeptno, with size 200, is added only for codes "9", "2" and "27". A blank
            // department number is sent as "".
            if (",9,2,27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                dbPars.Add(new DbPars
                {
                    ParameterName = "@ItemDeptno",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 200,
                    Value = string.IsNullOrWhiteSpace(req.ItemDeptno) ? "" : req.ItemDeptno
                });
            }

            // @ShowZeroNumItem is added for the ten codes in this list. Code "15", excluded from
            // @DCBranchID above, is included here. For example, product "2" gets both @ItemDeptno
            // and @ShowZeroNumItem, while product "9" gets only @ItemDeptno.
            if (",4,2,27,5,24,18,32,19,15,21,".Contains("," + _sysLogChannel.productCode + ","))
            {
                dbPars.Add(new DbPars
                {
                    ParameterName = "@ShowZeroNumItem",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 200,
                    Value = string.IsNullOrWhiteSpace(req.ShowZeroNumItem) ? "" : req.ShowZeroNumItem
                });
            }

            // The procedure receives between 10 and 13 parameters depending on the product code,
            // in the order they were appended.
            DataSet ds = this.QueryData("ma_pr_get_ShoppingCar_list", dbPars.ToArray());
            return ds;
        }

        /// <summary>
        /// 条码打印
        /// </summary>
        /// <param name="sheetNo">单据编号</param>
        public List<MaPrInsertPrintCodeResp> InsertPrintCode(string sheetNo)
        {
            // The sheet number is normalized to "" when blank.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@sheet_no",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(sheetNo)?"":sheetNo
                               }
                 };
            // Despite the insert-style procedure name, the result is read back as a typed list of
            // MaPrInsertPrintCodeResp.
            List<MaPrInsertPrintCodeResp> lst = this.QueryData<MaPrInsertPrintCodeResp>("ma_pr_insert_print_code", pars);
            return lst;
        }


        /// <summary>
        /// 插入条码打印主表数据
        /// </summary>
        public int InsertPrintCodeMaster(MaTPrintCodeMasterReq req)
        {
            // Inline INSERT text. Its placeholders bind to the parameters below by name, so the
            // array order does not need to match the column list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"INSERT INTO ma_t_print_code_master([sheetno],[branchId],[operdate],[operid],[memo])VALUES(@sheetno,@branchId,@operdate,@operid,@memo)");
            // Blank fields become "", except @operdate, which becomes null when blank rather than
            // an empty string. req is dereferenced directly, so a null req throws here.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@sheetno",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo
                               },
                               new DbPars {
                                    ParameterName="@branchId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId
                               },
                               new DbPars {
                                    ParameterName="@operdate",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.OperDate)?null:req.OperDate
                               },
                               new DbPars {
                                    ParameterName="@operid",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.OperId)?"":req.OperId
                               },
                               new DbPars {
                                    ParameterName="@memo",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.Memo)?"":req.Memo
                                 }
                 };
            // isSqlText marks the statement as text, not a procedure name. The int from
            // ExecuteNonQuery is returned unchanged.
            int result = ExecuteNonQuery(strSql.ToString(), pars, isSqlText: true);
            return result;
        }

        /// <summary>
        /// 插入条码打印明细表数据
        /// </summary>
        public int InsertPrintCodeDetail(MaTPrintCodeDetailReq req)
        {
            // Inserts one detail line per call. Callers with several items call it once per item.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"INSERT INTO ma_t_print_code_detail([sheetno],[itemId],[itemsubno],[ActuralQty],[saleprice])VALUES(@sheetno,@itemId,@itemsubno,@ActuralQty,@saleprice)");
            // The quantity and price are sent as VarChar strings. When blank they default to "0"
            // instead of "", so a missing quantity or price is stored as zero.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@sheetno",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo
                               },
                               new DbPars {
                                    ParameterName="@itemId",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId
                               },
                               new DbPars {
                                    ParameterName="@itemsubno",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno
                               },
                               new DbPars {
                                    ParameterName="@ActuralQty",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.ActuralQty)?"0":req.ActuralQty
                               },
                               new DbPars {
                                    ParameterName="@saleprice",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=string.IsNullOrWhiteSpace(req.SalePrice)?"0":req.SalePrice
                                 }
                 };
            // Returns the int that ExecuteNonQuery reports for this text statement.
            int result = ExecuteNonQuery(strSql.ToString(), pars, isSqlText: true);
            return result;
        }

        /// <summary>
        /// 获取业态模板列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetTemplateList(BusinessTemplateReq req)
        {
            // Passes req.RowVersion as given, without normalization, to fetch template rows.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@row_version",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.RowVersion
                               }
                            };
            DataSet ds = this.QueryData("ma_pr_get_template_list", pars);
            return ds;
        }





        /// <summary>
        /// 获取门店业态模板列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetBranchTemplateList(BusinessTemplateReq req)
        {
            // Same single @row_version shape as GetTemplateList, but calls the branch-template
            // procedure.
            DbPars[] pars = {
                               new DbPars {
                                    ParameterName="@row_version",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                    Size=500,
                                    Value=req.RowVersion
                               }
                            };
            DataSet ds = this.QueryData("ma_pr_get_branchtemplate_list", pars);
            return ds;
        }

        /// <summary>
        /// 获取业态模板商品列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetItemTemplateList(BusinessTemplateReq req)
        {

            // Starts with @row_version alone; a List is used so template-specific filters can be
            // appended.
            List<DbPars> dbPars = new List<DbPars>{
                               new DbPars {
                                    ParameterName="@row_version",
                                    SqlDbType=System.Data.SqlDbType.VarChar,
                                     Size=500,
                                    Value=req.RowVersion
                               }
                            };
            // For the IsYSAllSerie set or code "22", three filters are appended in this order:
            // @TemplateNo, @ItemId and @rowcount. @rowcount carries QueryCount typed as VarChar.
            // Other products send only @row_version.
            if (Model.Sys.ProductCodeType.IsYSAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "22")
            {
                dbPars.Add(new DbPars
                {
                    ParameterName = "@TemplateNo",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = req.TemplateNo
                });
                dbPars.Add(new DbPars
                {
                    ParameterName = "@ItemId",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = req.ItemId
                });
                dbPars.Add(new DbPars
                {
                    ParameterName = "@rowcount",
                    SqlDbType = System.Data.SqlDbType.VarChar,
                    Size = 500,
                    Value = req.QueryCount
                });
            }
            DataSet ds = this.QueryData("ma_pr_get_itemtemplate_list", dbPars.ToArray());
            return ds;
        }



        /// <summary>
        /// 新增/修改 门店区域
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<BranchInfoAreaDTO> InsertBranchArea(BranchInfoAreaReq req)
        {

            // All five values come straight from req without normalization. @branchnos is a single
            // VarChar of size 500, so the caller passes the branch numbers packed into one string.
            DbPars[] pars = {
                            new DbPars {
                                ParameterName="@BranchAreaNo",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value=req.BranchAreaNo
                            }, new DbPars {
                                ParameterName="@BranchAreaName",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value=req.BranchAreaName
                            }, new DbPars {
                                ParameterName="@memo",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value=req.Memo
                            }, new DbPars {
                                ParameterName="@operid",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value=req.Operid
                            }, new DbPars {
                                ParameterName="@branchnos",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value=req.Branchnos
                            }
             };

            // The procedure both writes the area and returns rows, which are mapped onto
            // BranchInfoAreaDTO.
            List<BranchInfoAreaDTO> lst = this.QueryData<BranchInfoAreaDTO>("ma_pr_insert_brancharea", pars);
            return lst;


        }

        /// <summary>
        /// 获取 门店区域列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetBranchAreaList(BranchInfoAreaReq req)
        {

            // Parameterless call that returns every branch area the procedure yields.
            DataSet ds = this.QueryData("ma_pr_get_brancharea_list", null);
            return ds;
        }

        /// <summary>
        /// 获取 门店区域详情
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public DataSet GetBranchAreaDetail(BranchInfoAreaReq req)
        {
            // Looks up one area by req.BranchAreaNo, the same key InsertBranchArea sends.
            DbPars[] pars = {
                            new DbPars {
                                ParameterName="@BranchAreaNo",
                                SqlDbType=System.Data.SqlDbType.VarChar,
                                Size=500,
                                Value=req.BranchAreaNo
                            }
             };
            DataSet ds = this.QueryData("ma_pr_get_brancharea_detail", pars);
            return ds;
        }



    }
}
