/*
 * Builds parameter lists for item, barcode, category, price, unit, stock and sales-ticket calls,
 * and passes them to the base class's QueryData, ExecuteNonQuery or bulk-copy helpers. Most
 * methods turn a null or blank string into "". They then add optional parameters only when
 * _sysLogChannel.productCode appears in a comma-delimited list or passes a ProductCodeType check,
 * so one method can send a different parameter set for each product code. Read methods return
 * either typed lists from QueryData<T> or raw DataSets. Two methods write sales master and detail
 * rows with inline INSERT text, and the gather-item methods delete or bulk-load ma_t_gather_item
 * rows keyed by GuidNo.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Selrolio.DI.Cyravan
{
    /// <summary>
    /// Declares no fields of its own. It reads _sysLogChannel, _dbDataSourceHelper, _currCustConStr
    /// and the query helpers from BaseDI, so its methods share no state here and need no call order
    /// between them.
    /// </summary>
    public class ItemDI : BaseDI
    {
        /// <summary>
        /// Only forwards the channel to BaseDI. Every product-code branch below reads
        /// _sysLogChannel.productCode, so a null or unlisted code fails every comma-list test and
        /// gets each method's base parameters.
        /// </summary>
        public ItemDI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {
        }

        public List<MaPrGetItemBarcodeListResp> GetItemBarcodeList(string rowVersion)
        {
            // Only row_version is sent, and no SqlDbType is set, so the type is whatever DbPars
            // defaults to. A null, empty or whitespace-only version such as "   " becomes "", so
            // those inputs cannot be told apart further on.
            DbPars[] parameters = new DbPars[] { new DbPars(){ Size = 500,ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion) ? "" : rowVersion } };
            return QueryData<MaPrGetItemBarcodeListResp>("ma_pr_get_itembarcode_list", parameters);
        }


        public List<MaPrGetItemclsListResp> GetItemClsList(string rowVersion, string operid)
        {
            // Both strings use the blank-to-empty rule that runs through this class: an operid of
            // null, "" or "  " all send @OperId = "". Neither value depends on the other.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion) ? "" : rowVersion },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(operid) ? "" : operid },
            };
            return QueryData<MaPrGetItemclsListResp>("ma_pr_get_itemcls_list", parameters);
        }

        public List<MaPrGetItemInfoExtResp> GetItemInfoExt(string itemNo)
        {
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@item_no", Value = string.IsNullOrWhiteSpace(itemNo) ? "" : itemNo },
            };
            // Returns one typed row list for the given item number. A blank itemNo still makes the
            // call, with @item_no set to "".
            return QueryData<MaPrGetItemInfoExtResp>("ma_pr_get_item_info_ext", parameters);
        }

        public List<MaPrGetItemSupListResp> GetItemSupList(MaPrGetItemSupListReq req)
        {
            // Sends a fixed set of eight parameters with no product-code branching. Property and
            // parameter names differ: BranchNo feeds @BranchId, RowersionPrice feeds
            // @Rowersionprice and RowVersion feeds @Rowersion. Renaming a request property
            // therefore does not change what the database sees. QueryCount is passed as an int
            // with no range check, so 0 or a negative value goes through as is.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchNo) ? "" : req.BranchNo },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@SupId", Value = string.IsNullOrWhiteSpace(req.SupId) ? "" : req.SupId },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Flag", Value = string.IsNullOrWhiteSpace(req.Flag) ? "" : req.Flag },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Barcode", Value = string.IsNullOrWhiteSpace(req.Barcode) ? "" : req.Barcode },
                new DbPars(){ SqlDbType = SqlDbType.Int,Size = 500, ParameterName = "@querycount", Value = req.QueryCount },

                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Rowersionprice", Value = string.IsNullOrWhiteSpace(req.RowersionPrice) ? "" : req.RowersionPrice },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Rowersion", Value = string.IsNullOrWhiteSpace(req.RowVersion) ? "" : req.RowVersion },
            };
            return QueryData<MaPrGetItemSupListResp>("ma_pr_get_itemsup_list", parameters);
        }

        public DataSet GetItemSupListNew(GetItemSupListNewReq req)
        {
            // Sends six of GetItemSupList's parameters, leaving out @Flag and @Rowersionprice. It
            // returns the untyped DataSet instead of mapping rows to a list, so callers read
            // tables and columns themselves.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchNo) ? "" : req.BranchNo },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@SupId", Value = string.IsNullOrWhiteSpace(req.SupId) ? "" : req.SupId },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Barcode", Value = string.IsNullOrWhiteSpace(req.Barcode) ? "" : req.Barcode },
                new DbPars(){ SqlDbType = SqlDbType.Int,Size = 500, ParameterName = "@querycount", Value = req.QueryCount },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Rowersion", Value = string.IsNullOrWhiteSpace(req.RowVersion) ? "" : req.RowVersion }
            };
            return this.QueryData("ma_pr_get_itemsup_list_new", parameters);
        }

        public List<MaPrGetItemSmPriceListResp> GetItemSMPriceList(string BranchNo,string rowVersion)
        {
            // BranchNo goes out as @branch_no. When both arguments are blank, the call is still
            // made with two empty strings rather than skipped.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(BranchNo) ? "" : BranchNo },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion) ? "" : rowVersion }
            };
            return QueryData<MaPrGetItemSmPriceListResp>("ma_pr_get_itemsmprice_list", parameters);
        }

        public List<MaPrGetPosItemDetailResp> GetPosItemDetail(MaPrGetPosItemDetailReq req)
        {
            // The four base values are sent as given, without the blank-to-empty step used
            // elsewhere. No Size is set on them, so lengths are left to DbPars defaults.
            List<DbPars> Pars = new List<DbPars>
            {
                 new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no", Value = req.BranchNo },
                 new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@item_subno", Value = req.ItemSubno },
                 new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no", Value = req.VipNo },
                  new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@itemid", Value = req.ItemId},
            };

            // This membership test is used throughout the class. Wrapping both the list and the
            // code in commas makes only whole entries match. For productCode "2" the probe is
            // ",2," and it matches. For "7" the probe is ",7,", which is not found even though
            // "27" contains a 7. A null code gives ",," and never matches.
            if (",9,2,27,10,5,24,4,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                 Pars.Add( new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@counterno", Value = req.CounterNo });
            }
            // These three pricing parameters always travel together. GetItemDetailPre and
            // GetPosItemDetailList guard them with the same list, so adding a code to one list and
            // not the others makes the detail calls send different parameter sets.
            if (",2,27,18,32,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                Pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@viptype", Value = req.VipType });
                Pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@preferentialType", Value = req.PreferentialType });
                Pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@discount", Value = req.Discount });
            }

            // The lists overlap, so one code can collect several optional parameters. Code "24"
            // gets @counterno, the three pricing parameters, @sellway and @saleQty: 4 + 1 + 3 + 1
            // + 1 = ten parameters. Code "9" stops at five, unless IsWXAllSerie also accepts it.
            if (",2,27,5,24,4,18,32,".Contains("," + _sysLogChannel.productCode + ","))
            {
                 Pars.Add( new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@sellway", Value = req.sellway });
            }
            // @saleQty is also sent when ProductCodeType.IsWXAllSerie accepts the code, even if
            // that code is in none of the comma lists. The order of the Add calls fixes the order
            // of the array passed on.
            if (",2,27,5,24,18,32,".Contains("," + _sysLogChannel.productCode + ",") || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                  Pars.Add( new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@saleQty", Value = req.saleQty });
            }

            return QueryData<MaPrGetPosItemDetailResp>("ma_pr_get_pos_item_detail", Pars.ToArray());
        }

        public DataSet GetSeldaRoItemList(string itemNo, string rowVersion, int querycount,string br)
        {
            // querycount is passed unchanged as an int. Only item_no and row_version go through
            // the blank-to-empty rule.
            var Pars= new  List<DbPars>(){
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@item_no", Value = string.IsNullOrWhiteSpace(itemNo) ? "" : itemNo },
            	new DbPars(){ SqlDbType = SqlDbType.Int, Size = 500,ParameterName = "@querycount", Value = querycount },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion) ? "" : rowVersion }
            };
            // Only codes "18" and "32" send @BranchNo. br is sent as given, without the
            // blank-to-empty step, and every other code ignores it.
            if(_sysLogChannel.productCode=="18"||_sysLogChannel.productCode=="32"){
            	Pars.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchNo", Value = br });
            }
            return this.QueryData("ma_pr_get_item_list", Pars.ToArray());
        }
        public List<MaPrGetItemDetailPreResp> GetItemDetailPre(MaPrGetItemDetailPreReq req)
        {
            // The null-conditional chain makes a null req or a null Master send "" for @sheet_no
            // instead of throwing.
            List<DbPars> parsList = new List<DbPars>();
            parsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(req?.Master?.SheetNo)?"":req?.Master?.SheetNo });

            // Uses the same code list and parameter names as the pricing block in
            // GetPosItemDetail. Here, though, each value is normalized to "" and given Size 500,
            // and a null req sends "" for all three.
            if (",2,27,18,32,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@viptype", Value = string.IsNullOrWhiteSpace(req?.VipType) ? "" : req?.VipType });
                parsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@preferentialType", Value = string.IsNullOrWhiteSpace(req?.PreferentialType) ? "" : req?.PreferentialType });
                parsList.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@discount", Value = string.IsNullOrWhiteSpace(req?.Discount)?"": req?.Discount });
            }


            return QueryData<MaPrGetItemDetailPreResp>("ma_pr_get_item_detail_pre", parsList.ToArray());
        }



        public int InsertMaTSalessMaster(MaTSalessMasterReq1 req)
        {
            // Inline INSERT naming nine columns. Each @name in the values clause needs a parameter
            // of the same name in pars, so the column list, the placeholders and the array must
            // change together.
            string sql = @"INSERT INTO [ma_t_saless_master]([sheet_no],[branch_no],vip_no,[sale_amt],[cashier_no],[oper_date],[cash_no],[up_flag],[memo])";
            sql += @" values (@sheet_no,@branch_no,@vip_no,@sale_amt,@cashier_no, @oper_date, @cash_no,@up_flag,@memo)";

            // @sale_amt takes req.SubAmt. @oper_date becomes null when OperDate is blank or the
            // literal text "null", so that text is never sent as a date. Any other string is
            // passed as text under the DateTime type, and its conversion is left to the data
            // layer.
            DbPars[] pars = new DbPars[]
            {
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@sheet_no", Value =  string.IsNullOrWhiteSpace(req.SheetNo) ? "" : req.SheetNo },
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@branch_no", Value =  string.IsNullOrWhiteSpace(req.BranchNo) ? "" : req.BranchNo },
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@vip_no", Value =  string.IsNullOrWhiteSpace(req.VipNo) ? "" : req.VipNo },
                new DbPars(){ SqlDbType =  SqlDbType.Decimal,  ParameterName = "@sale_amt", Value = req.SubAmt },
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@cashier_no", Value =string.IsNullOrWhiteSpace(req.CashierNo) ? "" : req.CashierNo },
                new DbPars(){ SqlDbType =  SqlDbType.DateTime, ParameterName = "@oper_date", Value = string.IsNullOrWhiteSpace(req.OperDate)||req.OperDate=="null" ? null :req.OperDate },
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@cash_no", Value = string.IsNullOrWhiteSpace(req.CashNo) ? "" : req.CashNo },
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@up_flag", Value = string.IsNullOrWhiteSpace(req.UpFlag) ? "" : req.UpFlag },
                new DbPars(){ SqlDbType =  SqlDbType.VarChar,Size = 255,  ParameterName = "@memo", Value = string.IsNullOrWhiteSpace(req.Memo) ? "" : req.Memo },
            };
            // Returns whatever base.ExecuteNonQuery reports, with no check on the count.
            int result = base.ExecuteNonQuery(sql, pars, true);
            return result;
        }

        public int InsertMaTSalessDetail(MaTSalessDetailReq1 req)
        {
            StringBuilder sql = new StringBuilder();
            // The default statement has twelve columns. item_no is filled from ItemId, sale_qty
            // from ActuralQty and source_price from OriginalPrice, so the column and property
            // names do not line up one to one.
            sql.Append("INSERT INTO [ma_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno)");
            sql.Append("values(@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno)");
            // @spec_flowid falls back to "0" rather than "" when blank, unlike every other text
            // column in this insert.
            List<DbPars> listPars = new List<DbPars>()
            {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@sheet_no", Value =string.IsNullOrWhiteSpace(req.SheetNo)?"":req.SheetNo  },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@item_no", Value = string.IsNullOrWhiteSpace(req.ItemId)?"":req.ItemId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@item_subno", Value =string.IsNullOrWhiteSpace(req.ItemSubno)?"":req.ItemSubno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,  ParameterName = "@source_price", Value = req.OriginalPrice},
                new DbPars() { SqlDbType = SqlDbType.Decimal,  ParameterName = "@sale_price", Value =req.SalePrice },
                new DbPars() { SqlDbType = SqlDbType.Decimal,  ParameterName = "@sale_qty", Value = req.ActuralQty},
                new DbPars() { SqlDbType = SqlDbType.Decimal,  ParameterName = "@sale_amt", Value = req.SubAmt},
                new DbPars() { SqlDbType = SqlDbType.Decimal,  ParameterName = "@deduct_rate", Value = req.DeductRate},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@spec_flag", Value = string.IsNullOrWhiteSpace(req.SpecFlag)?"":req.SpecFlag },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@spec_flowid", Value = string.IsNullOrWhiteSpace(req.SpecFlowId)?"0":req.SpecFlowId},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@res_item", Value = string.IsNullOrWhiteSpace(req.ResItem)?"":req.ResItem},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@item_clsno", Value =  string.IsNullOrWhiteSpace(req.ItemClsId)?"":req.ItemClsId}
            };

            // For these codes the builder is cleared and the statement is rebuilt with a
            // thirteenth column, cler_no. @cler_no is then appended to the same list, so
            // placeholders and parameters stay in step. ClerNo is sent as given, and other codes
            // never send @cler_no.
            if (",9,2,27,10,5,24,4,".Contains("," + _sysLogChannel.productCode + ","))
            {
                sql.Clear();
                sql.Append("INSERT INTO [ma_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,cler_no)");
                sql.Append("values(@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@cler_no)");
                listPars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,  ParameterName = "@cler_no", Value = req.ClerNo });
            }

            // The StringBuilder is only turned into text here, after the optional rebuild, so the
            // statement always matches the final parameter list.
            int result = base.ExecuteNonQuery(sql.ToString(), listPars.ToArray(), true);
            return result;
        }

        public List<MaPrGetWarehouseItemPriceListResp> GetWarehouseItemPriceList(string rowVersion, string branchNo, int queryCount, string itemNo, string itemSubno, string branchNod, string isNewApp)
        {
            // Sends seven parameters for every code. The array order, with item_no before
            // querycount, differs from the argument order, so edits must match each argument to
            // its parameter name, not its position.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value =string.IsNullOrWhiteSpace( rowVersion)?"":rowVersion},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(branchNo)?"":branchNo},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@item_no", Value = string.IsNullOrWhiteSpace(itemNo)?"":itemNo},
                new DbPars(){ SqlDbType = SqlDbType.Int,Size = 200, ParameterName = "@querycount", Value =queryCount},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(itemSubno)?"":itemSubno},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branch_nod", Value = string.IsNullOrWhiteSpace(branchNod)?"":branchNod},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@IsNewApp", Value = string.IsNullOrWhiteSpace(isNewApp)?"":isNewApp},
            };
            return this.QueryData<MaPrGetWarehouseItemPriceListResp>("ma_pr_get_warehouse_itemprice_list", parameters);
        }

        public DataSet UpdateItemClsInfo(string itemClsParentNo,string itemClsNo,string itemClsName)
        {
            // The result is the DataSet from QueryData, not an affected-row count, so any rows the
            // call returns reach the caller. All three strings use the blank-to-empty rule.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemClsParentNo",Value = string.IsNullOrWhiteSpace(itemClsParentNo) ? "":itemClsParentNo},
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemClsNo",Value = string.IsNullOrWhiteSpace(itemClsNo) ? "":itemClsNo},
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemClsName",Value = string.IsNullOrWhiteSpace(itemClsName) ? "":itemClsName}
            };
            return this.QueryData("ma_pr_update_itemcls_info", parameters);
        }
        public List<MaPrGetItemdeliveryclasspriceListResp> GetItemdeliveryclasspriceList(string rowVersion,string itemId,string classId,string sysClass,int queryCount,string dClassId)
        {
            // These five parameters go out for every code. Only @querycount is passed without
            // normalization.
            List<DbPars> itemPar = new List<DbPars>()
            {
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion },
                new DbPars(){ SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(itemId)?"":itemId },
                new DbPars(){ SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@ClassId", Value = string.IsNullOrWhiteSpace(classId)?"":classId },
                new DbPars(){ SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@SysClass", Value = string.IsNullOrWhiteSpace(sysClass)?"":sysClass },
                new DbPars(){ SqlDbType =SqlDbType.Int,Size = 500, ParameterName = "@querycount", Value = queryCount },
            };

            // Only codes "2" and "27" send @DClassId, and a blank dClassId becomes "0" rather than
            // "". For other codes dClassId is ignored entirely.
            if (",2,27,".Contains("," + _sysLogChannel.productCode + ",")) {
                itemPar.Add(new DbPars() { SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@DClassId", Value = string.IsNullOrWhiteSpace(dClassId)?"0":dClassId });
            }


            return QueryData<MaPrGetItemdeliveryclasspriceListResp>("ma_pr_get_itemdeliveryclassprice_list", itemPar.ToArray());
        }
        public List<MaPrGetItemdeliverypriceListResp> GetItemdeliverypriceList(string rowVersion,string itemId,string branchId,string dBranchId,int queryCount)
        {
            // rowVersion, itemId and branchId are sent for every code, each normalized to "" when
            // blank.
            List<DbPars> itemPar = new List<DbPars>()
            {
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion)?"":rowVersion },
                new DbPars(){ SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(itemId)?"":itemId },
                new DbPars(){ SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(branchId)?"":branchId }
            };
            // Only "2", "27" and "22" send @dBranchId and @queryCount. Other codes drop both
            // arguments and send three parameters. This method spells the name @queryCount with a
            // capital C, where the others use @querycount.
            if (",2,27,22,".Contains("," + _sysLogChannel.productCode + ",")) {
                itemPar.Add(new DbPars() { SqlDbType =SqlDbType.VarChar,Size = 500, ParameterName = "@dBranchId", Value = string.IsNullOrWhiteSpace(dBranchId) ? "" : dBranchId });
                itemPar.Add(new DbPars() { SqlDbType =SqlDbType.Int,Size = 500, ParameterName = "@queryCount", Value = queryCount });
            }

            return QueryData<MaPrGetItemdeliverypriceListResp>("ma_pr_get_itemdeliveryprice_list", itemPar.ToArray());
        }
        public DataSet GetItemStatusList(string type) {
            // The list starts empty. When ProductCodeType.IsYS_ZYSerie rejects the code, an empty
            // array is passed and type is unused. When it accepts, type goes out as given, null
            // included.
            List<DbPars> itemPar = new List<DbPars>();
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode))
            {
                 itemPar.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@type", Value = type });
            }
           return   this.QueryData("ma_pr_get_item_status_list", itemPar.ToArray());

        }

        public DataSet GetItemBrandList()
        {
            // Passes null instead of an empty array, so the base QueryData decides how a call
            // without parameters is made.
            return this.QueryData("ma_pr_get_item_brand_list", null);
        }



        public DataSet GetItemClsList2(string OperId) {
            // Handles @OperId the same way as GetItemClsList, but sends no row version and returns
            // an untyped DataSet.
            DbPars[] parameters = new DbPars[]{ 
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@OperId", Value = string.IsNullOrWhiteSpace(OperId) ? "" : OperId }
            };
            return this.QueryData("ma_pr_get_item_cls_list", parameters);
        }
        public DataSet InsertOrUpdateItemInfo(InsertOrUpdateItemInfoReq req)
        {
             // The 23 base parameters are sent as given, with no blank-to-empty step. The price
             // fields use Decimal, and ItemSubNos gets Size 8000, the widest in the method.
             List<DbPars>  parameters = new List<DbPars> { 
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = req.ItemId},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemSubNo", Value = req.ItemSubNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemName", Value = req.ItemName},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@UnitNo", Value = req.UnitNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemSize", Value = req.ItemSize},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ProductArea", Value = req.ProductArea},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemClsNo", Value = req.ItemClsNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemBrand", Value = req.ItemBrand},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@SupId", Value = req.SupId},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@FreshFlag", Value = req.FreshFlag},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@PyStr", Value = req.PyStr},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Status", Value = req.Status},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@InPrice", Value = req.InPrice},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@SalePrice", Value = req.SalePrice},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@VipPrice", Value = req.VipPrice},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@VipPrice1", Value = req.VipPrice1},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@VipPrice2", Value = req.VipPrice2},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@PfPrice", Value = req.PfPrice},
                 new DbPars(){ SqlDbType = SqlDbType.Decimal,Size = 100, ParameterName = "@PsPrice", Value = req.PsPrice},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@AddType", Value = req.AddType},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@OperId", Value = req.OperId},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Memo", Value = req.Memo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 8000, ParameterName = "@ItemSubNos", Value = req.ItemSubNos},
            } ;

            // The four optional blocks are independent ifs, so parameters accumulate. A code that
            // IsWXAllSerie accepts gets these five plus @PfFactor below. Codes "2" and "27" add
            // @ItemDptNo and @UnitNum. Code "4" gets @CgSpec, plus whatever the ProductCodeType
            // checks also grant it.
            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ValidDays", Value = req.ValidDays});
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@PsSpec", Value = req.PsSpec });
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@OutDays", Value = req.OutDays });
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@IntegralFlag", Value = req.IntegralFlag });
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@IntegralScore", Value = req.IntegralScore });
            }

            if (",4,18,32,21,29,19,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@CgSpec", Value = req.CgSpec });
            }

            if (",2,27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemDptNo", Value = req.ItemDptNo });
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@UnitNum", Value = req.UnitNum });
            }
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode)) {
                parameters.Add(new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@PfFactor", Value = req.PfFactor });
            }

            // The method makes no insert-or-update choice itself. Every path ends in the same
            // ma_pr_update_item_info call, and req.AddType is only passed along as a parameter.
            return this.QueryData("ma_pr_update_item_info", parameters.ToArray());
        }

        public DataSet GetItemList2(string itemClsNo, string seacharData, int pageIndex, int pageSize, string branchNo,string operid)
        {
            // Paging values go out as given, with no check that pageIndex or pageSize is positive.
            // None of the strings is normalized, so a null argument reaches its parameter as null.
            List<DbPars> parameters = new List<DbPars> { 
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemClsNo", Value = itemClsNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@SeacharData", Value = seacharData},
                 new DbPars(){ SqlDbType = SqlDbType.Int,Size = 500, ParameterName = "@PageIndex", Value = pageIndex},
                 new DbPars(){ SqlDbType = SqlDbType.Int,Size = 500, ParameterName = "@PageSize", Value = pageSize},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branchno", Value = branchNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@operid", Value = operid},
            };
            return this.QueryData("ma_pr_get_item_lists",parameters.ToArray());
        }

        public DataSet GetItemStockInfo(string branchId, string itemId)
        {
            // Both ids are sent as given, without the blank-to-empty step.
            DbPars[] parameters = new DbPars[]{ 
                new DbPars(){SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchId", Value = branchId},
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = itemId}
            };
            return QueryData("ma_pr_get_item_stock_info", parameters);
        }


        public DataSet GetPosItemDetailList(MaPrGetPosItemDetailReq req)
        {
             // List variant of GetPosItemDetail. @item_subno and @itemid get Size 8000, far wider
             // than the single-item call, and the result is a raw DataSet.
             List<DbPars>  parameters = new List<DbPars> { 
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branch_no", Value = req.BranchNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 8000, ParameterName = "@item_subno", Value = req.ItemSubno},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@vip_no", Value = req.VipNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 8000, ParameterName = "@itemid", Value = req.ItemId},
            };
            // The @counterno rule differs from GetPosItemDetail. Here it is IsYS_ZYAllSerie or
            // codes "4", "18", "32", instead of the comma list used there.
            if (ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode=="4"
                 || _sysLogChannel.productCode=="18" || _sysLogChannel.productCode=="32") {
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@counterno", Value = req.CounterNo});
            }
            if (",2,27,18,32,24,".Contains("," + _sysLogChannel.productCode + ","))
            {

                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@viptype", Value = req.VipType});
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@preferentialType", Value = req.PreferentialType});
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@discount", Value =  req.Discount });
            }

            // @sellway here also accepts IsWXAllSerie codes, which GetPosItemDetail does not check
            // for @sellway. For such codes the two detail calls therefore send different sets.
            // @saleQty also gets Size 8000 here.
            if (",2,27,5,24,4,18,32,".Contains("," + _sysLogChannel.productCode + ",") || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar, ParameterName = "@sellway", Value = req.sellway});
            }
            if (",2,27,5,24,18,32,".Contains("," + _sysLogChannel.productCode + ",") || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
            {
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@saleQty", Value = req.saleQty});
            }          
           return QueryData( "ma_pr_get_pos_item_detail_list", parameters.ToArray());
        }
        public DataSet GetItemUnitList(string rowVersion,string br)
        {
            // rowVersion is normalized to "", and it is the only parameter most codes send.
            List<DbPars> Pars= new List<DbPars>() { 
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion) ? "" : rowVersion},
            };

            // Codes "18" and "32" add @BranchNo from br, sent as given.
            if(_sysLogChannel.productCode=="18"||_sysLogChannel.productCode=="32"){
                Pars.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchNo", Value = br});
            }

            return this.QueryData("ma_pr_get_itemunit_list", Pars.ToArray());
        }
        public DataSet GetItemUnitListRe(MaPrGetItemUnitListReq req)
        {
             // Four base parameters: three strings normalized to "" and an int count passed
             // unchanged.
             List<DbPars>  parameters = new List<DbPars> { 
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(req.RowVersion) ? "" : req.RowVersion},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = string.IsNullOrWhiteSpace(req.ItemId) ? "" : req.ItemId},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@Barcode", Value = string.IsNullOrWhiteSpace(req.Barcode) ? "" : req.Barcode},
                 new DbPars(){ SqlDbType = SqlDbType.Int,Size = 10, ParameterName = "@querycount", Value = req.QueryCount} 
            };


            // @BranchNo also goes out for code "22" here, unlike GetItemUnitList, which sends it
            // only for "18" and "32". req.BranchNo is not normalized.
            if(_sysLogChannel.productCode=="18"||_sysLogChannel.productCode=="32"||_sysLogChannel.productCode=="22"){
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchNo", Value = req.BranchNo} );
            }
            return QueryData("ma_pr_get_itemunit_lists",parameters.ToArray());
        }
        public DataSet GetItemUnitList2(string itemNo)
        {
            // Sends the item number as given under @itemno, and returns the untyped DataSet.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@itemno", Value = itemNo},          
            };

            return QueryData("ma_pr_get_item_unit_lists", parameters);
        }
        public DataSet GetItemInfo2(string itemNo,string br)
        {
             // itemNo is sent as given. Codes "18" and "32" add br as @BranchNo, the same rule as
             // GetSeldaRoItemList and GetItemUnitList.
             List<DbPars>  parameters = new List<DbPars> { 
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemNo", Value = itemNo},          
            };
             if(_sysLogChannel.productCode=="18"||_sysLogChannel.productCode=="32"){
                parameters.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchNo", Value = br });
            }
            return QueryData("ma_pr_get_item_info_2", parameters.ToArray());
        }
        public DataSet GetItemSubnoList(string itemNo)
        {
            // Takes the same single @itemno parameter as GetItemUnitList2, with a different call
            // name.
            DbPars[] parameters = new DbPars[]
            {
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@itemno", Value = itemNo},          
            };

            return QueryData("ma_pr_get_item_subno_lists", parameters);
        }
        public DataSet GetClerList(string branchNo, string showAll)
        {
             List<DbPars>  Pars= new List<DbPars>() { 
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branchno", Value = branchNo},  
            };

             // showAll is sent only when ProductCodeType.IsYS_ZYSerie accepts the code. Otherwise
             // the call gets only @branchno, and showAll is dropped.
             if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode)) {
                Pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ShowAll", Value = showAll });
            }



            return QueryData("ma_pr_get_cler_lists", Pars.ToArray());
        }
        public DataSet UpdateItemUnit(UpdateItemUnitReq req)
        {
            // UnitFactor is sent as VarChar text, while the prices are Decimal with no Size.
            // OldUnitNo travels next to the new UnitNo, so both the old and new values reach the
            // call in one request.
            List<DbPars> parameters = new List<DbPars> { 
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemNo", Value = req.ItemNo},          
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemName", Value = req.ItemName},          
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemSubno", Value = req.ItemSubno},          
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@UnitNo", Value = req.UnitNo},          
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@UnitFactor", Value = req.UnitFactor},
                new DbPars(){ SqlDbType = SqlDbType.Decimal, ParameterName = "@InPrice", Value = req.InPrice},          
                new DbPars(){ SqlDbType = SqlDbType.Decimal, ParameterName = "@SalePrice", Value = req.SalePrice}, 
                new DbPars(){ SqlDbType = SqlDbType.Decimal, ParameterName = "@VipPrice", Value = req.VipPrice},
                new DbPars(){ SqlDbType = SqlDbType.Decimal, ParameterName = "@VipPrice2", Value = req.VipPrice2 },
                new DbPars(){ SqlDbType = SqlDbType.Decimal, ParameterName = "@VipPrice3", Value = req.VipPrice3 },
                new DbPars(){ SqlDbType = SqlDbType.Decimal, ParameterName = "@PfPrice", Value = req.PfPrice },
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@OldUnitNo", Value = req.OldUnitNo }
            };

            // The old barcode-style sub number is added only for codes that IsWXAllSerie accepts,
            // so for other codes a changed ItemSubno reaches the call without its previous value.
            if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode)) {
                parameters.Add(new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@OldItemSubno", Value = req.OldItemSubno });
            }
            return QueryData("ma_pr_update_item_unit", parameters.ToArray());
        }

        public DataSet CheckItemSubno(CheckItemSubnoReq req)
        {
            // All three values are sent as given. The outcome of the check comes back as DataSet
            // content, not a bool, so callers must read it from the returned tables.
            DbPars[] parameters = new DbPars[]{
                new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@itemno", Value = req.ItemNo},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@itemsubno", Value = req.ItemSubno},
                 new DbPars(){ SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@AddType", Value = req.AddType} 
            };
            return this.QueryData("ma_pr_check_itemsubno", parameters);
        }

        public int DeleteAgrpGatherDetailByGuidNo(string guidNo)
        {
            // Removes every ma_t_gather_item row whose GuidNo equals guidNo and returns the
            // ExecuteNonQuery result, with no check on the count. GuidNo is the same key the
            // InsertAgrpGatherDetail overloads write and MaInsertAgrpGather receives.
            string sql = @"delete from ma_t_gather_item where GuidNo=@GuidNo";
            DbPars[] Pars = new DbPars[]
            { 
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@GuidNo", Value = guidNo},
            } ;
            return base.ExecuteNonQuery(sql, Pars, true);
        }

        public void InsertAgrpGatherDetail(string guidNo, List<string> input)
        {
            // Builds an in-memory table for BulkCopy. Its column names must match
            // ma_t_gather_item, and every row in this overload shares the one guidNo.
            var dt = new DataTable();
            dt.Columns.Add("GuidNo", typeof(string));
            dt.Columns.Add("ItemId", typeof(string));
            // The ItemValue column exists only for codes "2", "27", "5" and "24". The identical
            // test inside the loop must stay in step with this one, because setting
            // row["ItemValue"] on a table without that column throws ArgumentException.
            if (",2,27,5,24,".Contains(","+_sysLogChannel.productCode+",")) {
                dt.Columns.Add("ItemValue", typeof(string));
            }
            // Each string becomes one row, in input order. Duplicates are not filtered, so
            // ["A","A"] writes two rows. An empty list still reaches BulkCopy with zero rows.
            foreach (var item in input)
            {
                var row = dt.NewRow();
                row["GuidNo"] = guidNo;
                row["ItemId"] = item;
                if (",2,27,5,24,".Contains(","+_sysLogChannel.productCode+",")) {
                    // A plain list of ids carries no value, so these codes store "" in ItemValue.
                    row["ItemValue"]="";
                 }
                dt.Rows.Add(row);
            }
            // Writes all rows in a single BulkCopy through _dbDataSourceHelper using
            // _currCustConStr.Value, instead of one INSERT per item.
            _dbDataSourceHelper.BulkCopy(_currCustConStr.Value, dt, "ma_t_gather_item");
        }

        public void InsertAgrpGatherDetail(List<ma_t_gather_item> input)
        {
            // Same table shape as the guidNo overload, but each row takes its own GuidNo, so one
            // call can load rows for several GuidNo groups.
            var dt = new DataTable();
            dt.Columns.Add("GuidNo", typeof(string));
            dt.Columns.Add("ItemId", typeof(string));
            if (",2,27,5,24,".Contains(","+_sysLogChannel.productCode+",")) {
                dt.Columns.Add("ItemValue", typeof(string));
            }
              
            foreach (var item in input)
            {
                var row = dt.NewRow();
                row["GuidNo"] = item.GuidNo;
                row["ItemId"] = item.ItemId;
                 // Here ItemValue comes from the input object rather than "", under the same
                 // product-code guard as the column it fills.
                 if (",2,27,5,24,".Contains(","+_sysLogChannel.productCode+",")) {
                    row["ItemValue"] = item.ItemValue;
                }
                dt.Rows.Add(row);
            }
            _dbDataSourceHelper.BulkCopy(_currCustConStr.Value, dt, "ma_t_gather_item");

        }

        public DataSet MaInsertAgrpGather(string guidNo,InsertAgrpGatherReq req)
        {
            // GatherId is the only request field sent without the blank-to-empty step. OperIds
            // gets Size 8000, and guidNo is the same key the gather-item methods write and delete
            // by.
            DbPars[] Pars = new DbPars[]{
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@GatherId", Value = req.GatherId},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@GatherNo", Value = string.IsNullOrWhiteSpace(req.GatherNo)?"":req.GatherNo},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@GatherName", Value = string.IsNullOrWhiteSpace(req.GatherName)?"":req.GatherName},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchId", Value = string.IsNullOrWhiteSpace(req.BranchId)?"":req.BranchId},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@EntireFlag", Value = string.IsNullOrWhiteSpace(req.EntireFlag)?"":req.EntireFlag},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 8000, ParameterName = "@OperIds", Value = string.IsNullOrWhiteSpace(req.OperIds)?"":req.OperIds},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@GuidNo", Value = guidNo},
            };
            return this.QueryData("Ma_pr_insert_AgrpGather", Pars);
        }

        public List<MaPrGetCustpriceListResp> GetCustpriceList(string rowVersion,string ItemId,string UnitNo,int queryCount,string customerId,string br)
        {
             // Only @row_version is sent for every code. A code outside the list below ignores
             // ItemId, UnitNo, queryCount and customerId.
             List<DbPars>  parameters = new List<DbPars> { 
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@row_version", Value = string.IsNullOrWhiteSpace(rowVersion) ? "" : rowVersion },
            };

            // The four filter parameters are passed as given. Codes "18" and "32" are in this list
            // too and also get @BranchNo, so they send six parameters in total, while code "5"
            // sends five.
            if (",2,27,5,24,29,15,19,21,4,18,32,".Contains("," + _sysLogChannel.productCode + ",")) {
                parameters.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@ItemId", Value = ItemId });
                parameters.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@UnitNo", Value = UnitNo });
                parameters.Add(new DbPars() { SqlDbType = SqlDbType.Int, ParameterName = "@querycount", Value = queryCount });
                parameters.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@CustId", Value = customerId });
            }
            if(_sysLogChannel.productCode=="18"||_sysLogChannel.productCode=="32"){
                parameters.Add(new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@BranchNo", Value = br });
            }
            return QueryData<MaPrGetCustpriceListResp>("ma_pr_get_custprice_list", parameters.ToArray());
        }
        public List<MaPrGetSpecPriceResp> GetSpecPrice(string branchId) {
            // A single branch filter, normalized to "" when blank, with the rows mapped to
            // MaPrGetSpecPriceResp.
            DbPars[] parameters = new DbPars[]{
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 500, ParameterName = "@branchId", Value = string.IsNullOrWhiteSpace(branchId)?"":branchId }
            };
            return QueryData<MaPrGetSpecPriceResp>("ma_pr_get_spec_price", parameters);
        }
    }
}
