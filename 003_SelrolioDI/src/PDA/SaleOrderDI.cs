/*
 * Serves the store's self-checkout and handheld sale screens against the store database. It does
 * three kinds of work: it reads item, price, member and promotion data, it writes sale sheets into
 * two sets of staging tables, and it hands a finished sheet to a stored procedure. The write path
 * deletes a sheet's old rows by sheet_no through the shared _pdaDI helper, then inserts the
 * master, detail and payment rows inside one transaction. _sysLogChannel.productCode picks the
 * column layout, the payment-way remapping and the extra procedure parameters. System variables
 * read through _pdaDI are held by CacheHelper for two hours, or one day for the version value, so
 * a changed setting shows up only after the entry expires.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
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
    /// <summary>
    /// Pda单据操作类
    /// </summary>
    public class SaleOrderDI : BaseDI
    {
        /// <summary>
        /// Shared helper, built once in the constructor on the same log channel. Every method here
        /// that deletes a sheet's rows by column or reads a sys_t_system or setting value goes
        /// through it, so it must be set before any of those methods run.
        /// </summary>
        private PDADI _pdaDI;


        /// <summary>
        /// pda系统变量操作类
        /// </summary>
        /// <param name="sysLogChannel"></param>
        public SaleOrderDI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {
            // The instance comes from ObjectFactoryHelper keyed on _sysLogChannel, so the helper
            // logs to the same channel as this class.
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(_sysLogChannel);
        }

        /// <summary>
        /// 判断是否已获取小票商品资料
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public bool IsExistsSsPrPickSaleMaster(string sheet_no)
        {
            string sql = @"select count(1) as torecode from pos_t_saless_master where sheet_no = @sheet_no";
            // A null or blank sheet number is sent as "", so the query still runs and then counts
            // only rows stored with an empty sheet_no.
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no } };
            int result = ExecuteScalar<int>(sql, pars, true, true, false);
            // Only the master table is checked. A sheet whose master row exists counts as present
            // even if it has no detail rows, and any count above zero gives true.
            return result > 0;
        }



        /// <summary>
        /// 自主收银扫描商品
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<SsPrGetItemDetail> GetZiZhuShouYingSaoMaoGou(SsPrGetItemDetailRequest req)
        {
            // All three request fields go to the procedure as VarChar, and a null or blank value
            // becomes "". This means a missing member number reaches the procedure as an empty
            // string, not as SQL NULL.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.BranchNo) ? "" : req.BranchNo },
                new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(req.ItemSubNo) ? "" : req.ItemSubNo },
                new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(req.Vip_No) ? "" : req.Vip_No}
            };
            // Calls the procedure ss_pr_get_item_detail by name and maps each returned row onto
            // SsPrGetItemDetail.
            var result = this.QueryData<SsPrGetItemDetail>("ss_pr_get_item_detail", pars, false, true, false, true);
            return result;
        }

        /// <summary>
        /// 获取促销价
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public List<SsPrGetItemDetail> GetLingShouKaiDanPrice(SsPrGetItemDetailRequest req)
        {
            // Same three parameters, with the same blank-to-"" rule, as the self-checkout scan
            // lookup above.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(req.BranchNo) ? "" : req.BranchNo },
                new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(req.ItemSubNo) ? "" : req.ItemSubNo },
                new DbPars() { SqlDbType = SqlDbType.VarChar, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(req.Vip_No) ? "" : req.Vip_No}
            };
            // Differs from GetZiZhuShouYingSaoMaoGou only in the procedure it calls,
            // cyravan_pr_get_item_detail. Any change to the parameter list must be mirrored in
            // both methods.
            var result = this.QueryData<SsPrGetItemDetail>("cyravan_pr_get_item_detail", pars, false, true, false, true);
            return result;
        }



        /// <summary>
        /// 获取预览汇总小票
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int GetItemDetailPre(SsPrGetItemDetailPreRequest req)
        {
            //新建门店小票时,同一主表单号时删除主表并重建
            _pdaDI.DeleteRowByColumn("pos_t_saless_master", "sheet_no", req.master.sheet_no);

            //创建门店主表信息
            StringBuilder sb = new StringBuilder();
            // The master row is rebuilt rather than updated. The delete just above removes any
            // master with this sheet_no, so calling the method again for the same sheet does not
            // leave two masters.
            sb.Append("INSERT INTO [pos_t_saless_master]([sheet_no],[branch_no],vip_no,[sale_amt],[cashier_no],[oper_date],[cash_no],[up_flag],[memo])");
            sb.Append(" values (@sheet_no,@branch_no,@vip_no,@sale_amt,@cashier_no, @oper_date, @cash_no,@up_flag,@memo)");
            // String fields become "" when null or blank. oper_date is sent as a DateTime
            // parameter, so a non-blank value must be text the provider can convert. A blank
            // value, or the literal text "null", gives a parameter with no value.
            DbPars[] masterPars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@branch_no", Value = string.IsNullOrWhiteSpace(req.master.branch_no) ? "" : req.master.branch_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@vip_no", Value = string.IsNullOrWhiteSpace(req.master.vip_no) ? "" : req.master.vip_no },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.master.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@cashier_no", Value =  string.IsNullOrWhiteSpace(req.master.cashier_no) ? "" : req.master.cashier_no },
                new DbPars() { SqlDbType = SqlDbType.DateTime,ParameterName="@oper_date", Value=string.IsNullOrWhiteSpace(req.master.oper_date) || req.master.oper_date == "null" ? (object)null : (object)req.master.oper_date},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@cash_no", Value = string.IsNullOrWhiteSpace(req.master.cash_no) ? "" : req.master.cash_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@up_flag", Value = string.IsNullOrWhiteSpace(req.master.up_flag) ? "" : req.master.up_flag },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@memo", Value = string.IsNullOrWhiteSpace(req.master.memo) ? "" : req.master.memo }
            };
            // The master insert runs before any detail work. Its row count is discarded: the
            // method's return value comes only from the procedure call at the end.
            base.ExecuteNonQuery(sb.ToString(), masterPars, true, false, true);

            // With a null or empty detail list, both the detail delete and the inserts are
            // skipped. Detail rows already stored under this sheet_no are then left in place and
            // are still seen by the procedure.
            if (req.detail != null && req.detail.Count > 0)
            {
                //新建门店小票时,同一主表单号时删除明细表并重建
                _pdaDI.DeleteRowByColumn("pos_t_saless_detail", "sheet_no", req.master.sheet_no);

                // The builder that held the master SQL is cleared and reused. The detail INSERT
                // text is built once, and only the parameter array changes from row to row.
                sb.Clear();
                sb.Append("INSERT INTO [pos_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno)");
                sb.Append(" values (@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno)");
                foreach (var item in req.detail)
                {
                    // Each detail row is written under its own item.sheet_no, while the delete
                    // above used the master's number. A blank spec_flowid is stored as "0", and
                    // the other blank strings as "".
                    DbPars[] detailPars = new DbPars[] {
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(item.sheet_no) ? "" : item.sheet_no },
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(item.item_no) ? "" : item.item_no },
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(item.item_subno) ? "" : item.item_subno },
                        new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = item.source_price },
                        new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =item.sale_price },
                        new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =item.sale_qty },
                        new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =item.sale_amt },
                        new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =item.deduct_rate },
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(item.spec_flag) ? "" : item.spec_flag },
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(item.spec_flowid) ? "0" : item.spec_flowid  },
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(item.res_item) ? "" : item.res_item},
                        new DbPars() { SqlDbType = SqlDbType.VarChar,Size =255,ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(item.item_clsno) ? "" : item.item_clsno}
                     };
                    // One INSERT per detail row, so a sheet with 12 lines issues 12 statements,
                    // each run separately.
                    ExecuteNonQuery(sb.ToString(), detailPars, true, false, true);
                }
            }

            //调用存储过程
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size =50,ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.master.sheet_no) ? "" : req.master.sheet_no }
            };
            // Runs ss_pr_get_item_detail_pre for the master's sheet_no once the master and details
            // are in place. The method returns whatever ExecuteNonQuery reports for that procedure
            // call.
            return base.ExecuteNonQuery("ss_pr_get_item_detail_pre", pars, false, false, true);
        }

        /// <summary>
        /// 获取生鲜不打印数量和价格
        /// </summary>
        /// <returns></returns>
        public string GetFreshNoPrintQtyAndPrice()
        {
            // The computed flag is cached under the fixed key freshNoPrintQtyAndPrice, with an
            // expiry two hours after the call. The lambda runs only when CacheHelper has no entry
            // for that key.
            return CacheHelper.Get(_sysLogChannel, "freshNoPrintQtyAndPrice", () =>
            {
                string result = "";
                // Product codes 2 and 27 read the system variable sx_printsale.
                if (_sysLogChannel.productCode == "2" || _sysLogChannel.productCode == "27")
                {
                    result = _pdaDI.GetSystSystem("sx_printsale");
                }

                // Product codes 5 and 24 read a different system variable, pos_prn_itemsx.
                if (_sysLogChannel.productCode == "5" || _sysLogChannel.productCode == "24")
                {
                    result = _pdaDI.GetSystSystem("pos_prn_itemsx");
                }

                // Product codes 18 and 32 read Fresh_NotPrintPriceAndNum from the settings source
                // (GetSysSetting), not from sys_t_system. The three code pairs do not overlap, so
                // at most one of these reads runs.
                if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                {
                    result = _pdaDI.GetSysSetting("Fresh_NotPrintPriceAndNum");
                }


                // Normalises the result to "1" or "0". "1" is kept, and anything else becomes "0",
                // including null, "" and "2". Product codes outside the six listed also get "0".
                if (result != "1")
                {
                    result = "0";
                }

                return result;
            }, DateTime.Now.AddHours(2));
        }

        /// <summary>
        /// 根据条码取商品信息时排了按生鲜条码类型 (0:缀金额尾数  1:缀重量尾数)
        /// </summary>
        /// <returns></returns>
        public string GetPosPluFreshno()
        {
            // Cached for two hours under the key pos_plu_freshno. GetSystSystem("pos_plu_freshno")
            // uses the same key and the same loader, so the two calls share one cache entry.
            return CacheHelper.Get(_sysLogChannel, "pos_plu_freshno", () =>
            {
                return _pdaDI.GetSystSystem("pos_plu_freshno");
            }, DateTime.Now.AddHours(2));
        }

        /// <summary>
        /// 获取系统变量
        /// </summary>
        /// <param name="sys_var_id"></param>
        /// <returns></returns>
        public string GetSystSystem(string sys_var_id)
        {
            // The cache key is the variable id itself. It therefore shares one key space with the
            // fixed keys in this class, so ids such as "freshNoPrintQtyAndPrice" or "YSVersion"
            // would map to those entries.
            return CacheHelper.Get(_sysLogChannel, sys_var_id, () =>
            {
                return _pdaDI.GetSystSystem(sys_var_id);
            }, DateTime.Now.AddHours(2));
        }

        /// <summary>
        /// 获取参与满减全部促销活动 (pos_t_spec_price_new)
        /// </summary>
        /// <returns></returns>
        public List<PromotionDetail> GetPromotionList()
        {
            StringBuilder sb = new StringBuilder();
            // Takes every column of every branch's row, with no filter on branch or price type.
            sb.Append("select * from pos_t_spec_price_new where ");
            // Style 120 cut to 10 characters gives yyyy-mm-dd text, so the test compares whole
            // days and both ends count. A promotion whose end falls at 18:00 on its last day still
            // matches for the rest of that day.
            sb.Append("convert(varchar(10),getdate(),120) between convert(varchar(10),outstart_date,120) and convert(varchar(10),outend_date,120) ");
            // No parameters are needed, because the only filter is today's date taken from the
            // database clock.
            var result = QueryData<PromotionDetail>(sb.ToString(), null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取参与满减全部促销活动数量 (pos_t_spec_price_new)
        /// </summary>
        /// <returns></returns>
        public int GetPromotionListCount()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select count(1) qty from pos_t_spec_price_new where ");
            sb.Append("convert(varchar(10),getdate(),120) between convert(varchar(10),outstart_date,120) and convert(varchar(10),outend_date,120) ");
            // Uses the same date window as GetPromotionList, so the count equals that method's row
            // count taken at the same moment.
            return base.ExecuteScalar<int>(sb.ToString(), null, true, true, false);
        }

        /// <summary>
        /// 获取促销使用门店
        /// </summary>
        /// <returns></returns>
        public List<ThisBranchInfo> GetPromotionBranchList()
        {
            // Branches with property 'a' are excluded. GetBranchInfoObj runs the same query.
            string sql = "select * from bi_t_branch_info where property <> 'a' ";
            var result = QueryData<ThisBranchInfo>(sql, null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取促销设置
        /// </summary>
        /// <returns></returns>
        public List<SpecDetailBak> GetPromotionPrepositionSetting()
        {
            // If the detailed query throws, the catch block logs the error and retries with a
            // simpler query. An exception from that retry is not caught here.
            try
            {
                // The first half returns rules for the listed price types by their own item_subno.
                // The union's second half maps each rule's item_subno to its item_id and back to
                // every barcode of that item in bi_t_item_barcode, so one rule row becomes one row
                // per barcode. A rule can appear in both halves when its own code is also a listed
                // barcode. The voucher filter keeps promotions dated for today whose time of day
                // is inside instart to Inend, or whose end time begins with 00:00.
                string sql = @"select sheet_no,flow_id,full_amt,deduct_amt,item_id,item_subno,vip_flag,discount from pm_t_spec_detail_bak where  price_type in('AC','BB','BC','BD','BE','BF','FA','FB','CB','CC','CD','CE')
                                    and  sheet_no in (select voucher_no from pos_t_spec_price_new where
                                    convert(varchar(10),getdate(),120) between convert(varchar(10),outstart_date,120) and convert(varchar(10),outend_date,120)
                                    and (convert(varchar(8),GETDATE(),108) between convert(varchar(8),instart_date,108) 
                                    and convert(varchar(8),Inend_date,108) or convert(varchar(8),Inend_date,108) like '00:00%'))
                                    union all
                                    select sheet_no,flow_id,full_amt,a.deduct_amt,a.item_id,c.item_subno,vip_flag,discount from  pm_t_spec_detail_bak a left join bi_t_item_i b on  b.item_subno=a.item_subno left join bi_t_item_barcode  c on  c.item_id=b.item_id where  price_type in('AC','BB','BC','BD','BE','BF','FA','FB','CB','CC','CD','CE') and a.item_subno is not null and   c.item_subno is not null 
                                    and sheet_no in (select voucher_no from pos_t_spec_price_new where
                                    convert(varchar(10),getdate(),120) between convert(varchar(10),outstart_date,120) and convert(varchar(10),outend_date,120)
                                    and (convert(varchar(8),GETDATE(),108) between convert(varchar(8),instart_date,108) 
                                    and convert(varchar(8),Inend_date,108) or convert(varchar(8),Inend_date,108) like '00:00%')) ";
                // The info line is written before the query, so it appears even when the query
                // then fails.
                SysLogHelper.Info(_sysLogChannel, "GetPromotionPrepositionSetting", "获取某些促销前置条件");
                var result = QueryData<SpecDetailBak>(sql, null, true, false, false, false);
                return result;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                // The fallback returns the rule rows with all their columns (a.*), using the same
                // price types and the same date and time window, but without the barcode
                // expansion.
                string sql = @"select a.* 
                                    from pm_t_spec_detail_bak a where  price_type in ('AC','BB','BC','BD','BE','BF','FA','FB','CB','CC','CD','CE')
                                and  sheet_no in (select voucher_no from pos_t_spec_price_new where
                                convert(varchar(10),getdate(),120) between convert(varchar(10),outstart_date,120) and convert(varchar(10),outend_date,120)
                                and (convert(varchar(8),GETDATE(),108) between convert(varchar(8),instart_date,108) 
                                and convert(varchar(8),Inend_date,108) or convert(varchar(8),Inend_date,108) like '00:00%')) ";
                var result = QueryData<SpecDetailBak>(sql, null, true, false, false, false);
                return result;
            }
        }

        /// <summary>
        /// 获取会员类型
        /// </summary>
        /// <returns></returns>
        public List<VipTypeZT> GetPromotionVipType(string type_no)
        {
            // Only this parameter omits SqlDbType, so its database type is left to DbPars and the
            // provider. A blank type number is sent as "".
            string sql = @"select type_id,type_no,type_name from pos_t_vip_type where type_no=@type_no";
            DbPars[] pars = new DbPars[] { new DbPars() { ParameterName = "@type_no", Value = string.IsNullOrWhiteSpace(type_no) ? "" : type_no } };
            var result = QueryData<VipTypeZT>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 查询会员信息
        /// </summary>
        /// <param name="vip_no"></param>
        /// <returns></returns>
        public List<VipInfo> GetPromotionVipinfo(string vip_no)
        {
            // yh_flag is the fourth character of memo. A null memo becomes '1111' and so gives
            // '1', and a memo shorter than four characters yields '' and is also turned into '1';
            // for example memo 'ab0x' gives '0'. vip_discount maps null, 0 and values of 1 or more
            // to 1, and keeps fractions: 0.9 stays 0.9, while 1.2 and 0 both become 1.
            string sql = @" SELECT vip.card_id,vip.card_no,case when substring(isnull(memo,'1111'),4,1) = '' or substring(isnull(memo,'1111'),4,1) is null then '1' else substring(isnull(memo,'1111'),4,1) END as yh_flag,
                                    etype.sale_way,
		                           case when isnull(etype.discount, 1) = 0 THEN 1 WHEN isnull(etype.discount, 1) >= 1 THEN 1 ELSE isnull(etype.discount, 1) END as vip_discount,
		                           vip.card_type,vip.vip_integral
                                   FROM pos_t_vip_info vip 
                                   INNER JOIN pos_t_vip_type etype ON(vip.card_type = etype.type_id) 
                                   WHERE vip.card_no =@vip_no ";
            // A blank card number becomes "", which matches only a member stored with an empty
            // card_no.
            DbPars[] pars = new DbPars[] { new DbPars() { ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(vip_no) ? "" : vip_no } };
            var result = QueryData<VipInfo>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 查询会员促销次数
        /// </summary>
        /// <param name="card_id"></param>
        /// <param name="sdate"></param>
        /// <param name="edata"></param>
        /// <param name="item_subno"></param>
        /// <param name="spec_flowid"></param>
        /// <param name="res_item_subno"></param>
        /// <returns></returns>
        public List<VipFlow> GetPromotionVipFlowList(int card_id, string sdate, string edata, string item_subno, string spec_flowid, string res_item_subno)
        {
            // The inner query takes the card's pre-sale masters whose oper_date lies between the
            // two bounds, both ends included. Its WHERE clause tests columns from b, so only flows
            // that have a matching flow line survive despite the left join. A flow line matches if
            // it holds either item_subno or res_item_subno with the given spec_flowid. DISTINCT
            // collapses several matching lines of one flow into one row, so the caller can read
            // the row count as the number of uses: a flow with the item twice still counts once.
            string sql = @"select distinct t.flow_no,t.oper_date from  
                                (select a.flow_no,a.oper_date from pos_t_salemaster_pre a where a.card_id=@card_id and a.oper_date>= @sdate and a.oper_date<=@edata) t
                                 left join pos_t_saleflow_pre b on b.flow_no = t.flow_no
                                 where (b.item_subno =@item_subno or b.item_subno =@res_item_subno) and b.spec_flowid =@spec_flowid ";
            // The dates and codes go in unchanged, and the database converts the date strings when
            // comparing them with oper_date. The SQL parameter is spelled @edata, matching the
            // argument name.
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName = "@card_id", Value =card_id },
                new DbPars() { ParameterName = "@sdate", Value = sdate},
                new DbPars() { ParameterName = "@edata", Value =edata },
                new DbPars() { ParameterName = "@item_subno", Value = item_subno},
                new DbPars() {ParameterName = "@res_item_subno", Value = res_item_subno},
                new DbPars() { ParameterName = "@spec_flowid", Value = spec_flowid}
            };
            var result = QueryData<VipFlow>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 查询会员促销次数-中台
        /// </summary>
        /// <param name="card_no"></param>
        /// <param name="sdate"></param>
        /// <param name="edata"></param>
        /// <param name="item_subno"></param>
        /// <param name="spec_flowid"></param>
        /// <param name="res_item_subno"></param>
        /// <returns></returns>
        public List<VipFlow> GetPromotionVipFlowListZT(string card_no, string sdate, string edata, string item_subno, string spec_flowid, string res_item_subno)
        {
            // Same query as GetPromotionVipFlowList, but it selects flows by the pre-sale master's
            // zt_vipno card number instead of the numeric card_id.
            string sql = @"select distinct t.flow_no,t.oper_date from  
                                (select a.flow_no,a.oper_date from pos_t_salemaster_pre a where a.zt_vipno=@card_no and a.oper_date>= @sdate and a.oper_date<=@edata) t
                                 left join pos_t_saleflow_pre b on b.flow_no = t.flow_no
                                 where (b.item_subno =@item_subno or b.item_subno =@res_item_subno) and b.spec_flowid =@spec_flowid ";
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName = "@card_no", Value =card_no },
                new DbPars() { ParameterName = "@sdate", Value = sdate},
                new DbPars() { ParameterName = "@edata", Value =edata },
                new DbPars() { ParameterName = "@item_subno", Value = item_subno},
                new DbPars() {ParameterName = "@res_item_subno", Value = res_item_subno},
                new DbPars() { ParameterName = "@spec_flowid", Value = spec_flowid}
            };
            var result = QueryData<VipFlow>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取促销系统变量
        /// </summary>
        /// <returns></returns>
        public List<SystemSetting> GetPromotionSystem()
        {
            // Returns only the two sys_t_system rows whose ids are listed. A missing variable
            // simply yields fewer rows.
            string sql = @" select * from sys_t_system where sys_var_id in('pos_vip_againdct','vip_dctpre') ";
            var result = QueryData<SystemSetting>(sql, null, true, true, false, false);
            return result;
        }

        #region 限制性特殊价格方案(FA)促销

        // 以下方法取 pos_t_spec_price_new(门店促销行)、pm_t_spec_detail_bak(促销规则)与 bi_t_branch_info(门店)。
        // 门店促销行剩余数量 isnull(total_buyqty,100000.000) - isnull(sold_qty,0) 不大于 0 的视为已退出。

        /// <summary>
        /// 获取促销使用门店 (bi_t_branch_info)
        /// </summary>
        /// <returns></returns>
        public List<ThisBranchInfo> GetBranchInfoObj()
        {
            // Same query as GetPromotionBranchList: every branch except those with property 'a'.
            string sql = "select * from bi_t_branch_info where property <> 'a' ";
            var result = QueryData<ThisBranchInfo>(sql, null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取促销单 (pos_t_spec_price_new)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <returns></returns>
        public List<PromotionDetail> GetPromotionDetail(string price_type, string voucher_no)
        {
            // Exact match on both codes, with no date or remaining-quantity filter, so expired and
            // used-up rows of the voucher are returned as well.
            string sql = "select * from pos_t_spec_price_new where price_type=@price_type and voucher_no=@voucher_no";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no }
            };
            var result = QueryData<PromotionDetail>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取门店已退出的促销单 (pos_t_spec_price_new 中剩余数量已用完的行)
        /// </summary>
        /// <param name="branch_id">门店机构</param>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <returns></returns>
        public List<PromotionDetail> GetBranchPromotion(string branch_id, string price_type, string voucher_no)
        {
            StringBuilder sb = new StringBuilder();
            // The row must match branch, type and voucher exactly.
            sb.Append("select * from pos_t_spec_price_new where branch_id=@branch_id and price_type=@price_type and voucher_no=@voucher_no ");
            // Null total_buyqty counts as 100000, so a row with no limit counts as used up only
            // once sold_qty reaches 100000. A row with total_buyqty 50 and sold_qty 50 gives 0 and
            // is returned.
            sb.Append("and isnull(total_buyqty,100000.000) - isnull(sold_qty,0) <= 0 ");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(branch_id) ? "" : branch_id },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no }
            };
            var result = QueryData<PromotionDetail>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取商品在门店的有效促销 (pos_t_spec_price_new)
        /// </summary>
        /// <param name="item">商品</param>
        /// <param name="branch_id">门店机构</param>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_nos">促销单号列表, 如 ('单号1','单号2'), 单引号已转义</param>
        /// <param name="sale_type">销售类型 (促销表无对应列, 不参与过滤)</param>
        /// <param name="vip_type">会员类型 (促销表无对应列, 不参与过滤)</param>
        /// <returns></returns>
        public List<PromotionDetail> GetBranchPromotion(Item item, string branch_id, string price_type, string voucher_nos, string sale_type, string vip_type)
        {
            // A null item or a blank voucher list returns an empty list without touching the
            // database.
            if (item == null || string.IsNullOrWhiteSpace(voucher_nos))
            {
                return new List<PromotionDetail>();
            }
            StringBuilder sb = new StringBuilder();
            // min() makes the subquery return a single branch_no even when several branch rows
            // share the same branch_id, so one spec row never turns into several.
            sb.Append("select spec.*, (select min(br.branch_no) from bi_t_branch_info br where br.branch_id = spec.branch_id) as branch_no ");
            sb.Append("from pos_t_spec_price_new spec ");
            sb.Append("where spec.branch_id=@branch_id and spec.price_type=@price_type and spec.item_subno=@item_subno ");
            // Whole-day window from yyyy-mm-dd text, both ends included, and no time-of-day check.
            sb.Append("and convert(varchar(10),getdate(),120) between convert(varchar(10),spec.outstart_date,120) and convert(varchar(10),spec.outend_date,120) ");
            // The opposite test to the used-up filter: the row must still have quantity left. For
            // example, total_buyqty 20 and sold_qty 19 leaves 1 and passes.
            sb.Append("and isnull(spec.total_buyqty,100000.000) - isnull(spec.sold_qty,0) > 0 ");
            // voucher_nos is appended to the SQL text as given, so the caller must pass a complete
            // parenthesised, quoted list such as ('V1','V2') for the IN clause to parse.
            sb.Append("and spec.voucher_no in " + voucher_nos);
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(branch_id) ? "" : branch_id },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item.item_subno) ? "" : item.item_subno }
            };
            var result = QueryData<PromotionDetail>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取设有促销规则的促销单 (pos_t_spec_price_new, pm_t_spec_detail_bak)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <returns></returns>
        public List<PromotionDetail> GetPromotionSpecDetail(string price_type, string voucher_no)
        {
            StringBuilder sb = new StringBuilder();
            // Keeps only the voucher's spec rows…
            sb.Append("select spec.* from pos_t_spec_price_new spec where spec.price_type=@price_type and spec.voucher_no=@voucher_no ");
            // …for which pm_t_spec_detail_bak holds at least one rule row with the same sheet and
            // price type. A voucher with no rules returns nothing.
            sb.Append("and exists (select 1 from pm_t_spec_detail_bak bak where bak.sheet_no = spec.voucher_no and bak.price_type = spec.price_type) ");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no }
            };
            var result = QueryData<PromotionDetail>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取门店已退出商品的促销规则 (pm_t_spec_detail_bak, 门店促销行剩余数量已用完)
        /// </summary>
        /// <param name="branch_id">门店机构</param>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <returns></returns>
        public List<SpecDetailBak> GetBranchPromotionSpecDetail(string branch_id, string price_type, string voucher_no)
        {
            StringBuilder sb = new StringBuilder();
            // Returns rule rows for the voucher and type…
            sb.Append("select bak.* from pm_t_spec_detail_bak bak where bak.sheet_no=@voucher_no and bak.price_type=@price_type ");
            // …but only those whose own item_subno has a spec row at the given branch…
            sb.Append("and exists (select 1 from pos_t_spec_price_new spec where spec.voucher_no = bak.sheet_no and spec.price_type = bak.price_type ");
            sb.Append("and spec.item_subno = bak.item_subno and spec.branch_id=@branch_id ");
            // …whose remaining quantity has reached zero or below. The exists test pairs each rule
            // with spec rows for the same item only.
            sb.Append("and isnull(spec.total_buyqty,100000.000) - isnull(spec.sold_qty,0) <= 0) ");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(branch_id) ? "" : branch_id },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no }
            };
            var result = QueryData<SpecDetailBak>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 商品是否在促销单规则内 (pm_t_spec_detail_bak)
        /// </summary>
        /// <param name="voucher_no">促销单号</param>
        /// <param name="item_subno">商品编码</param>
        /// <param name="price_type">促销类型</param>
        /// <returns>规则行数</returns>
        public int GetItemForSingleSaleSheetIsExist(string voucher_no, string item_subno, string price_type)
        {
            // Counts rule rows for this voucher, type and item, so a caller can test for a value
            // above zero. Blank arguments become "" and match only rows stored with empty codes.
            string sql = "select count(1) qty from pm_t_spec_detail_bak where sheet_no=@voucher_no and price_type=@price_type and item_subno=@item_subno";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno }
            };
            return base.ExecuteScalar<int>(sql, pars, true, true, false);
        }

        /// <summary>
        /// 获取促销单的规则商品, 该商品的规则排在最前 (pm_t_spec_detail_bak)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <param name="branch_no">门店编码 (空则不分门店)</param>
        /// <param name="item_subno">商品编码</param>
        /// <returns></returns>
        public List<SpecDetailBak> GetSheetSpecItemBak(string price_type, string voucher_no, string branch_no, string item_subno)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select bak.* from pm_t_spec_detail_bak bak where bak.sheet_no=@voucher_no and bak.price_type=@price_type ");
            // When @branch_no is "", the OR short-circuits and every rule of the voucher is
            // returned. Otherwise the voucher must have a spec row at a branch_id belonging to
            // that branch number. The test is per voucher, not per item.
            sb.Append("and (@branch_no = '' or exists (select 1 from pos_t_spec_price_new spec where spec.voucher_no = bak.sheet_no and spec.price_type = bak.price_type ");
            sb.Append("and spec.branch_id in (select branch_id from bi_t_branch_info where branch_no=@branch_no))) ");
            // Rows for the given item sort first (key 0) and all others after (key 1). With rules
            // for items A, B and C and item_subno B, B comes first and A and C follow in no fixed
            // order.
            sb.Append("order by case when bak.item_subno=@item_subno then 0 else 1 end ");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(branch_no) ? "" : branch_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno }
            };
            var result = QueryData<SpecDetailBak>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取系统参数 (sys_t_system: sys_var_id 为参数编码, sys_var_value 为参数值)
        /// </summary>
        /// <returns></returns>
        public List<SystStamp> GetSysParam()
        {
            // Renames the sys_t_system columns to the SystStamp property names param_code,
            // param_value and describle. Every row is returned, without caching.
            string sql = "select sys_var_id as param_code, sys_var_value as param_value, sys_var_name as describle from sys_t_system";
            var result = QueryData<SystStamp>(sql, null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取商品的促销规则, 不含门店已退出的商品 (pm_t_spec_detail_bak)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <param name="branch_no">门店编码 (空则不分门店)</param>
        /// <param name="item_subno">商品编码</param>
        /// <returns></returns>
        public List<SpecDetailBak> GetSpecDetailBakByItemRetreat(string price_type, string voucher_no, string branch_no, string item_subno)
        {
            // Passing true adds the not-exists filter, which drops rules for items whose spec row
            // at the branch is used up.
            return GetSpecDetailBakByItem(price_type, voucher_no, branch_no, item_subno, true);
        }

        /// <summary>
        /// 获取商品的促销规则 (pm_t_spec_detail_bak)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <param name="branch_no">门店编码 (空则不分门店)</param>
        /// <param name="item_subno">商品编码</param>
        /// <returns></returns>
        public List<SpecDetailBak> GetSpecDetailBakByItem(string price_type, string voucher_no, string branch_no, string item_subno)
        {
            // Passing false returns the item's rules without checking remaining quantity.
            return GetSpecDetailBakByItem(price_type, voucher_no, branch_no, item_subno, false);
        }

        private List<SpecDetailBak> GetSpecDetailBakByItem(string price_type, string voucher_no, string branch_no, string item_subno, bool withoutRetreat)
        {
            StringBuilder sb = new StringBuilder();
            // Unlike GetSheetSpecItemBak, this query also requires the rule's item_subno to equal
            // the requested item.
            sb.Append("select bak.* from pm_t_spec_detail_bak bak where bak.sheet_no=@voucher_no and bak.price_type=@price_type and bak.item_subno=@item_subno ");
            // An empty @branch_no turns the branch condition off, and a non-empty one requires a
            // spec row of the voucher at that branch number.
            sb.Append("and (@branch_no = '' or exists (select 1 from pos_t_spec_price_new spec where spec.voucher_no = bak.sheet_no and spec.price_type = bak.price_type ");
            sb.Append("and spec.branch_id in (select branch_id from bi_t_branch_info where branch_no=@branch_no))) ");
            if (withoutRetreat)
            {
                // This filter is added only when withoutRetreat is true.
                sb.Append("and not exists (select 1 from pos_t_spec_price_new spec where spec.voucher_no = bak.sheet_no and spec.price_type = bak.price_type ");
                // It drops a rule when the same voucher, type and item has a used-up spec row. The
                // branch condition inside follows the same empty-means-all rule, so with "" a
                // used-up row at any branch removes the rule.
                sb.Append("and spec.item_subno = bak.item_subno and (@branch_no = '' or spec.branch_id in (select branch_id from bi_t_branch_info where branch_no=@branch_no)) ");
                sb.Append("and isnull(spec.total_buyqty,100000.000) - isnull(spec.sold_qty,0) <= 0) ");
            }
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(branch_no) ? "" : branch_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno }
            };
            var result = QueryData<SpecDetailBak>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取促销单已退出的门店促销行 (pos_t_spec_price_new 中剩余数量已用完的行, 不分门店)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <returns></returns>
        public List<PromotionDetail> GetBranchPromotionInfoReject(string price_type, string voucher_no)
        {
            StringBuilder sb = new StringBuilder();
            // Same voucher and type match as GetPromotionDetail, across all branches.
            sb.Append("select * from pos_t_spec_price_new where price_type=@price_type and voucher_no=@voucher_no ");
            // Keeps only rows with no quantity left, with null total_buyqty taken as 100000.
            sb.Append("and isnull(total_buyqty,100000.000) - isnull(sold_qty,0) <= 0 ");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no }
            };
            var result = QueryData<PromotionDetail>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取商品在门店的促销行及其规则, 剩余数量须够本次数量 (pos_t_spec_price_new, pm_t_spec_detail_bak)
        /// </summary>
        /// <param name="price_type">促销类型</param>
        /// <param name="voucher_no">促销单号</param>
        /// <param name="branch_no">门店编码 (空则不分门店)</param>
        /// <param name="item_subno">商品编码</param>
        /// <param name="qty">数量</param>
        /// <returns></returns>
        public List<PromotionDetail> GetBranchPromotionBakByItem(string price_type, string voucher_no, string branch_no, string item_subno, decimal qty)
        {
            StringBuilder sb = new StringBuilder();
            //规则列在前, 同名列取门店促销行的值
            sb.Append("select bak.*, spec.* from pos_t_spec_price_new spec ");
            // The inner join pairs each spec row with the rule row of the same voucher, type and
            // item, so items that have no rule are left out.
            sb.Append("inner join pm_t_spec_detail_bak bak on bak.sheet_no = spec.voucher_no and bak.price_type = spec.price_type and bak.item_subno = spec.item_subno ");
            sb.Append("where spec.voucher_no=@voucher_no and spec.price_type=@price_type and spec.item_subno=@item_subno ");
            // An empty branch number returns matching spec rows of every branch.
            sb.Append("and (@branch_no = '' or spec.branch_id in (select branch_id from bi_t_branch_info where branch_no=@branch_no)) ");
            // The remaining quantity must cover the requested qty. With total_buyqty 10 and
            // sold_qty 7, 3 remain: qty 3 passes and qty 4 returns nothing.
            sb.Append("and isnull(spec.total_buyqty,100000.000) - isnull(spec.sold_qty,0) >= @qty ");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(voucher_no) ? "" : voucher_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_no", Value = string.IsNullOrWhiteSpace(branch_no) ? "" : branch_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal, ParameterName = "@qty", Value = qty }
            };
            var result = QueryData<PromotionDetail>(sb.ToString(), pars, true, true, false, false);
            return result;
        }

        #endregion



        /// <summary>
        /// 检查订单门店是否属于中间门店
        /// </summary>
        /// <param name="midBr">中间门店</param>
        /// <param name="orderBr">订单门店</param>
        /// <returns></returns>
        public bool CheckMidBrAndOrderBrForYs(string midBr, string orderBr)
        {
            // Identical branch numbers return true with no query. Two nulls also compare equal in
            // C#, so they return true as well.
            if (midBr != orderBr)
            {
                // The order branch must have property 5, 8 or 4, have display_flag '1' and list
                // midBr as its up_branchno.
                string sql = @"select branch_no from bi_t_branch_info where property in ('5','8','4') and display_flag='1' and up_branchno=@midBr and branch_no=@orderBr";
                // Both values go in as given, with no blank-to-"" step, unlike most methods in
                // this class.
                DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@midBr", Value = midBr },
                                            new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@orderBr", Value = orderBr }
                                        };
                // Returns the first column of the first row, which is the order branch's own
                // number when the parent link exists.
                var result = ExecuteScalar<string>(sql, pars, true, true, false);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The stored value is trimmed before the comparison, so trailing spaces in
                    // branch_no do not break the match. Any other value gives false.
                    if (result?.Trim() == orderBr)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取本地开发版本的版本类型
        /// </summary>
        /// <returns></returns>
        public string GetYSVersion()
        {
            // Product code 2 gets "" at once, without reading or caching anything.
            if (_sysLogChannel.productCode == "2")
            {
                return "";
            }
            return CacheHelper.Get(_sysLogChannel, "YSVersion", () =>
            {
                // A missing variable becomes "". The value is cached under YSVersion with an
                // expiry one day after the call, longer than the two hours used for the other
                // variables.
                return _pdaDI.GetSystSystem("Internal_Version_s")??"";
            }, DateTime.Now.AddDays(1));
        }

        /// <summary>
        /// 获取促销信息（中台）
        /// </summary>
        /// <param name="arritems"></param>
        /// <param name="arrqtys"></param>
        /// <param name="branchNo"></param>
        /// <param name="vipNo"></param>
        /// <returns></returns>
        public DataSet GetNewPromotionForZY(string arritems, string arrqtys, string branchNo, string vipNo, bool isZhongTai, string viptype, string preferentialType, string discount)
        {
            // Trim(',') strips leading and trailing commas only: ",1001,1002," becomes
            // "1001,1002". Both arritems and arrqtys must be non-null, because Trim is called on
            // them before the query runs.
            List<DbPars> pars = new List<DbPars>{
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@arritems", Value = arritems.Trim(',') },
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@arrqtys", Value = arrqtys.Trim(',') },
                                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 20, ParameterName = "@BranchNo", Value = branchNo },
                                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 20, ParameterName = "@VipNo", Value = vipNo }
                            };

            // Only product code 24 sends the four extra parameters. Every other product calls the
            // procedure with just items, quantities, branch and member.
            if (_sysLogChannel.productCode == "24")
            {
                // isZhongTai is sent as "1" or "0". Null viptype becomes "", null preferentialType
                // becomes "2", and null discount becomes "0".
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@openYs", Value = isZhongTai ? "1" : "0" });
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@viptype", Value = viptype ?? "" });
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@preferentialType", Value = preferentialType ?? "2" });
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@discount", Value = discount ?? "0" });
            }

            // Returns the procedure's raw DataSet, possibly with several tables, which the caller
            // reads.
            DataSet result = QueryData("wx_pr_getpromotiondiscounts", pars.ToArray(), false, true, false);
            return result;
        }

        /// <summary>
        /// 获取促销信息
        /// </summary>
        /// <param name="arritems"></param>
        /// <param name="arrqtys"></param>
        /// <param name="branchNo"></param>
        /// <param name="vipNo"></param>
        /// <returns></returns>
        public DataSet GetNewPromotionForYD(string arritems, string arrqtys, string branchNo, string vipNo, bool isZhongTai, string viptype, string preferentialType, string discount)
        {
            // Unlike GetNewPromotionForZY, all eight parameters are always sent, with the same
            // null defaults, whatever the product code.
            DbPars[] pars = new DbPars[] {
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@arritems", Value = arritems.Trim(',') },
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 8000, ParameterName = "@arrqtys", Value = arrqtys.Trim(',') },
                                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 20, ParameterName = "@BranchNo", Value = branchNo },
                                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 20, ParameterName = "@VipNo", Value = vipNo },
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@openYs", Value = isZhongTai ? "1":"0" },
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@viptype", Value = viptype??"" },
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@preferentialType", Value = preferentialType ?? "2" },
                                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 20, ParameterName = "@discount", Value = discount ?? "0" }
                            };
            DataSet result = QueryData("wx_pr_getpromotiondiscounts", pars, false, true, false);
            return result;
        }

        /// <summary>
        /// 获取单品商品
        /// </summary>
        /// <param name="item_subno"></param>
        /// <returns></returns>
        public List<BIVItemSubnoResq> GetVItemList(string item_subno)
        {
            // A blank code is sent as "". The view can return several rows for one code, and all
            // of them are returned.
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno } };
            string sql = " SELECT * FROM bi_v_item_subno WHERE item_subno = @item_subno";
            var result = QueryData<BIVItemSubnoResq>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取促销设置商品信息
        /// </summary>
        /// <param name="item_id"></param>
        /// <returns></returns>
        public BitItemInfoEx GetItemExtInfo(int item_id)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.Int, Size = 250, ParameterName = "@item_id", Value = item_id } };
            // Fills defaults in SQL: sx_flag null becomes 'N' and custgiving_flag null becomes
            // '0'. lifecycle_flag null or '' becomes '0' and is cut to one character. The inner
            // join to bi_t_item_e means an item without an extension row returns nothing.
            string sql = @" SELECT item_subno,isnull(b.sx_flag,'N') sx_flag,b.sx_type,
                                 cast(case isnull(a.lifecycle_flag,'0') when '' then '0' else isnull(a.lifecycle_flag,'0') end as varchar(1)) lifecycle_flag,
                                 min_saleprice,a.useable_flag,c.item_clsno,a.item_size,b.enable_possale,isnull(b.custgiving_flag,'0') custgiving_flag
                        FROM bi_t_item_i a INNER JOIN bi_t_item_e b ON ( a.item_id = b.item_id )
                        LEFT JOIN bi_t_item_cls c ON ( c.item_clsid = a.item_clsid )
                        WHERE a.item_id = @item_id";
            var result = QueryData<BitItemInfoEx>(sql, pars, true, true, false, false);
            // A null result from QueryData returns null, and an empty list also ends as null
            // through FirstOrDefault, so callers check for null only.
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="vip_no"></param>
        /// <returns></returns>
        public PosTVipInfoResp GetVipInfo(string vip_no)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@vip_no", Value = string.IsNullOrWhiteSpace(vip_no) ? "" : vip_no } };
            // Uses the same yh_flag and vip_discount rules as GetPromotionVipinfo, for example
            // discount 0 or 1.1 gives 1. It returns sale_way under the name SaleWay so it maps
            // onto PosTVipInfoResp.
            string sql = @"SELECT (case when substring(isnull(memo,'1111'),4,1) = '' or substring(isnull(memo,'1111'),4,1) is null then '1' else substring(isnull(memo,'1111'),4,1) END) yh_flag,
		        etype.sale_way as SaleWay,(case when isnull( etype.discount,1) = 0 THEN 1 WHEN  isnull( etype.discount,1) >= 1 THEN 1 ELSE isnull( etype.discount,1) END) vip_discount,vip.card_type
		    FROM pos_t_vip_info vip INNER JOIN pos_t_vip_type etype ON ( vip.card_type = etype.type_id )
		    WHERE vip.card_no = @vip_no	";
            // Only the first matching row is returned, and null when the card is unknown.
            var result = QueryData<PosTVipInfoResp>(sql, pars, true, true, false, false);
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 获取会员商品价格
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BitItemPrice4 GetVipPrice(BitItemPriceRequest4 req)
        {
            // unit_factor and sale_price arrive as strings and are bound to Decimal parameters.
            // The SQL multiplies by @unit_factor in every fallback, so it has to be numeric text.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(req.branch_id) ? "" : req.branch_id },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 255, ParameterName = "@item_id", Value = req.item_id },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(req.item_subno1) ? "" : req.item_subno1 },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@item_subno2", Value = string.IsNullOrWhiteSpace(req.item_subno2) ? "" : req.item_subno2 },
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size =255,ParameterName="@unit_factor", Value = string.IsNullOrWhiteSpace(req.unit_factor) ? "" : req.unit_factor },
                new DbPars() { SqlDbType = SqlDbType.Decimal, Size = 255, ParameterName = "@source_price", Value = string.IsNullOrWhiteSpace(req.sale_price) ? "": req.sale_price},
            };

            // Each of the three member prices takes the first positive value in this order: the
            // branch price for item_subno1 (b), then the unit row for item_subno1 (d), both as
            // stored; then the branch price for item_subno2 (c) or the item's base price (a), both
            // multiplied by unit_factor; and finally source_price × unit_factor. For example, with
            // b, d and c all 0 or missing, a.vip_price 5 and unit_factor 6, the result is 30.
            string sql = @"	SELECT ( CASE when ISNULL( b.vip_price , 0 ) > 0 THEN ISNULL( b.vip_price , 0 )
		        	WHEN ISNULL( d.vip_price , 0 ) > 0 THEN ISNULL( d.vip_price , 0 ) 
		        	WHEN ISNULL( c.vip_price , 0 ) > 0 THEN ISNULL( c.vip_price , 0 ) * @unit_factor 
		        	WHEN ISNULL( a.vip_price , 0 ) > 0 THEN ISNULL( a.vip_price , 0 ) * @unit_factor 
		        	ELSE ISNULL( @source_price , 0 ) * @unit_factor END ) vip_price1,
		 (  CASE when ISNULL( b.vip_price1 , 0 ) > 0 THEN ISNULL( b.vip_price1 , 0 )
		        	WHEN ISNULL( d.vip_price1 , 0 ) > 0 THEN ISNULL( d.vip_price1 , 0 ) 
		        	WHEN ISNULL( c.vip_price1 , 0 ) > 0 THEN ISNULL( c.vip_price1 , 0 ) * @unit_factor 
		        	WHEN ISNULL( a.vip_price1 , 0 ) > 0 THEN ISNULL( a.vip_price1 , 0 ) * @unit_factor 
		        	ELSE ISNULL( @source_price , 0 ) * @unit_factor END) vip_price2,
		  ( CASE when ISNULL( b.vip_price2 , 0 ) > 0 THEN ISNULL( b.vip_price2 , 0 )
		        	WHEN ISNULL( d.vip_price2 , 0 ) > 0 THEN ISNULL( d.vip_price2 , 0 ) 
		        	WHEN ISNULL( c.vip_price2 , 0 ) > 0 THEN ISNULL( c.vip_price2 , 0 ) * @unit_factor 
		        	WHEN ISNULL( a.vip_price2 , 0 ) > 0 THEN ISNULL( a.vip_price2 , 0 ) * @unit_factor 
		        	ELSE ISNULL(@source_price, 0 ) * @unit_factor END) vip_price3
	FROM bi_t_item_i a
	LEFT JOIN bi_t_item_price b ON ( a.item_id = b.item_id AND b.branch_id = @branch_id AND b.item_subno = @item_subno1 )
	LEFT JOIN bi_t_item_unit d ON ( a.item_id = d.item_id AND d.item_subno = @item_subno1 )
	LEFT JOIN bi_t_item_price c ON ( a.item_id = c.item_id AND c.branch_id = @branch_id AND c.item_subno = @item_subno2 )
	WHERE a.item_id = @item_id ";

            SysLogHelper.Info(_sysLogChannel, "GetVipPrice", "促销获取会员价");
            // The LEFT JOINs keep the single bi_t_item_i row when no price rows exist, so a known
            // item_id always yields one row.
            var result = QueryData<BitItemPrice4>(sql, pars, true, false, false, false);
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 获取分店机器码
        /// </summary>
        /// <param name="branch_no"></param>
        /// <returns></returns>
        public string GetBranchId(string branch_no)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@branch_no", Value = branch_no } };
            // A branch whose up_branchno is '*' joins to itself, and any other branch joins to its
            // parent. A property '8' branch returns its parent's branch_id, and other branches
            // return their own. For example, branch 0102 with property 8 under 01 returns the
            // branch_id of 01.
            string sql = @"SELECT (CASE branch.property WHEN '8' THEN branch1.branch_id ELSE branch.branch_id END ) branchid
                            FROM bi_t_branch_info branch 
                            INNER JOIN bi_t_branch_info branch1 ON ( ( case branch.up_branchno WHEN '*' THEN branch.branch_no ELSE branch.up_branchno END ) = branch1.branch_no )
                            WHERE branch.branch_no = @branch_no ";
            // Returns null or the helper's empty result when the branch number is unknown, because
            // the inner join finds no row.
            var result = ExecuteScalar<string>(sql, pars, true, true, false);
            return result;
        }

        /// <summary>
        /// 获取供应商主键
        /// </summary>
        /// <param name="item_id"></param>
        /// <returns></returns>
        public BitItemSup4 GetSupInfo(int item_id)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.Int, Size = 255, ParameterName = "@item_id", Value = item_id } };
            // Reads only sup_id for the item. A null QueryData result gives null, and an unknown
            // item gives null through FirstOrDefault.
            string sql = @"SELECT sup_id FROM bi_t_item_i WHERE item_id =@item_id";
            var result = QueryData<BitItemSup4>(sql, pars, true, true, false, false);
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 获取必须按零售价销售标识
        /// </summary>
        /// <returns></returns>
        public string GetCtrlPriceFlag(string branch_id, int item_id)
        {
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(branch_id) ? "" : branch_id },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 255, ParameterName = "@item_id", Value = item_id }
            };
            // Joins sale_way with a one-character ctrlprice_flag (null counts as '0'): sale_way
            // 'A' with flag null gives "A0", and with flag '1' gives "A1". Only the
            // default-supplier row (def_sup_flag = 1) for that branch and item is read.
            string sql = @"select sale_way + cast(isnull(ctrlprice_flag ,'0') as varchar(1)) as CtrlPriceFlag
		                            from bi_t_item_sup     
		                            where item_id = @item_id  
	                                and branch_id = @branch_id 
		                            and def_sup_flag = 1 ";
            var result = ExecuteScalar<string>(sql, pars, true, true, false);
            return result;
        }

        /// <summary>
        /// 获取促销设置考用商品的原价
        /// </summary>
        /// <returns></returns>
        public string GetSourcePrice(BitItemPriceRequest3 req)
        {
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(req.branch_id) ? "" : req.branch_id },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 255, ParameterName = "@item_id", Value = req.item_id },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(req.item_subno1) ? "" : req.item_subno1 },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@item_subno2", Value = string.IsNullOrWhiteSpace(req.item_subno2) ? "" : req.item_subno2 },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName = "@unit_factor", Value = string.IsNullOrWhiteSpace(req.unit_factor) ? "" : req.unit_factor },
            };
            // Same fallback order as GetVipPrice but on sale_price. When every price is 0 or
            // missing, it falls back to in_price × unit_factor, not to a price passed in. For
            // example, in_price 2.5 and unit_factor 12 give 30.
            string sql = @"	SELECT  CASE when ISNULL( b.sale_price , 0 ) > 0 THEN ISNULL( b.sale_price , 0 )
				WHEN ISNULL( d.sale_price , 0 ) > 0 THEN ISNULL( d.sale_price , 0 ) 
				WHEN ISNULL( c.sale_price , 0 ) > 0 THEN ISNULL( c.sale_price , 0 ) * @unit_factor 
				WHEN ISNULL( a.sale_price , 0 ) > 0 THEN ISNULL( a.sale_price , 0 ) * @unit_factor 
				ELSE ISNULL( a.in_price , 0 ) * @unit_factor END as Price
                FROM bi_t_item_i a
	                LEFT JOIN bi_t_item_price b ON ( a.item_id = b.item_id AND b.branch_id = @branch_id AND b.item_subno = @item_subno1 )
	                LEFT JOIN bi_t_item_unit d ON ( a.item_id = d.item_id AND d.item_subno = @item_subno1 )
	                LEFT JOIN bi_t_item_price c ON ( a.item_id = c.item_id AND c.branch_id = @branch_id AND c.item_subno = @item_subno2 )
	                WHERE a.item_id = @item_id ";

            SysLogHelper.Info(_sysLogChannel, "GetSourcePrice", "促销获取原价");
            // The price comes back as the scalar converted to string. The caller has to parse it.
            var result = ExecuteScalar<string>(sql, pars, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取商品换算率
        /// </summary>
        /// <param name="item_subno"></param>
        /// <returns></returns>
        public string GetUnitFactor(string item_subno)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_subno", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno } };
            // Reads unit_factor from the first row the database returns for that code, as a
            // string.
            string sql = "SELECT unit_factor FROM bi_t_item_unit WHERE item_subno = @item_subno  ";
            var result = ExecuteScalar<string>(sql, pars, true, true, false);
            return result;
        }

        /// <summary>
        /// 获取批量商品资料
        /// </summary>
        /// <param name="itemidList"></param>
        /// <returns></returns>
        public List<BitItemInfoEx1> GetItemExtInfoList(List<int> itemidList)
        {
            string itemids = "";
            if (itemidList != null && itemidList.Count > 0)
            {
                // The ids are ints joined by commas, so [3, 17] produces "3,17" inside the IN list
                // with no parameters.
                itemids = string.Join(",", itemidList);
            }
            // Reads the view bi_v_item_info instead of bi_t_item_i and adds item_id and
            // item_brand, so each row can be matched back to its id. The default rules are the
            // same as in GetItemExtInfo.
            string sql = @"SELECT item_subno,isnull(b.sx_flag,'N') sx_flag,b.sx_type,
                                cast(case isnull(a.lifecycle_flag,'0') when '' then '0' else isnull(a.lifecycle_flag,'0') end as varchar(1)) lifecycle_flag,
                                min_saleprice,a.useable_flag,c.item_clsno,a.item_size,b.enable_possale,isnull(b.custgiving_flag,'0') custgiving_flag,a.item_id,item_brand
                    FROM bi_v_item_info a
                    INNER JOIN bi_t_item_e b ON ( a.item_id = b.item_id )
                    LEFT JOIN bi_t_item_cls c ON ( c.item_clsid = a.item_clsid )
                    WHERE a.item_id in ( " + itemids + " )";
            var result = QueryData<BitItemInfoEx1>(sql, null, true, true, false, false);
            return result;

        }

        /// <summary>
        /// 获取批量商品换算率
        /// </summary>
        /// <param name="itemSubnoList"></param>
        /// <returns></returns>
        public List<BitItemUnit4> GetUnitFactorList(List<string> itemSubnoList)
        {
            string itemSubnos = "";
            var itemSubnoListTemp = new List<string>();
            var pars = new List<DbPars>();
            if (itemSubnoList != null && itemSubnoList.Count > 0)
            {
                foreach (var itemSubnoIndex in itemSubnoList)
                {
                    // Parameter names are numbered by how many parameters exist so far, so each
                    // one is unique: three codes give @item_subno0, @item_subno1 and @item_subno2.
                    string parName = "@item_subno" + pars.Count;
                    itemSubnoListTemp.Add(parName);
                    // A null code is bound as "", which matches only rows with an empty
                    // item_subno.
                    pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = parName, Value = itemSubnoIndex ?? "" });
                }
                // The generated names form the IN list, for example "in (
                // @item_subno0,@item_subno1,@item_subno2)", so the codes themselves travel only as
                // parameter values.
                itemSubnos = string.Join(",", itemSubnoListTemp.ToList());
            }
            string sql = @"SELECT item_subno,unit_factor FROM bi_t_item_unit WHERE item_subno in ( " + itemSubnos + ")  ";
            var result = QueryData<BitItemUnit4>(sql, pars.Count > 0 ? pars.ToArray() : null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取老版满减促销
        /// </summary>
        /// <param name="item_subno"></param>
        /// <returns></returns>
        public PosTspecPriceNew1 GetDecuplePromotion(string branch_id, string item_subno, int item_id)
        {
            // The inner query keeps the item's active AF rows at the branch and takes the largest
            // sn per item, branch, type and code; the join then brings back that single row. A row
            // is active when it is allowed on today's weekday, today lies in its date window,
            // quantity remains and the current time is within instart to Inend. With SQL Server's
            // default DATEFIRST of 7, weekday 1 is Sunday, so week_flag7 is read on Sundays and
            // week_flag1 on Mondays.
            string sql = @"
declare @ls_daynum int, @lds_today datetime
  select @lds_today = convert(varchar(10), getdate(), 120) ,@ls_daynum = datepart(weekday, getdate())
select new_saleprice = spec.new_saleprice, spec_flag = 'AF', flow_id = spec.flow_id, deduct_rate = spec.deduct_rate,buy_qty,Total_buyqty,spec.buy_qty
        from pos_t_spec_price_new spec
        inner
        join (
               select spec.item_id ,spec.branch_id,spec.price_type,max(sn) sn,spec.item_subno
               from pos_t_spec_price_new spec
               where spec.branch_id = @branch_id AND spec.item_id = @item_id AND spec.item_subno = @item_subno1
                     and spec.price_type = 'AF'
                     --and spec.new_saleprice > 0
                     and(spec.week_flag = '0' or(spec.week_flag = '1' and case @ls_daynum when '1' then week_flag7
                                                                                            when '2' then week_flag1
                                                                                            when '3' then week_flag2
                                                                                            when '4' then week_flag3
                                                                                            when '5' then week_flag4
                                                                                            when '6' then week_flag5
			                                                                                else week_flag6 end = '1'))
                    and @lds_today between convert(varchar(10),spec.outstart_date,120) and convert(varchar(10),spec.outend_date,120)
                     and  isnull(spec.total_buyqty, 100000.000) - ISNULL(spec.sold_qty, 0) > 0
                     and convert(varchar(8) , GETDATE(), 108) between convert(varchar(8) , instart_date, 108) and convert(varchar(8) , Inend_date, 108)
			   group by spec.item_id ,spec.branch_id,spec.price_type,spec.item_subno
			) sn on (spec.item_id = sn.item_id and spec.branch_id = sn.branch_id
                         and spec.price_type = sn.price_type and sn.item_subno = spec.item_subno
                         and spec.sn = sn.sn and spec.price_type = 'AF')";
            // item_subno binds to @item_subno1, the name the SQL uses.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(branch_id) ? "" : branch_id },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(item_subno) ? "" : item_subno },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 250, ParameterName = "@item_id", Value = item_id }
            };
            SysLogHelper.Info(_sysLogChannel, "GetDecuplePromotion", "老版促销取价");
            // Only the first row is returned. With several rows sharing the same max sn, which one
            // comes first is not fixed by the query.
            var result = QueryData<PosTspecPriceNew1>(sql, pars, true, false, false, false);
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 获取促销信息
        /// </summary>
        /// <param name="VoucherNo"></param>
        /// <returns></returns>
        public List<PosTspecPriceNew> GetListByVoucherNo(string VoucherNo)
        {
            // Every branch and type row of the voucher, with no date or quantity filter.
            string sql = "select * from pos_t_spec_price_new where voucher_no=@voucher_no";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@voucher_no", Value = string.IsNullOrWhiteSpace(VoucherNo) ? "" : VoucherNo }
            };
            var result = QueryData<PosTspecPriceNew>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取促销信息
        /// </summary>
        /// <returns></returns>
        public List<PosTspecPriceNew> GetList(string str, string price_type)
        {
            // Unlike the date-string tests elsewhere, GETDATE() is compared with the stored
            // datetimes directly, so the time of day counts at both ends.
            string sql = "select * from pos_t_spec_price_new where  price_type=@price_type  and GETDATE()>=outstart_date and  GETDATE()<=outend_date ";
            // str is inserted between the WHERE conditions and ORDER BY as given, so it must be
            // empty or a complete continuation that starts with an operator, such as " and …".
            sql += str;
            // Rows come back grouped by voucher and, within each voucher, ordered by gn.
            sql += "  order by voucher_no,gn";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 50, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(price_type) ? "" : price_type }
            };
            var result = QueryData<PosTspecPriceNew>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取老版满减促销
        /// </summary>
        /// <param name="price"></param>
        /// <param name="BranchNo"></param>
        /// <returns></returns>
        public PosTspecPriceNew GetMJSpeacil(decimal price, string BranchNo)
        {
            // Among CA rows whose rule has amt_check = 1, it finds the largest full_amt not above
            // the price. With tiers 100, 200 and 300 and price 250, that is 200. The branch is
            // resolved as in GetBranchId. The outer query then matches on full_amt alone, so any
            // pos_t_spec_price_new row with that amount qualifies.
            string sql = @"  SELECT  *	FROM  pos_t_spec_price_new
                              WHERE  full_amt = 
                              (SELECT MAX(n.full_amt) FROM  pos_t_spec_price_new	  n	  
	                             left join	  pm_t_spec_detail_bak b on	 n.voucher_no=b.sheet_no     
                                 WHERE  n.full_amt<= @price and GETDATE()>=n.outstart_date and  GETDATE()<=n.outend_date     
                                and b.amt_check=1 and n.price_type='CA' 
                                and   n.branch_id =(
							        SELECT   CASE branch.property WHEN '8' THEN branch1.branch_id ELSE branch.branch_id END  
										        FROM bi_t_branch_info branch 
										        INNER JOIN bi_t_branch_info branch1 ON ( ( case branch.up_branchno WHEN '*' THEN branch.branch_no ELSE branch.up_branchno END ) = branch1.branch_no )
										        WHERE branch.branch_no = @BranchNo 
							        )
                               )";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 50, ParameterName = "@price", Value = price },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@BranchNo", Value = BranchNo }
            };
            // FirstOrDefault picks the first qualifying row. When no tier is at or below the
            // price, MAX gives NULL, nothing matches and the result is null.
            var result = QueryData<PosTspecPriceNew>(sql, pars, true, false, false, false);
            var spec = result == null ? null : result.FirstOrDefault();
            // The chosen row, or null, is logged as JSON before it is returned.
            SysLogHelper.Info(_sysLogChannel, "GetMJSpeacil单笔满减（特价参与）", JsonHelper.ToJsonStr(spec));
            return spec;
        }

        /// <summary>
        /// 获取老版满减促销
        /// </summary>
        /// <param name="price"></param>
        /// <param name="BranchNo"></param>
        /// <returns></returns>
        public PosTspecPriceNew GetMJNoSpeacil(decimal price, string BranchNo)
        {
            // Same tier search as GetMJSpeacil, but only over rules with amt_check = 0. The two
            // methods split CA promotions by that flag.
            string sql = @"SELECT * FROM pos_t_spec_price_new
                              WHERE full_amt = 
                              (SELECT MAX(n.full_amt) FROM  pos_t_spec_price_new n	  
	                             left join pm_t_spec_detail_bak b on n.voucher_no=b.sheet_no     
                                 WHERE n.full_amt<= @price and GETDATE()>=n.outstart_date and  GETDATE()<=n.outend_date     
                                 and b.amt_check=0 and n.price_type='CA' 
                                 and n.branch_id =(SELECT CASE branch.property WHEN '8' THEN branch1.branch_id ELSE branch.branch_id END  
										        FROM bi_t_branch_info branch 
										        INNER JOIN bi_t_branch_info branch1 ON ((case branch.up_branchno WHEN '*' THEN branch.branch_no ELSE branch.up_branchno END ) = branch1.branch_no )
										        WHERE branch.branch_no = @BranchNo))";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 250, ParameterName = "@price", Value = price },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@BranchNo", Value = BranchNo }
            };
            var result = QueryData<PosTspecPriceNew>(sql, pars, true, false, false, false);
            var spec = result == null ? null : result.FirstOrDefault();
            SysLogHelper.Info(_sysLogChannel, "GetMJNoSpeacil单笔满减(特价不参与)", JsonHelper.ToJsonStr(spec));
            return spec;
        }

        /// <summary>
        /// 获取商品价格
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public PosTspecPriceNew1 GetSpecPrice(string BranchId, string itemSubno, int itemId, string priceType)
        {
            // Same sn selection, weekday, date, quantity and time-of-day rules as
            // GetDecuplePromotion, but for any price type passed in. The stored new_saleprice must
            // be above zero.
            string sql =
                @" declare @ls_daynum int,@lds_today datetime 
   select @lds_today = convert(varchar(10),getdate(),120) ,@ls_daynum = datepart ( weekday , getdate() ) 
 	select new_saleprice = spec.new_saleprice , spec_flag = @price_type,flow_id = spec.flow_id ,deduct_rate = spec.deduct_rate , spec.Onebuy_qty , spec.Total_buyqty ,spec.buy_qty  
		from pos_t_spec_price_new spec 
		inner join (
			   select spec.item_id ,spec.branch_id,spec.price_type,max(sn) sn,spec.item_subno
			   from pos_t_spec_price_new spec	   
			   where spec.branch_id = @branch_id AND spec.item_id = @item_id AND spec.item_subno = @item_subno1
			         and spec.price_type =@price_type
			         and spec.new_saleprice > 0
			         and (spec.week_flag = '0' or (spec.week_flag = '1' and case @ls_daynum when '1' then week_flag7 
			                                                                                when '2' then week_flag1 
			                                                                                when '3' then week_flag2
			                                                                                when '4' then week_flag3
			                                                                                when '5' then week_flag4
			                                                                                when '6' then week_flag5
			                                                                                else week_flag6 end = '1'))
			         and @lds_today between spec.outstart_date and spec.outend_date
                     and  isnull( spec.total_buyqty , 100000.000 )- ISNULL( spec.sold_qty , 0 ) > 0 
                     and convert(  varchar(8) ,GETDATE() , 108) between convert(  varchar(8) ,instart_date , 108) and convert(  varchar(8) ,Inend_date , 108)
			   group by spec.item_id ,spec.branch_id,spec.price_type,spec.item_subno
			) sn on (spec.item_id = sn.item_id and spec.branch_id = sn.branch_id 
		                 and spec.price_type = sn.price_type and sn.item_subno = spec.item_subno
		                 and spec.sn = sn.sn and spec.price_type = @price_type)";
            // @price_type both filters the rows and is echoed back as spec_flag, so the result
            // states which type it came from.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(BranchId) ? "" : BranchId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 250, ParameterName = "@item_id", Value = itemId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@price_type", Value = string.IsNullOrWhiteSpace(priceType) ? "" : priceType }
            };
            var result = QueryData<PosTspecPriceNew1>(sql, pars, true, false, false, false);
            // Returns null when no row passes every condition. The row, or null, is logged as
            // JSON.
            var spec = result == null ? null : result.FirstOrDefault();
            SysLogHelper.Info(_sysLogChannel, "GetSpecPrice", JsonHelper.ToJsonStr(spec));
            return spec;
        }

        /// <summary>
        /// 获取商品价格
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public PosTspecPriceNew1 GetSingleDiscountPrice(string BranchId, string itemSubno, int itemId, decimal item_price)
        {
            // Computes the price from @item_price × discount and rounds by discount_type: 'B' to
            // one decimal, 'C' to a whole number, others to two, then casts to numeric(9,2). For
            // example, 12.35 × 0.88 = 10.868 gives 10.90 for B, 11.00 for C and 10.87 otherwise.
            // The row choice follows the same sn, weekday, date, quantity and time rules as the
            // other lookups.
            string sql =
                @"declare @ls_daynum int,@lds_today datetime 
 select @lds_today = convert(varchar(10),getdate(),120) ,@ls_daynum = datepart ( weekday , getdate() ) 
select new_saleprice = cast (case spec.discount_type when 'B' then round(@item_price *  spec.discount ,1)
                                                                            when 'C' then round(@item_price *  spec.discount ,0)
                                                                            else round(@item_price *  spec.discount,2) end as numeric(9,2)),
                       spec_flag = 'BA' ,
                       flow_id = spec.flow_id    ,
                       deduct_rate = spec.deduct_rate , spec.Onebuy_qty , spec.Total_buyqty   ,spec.buy_qty                   
		from pos_t_spec_price_new spec 
		inner join (
			   select spec.item_id ,spec.branch_id,spec.price_type,max(sn) sn,spec.item_subno
			   from pos_t_spec_price_new spec	   
			   where spec.branch_id = @branch_id AND spec.item_id = @item_id AND spec.item_subno = @item_subno1
			         and spec.price_type = 'BA'
			         and (spec.week_flag = '0' or (spec.week_flag = '1' and case @ls_daynum when '1' then week_flag7 
			                                                                                when '2' then week_flag1 
			                                                                                when '3' then week_flag2
			                                                                                when '4' then week_flag3
			                                                                                when '5' then week_flag4
			                                                                                when '6' then week_flag5
			                                                                                else week_flag6 end = '1'))
			         and @lds_today between convert(varchar(10),spec.outstart_date,120) and convert(varchar(10),spec.outend_date,120)
                                 and  isnull( spec.total_buyqty , 100000.000 )- ISNULL( spec.sold_qty , 0 ) > 0 
                                 and convert(  varchar(8) ,GETDATE() , 108) between convert(  varchar(8) ,instart_date , 108) and convert(  varchar(8) ,Inend_date , 108)
			    group by spec.item_id ,spec.branch_id,spec.price_type,spec.item_subno
			) sn on (spec.item_id = sn.item_id and spec.branch_id = sn.branch_id 
		                 and spec.price_type = sn.price_type and sn.item_subno = spec.item_subno
		                 and spec.sn = sn.sn and spec.price_type = 'BA')";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(BranchId) ? "" : BranchId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 250, ParameterName = "@item_id", Value = itemId },
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 250, ParameterName = "@item_price", Value = item_price }
            };
            var result = QueryData<PosTspecPriceNew1>(sql, pars, true, false, false, false);
            // A null result means no active BA row, and the caller keeps the price it passed in.
            var spec = result == null ? null : result.FirstOrDefault();
            SysLogHelper.Info(_sysLogChannel, "GetSingleDiscountPrice", JsonHelper.ToJsonStr(spec));
            return spec;
        }

        /// <summary>
        /// 获取会员价prie2
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public PosTspecPriceNew1 GetMemberSpecPrice(string BranchId, string itemSubno, int itemId, string card_type)
        {
            // AC rows count only when their voucher has a rule row whose item_id equals the card
            // type, so the rule table's item_id column holds the member type here. Unlike the AB
            // and AF lookups, this query has no time-of-day condition.
            string sql = @"
    declare @ls_daynum int,@lds_today datetime 
  select @lds_today = convert(varchar(10),getdate(),120) ,@ls_daynum = datepart ( weekday , getdate() ) 
                        		select new_saleprice = spec.new_saleprice , spec_flag = 'AC',flow_id = spec.flow_id ,deduct_rate = spec.deduct_rate , spec.Onebuy_qty , spec.Total_buyqty ,spec.buy_qty 
					from pos_t_spec_price_new spec 
					inner join (
						   select spec.item_id ,spec.branch_id,spec.price_type,max(sn) sn,spec.item_subno
						   from pos_t_spec_price_new spec	
							INNER join pm_t_spec_detail_bak bak ON ( spec.voucher_no = bak.sheet_no AND bak.item_id = @card_type )    
						   where spec.branch_id = @branch_id AND spec.item_id = @item_id AND spec.item_subno = @item_subno1
								 and spec.price_type = 'AC'
								 and spec.new_saleprice > 0
								 and (spec.week_flag = '0' or (spec.week_flag = '1' and case @ls_daynum when '1' then week_flag7 
															when '2' then week_flag1 
															when '3' then week_flag2
															when '4' then week_flag3
															when '5' then week_flag4
															when '6' then week_flag5
															else week_flag6 end = '1'))
								 and @lds_today between convert(varchar(10),spec.outstart_date,120) and convert(varchar(10),spec.outend_date,120)
								 and  isnull( spec.total_buyqty , 100000.000 )- ISNULL( spec.sold_qty , 0 ) > 0
						   group by spec.item_id ,spec.branch_id,spec.price_type,spec.item_subno
						) sn on (spec.item_id = sn.item_id and spec.branch_id = sn.branch_id 
									 and spec.price_type = sn.price_type and sn.item_subno = spec.item_subno
									 and spec.sn = sn.sn and spec.price_type = 'AC')";

            // A blank card type is sent as "", which matches only rules with an empty item_id.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(BranchId) ? "" : BranchId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 250, ParameterName = "@item_id", Value = itemId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@card_type", Value = string.IsNullOrWhiteSpace(card_type) ? "" : card_type }
            };
            var result = QueryData<PosTspecPriceNew1>(sql, pars, true, false, false, false);
            var spec = result == null ? null : result.FirstOrDefault();
            SysLogHelper.Info(_sysLogChannel, "GetMemberSpecPrice会员特价AC", JsonHelper.ToJsonStr(spec));
            return spec;
        }

        /// <summary>
        /// 获取会员价折扣价price3
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public PosTspecPriceNew1 GetMemberDiscountPrice(string BranchId, string itemSubno, int itemId, string card_type, decimal item_price)
        {
            // Same card-type join and rounding as the other discount lookups, for type BB. Like
            // AC, it checks weekday, date and remaining quantity but no time-of-day window.
            string sql =
                @"
declare @ls_daynum int,@lds_today datetime  
 select @lds_today = convert(varchar(10),getdate(),120) ,@ls_daynum = datepart ( weekday , getdate() ) 
 select new_saleprice = cast (case spec.discount_type when 'B' then round(@item_price *  spec.discount ,1)
																when 'C' then round(@item_price *  spec.discount ,0)
																else round(@item_price *  spec.discount,2) end as numeric(9,2)),
	                                           
							   spec_flag = 'BB' ,
							   flow_id = spec.flow_id    ,
							   deduct_rate = spec.deduct_rate    , spec.Onebuy_qty   , spec.Total_buyqty    ,spec.buy_qty                  
					from pos_t_spec_price_new spec 
					inner join (
						   select spec.item_id ,spec.branch_id,spec.price_type,max(sn) sn,spec.item_subno
						   from pos_t_spec_price_new spec	
						   INNER join pm_t_spec_detail_bak bak ON ( spec.voucher_no = bak.sheet_no AND bak.item_id = @card_type )   
						   where spec.branch_id = @branch_id AND spec.item_id = @item_id AND spec.item_subno = @item_subno1
								 and spec.price_type = 'BB'
								 and (spec.week_flag = '0' or (spec.week_flag = '1' and case @ls_daynum when '1' then week_flag7 
															when '2' then week_flag1 
															when '3' then week_flag2
															when '4' then week_flag3
															when '5' then week_flag4
															when '6' then week_flag5
															else week_flag6 end = '1'))
								 and @lds_today between convert(varchar(10),spec.outstart_date,120) and convert(varchar(10),spec.outend_date,120)
						         and  isnull( spec.total_buyqty , 100000.000 )- ISNULL( spec.sold_qty , 0 ) > 0
							group by spec.item_id ,spec.branch_id,spec.price_type,spec.item_subno
						) sn on (spec.item_id = sn.item_id and spec.branch_id = sn.branch_id 
									 and spec.price_type = sn.price_type and sn.item_subno = spec.item_subno
									 and spec.sn = sn.sn and spec.price_type = 'BB')";
            // Only @card_type is passed as given here, without the blank-to-"" step the other
            // string parameters get.
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(BranchId) ? "" : BranchId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 250, ParameterName = "@item_id", Value = itemId },
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 250, ParameterName = "@item_price", Value = item_price },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@card_type", Value = card_type }
            };
            var result = QueryData<PosTspecPriceNew1>(sql, pars, true, false, false, false);
            var spec = result == null ? null : result.FirstOrDefault();
            SysLogHelper.Info(_sysLogChannel, "GetMemberDiscountPrice会员折扣BB", JsonHelper.ToJsonStr(spec));
            return spec;
        }

        /// <summary>
        /// 获取商品价格
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public PosTspecPriceNew1 GetSingleSpecialPrice(string BranchId, string itemSubno, int itemId)
        {
            // Fixed-price lookup for type AB. new_saleprice must be positive, and the weekday,
            // date window, remaining quantity and time-of-day window all apply, as in
            // GetSpecPrice.
            string sql = @" 
declare @ls_daynum int,@lds_today datetime 
select @lds_today = convert(varchar(10),getdate(),120), @ls_daynum = datepart (weekday, getdate())
select new_saleprice = spec.new_saleprice , spec_flag = 'AB',flow_id = spec.flow_id ,deduct_rate = spec.deduct_rate , spec.Onebuy_qty  , spec.Total_buyqty  ,spec.buy_qty
		from pos_t_spec_price_new spec 
		inner join (
			   select spec.item_id ,spec.branch_id,spec.price_type,max(sn) sn,spec.item_subno
			   from pos_t_spec_price_new spec	   
			   where  spec.branch_id = @branch_id   AND spec.item_id = @item_id AND spec.item_subno = @item_subno1
			         and spec.price_type = 'AB'
			         and spec.new_saleprice > 0
			         and (spec.week_flag = '0' or (spec.week_flag = '1' and case @ls_daynum when '1' then week_flag7 
			                                                                                when '2' then week_flag1 
			                                                                                when '3' then week_flag2
			                                                                                when '4' then week_flag3
			                                                                                when '5' then week_flag4
			                                                                                when '6' then week_flag5
			                                                                                else week_flag6 end = '1'))
                     and @lds_today between convert(varchar(10),spec.outstart_date,120) and convert(varchar(10),spec.outend_date,120)
                     and  isnull( spec.total_buyqty , 100000.000 )- ISNULL( spec.sold_qty , 0 ) > 0 
                     and convert(  varchar(8) ,GETDATE() , 108) between convert(  varchar(8) ,instart_date , 108) and convert(  varchar(8) ,Inend_date , 108)
			   group by spec.item_id ,spec.branch_id,spec.price_type,spec.item_subno
			) sn on (spec.item_id = sn.item_id and spec.branch_id = sn.branch_id 
		                 and spec.price_type = sn.price_type and sn.item_subno = spec.item_subno
		                 and spec.sn = sn.sn and spec.price_type = 'AB')";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@branch_id", Value = string.IsNullOrWhiteSpace(BranchId) ? "" : BranchId },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 250, ParameterName = "@item_subno1", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                new DbPars() { SqlDbType = SqlDbType.Int,Size = 250, ParameterName = "@item_id", Value = itemId }
            };
            var result = QueryData<PosTspecPriceNew1>(sql, pars, true, false, false, false);
            var spec = result == null ? null : result.FirstOrDefault();
            SysLogHelper.Info(_sysLogChannel, "GetSingleSpecialPrice", JsonHelper.ToJsonStr(spec));
            return spec;

        }

        /// <summary>
        /// 获取会员当日购物次数
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public decimal GetLimitedNumberOfTimesPerDay(string itemSubno, string branchId, string vipNo)
        {
            // Finds the card_id for the card number inside the lookup, which also requires that
            // vip row's oper_date to be today. It then counts the distinct pre-sale flows at the
            // branch for that card that contain the item. A flow with the item on three lines
            // counts once.
            string sql = @" select count(1) as tt from (select distinct(flow_no) from pos_t_saleflow_pre where flow_no in(
				select flow_no from pos_t_salemaster_pre where card_id=(SELECT  card_id FROM pos_t_vip_info WHERE card_no = @vipNo and DateDiff(dd,oper_date,getdate())=0 )
				and branch_id = @branchId )     
				and item_subno=@itemSubno ) as ff";
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@itemSubno", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                                           new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@branchId", Value = string.IsNullOrWhiteSpace(branchId) ? "" : branchId },
                                           new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@vipNo", Value = string.IsNullOrWhiteSpace(vipNo) ? "" : vipNo }};
            // The count comes back as decimal, though it is always a whole number.
            var result = ExecuteScalar<decimal>(sql, pars, true, true, false);
            return result;
        }

        /// <summary>
        /// 获取门店商品当日批发采购总量
        /// </summary>
        /// <param name="itemSubno"></param>
        /// <returns></returns>
        public decimal GetWholesalePurchase(string itemSubno, string branchId, string specFlowId)
        {
            // Adds up sale_qty over pre-sale flow lines with the given spec_flowid whose flow_no
            // appears among masters selected by branch and item_subno. No date condition applies
            // in this query.
            string sql = @" select sum(sale_qty) as totalQty from pos_t_saleflow_pre where flow_no in
				(select flow_no from pos_t_salemaster_pre where  branch_id = @branchId and item_subno=@itemSubno )
				and spec_flowid=@specFlowId";
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@itemSubno", Value = string.IsNullOrWhiteSpace(itemSubno) ? "" : itemSubno },
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@branchId", Value = string.IsNullOrWhiteSpace(branchId) ? "" : branchId },
                new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 250, ParameterName = "@specFlowId", Value = string.IsNullOrWhiteSpace(specFlowId) ? "" : specFlowId }
            };
            var result = ExecuteScalar<decimal>(sql, pars, true, true, false);
            return result;
        }

        /// <summary>
        /// 推送单据到临时表处理
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public bool InsertTempTableFirstRequest(PosTSalessFirstRequest req, bool isZhongTai)
        {
            //根据sheetNo删除主表重建
            _pdaDI.DeleteRowByColumn("pos_t_saless_master_bak", "sheet_no", req.salesmaster.sheet_no);
            // Together with the master delete above, these clear the three staging tables for this
            // sheet_no through _pdaDI, without the transaction object. They run before the
            // transaction below starts, so they are not part of it.
            _pdaDI.DeleteRowByColumn("pos_t_saless_detail_bak", "sheet_no", req.salesmaster.sheet_no);
            _pdaDI.DeleteRowByColumn("pos_t_payss_detail_bak", "sheet_no", req.salesmaster.sheet_no);

            /* 注意：一次性先删除完后再插入 */
            //插入临时表
            return _dbDataSourceHelper.ExecuteTranscationTask<bool>(_currCustConStr.Value, (dbTrans) =>
            {
                // Inside the transaction the master row goes in first, then the detail rows, then
                // the payments. Each insert's row count is ignored.
                InsertPosTSalessMasterTrans1(dbTrans, req.salesmaster, req.xq_ordertype, req.xq_orderno);
                if (req.salesdetail != null && req.salesdetail.Count > 0)
                {
                    foreach (var item in req.salesdetail)
                    {
                        // The detail layout is chosen for every row, though the product code
                        // cannot change inside the loop. The checks run in this order and the
                        // first match wins: the YS/ZY series (split by isZhongTai), then code 22,
                        // then codes 18 or 32, and otherwise the plain layout.
                        if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode))
                        {
                            if (isZhongTai)
                            {
                                InsertPosTSalessDetailTrans1ForYsZT(dbTrans, item);
                            }
                            else
                            {
                                InsertPosTSalessDetailTrans1ForYsZy(dbTrans, item);
                            }
                        }
                        else if (_sysLogChannel.productCode == "22")
                        {
                            InsertPosTSalessDetailTrans1YD(dbTrans, item);
                        }
                        else if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                        {
                            InsertPosTSalessDetailTrans1BldPro(dbTrans, item);
                        }
                        else
                        {
                            InsertPosTSalessDetailTrans1(dbTrans, item);
                        }
                    }
                }
                if (req.salespaydetail != null && req.salespaydetail.Count > 0)
                {
                    foreach (var item in req.salespaydetail)
                    {
                        // Each payment row may have its pay_way remapped and may be split into two
                        // staging rows by InsertPosTPayssDetailTrans1.
                        InsertPosTPayssDetailTrans1(dbTrans, item, isZhongTai);
                    }
                }
                // The lambda returns true once every insert has run, and that value is the
                // method's result.
                return true;
            });
        }

        /// <summary>
        /// 插入主表与详细表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public bool InsertTempTableSecondRequest(PosTSalessRequest req, bool isZhongTai)
        {
            //根据sheetNo删除主表重建
            _pdaDI.DeleteRowByColumn("pos_t_saless_master", "sheet_no", req.salesmaster.sheet_no);
            // Clears the main tables, not the _bak ones, for the same sheet_no, again before the
            // transaction opens.
            _pdaDI.DeleteRowByColumn("pos_t_saless_detail", "sheet_no", req.salesmaster.sheet_no);
            _pdaDI.DeleteRowByColumn("pos_t_payss_detail", "sheet_no", req.salesmaster.sheet_no);

            /* 注意：一次性先删除完后再插入 */
            return _dbDataSourceHelper.ExecuteTranscationTask<bool>(_currCustConStr.Value, (dbTrans) =>
            {
                // The ZT master layout, which adds member_id and vip_jf, is used when isZhongTai
                // is set or the product code is 22, 18, 24 or 32. All other products use the plain
                // layout.
                if (isZhongTai || _sysLogChannel.productCode == "22" || _sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "24" || _sysLogChannel.productCode == "32")
                {
                    InsertPosTSalessMasterTransZT(dbTrans, req.salesmaster);
                }
                else
                {
                    InsertPosTSalessMasterTrans(dbTrans, req.salesmaster);
                }

                if (req.salesdetail != null && req.salesdetail.Count > 0)
                {
                    foreach (var item in req.salesdetail)
                    {
                        if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode))
                        {
                            // Within the YS/ZY series, product 24 takes the ZT detail layout even
                            // when isZhongTai is false. This differs from
                            // InsertTempTableFirstRequest, which looks at isZhongTai alone.
                            if (isZhongTai || _sysLogChannel.productCode == "24")
                            {
                                InsertPosTSalessDetailTransForYsZT(dbTrans, item);
                            }
                            else
                            {
                                InsertPosTSalessDetailTransForYsZy(dbTrans, item);
                            }
                        }
                        else if (_sysLogChannel.productCode == "22")
                        {
                            InsertPosTSalessDetailTransYD(dbTrans, item);
                        }
                        else if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                        {
                            InsertPosTSalessDetailTransBldPro(dbTrans, item);
                        }
                        else
                        {
                            InsertPosTSalessDetailTrans(dbTrans, item);
                        }
                    }
                }
                if (req.salespaydetail != null && req.salespaydetail.Count > 0)
                {
                    foreach (var item in req.salespaydetail)
                    {
                        // Unlike the staging path, isZhongTai here also decides whether payment
                        // rows carry vip_no.
                        InsertPosTPayssDetailTrans(dbTrans, item, isZhongTai);
                    }
                }
                return true;
            });
        }

        #region 零售临时表

        /// <summary>
        /// 插入主表 pos_t_saless_master
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessMasterTrans(IDbTransaction trans, PosTSalessMasterRequest req)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [pos_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno])");
            sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no,@cashier_no,@oper_date,@cash_no,@up_flag,@memo,@sale_way,@source_sheetno)");
            // String values become "" when null or blank. oper_date becomes DBNull when blank or
            // the literal text "null"; otherwise the request string is sent as a DateTime
            // parameter.
            List<DbPars> pars = new List<DbPars>() {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@branch_no", Value =string.IsNullOrWhiteSpace(req.branch_no) ? "" : req.branch_no },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { ParameterName="@vip_no", Value =  string.IsNullOrWhiteSpace(req.vip_no) ? "" : req.vip_no },
                new DbPars() { ParameterName="@cashier_no", Value =  string.IsNullOrWhiteSpace(req.cashier_no) ? "" : req.cashier_no },
                new DbPars() { SqlDbType = SqlDbType.DateTime,ParameterName="@oper_date", Value=string.IsNullOrWhiteSpace(req.oper_date) || req.oper_date == "null" ? (object)DBNull.Value : req.oper_date},
                new DbPars() { ParameterName="@cash_no", Value = string.IsNullOrWhiteSpace(req.cash_no) ? "" : req.cash_no },
                new DbPars() { ParameterName="@up_flag", Value = string.IsNullOrWhiteSpace(req.up_flag) ? "" : req.up_flag },
                new DbPars() { ParameterName="@memo", Value = string.IsNullOrWhiteSpace(req.memo) ? "" : req.memo },
                new DbPars() { ParameterName="@sale_way", Value = string.IsNullOrWhiteSpace(req.sale_way) ? "" : req.sale_way },
                new DbPars() { ParameterName="@source_sheetno", Value = string.IsNullOrWhiteSpace(req.source_sheetno) ? "" : req.source_sheetno }
            };
            // Wrapping both sides in commas turns this into an exact match against a list. Code
            // "24" becomes ",24,", which is found; code "4" becomes ",4,", which is not.
            if (",27,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                // For products 27 and 24 the SQL is rebuilt with four extra columns. The
                // parameters added below join the same list, so both forms share the first eleven
                // values.
                sb.Clear();
                sb.Append("INSERT INTO [pos_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[oper_num],[item_sprice],[create_time],[open_id])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no, @cashier_no, @oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@oper_num,@item_sprice,@create_time,@open_id)");
                pars.Add(new DbPars() { ParameterName = "@oper_num", Value = string.IsNullOrWhiteSpace(req.oper_num) ? "" : req.oper_num });
                pars.Add(new DbPars() { ParameterName = "@item_sprice", Value = string.IsNullOrWhiteSpace(req.item_sprice) ? "" : req.item_sprice });
                // create_time goes through DateTimeHelper.ConvertDateTimeDefaultNow instead of the
                // blank-to-"" rule used for the strings.
                pars.Add(new DbPars() { ParameterName = "@create_time", Value = DateTimeHelper.ConvertDateTimeDefaultNow(req.create_time) });
                pars.Add(new DbPars() { ParameterName = "@open_id", Value = string.IsNullOrWhiteSpace(req.open_id) ? "" : req.open_id });
            }
            // The transaction calls pass the transaction from ExecuteTranscationTask. The output
            // array of that overload is not used here.
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入主表 pos_t_saless_master
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessMasterTransZT(IDbTransaction trans, PosTSalessMasterRequest req)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [pos_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[member_id],[vip_jf])");
            sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no, @cashier_no, @oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@member_id,@vip_jf)");
            // Same layout as InsertPosTSalessMasterTrans, plus member_id taken from req.userId
            // (blank becomes "") and vip_jf taken from req.newJf as a decimal.
            List<DbPars> pars = new List<DbPars>() {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@branch_no", Value =string.IsNullOrWhiteSpace(req.branch_no) ? "" : req.branch_no },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { ParameterName="@vip_no", Value =  string.IsNullOrWhiteSpace(req.vip_no) ? "" : req.vip_no },
                new DbPars() { ParameterName="@cashier_no", Value =  string.IsNullOrWhiteSpace(req.cashier_no) ? "" : req.cashier_no },
                new DbPars() { SqlDbType = SqlDbType.DateTime,ParameterName="@oper_date", Value=string.IsNullOrWhiteSpace(req.oper_date) || req.oper_date == "null" ? (object)DBNull.Value : req.oper_date},
                new DbPars() { ParameterName="@cash_no", Value = string.IsNullOrWhiteSpace(req.cash_no) ? "" : req.cash_no },
                new DbPars() { ParameterName="@up_flag", Value = string.IsNullOrWhiteSpace(req.up_flag) ? "" : req.up_flag },
                new DbPars() { ParameterName="@memo", Value = string.IsNullOrWhiteSpace(req.memo) ? "" : req.memo },
                new DbPars() { ParameterName="@sale_way", Value = string.IsNullOrWhiteSpace(req.sale_way) ? "" : req.sale_way },
                new DbPars() { ParameterName="@source_sheetno", Value = string.IsNullOrWhiteSpace(req.source_sheetno) ? "" : req.source_sheetno },
                new DbPars() { ParameterName="@member_id", Value = string.IsNullOrWhiteSpace(req.userId) ? "" : req.userId },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@vip_jf", Value = req.newJf }
            };
            // Products 27 and 24 append the same four columns as in the plain master insert, after
            // member_id and vip_jf.
            if (",27,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                sb.Clear();
                sb.Append("INSERT INTO [pos_t_saless_master]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno],[member_id],[vip_jf],[oper_num],[item_sprice],[create_time],[open_id])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no, @cashier_no, @oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno,@member_id,@vip_jf,@oper_num,@item_sprice,@create_time,@open_id)");
                pars.Add(new DbPars() { ParameterName = "@oper_num", Value = string.IsNullOrWhiteSpace(req.oper_num) ? "" : req.oper_num });
                pars.Add(new DbPars() { ParameterName = "@item_sprice", Value = string.IsNullOrWhiteSpace(req.item_sprice) ? "" : req.item_sprice });
                pars.Add(new DbPars() { ParameterName = "@create_time", Value = DateTimeHelper.ConvertDateTimeDefaultNow(req.create_time) });
                pars.Add(new DbPars() { ParameterName = "@open_id", Value = string.IsNullOrWhiteSpace(req.open_id) ? "" : req.open_id });
            }
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入主临时表 pos_t_saless_master_bak
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public int InsertPosTSalessMasterTrans1(IDbTransaction trans, PosTSalessMasterBakRequest req, string xq_ordertype, string xq_orderno)
        {
            // The staging master's oper_date comes from the server clock at insert time and is
            // sent as yyyy-MM-dd HH:mm:ss text. Any oper_date in the request is not used.
            DateTime oper_date = DateTime.Now;
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [pos_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno] ,[xq_ordertype] ,[xq_branch_login_number])");
            sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no, @cashier_no, @oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno ,@xq_ordertype, @xq_branch_login_number)");
            // xq_ordertype and the order number are passed in separately from the master request.
            // The order number is stored in the column xq_branch_login_number.
            List<DbPars> pars = new List<DbPars>() {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255,ParameterName="@branch_no", Value =string.IsNullOrWhiteSpace(req.branch_no) ? "" : req.branch_no },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.VarChar,ParameterName="@vip_no", Value =  string.IsNullOrWhiteSpace(req.vip_no) ? "" : req.vip_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@cashier_no", Value =  string.IsNullOrWhiteSpace(req.cashier_no) ? "" : req.cashier_no },
                new DbPars() { SqlDbType = SqlDbType.DateTime,ParameterName="@oper_date", Value = oper_date.ToString("yyyy-MM-dd HH:mm:ss")},
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@cash_no", Value = string.IsNullOrWhiteSpace(req.cash_no) ? "" : req.cash_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@up_flag", Value = string.IsNullOrWhiteSpace(req.up_flag) ? "" : req.up_flag },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@memo", Value = string.IsNullOrWhiteSpace(req.memo) ? "" : req.memo },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sale_way", Value = string.IsNullOrWhiteSpace(req.sale_way) ? "" : req.sale_way },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@source_sheetno", Value = string.IsNullOrWhiteSpace(req.source_sheetno) ? "" : req.source_sheetno },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@xq_ordertype", Value = string.IsNullOrWhiteSpace(xq_ordertype) ? "" : xq_ordertype },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@xq_branch_login_number", Value = string.IsNullOrWhiteSpace(xq_orderno) ? "" : xq_orderno }
            };

            // Same comma-wrapped product test as the main master insert. Here the four extra
            // parameters are all typed VarChar, create_time included.
            if (",27,24,".Contains("," + _sysLogChannel.productCode + ","))
            {
                sb.Clear();
                sb.Append("INSERT INTO [pos_t_saless_master_bak]([sheet_no],[branch_no],[sale_amt],[vip_no],[cashier_no],[oper_date],[cash_no],[up_flag],[memo],[sale_way],[source_sheetno] ,[xq_ordertype] ,[xq_branch_login_number],[oper_num],[item_sprice],[create_time],[open_id])");
                sb.Append("values(@sheet_no,@branch_no,@sale_amt,@vip_no, @cashier_no, @oper_date, @cash_no,@up_flag,@memo,@sale_way,@source_sheetno ,@xq_ordertype, @xq_branch_login_number,@oper_num,@item_sprice,@create_time,@open_id)");
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@oper_num", Value = string.IsNullOrWhiteSpace(req.oper_num) ? "" : req.oper_num });
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@item_sprice", Value = string.IsNullOrWhiteSpace(req.item_sprice) ? "" : req.item_sprice });
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@create_time", Value = DateTimeHelper.ConvertDateTimeDefaultNow(req.create_time) });
                pars.Add(new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@open_id", Value = string.IsNullOrWhiteSpace(req.open_id) ? "" : req.open_id });
            }
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }


        /// <summary>
        /// 插入详细表 pos_t_saless_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTrans(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [pos_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno)");
            sb.Append("values(@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno)");
            // The plain detail layout. Blank spec_flowid and the value "-4" are both stored as
            // "0".
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) || req.spec_flowid == "-4"  ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno}
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入详细表 pos_t_saless_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTransBldPro(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO [pos_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,gift_amt)");
            sb.Append("values(@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@gift_amt)");
            // Adds gift_amt from couponDeductionMoneyDouble. Here only a blank spec_flowid becomes
            // "0", and "-4" is stored unchanged.
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@gift_amt", Value =req.couponDeductionMoneyDouble }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入3个促销道数
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTransYD(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Adds gift_amt and three promotion numbers with their three amounts. Blank promotion
            // numbers become "", and the amounts are sent as given.
            sb.Append(@"INSERT INTO [pos_t_saless_detail]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],
                  [sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item
                  ,item_clsno,gift_amt,fpromote_no,fpromote2_no,fpromote3_no,ffav_amt,ffav2_amt,ffav3_amt)");
            sb.Append("values(@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@gift_amt,@fpromote_no,@fpromote2_no,@fpromote3_no,@ffav_amt,@ffav2_amt,@ffav3_amt)");
            // As in the other code-22 and 18/32 layouts, only a blank spec_flowid becomes "0".
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@gift_amt", Value =req.couponDeductionMoneyDouble },
                new DbPars() { ParameterName="@fpromote_no", Value = string.IsNullOrWhiteSpace(req.fpromote_no) ? "" : req.fpromote_no},
                new DbPars() { ParameterName="@fpromote2_no", Value = string.IsNullOrWhiteSpace(req.fpromote2_no) ? "" : req.fpromote2_no},
                new DbPars() { ParameterName="@fpromote3_no", Value = string.IsNullOrWhiteSpace(req.fpromote3_no) ? "" : req.fpromote3_no},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@ffav_amt", Value = req.ffav_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@ffav2_amt", Value = req.ffav2_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@ffav3_amt", Value = req.ffav3_amt }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }
        /// <summary>
        /// 插入货品小票信息-联营
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTransForYsZy(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Adds deduct_amt, spec_jf and deduct_jf to the plain columns. "-4" and blank
            // spec_flowid both become "0", as in the plain layout.
            sb.Append(@"INSERT INTO [pos_t_saless_detail]([sheet_no],
                  [item_no],[item_subno],[source_price],[sale_price],
                  [sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item
                  ,item_clsno,deduct_amt,spec_jf,deduct_jf)");
            sb.Append(@" values (");
            sb.Append(@"@sheet_no,@item_no,@item_subno,
           @source_price, @sale_price, @sale_qty,@sale_amt,
           @deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@deduct_amt,@spec_jf,@deduct_jf)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) || req.spec_flowid == "-4" ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_amt", Value = req.deduct_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@spec_jf", Value = req.spec_jf },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_jf", Value = req.deduct_jf }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入货品小票信息-中台
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTransForYsZT(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // The ZY columns plus gift_amt from couponDeductionMoneyDouble, which makes this the
            // widest of the main-table detail layouts.
            sb.Append(@"INSERT INTO [pos_t_saless_detail]([sheet_no],
                  [item_no],[item_subno],[source_price],[sale_price],
                  [sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item
                  ,item_clsno,deduct_amt,spec_jf,deduct_jf,gift_amt)");
            sb.Append(@" values (");
            sb.Append(@"@sheet_no,@item_no,@item_subno,
           @source_price, @sale_price, @sale_qty,@sale_amt,
           @deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@deduct_amt,@spec_jf,@deduct_jf,@gift_amt)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) || req.spec_flowid == "-4" ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_amt", Value = req.deduct_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@spec_jf", Value = req.spec_jf },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_jf", Value = req.deduct_jf },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@gift_amt", Value =req.couponDeductionMoneyDouble }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入临时表 pos_t_saless_detail_bak
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTrans1(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Staging counterpart of InsertPosTSalessDetailTrans with the same columns and the
            // same mapping of "-4" and blank spec_flowid to "0".
            sb.Append("INSERT INTO [pos_t_saless_detail_bak]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno )");
            sb.Append(" values (@sheet_no,@item_no,@item_subno,@source_price,@sale_price,@sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) ||req.spec_flowid=="-4"  ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item },
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno}
            };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }


        /// <summary>
        /// 插入临时表 pos_t_saless_detail_bak
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTrans1BldPro(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Staging counterpart of the 18/32 layout. gift_amt is included, and only a blank
            // spec_flowid is mapped to "0".
            sb.Append("INSERT INTO [pos_t_saless_detail_bak]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],[sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,gift_amt)");
            sb.Append(" values (@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@gift_amt)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item },
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@gift_amt", Value =req.couponDeductionMoneyDouble }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入临时表 pos_t_saless_detail_bak
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTrans1YD(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Staging counterpart of the code-22 layout. The VALUES keyword sits at the end of the
            // column list, so the next Append supplies only the parameter names.
            sb.Append(@"INSERT INTO [pos_t_saless_detail_bak]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],
                  [sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item
                  ,item_clsno,gift_amt,fpromote_no,fpromote2_no,fpromote3_no,ffav_amt,ffav2_amt,ffav3_amt) values (");
            sb.Append(@"@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@gift_amt,@fpromote_no,@fpromote2_no,@fpromote3_no,@ffav_amt,@ffav2_amt,@ffav3_amt)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item },
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@gift_amt", Value =req.couponDeductionMoneyDouble },
                new DbPars() { ParameterName="@fpromote_no", Value = string.IsNullOrWhiteSpace(req.fpromote_no) ? "" : req.fpromote_no},
                new DbPars() { ParameterName="@fpromote2_no", Value = string.IsNullOrWhiteSpace(req.fpromote2_no) ? "" : req.fpromote2_no},
                new DbPars() { ParameterName="@fpromote3_no", Value = string.IsNullOrWhiteSpace(req.fpromote3_no) ? "" : req.fpromote3_no},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@ffav_amt", Value = req.ffav_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@ffav2_amt", Value = req.ffav2_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@ffav3_amt", Value = req.ffav3_amt }
            };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入货品小票信息
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTrans1ForYsZy(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Staging counterpart of the ZY layout, with deduct_amt, spec_jf and deduct_jf.
            sb.Append(@"INSERT INTO [pos_t_saless_detail_bak]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],
                  [sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,deduct_amt,spec_jf,deduct_jf)");
            sb.Append(@" values (@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@deduct_amt,@spec_jf,@deduct_jf)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) || req.spec_flowid == "-4" ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_amt", Value = req.deduct_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@spec_jf", Value = req.spec_jf },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_jf", Value = req.deduct_jf }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入货品小票信息（中台）
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPosTSalessDetailTrans1ForYsZT(IDbTransaction trans, PosTSalessDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Staging counterpart of the ZT layout: the ZY columns plus gift_amt.
            sb.Append(@"INSERT INTO [pos_t_saless_detail_bak]([sheet_no],[item_no],[item_subno],[source_price],[sale_price],
                  [sale_qty],[sale_amt],[deduct_rate],spec_flag,spec_flowid,res_item,item_clsno,deduct_amt,spec_jf,deduct_jf,gift_amt)");
            sb.Append(@" values (@sheet_no,@item_no,@item_subno,@source_price, @sale_price, @sale_qty,@sale_amt,@deduct_rate,@spec_flag,@spec_flowid,@res_item,@item_clsno,@deduct_amt,@spec_jf,@deduct_jf,@gift_amt)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { ParameterName="@item_no", Value = string.IsNullOrWhiteSpace(req.item_no) ? "" : req.item_no },
                new DbPars() { ParameterName="@item_subno", Value = string.IsNullOrWhiteSpace(req.item_subno) ? "" : req.item_subno },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@source_price", Value = req.source_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_price", Value =req.sale_price },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_qty", Value =req.sale_qty },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@sale_amt", Value =req.sale_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_rate", Value =req.deduct_rate },
                new DbPars() { ParameterName="@spec_flag", Value = string.IsNullOrWhiteSpace(req.spec_flag) ? "" : req.spec_flag },
                new DbPars() { ParameterName="@spec_flowid", Value = string.IsNullOrWhiteSpace(req.spec_flowid) || req.spec_flowid == "-4" ? "0" : req.spec_flowid  },
                new DbPars() { ParameterName="@res_item", Value = string.IsNullOrWhiteSpace(req.res_item) ? "" : req.res_item},
                new DbPars() { ParameterName="@item_clsno", Value = string.IsNullOrWhiteSpace(req.item_clsno) ? "" : req.item_clsno},
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_amt", Value = req.deduct_amt },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@spec_jf", Value = req.spec_jf },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@deduct_jf", Value = req.deduct_jf },
                new DbPars() { SqlDbType = SqlDbType.Decimal,ParameterName="@gift_amt", Value =req.couponDeductionMoneyDouble }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入支付主表 pos_t_payss_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private void InsertPosTPayssDetailTrans(IDbTransaction trans, PosTPayssDetailRequest req, bool isZhongTai)
        {
            #region "支付方式"
            // The remapping changes req itself, so the caller's object holds the new pay_way after
            // this call. For "D", the WX product series gets "E", product 22 gets "1b", and other
            // products keep "D".
            if (req.pay_way == "D")
            {
                if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                {
                    req.pay_way = "E";//微信买单付款类型
                }
                else if (_sysLogChannel.productCode == "22")
                {
                    req.pay_way = "1b";
                }
            }
            // This test runs after the "D" remapping, but "D" never becomes "U", so a payment goes
            // through at most one of the two remappings.
            if (req.pay_way == "U")  //APP虚拟币
            {
                // Only products 18 and 32 remap "U": to "YY" for ZhongTai and "2" otherwise. Other
                // products keep "U".
                if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                {
                    if (isZhongTai)
                    {
                        req.pay_way = "YY";
                    }
                    else
                    {
                        req.pay_way = "2";
                    }
                }
            }
            #endregion
            //若有优惠信息，拆成两条  银联 拆成两条 "UserAmount":134.09, "PlatformDiscountAmount"优惠 "ShopDiscountAmount"补贴
            bool askForGross = isZhongTai || _sysLogChannel.productCode == "22" || _sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "24" || _sysLogChannel.productCode == "32";
            // A positive sum of platform and shop discounts splits the payment into two rows; zero
            // or a negative sum writes the row unchanged. Following the sample in the comment
            // above, a UserAmount of 134.09 with discounts 5.00 and 0.91 gives a row of 134.09
            // with free_flag "0" and a row of 5.91 with free_flag "1". askForGross then picks the
            // layout that includes vip_no.
            if ((req.PlatformDiscountAmount + req.ShopDiscountAmount) > 0)
            {
                // The customer-paid row carries the user amount (0 if missing) and copies only the
                // sheet, the already remapped pay way, coin, sell way and trade number.
                var req1 = new PosTPayssDetailRequest() { sheet_no = req?.sheet_no, pay_way = req?.pay_way, pay_amt = req?.UserAmount ?? 0, coin_no = req?.coin_no, sell_way = req?.sell_way, trade_no = req?.trade_no, free_flag = "0" };
                if (askForGross)
                {
                    InsertPayZT(trans, req1);
                }
                else
                {
                    InsertPay(trans, req1);
                }

                // The discount row sums both discount amounts, each taken as 0 if missing, and
                // marks the row with free_flag "1".
                var req2 = new PosTPayssDetailRequest() { sheet_no = req?.sheet_no, pay_way = req?.pay_way, pay_amt = (req?.PlatformDiscountAmount ?? 0) + (req?.ShopDiscountAmount ?? 0), coin_no = req?.coin_no, sell_way = req?.sell_way, trade_no = req?.trade_no, free_flag = "1" };
                if (askForGross)
                {
                    InsertPayZT(trans, req2);
                }
                else
                {
                    InsertPay(trans, req2);
                }
            }
            else
            {
                if (askForGross)
                {
                    // Without a discount split, the request row is written as received, after the
                    // pay_way remapping above.
                    InsertPayZT(trans, req);
                }
                else
                {
                    InsertPay(trans, req);
                }
            }
        }

        /// <summary>
        /// 插入支付主表 pos_t_payss_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPay(IDbTransaction trans, PosTPayssDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // The base payment layout, without vip_no. Every string field blanks to "", so no
            // column receives NULL from here.
            sb.Append("INSERT INTO [pos_t_payss_detail]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag])");
            sb.Append(" values(@sheet_no,@pay_way,@pay_amt,@coin_no, @sell_way, @trade_no,@free_flag)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@pay_way", Value = string.IsNullOrWhiteSpace(req.pay_way) ? "" : req.pay_way },
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 255, ParameterName="@pay_amt", Value =req.pay_amt },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@coin_no", Value = string.IsNullOrWhiteSpace(req.coin_no) ? "" : req.coin_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sell_way", Value = string.IsNullOrWhiteSpace(req.sell_way) ? "" : req.sell_way },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@trade_no", Value = string.IsNullOrWhiteSpace(req.trade_no) ? "" : req.trade_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@free_flag", Value = string.IsNullOrWhiteSpace(req.free_flag) ? "" : req.free_flag }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入支付主表 pos_t_payss_detail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPayZT(IDbTransaction trans, PosTPayssDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // Same as InsertPay, plus vip_no, with a blank vip_no stored as "".
            sb.Append("INSERT INTO [pos_t_payss_detail]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag],[vip_no])");
            sb.Append(" values(@sheet_no,@pay_way,@pay_amt,@coin_no, @sell_way, @trade_no,@free_flag,@vip_no)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@pay_way", Value = string.IsNullOrWhiteSpace(req.pay_way) ? "" : req.pay_way },
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 255, ParameterName="@pay_amt", Value =req.pay_amt },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@coin_no", Value = string.IsNullOrWhiteSpace(req.coin_no) ? "" : req.coin_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sell_way", Value = string.IsNullOrWhiteSpace(req.sell_way) ? "" : req.sell_way },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@trade_no", Value = string.IsNullOrWhiteSpace(req.trade_no) ? "" : req.trade_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@free_flag", Value = string.IsNullOrWhiteSpace(req.free_flag) ? "" : req.free_flag },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@vip_no", Value = string.IsNullOrWhiteSpace(req.vip_no) ? "" : req.vip_no }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }

        /// <summary>
        /// 插入支付临时表 pos_t_payss_detail_bak
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private void InsertPosTPayssDetailTrans1(IDbTransaction trans, PosTPayssDetailRequest req, bool isZhongTai)
        {
            #region "支付方式"
            // Applies the same in-place pay_way remapping as InsertPosTPayssDetailTrans, including
            // the isZhongTai choice for "U".
            if (req.pay_way == "D")
            {
                if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode))
                {
                    req.pay_way = "E";//微信买单付款类型
                }
                else if (_sysLogChannel.productCode == "22")
                {
                    req.pay_way = "1b";
                }
            }
            if (req.pay_way == "U")  //APP虚拟币
            {
                if (_sysLogChannel.productCode == "18" || _sysLogChannel.productCode == "32")
                {
                    if (isZhongTai)
                    {
                        req.pay_way = "YY";
                    }
                    else
                    {
                        req.pay_way = "2";
                    }
                }
            }
            #endregion
            //若有优惠信息，拆成两条  银联 拆成两条 "UserAmount":134.09, "PlatformDiscountAmount"优惠 "ShopDiscountAmount"补贴

            if ((req.PlatformDiscountAmount + req.ShopDiscountAmount) > 0)
            {
                // Same split rule and amounts as the main-table version, but both rows always go
                // to pos_t_payss_detail_bak through InsertPayBak, whatever isZhongTai or the
                // product code is.
                var req1 = new PosTPayssDetailRequest() { sheet_no = req?.sheet_no, pay_way = req?.pay_way, pay_amt = req?.UserAmount ?? 0, coin_no = req?.coin_no, sell_way = req?.sell_way, trade_no = req?.trade_no, free_flag = "0" };
                InsertPayBak(trans, req1);
                var req2 = new PosTPayssDetailRequest() { sheet_no = req?.sheet_no, pay_way = req?.pay_way, pay_amt = (req?.PlatformDiscountAmount ?? 0) + (req?.ShopDiscountAmount ?? 0), coin_no = req?.coin_no, sell_way = req?.sell_way, trade_no = req?.trade_no, free_flag = "1" };
                InsertPayBak(trans, req2);
            }
            else
            {
                // An unsplit payment is written to the staging table with its remapped pay_way.
                InsertPayBak(trans, req);
            }
        }

        /// <summary>
        /// 插入支付临时表 pos_t_payss_detail_bak
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private int InsertPayBak(IDbTransaction trans, PosTPayssDetailRequest req)
        {
            StringBuilder sb = new StringBuilder();
            // The staging payment columns match InsertPay, with no vip_no column.
            sb.Append("INSERT INTO [pos_t_payss_detail_bak]([sheet_no],[pay_way],[pay_amt],[coin_no],[sell_way],[trade_no],[free_flag] )");
            sb.Append(" values (@sheet_no,@pay_way,@pay_amt,@coin_no, @sell_way, @trade_no,@free_flag)");
            DbPars[] pars = new DbPars[] {
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sheet_no", Value = string.IsNullOrWhiteSpace(req.sheet_no) ? "" : req.sheet_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@pay_way", Value = string.IsNullOrWhiteSpace(req.pay_way) ? "" : req.pay_way },
                new DbPars() { SqlDbType = SqlDbType.Decimal,Size = 255, ParameterName="@pay_amt", Value =req.pay_amt },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@coin_no", Value = string.IsNullOrWhiteSpace(req.coin_no) ? "" : req.coin_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@sell_way", Value = string.IsNullOrWhiteSpace(req.sell_way) ? "" : req.sell_way },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@trade_no", Value = string.IsNullOrWhiteSpace(req.trade_no) ? "" : req.trade_no },
                new DbPars() { SqlDbType = SqlDbType.VarChar,Size = 255, ParameterName="@free_flag", Value = string.IsNullOrWhiteSpace(req.free_flag) ? "" : req.free_flag }
             };
            if (trans != null)
            {
                object[] com_oper_date;
                return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), out com_oper_date, pars.ToArray(), CommandType.Text, trans);
            }
            return _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, sb.ToString(), pars.ToArray(), CommandType.Text);
        }


        /// <summary>
        /// 获取订单头
        /// </summary>
        /// <returns></returns>
        public List<PosTSalessMasterBakRequest> GetAllMasterBakData()
        {
            // Returns staging masters not yet flagged as uploaded (up_flag '0') whose oper_date is
            // within seven day boundaries of today. DateDiff(dd) counts midnights crossed, so a
            // sheet from 23:59 seven days ago is still included.
            string sql = "select * from pos_t_saless_master_bak where up_flag ='0' and DateDiff(dd,oper_date,getdate())<=7";
            var result = QueryData<PosTSalessMasterBakRequest>(sql, null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取订单头
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public PosTSalessMasterRequest GetMasterBySheetNo(string sheet_no)
        {
            string sql = "select * from pos_t_saless_master where sheet_no=@sheet_no";
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no } };
            // Returns the first matching main-table master, or null when none exists or QueryData
            // returns null.
            var result = QueryData<PosTSalessMasterRequest>(sql, pars, true, true, false, false);
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public List<PosTSalessDetailRequest> GetDetailBakBySheetNo(string sheet_no)
        {
            // A null or empty sheet number returns null, not an empty list, so callers must check
            // for null. A whitespace-only value is not caught here and is queried as given.
            if (string.IsNullOrEmpty(sheet_no))
            {
                return null;
            }
            string sql = "select * from pos_t_saless_detail_bak where sheet_no=@sheet_no";
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = sheet_no } };
            var result = QueryData<PosTSalessDetailRequest>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取订单支付详情
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public List<PosTPayssDetailRequest> GetPayDetailBakBySheetNo(string sheet_no)
        {
            // Same null rule as GetDetailBakBySheetNo, applied to the staging payment rows.
            if (string.IsNullOrEmpty(sheet_no))
            {
                return null;
            }
            string sql = "select * from pos_t_payss_detail_bak where sheet_no=@sheet_no";
            DbPars[] pars = new DbPars[] { new DbPars() { SqlDbType = SqlDbType.VarChar, Size = 255, ParameterName = "@sheet_no", Value = sheet_no } };
            var result = QueryData<PosTPayssDetailRequest>(sql, pars, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取处理失败的订单(7天内)(线下不存在会员卡)
        /// </summary>
        /// <returns></returns>
        public List<SheetNos> GetFailOrderForVipNotExists()
        {
            // Picks results with Ret = 0 whose message begins with the fixed text in the LIKE
            // pattern. The date test uses the master's oper_date, so a result with no matching
            // master fails the test and is left out.
            string sql = @"select a.SheetNo from pos_t_order_result a left join pos_t_saless_master b on a.SheetNo=b.sheet_no where a.Ret=0 and DateDiff(dd,b.oper_date,getdate())<=7 and a.Msg like '线下不存在会员卡号为%'";
            var result = QueryData<SheetNos>(sql, null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 获取传会员失败的订单(7天内)
        /// </summary>
        /// <returns></returns>
        public List<SheetNos> GetTransportVipOrderToERPFail()
        {
            StringBuilder sb = new StringBuilder();
            // Keeps main-table masters still at up_flag 0 that have a non-empty vip_no, are within
            // the seven-day window and have a ma_t_payss_detail row with pay_way 'D'. A sheet with
            // two such payment rows appears twice, since there is no DISTINCT.
            sb.Append(@"select a.Sheet_No from pos_t_saless_master a inner join ma_t_payss_detail b on a.sheet_no=b.sheet_no
                        where a.up_flag=0 and LEN(a.vip_no)>=1 and DateDiff(dd,a.oper_date,getdate())<=7 and b.pay_way='D'");
            var result = QueryData<SheetNos>(sb.ToString(), null, true, true, false, false);
            return result;
        }

        /// <summary>
        /// 是否存在 pos_t_saless_master_bak
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public bool IsExistsOrderMasterBak(string sheet_no)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no } };
            string sql = "SELECT count(1) as up_flag FROM pos_t_saless_master_bak where sheet_no = @sheet_no";
            // Any count of one or more means the staging master exists.
            if (this.ExecuteScalar<int>(sql, pars, true, true, false) >= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 验证状态
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public bool IsUpoadSuccessOrderMaster(string sheet_no)
        {
            DbPars[] pars = new DbPars[] { new DbPars() { ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no } };
            string sql = "SELECT up_flag FROM pos_t_saless_master where sheet_no = @sheet_no";
            // True only when up_flag is exactly "1". Any other value returned by ExecuteScalar,
            // including none, gives false.
            if (this.ExecuteScalar<string>(sql, pars, true, true, false) == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取处理结果
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public OrderResultResponse GetOrderResult(string sheet_no)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select * from [pos_t_order_result] where SheetNo= @SheetNo");
            // The sheet number goes in as given, with no blank-to-"" step.
            DbPars[] pars = new DbPars[] { new DbPars() { ParameterName = "@SheetNo", Value = sheet_no } };
            // Returns the first stored result for the sheet, or null. InsertOrUpdateOrderResult
            // keeps at most one row per sheet.
            var result = base.QueryData<OrderResultResponse>(sb.ToString(), pars, true, true, false, false);
            if (result == null)
            {
                return null;
            }
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 推送单据到erp
        /// </summary>
        /// <param name="sheet_no"></param>
        /// <returns></returns>
        public SsPrInsertPosSaleRe PushOrderToErp(string sheet_no)
        {
            // parsOut is an out argument of the helper call below, so the helper replaces whatever
            // array is assigned here. The Length check at the end reads the array the helper
            // returned.
            object[] parsOut = new object[6];
            // The outputs are declared in the order flow_no, vip_no, new_jf, total_jf, ret, msg.
            // The reads below use indexes 0 to 5 in that same order, so the two lists must change
            // together.
            var pars = new List<DbPars>(){
                        new DbPars() { ParameterName = "@sheet_no", Value = string.IsNullOrWhiteSpace(sheet_no) ? "" : sheet_no },
                        new DbPars() { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, ParameterName = "@flow_no" },
                        new DbPars() { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output,Size =255, ParameterName = "@vip_no" },
                        new DbPars() { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output,Size =255, ParameterName = "@new_jf" },
                        new DbPars() { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, ParameterName = "@total_jf" },
                        new DbPars() { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, ParameterName = "@ret" },
                        new DbPars() { SqlDbType = SqlDbType.VarChar, Direction = ParameterDirection.Output, ParameterName = "@msg" }
            };
            // Only product 27 declares a seventh output, using the same comma-wrapped exact match
            // as elsewhere.
            if (",27,".Contains("," + _sysLogChannel.productCode + ","))
            {
                parsOut = new object[7];
                pars.Add(new DbPars() { Direction = ParameterDirection.Output, ParameterName = "@isinvoice_flag" });   //返回结果-7个
            }
            // Runs ss_pr_insert_pos_sale_re with no transaction and collects the output values
            // into parsOut.
            _dbDataSourceHelper.ExecuteNonQuery(_currCustConStr.Value, "ss_pr_insert_pos_sale_re", out parsOut, pars.ToArray(), CommandType.StoredProcedure, null);
            var sheet = new SsPrInsertPosSaleRe();
            // Each output that comes back as DBNull becomes "", and every other value becomes its
            // string form, so no field of the result is null from DBNull.
            sheet.flow_no = parsOut[0] is DBNull ? "" : System.Convert.ToString(parsOut[0]);
            sheet.vip_no = parsOut[1] is DBNull ? "" : System.Convert.ToString(parsOut[1]);
            sheet.new_jf = parsOut[2] is DBNull ? "" : System.Convert.ToString(parsOut[2]);
            sheet.total_jf = parsOut[3] is DBNull ? "" : System.Convert.ToString(parsOut[3]);
            sheet.ret = parsOut[4] is DBNull ? "" : System.Convert.ToString(parsOut[4]);
            sheet.msg = parsOut[5] is DBNull ? "" : System.Convert.ToString(parsOut[5]);

            // The seventh value is read only if the helper returned at least seven outputs, which
            // the code above arranges only for product 27.
            if (parsOut.Length >= 7)
            {
                sheet.isinvoice_flag = parsOut[6] is DBNull ? "" : System.Convert.ToString(parsOut[6]);
            }

            return sheet;
        }

        /// <summary>
        /// 修改 pos_t_saless_master_bak  up_flag 字段为1
        /// </summary>
        /// <returns></returns>
        public int UpdateOrderMasterBakUpFlag(string sheetno)
        {
            // Marks only the staging master as uploaded. GetAllMasterBakData then stops returning
            // it, because that query keeps only up_flag '0'.
            StringBuilder sql = new StringBuilder("update pos_t_saless_master_bak set up_flag='1' where sheet_no = @SheetNo");
            DbPars[] pars = new DbPars[] { new DbPars() { ParameterName = "@SheetNo", Value = sheetno } };
            return ExecuteNonQuery(sql.ToString(), pars, true, false, true);
        }

        /// <summary>
        /// 插入处理结果 pos_t_order_result
        /// </summary>
        /// <returns></returns>
        public int InsertOrUpdateOrderResult(OrderResultResponse req)
        {
            StringBuilder sb = new StringBuilder();
            // The delete and the insert are sent as one batch, so calling this again for the same
            // sheet replaces its result instead of adding a second row.
            sb.Append("delete from pos_t_order_result where SheetNo=@SheetNo; INSERT INTO [pos_t_order_result]( ");
            sb.Append("                  [SheetNo],[AppToXiangQianOrderNo],[FlowNo],[VipNo],[NewJf],[TotalJf],[Ret],[Msg] )");
            sb.Append(" values (@SheetNo,@AppToXiangQianOrderNo,@FlowNo,@VipNo,@NewJf,@TotalJf,@Ret,@Msg)");
            // Every value goes in as given, with no blank handling, so a null field relies on how
            // DbPars treats null.
            DbPars[] pars = new DbPars[] {
                        new DbPars() { ParameterName = "@SheetNo", Value = req.sheet_no },
                        new DbPars() { ParameterName = "@AppToXiangQianOrderNo", Value = req.apptoxiangqianorderno },
                        new DbPars() { ParameterName = "@FlowNo", Value = req.flow_no },
                        new DbPars() { ParameterName = "@VipNo", Value = req.vip_no },
                        new DbPars() { ParameterName = "@NewJf", Value = req.new_jf },
                        new DbPars() { ParameterName = "@TotalJf", Value = req.total_jf },
                        new DbPars() { ParameterName = "@Ret", Value = req.ret },
                        new DbPars() { ParameterName = "@Msg", Value = req.msg }
                    };
            // Returns the count ExecuteNonQuery reports for the whole delete-and-insert batch.
            return ExecuteNonQuery(sb.ToString(), pars, true, false, true);
        }
        #endregion
    }
}
