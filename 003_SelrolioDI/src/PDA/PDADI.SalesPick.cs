/*
 * Implements part of PDADI: the handheld-device (PDA) endpoints that store uploaded sheets, fetch
 * lists from the database and register devices. Both upload methods replace one sheet in the same
 * order. They delete the stored header by sheet number and insert the new header. When detail
 * items are present, they delete the old detail rows and insert one row per item. They then call a
 * named routine with the sheet number, and that routine's result is what the method returns. The
 * read methods build parameter arrays that turn blank text into an empty string and pass them to
 * QueryData. The calls that need output values go through _dbDataSourceHelper with the current
 * customer connection string and return those values through the caller's obj array.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Selrolio.DI.PDA
{
    public partial class PDADI : BaseDI
    {
        /// <summary>
        /// [PDA]退货单删除上传
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int CanceltSalesTicketUpload(CanceltSalesTicketRequest req)
        {
            // Removes any stored master row with this sheet number before the insert, so uploading
            // the same sheet again replaces its header rather than adding a second one. req.master
            // is dereferenced here before any check, so it must be non-null.
            DeleteRowByColumn("cancel_t_sales_ticket_master", "sheet_no", req.master.sheet_no);
            StringBuilder sb = new StringBuilder();
            // Parameterized INSERT written inline. The column list and the VALUES list hold
            // thirteen entries each in the same order, and every placeholder needs a matching
            // entry in pars.
            sb.Append(@"INSERT INTO [cancel_t_sales_ticket_master]([sheet_no],[voucher_no],[branch_no],[cust_no],[discount],[real_amt],
                                    [total_amt],[paid_amt],[oper_id],[oper_date],[sale_man],[up_flag],[memo])");
            sb.Append(@" values (@sheet_no,@voucher_no,@branch_no,@cust_no,@discount, @real_amt, 
                      @total_amt, @paid_amt, @oper_id,@oper_date,@sale_man,@up_flag,@memo)");
            // Text fields that are null, empty or whitespace only are sent as an empty string, so
            // the row gets an empty value rather than NULL; a memo of three spaces, for example,
            // is stored as empty. Numeric fields are passed as they are, each with the SqlDbType
            // declared on its entry.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@voucher_no", Value =string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@cust_no", Value =string.IsNullOrWhiteSpace(req.master.cust_no)?"":req.master.cust_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@discount", Value = req.master.discount },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@real_amt", Value = req.master.real_amt },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@total_amt", Value = req.master.total_amt },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@paid_amt", Value = req.master.paid_amt },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@oper_id", Value = string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@oper_date", Value =string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sale_man", Value = string.IsNullOrWhiteSpace(req.master.sale_man)?"":req.master.sale_man },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@up_flag", Value =string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@memo", Value =string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo }
            };
            // Runs the master insert; its affected-row count is ignored, and the method goes on to
            // the detail rows.
            ExecuteNonQuery(sb.ToString(), pars, true, false, true, false);

            // Details are optional. When the list is null or empty, neither the delete nor the
            // inserts below run, so detail rows already stored under this sheet number are left in
            // place.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Old detail rows are removed by the master's sheet number, while each new row
                // below takes its sheet number from its own detail item.
                DeleteRowByColumn("cancel_t_sales_ticket_detail", "sheet_no", req.master.sheet_no);

                // The builder is reused; clearing it drops the master statement so that only the
                // detail INSERT is built next.
                sb.Clear();
                sb.Append(@"INSERT INTO [cancel_t_sales_ticket_detail]([flow_id],[sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],
                                    [original_price],[original_qty],[actual_price],[actual_qty],[sub_amt],[old_flowid],[qty])");
                sb.Append(@" values (@flow_id,@sheet_no,@item_no,@item_subno,@unit_no, @unit_factor, @original_price,@original_qty,
                      @actual_price, @actual_qty, @sub_amt,@old_flowid,@qty)");

                // One INSERT runs for each detail item with a fresh parameter array, so three
                // items mean three separate executions of the same text.
                foreach (var item in req.detail)
                {

                    // flow_id and the price, quantity and amount fields are passed as they are;
                    // only the text fields get the empty-string substitution.
                    DbPars[] pars1 =
                    {
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@flow_id", Value =item.flow_id },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(item.sheet_no)?"":item.sheet_no },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_no", Value =string.IsNullOrWhiteSpace(item.item_no)?"":item.item_no },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item.item_subno)?"":item.item_subno },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@unit_no", Value =string.IsNullOrWhiteSpace(item.unit_no)?"":item.unit_no },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@unit_factor", Value = item.unit_factor },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@original_price", Value = item.original_price },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@original_qty", Value = item.original_qty },
                        new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@actual_price", Value = item.actual_price },
                        new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@actual_qty", Value = item.actual_qty },
                        new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@sub_amt", Value = item.sub_amt },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@old_flowid", Value =string.IsNullOrWhiteSpace(item.old_flowId)?"":item.old_flowId },
                        new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@qty", Value =item.qty }
                    };
                    ExecuteNonQuery(sb.ToString(), pars1, true, false, true, false);
                }
            }

            // Once master and details are written, a single sheet-number parameter, limited to 50
            // characters, is built for the follow-up routine.
            DbPars[] pars2 =
            {
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no}
            };
            // Calls pda_pr_insert_ticket_ori_cancel by name, with false in the first flag position
            // where the inline INSERTs pass true. Its count is the method's return value, so the
            // caller sees only this call's result and not the counts of the inserts.
            return ExecuteNonQuery("pda_pr_insert_ticket_ori_cancel", pars2, false, false, true, false);
        }

        /// <summary>
        /// [PDA]获取调拨调出单号头
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<BitFhMaster> GetBitFhMasterList(BitFhMasterRequest req)
        {
            // All three filters get the empty-string substitution, so an omitted filter reaches
            // pda_pr_ds_sheet_item as an empty string rather than NULL.
            DbPars[] pars =
            {
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@as_operno", Value =string.IsNullOrWhiteSpace(req.as_operno)?"":req.as_operno },
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@as_from", Value =string.IsNullOrWhiteSpace(req.as_from)?"":req.as_from },
                 new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@as_to", Value = string.IsNullOrWhiteSpace(req.as_to)?"":req.as_to }
            };
            // Rows returned by the routine are mapped onto BitFhMaster by the generic QueryData
            // helper.
            return QueryData<BitFhMaster>("pda_pr_ds_sheet_item", pars, false, true, false, true);
        }

        /// <summary>
        /// [PDA]获取调拨调出单号明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<BitFhDetail> GetBitFhDetailList(BitFhDetailRequest req)
        {
            // Takes the same three filters as the header query, so one set of operator and range
            // values can drive both the header and the detail lookup.
            DbPars[] pars =
            {
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@as_operno", Value =string.IsNullOrWhiteSpace(req.as_operno)?"":req.as_operno },
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@as_from", Value =string.IsNullOrWhiteSpace(req.as_from)?"":req.as_from },
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@as_to", Value =string.IsNullOrWhiteSpace(req.as_to)?"":req.as_to }
            };
            // Detail lines come from pda_pr_ds_sheet_list and are mapped onto BitFhDetail.
            return QueryData<BitFhDetail>("pda_pr_ds_sheet_list", pars, false, true, false, true);
        }

        /// <summary>
        /// [PDA] 	进销调收货通知单上传 
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int IctDeliveryReceivingUpload(IctDeliveryReceivingRequest req)
        {
            // Same replace-then-insert pattern as the return upload. The stored header for this
            // sheet number is removed first, and req.master must be non-null.
            DeleteRowByColumn("ic_t_delivery_receiving_master", "sheet_no", req.master.sheet_no);
            StringBuilder sb = new StringBuilder();
            // Thirteen columns and thirteen placeholders, in the same order as the pars entries
            // below.
            sb.Append(@"INSERT INTO [ic_t_delivery_receiving_master]([sheet_no],[voucher_no],[branch_no],[d_branch_no],[oper_id],[oper_date],
                                [order_man],[total_amt],[approve_oper],[approve_date],[approve_flag],[memo],[up_flag])");
            sb.Append(@" values(@sheet_no,@voucher_no,@branch_no,@d_branch_no,@oper_id,@oper_date,@order_man,@total_amt,@approve_oper,@approve_date,@approve_flag,@memo,@up_flag)");
            // Dates and approval fields are sent as strings; blank ones become empty under the
            // same substitution rule, while total_amt goes through as a Decimal.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value =string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@voucher_no", Value =string.IsNullOrWhiteSpace(req.master.voucher_no)?"":req.master.voucher_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no", Value =string.IsNullOrWhiteSpace(req.master.branch_no)?"":req.master.branch_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@d_branch_no", Value =string.IsNullOrWhiteSpace(req.master.d_branch_no)?"":req.master.d_branch_no },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@oper_id", Value =string.IsNullOrWhiteSpace(req.master.oper_id)?"":req.master.oper_id },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@oper_date", Value =string.IsNullOrWhiteSpace(req.master.oper_date)?"":req.master.oper_date },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@order_man", Value =string.IsNullOrWhiteSpace(req.master.order_man)?"":req.master.order_man },
                new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@total_amt", Value =req.master.total_amt },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@approve_oper", Value =string.IsNullOrWhiteSpace(req.master.approve_oper)?"":req.master.approve_oper },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@approve_date", Value =string.IsNullOrWhiteSpace(req.master.approve_date)?"":req.master.approve_date },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@approve_flag", Value =string.IsNullOrWhiteSpace(req.master.approve_flag)?"":req.master.approve_flag },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@memo", Value =string.IsNullOrWhiteSpace(req.master.memo)?"":req.master.memo },
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@up_flag", Value =string.IsNullOrWhiteSpace(req.master.up_flag)?"":req.master.up_flag }
            };
            ExecuteNonQuery(sb.ToString(), pars, true, false, true, false);

            // Without detail items, only the header is replaced and the detail rows already stored
            // for this sheet are kept.
            if (req.detail != null && req.detail.Count > 0)
            {
                // Old detail rows are deleted by the master's sheet number; each inserted row
                // carries its item's own sheet_no.
                DeleteRowByColumn("ic_t_delivery_receiving_detail", "sheet_no", req.master.sheet_no);

                sb.Clear();
                // Eleven columns. Unlike the return detail there is no flow_id, and old_flow_id is
                // filled from the item's old_flow_Id property.
                sb.Append(@"INSERT INTO [ic_t_delivery_receiving_detail]([sheet_no],[item_no],[item_subno],[unit_no],[unit_factor],[original_price],
                                [original_qty],[actual_price],[actual_qty],[sub_amt],old_flow_id)");
                sb.Append(@" values(@sheet_no,@item_no,@item_subno,@unit_no,@unit_factor,@original_price,@original_qty,@actual_price,@actual_qty,@sub_amt,@old_flow_id )");

                // Each item gets its own parameter set and its own execution of the INSERT.
                foreach (var item in req.detail)
                {
                    DbPars[] pars1 =
                    {
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value =string.IsNullOrWhiteSpace(item.sheet_no)?"":item.sheet_no },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_no", Value =string.IsNullOrWhiteSpace(item.item_no)?"":item.item_no },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_subno", Value =string.IsNullOrWhiteSpace(item.item_subno)?"":item.item_subno },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@unit_no", Value =string.IsNullOrWhiteSpace(item.unit_no)?"":item.unit_no },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@unit_factor", Value =item.unit_factor },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@original_price", Value =item.original_price },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@original_qty", Value =item.original_qty },
                        new DbPars { SqlDbType = SqlDbType.Decimal, ParameterName = "@actual_price", Value =item.actual_price },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@actual_qty", Value =item.actual_qty },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sub_amt", Value =item.sub_amt },
                        new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@old_flow_id", Value =string.IsNullOrWhiteSpace(item.old_flow_Id)?"":item.old_flow_Id }
                    };
                    ExecuteNonQuery(sb.ToString(), pars1, true, false, true, false);
                }

            }

            // The follow-up call needs only the sheet number, sized to 50 characters as in the
            // return upload.
            DbPars[] pars2 =
            {
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@sheet_no", Value =string.IsNullOrWhiteSpace(req.master.sheet_no)?"":req.master.sheet_no  }
            };
            // Calls pda_pr_insert_receiving once header and details are in place; its count
            // becomes the method's return value.
            return ExecuteNonQuery("pda_pr_insert_receiving", pars2, false, false, true, false);
        }
        /// <summary>
        /// [PDA]获取机器码
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<DeviceImei> GetMachineCode(DeviceInfoRequest req)
        {
            // Reads every stored column of the device rows whose IMEI matches.
            string sql = "select * from deviceinfo where IMEI=@IMEI";
            // The IMEI is trimmed before matching, so spaces around the value sent by the device
            // are ignored. A null imei throws here because Trim is called on it.
            DbPars[] pars =
            {
                new DbPars { ParameterName = "@IMEI", Value =req.imei.Trim() }
            };
            return QueryData<DeviceImei>(sql, pars, true, true, false, false);
        }

        /// <summary>
        /// [添加机器码]
        /// </summary>
        /// <returns></returns>
        public List<DeviceImei> DeleteAndInsertMachineCode(DeviceInfoRequest req)
        {
            // Removes any existing registration for this IMEI first, so re-registering a device
            // replaces its row instead of adding another.
            DeleteRowByColumn("deviceinfo", "IMEI", req.imei);
            string productCode = "", custId = "", branchNo = "", ProductCodeForPDA = "";
            // Branch, customer id and product code come from the current _sysLogChannel, not from
            // the request; only the IMEI is taken from req.
            productCode = _sysLogChannel.productCode;
            custId = _sysLogChannel.custId.ToString();
            branchNo = _sysLogChannel.branchNo;
            // ProductCodeForPDA is looked up through AppConfigHelper.GetErpItemSet, keyed by the
            // channel's product code.
            ProductCodeForPDA = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode).ProductCodeForPDA;
            // Five columns matched to five VarChar parameters of 50 characters, with blank values
            // sent as empty strings.
            string sql = "insert into deviceinfo(imei,BranchNo,CustId,ProductCode,ProductCodeForPDA)values(@IMEI,@BranchNo,@CustId,@ProductCode,@ProductCodeForPDA)";
            DbPars[] pars =
            {
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@IMEI", Value =string.IsNullOrWhiteSpace(req.imei)?"":req.imei },
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@BranchNo", Value =string.IsNullOrWhiteSpace(branchNo)?"":branchNo },
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@CustId", Value =string.IsNullOrWhiteSpace(custId)?"":custId },
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@ProductCode", Value =string.IsNullOrWhiteSpace(productCode)?"":productCode },
                  new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@ProductCodeForPDA", Value =string.IsNullOrWhiteSpace(ProductCodeForPDA)?"":ProductCodeForPDA },
            };
            // A positive affected-row count counts as success, and the row is then read back
            // through GetMachineCode so the caller gets the stored record.
            if (ExecuteNonQuery(sql, pars, true, false, true, false) > 0)
            {
                return GetMachineCode(req);
            }
            // An insert that affects no rows is reported as an exception rather than as an empty
            // list.
            throw new Exception("insert deviceinfo error");
        }

        #region 柜台调拨单[PDA]
        /// <summary>
        /// [PDA]获取柜台调拨单列表主表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<CotTransferRequestMaster> GetCotTransferMasterList(CotTransferRequestMasterRequest req)
        {
            // Both transfer queries take the approval date as a string plus the branch number,
            // each up to 50 characters, with blank values sent as empty strings.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@approve_date", Value =string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date  },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@branch_no", Value =string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no  },
            };
            // Header rows come from pda_pr_get_transfer_request_master through the shared
            // QueryData helper.
            return QueryData<CotTransferRequestMaster>("pda_pr_get_transfer_request_master", pars, false, true, false, true);
        }
        /// <summary>
        /// [PDA]获取柜台调拨单列表明细
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<CotTransferRequestDetail> GetCotTransferDetailList(CotTransferRequestDetailRequest req)
        {
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@approve_date", Value =string.IsNullOrWhiteSpace(req.approve_date)?"":req.approve_date  },
                new DbPars { SqlDbType = SqlDbType.VarChar, Size = 50, ParameterName = "@branch_no", Value =string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no  },
            };
            // Detail rows come from pda_pr_get_transfer_request_detail, using the same two filters
            // as the master query.
            return QueryData<CotTransferRequestDetail>("pda_pr_get_transfer_request_detail", pars, false, true, false, true);
        }
        #endregion

        #region 消费抓取


        /// <summary>
        ///消费抓取--销售单主表
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<SsPrPickSaleMaster> GetSsPrPickSaleMaster(string sheet_no, ref object[] obj)
        {
            // Besides the sheet number, two output parameters, @ret and @msg, of up to 255
            // characters are declared for the procedure to fill.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no)?"":sheet_no },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@ret", Value = "" },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@msg", Value = "" }
            };
            // Goes straight to _dbDataSourceHelper with the current customer connection string and
            // CommandType.StoredProcedure. obj is passed as out, so whatever the caller put in it
            // is replaced by what the helper hands back.
            return _dbDataSourceHelper.QueryData<SsPrPickSaleMaster>(this._currCustConStr.Value, "ss_pr_pick_sale_master", out obj, pars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        ///消费抓取--销售单明细
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<SsPrPickSaleDetail> GetSsPrPickSaleDetail(string sheet_no, ref object[] obj)
        {
            // Same parameter shape as the master lookup; only the procedure name and the result
            // type differ.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no)?"":sheet_no },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@ret", Value = "" },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@msg", Value = "" }
            };
            return _dbDataSourceHelper.QueryData<SsPrPickSaleDetail>(this._currCustConStr.Value, "ss_pr_pick_sale_detail", out obj, pars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        ///消费抓取--销售单支付信息
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<SsPrPickPayDetail> GetSsPrPickSalePays(string sheet_no, ref object[] obj)
        {
            // Payment lines for the sheet use the same sheet number and the same @ret and @msg
            // outputs as the other sales lookups.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no)?"":sheet_no },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@ret", Value = "" },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@msg", Value = "" }
            };
            return _dbDataSourceHelper.QueryData<SsPrPickPayDetail>(this._currCustConStr.Value, "ss_pr_pick_pay_detail", out obj, pars, CommandType.StoredProcedure, true);
        }

        /// <summary>
        /// 消费抓取--会员资料
        /// </summary>
        /// <returns></returns>
        public List<SsPrGetVipDetail> GetVipDetail(string vip_no, ref object[] obj)
        {
            // Keyed by VIP number instead of sheet number; @ret and @msg are declared the same way
            // as in the sales lookups.
            DbPars[] pars =
            {
                new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(vip_no)?"":vip_no },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@ret", Value = "" },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, Size =255, ParameterName = "@msg", Value = "" }
            };
            return _dbDataSourceHelper.QueryData<SsPrGetVipDetail>(this._currCustConStr.Value, "ss_pr_get_vip_detail", out obj, pars, CommandType.StoredProcedure, true);
        }
        #endregion

        #region 抓取营业员
        /// <summary>
        /// 抓取营业员
        /// </summary>
        /// <returns></returns>
        public List<SsPrGetCashier> GetCashier(SsPrGetCashierRequest req)
        {
            // row_version and branch_no are the two filters, and blank ones are sent as empty
            // strings.
            DbPars[] pars =
            {
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(req.row_version)?"":req.row_version },
                  new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.branch_no)?"":req.branch_no }
            };
            return QueryData<SsPrGetCashier>("ss_pr_get_cashier", pars, false, true, false, true);
        }
        #endregion

        #region 收银员登记
        /// <summary>
        /// 收银员登记
        /// </summary>
        /// <returns></returns>
        public int RegeditCash(SsPrRegeditCashRequest req, ref object[] obj)
        {
            // A List is used instead of an array because one parameter may be added below.
            // @cash_no is an output of up to 255 characters.
            List<DbPars> parList = new List<DbPars>() {
              new DbPars { SqlDbType = SqlDbType.VarChar, ParameterName = "@ss_no", Value = string.IsNullOrWhiteSpace(req.ss_no)?"":req.ss_no },
                 new DbPars { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output,Size =255, ParameterName = "@cash_no", Value = "" }
            };
            // Only when the channel's product code is the string 22 does the procedure receive
            // @brh_no; with any other code it is called with @ss_no and @cash_no alone. @brh_no
            // gets no SqlDbType, unlike the other two.
            if (_sysLogChannel.productCode == "22") {
                parList.Add(new DbPars { ParameterName = "@brh_no", Value = string.IsNullOrWhiteSpace(req.branch_no) ? "" : req.branch_no });
            }
            // Returns the helper's ExecuteNonQuery result; obj receives the helper's out values,
            // replacing what the caller passed in.
            return _dbDataSourceHelper.ExecuteNonQuery(this._currCustConStr.Value, "ss_pr_regedit_cash", out obj, parList.ToArray(), CommandType.StoredProcedure);
        }
        #endregion
    }
}
