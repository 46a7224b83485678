/*
 * Reads VIP member data and retail history for promotion limits through PDADI. Load fills a Vip
 * from one row. GetVipDayMonthRetailNum sums the quantity of one item that a member bought under a
 * promotion today and this month. GetVipDayMonthRetailTimes counts the member's retail sheets
 * under a promotion at a branch and compares them with the promotion's per-day and per-month
 * participation limits. All date windows come from the local clock at call time.
 */
using System;
using System.Data;
using System.Linq;
using LordaTec.Model;
using LordaTec.CommonUtil;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using Selrolio.Model.Sys.DBHelp;

namespace LordaTec.DAO
{
    public class VipDao
    {
        PDADI _pdaDI = null;
        public VipDao(SysLogChannel custBr)
        {
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(custBr);
        }

        public Vip Load(string Id)
        {
            Vip vip = new Vip();
            // The returned Vip is never null. No row leaves default fields, and an exception
            // returns whatever was filled before it.
            try
            {
                string s = string.Format(@" Select Vip.id as Id,
                                                Vip.VipClsId as VipClsId,
                                                vip.BranchId as BranchId,
                                                Vip.CardFlag as CardFlag, 
                                                Vip.Status as Status,
                                                Vip.Balance as Balance, 
                                                Vip.EncryptBalance as EncryptBalance,  
                                                Vip.BeginDate as BeginDate, 
                                                Vip.EndDate as EndDate, 
                                                Vip.Integral as Integral
                                          From Vip
                                         where Id=@Id ");
                DbPars[] pars = new DbPars[] {
                    new DbPars() { ParameterName = "@Id", Value = Id }
                };

                DataTable dt = _pdaDI.QueryData(s, pars, isSqlText: true).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    vip.Id = BaseUtil.VarToStr(dt.Rows[0]["Id"]);
                    vip.VipClsId = BaseUtil.VarToStr(dt.Rows[0]["VipClsId"]);
                    vip.BranchId = BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
                    vip.CardFlag = BaseUtil.VarToStr(dt.Rows[0]["CardFlag"]);
                    vip.Status = BaseUtil.VarToStr(dt.Rows[0]["Status"]);
                    vip.Balance = BaseUtil.VarToFloat(dt.Rows[0]["Balance"]);
                    vip.EncryptBalance = BaseUtil.VarToFloat(dt.Rows[0]["EncryptBalance"]);
                    // Dates are kept as text via VarToStr, so their format follows
                    // Convert.ToString for the column's type.
                    vip.BeginDate = BaseUtil.VarToStr(dt.Rows[0]["BeginDate"]);
                    vip.EndDate = BaseUtil.VarToStr(dt.Rows[0]["EndDate"]);
                    vip.Integral = BaseUtil.VarToFloat(dt.Rows[0]["Integral"]);
                }
                return vip;
            }
            catch (Exception)
            {
                return vip;
            }
        }

        /// <summary>
        /// 获得vip的限量及次数
        /// </summary>
        /// <param name="VipDayLimitNum">这里时间是当天</param>
        /// <param name="VipMonthLimitNum">这里时间是月份</param>
        public void GetVipDayMonthRetailNum(string ItemId, string Barcode, string VipId, string PromotionId, ref double VipDayLimitNum, ref double VipMonthLimitNum)
        {
            // now is read once so the day and month windows come from the same instant.
            DateTime now = DateTime.Now;
            // Only sales lines with positive ActualQty count, and PromotionSheet is matched with
            // %id%, so any sheet text containing the promotion id matches. This sum is not limited
            // to a branch.
            string sql = string.Format(@"select SUM(ActualQty) 
                                from Retail 
                          inner join RetailEntry on retail.Id = RetailEntry.SheetId
                               where ItemId =@ItemId and  Barcode =@Barcode
                                     and VipId =@VipId 
					                 and PromotionSheet like @PromotionSheet
					                 and ActualQty > 0
                                     and BusinessDate =@Today ");
            DbPars[] dayPars = new DbPars[] {
                new DbPars() { ParameterName = "@ItemId", Value = ItemId },
                new DbPars() { ParameterName = "@Barcode", Value = Barcode },
                new DbPars() { ParameterName = "@VipId", Value = VipId },
                new DbPars() { ParameterName = "@PromotionSheet", Value = "%" + PromotionId + "%" },
                new DbPars() { ParameterName = "@Today", Value = now.ToString("yyyy-MM-dd") }
            };
            // SUM over no rows is NULL, which VarToFloat turns into 0. The ref arguments are
            // overwritten, not added to.
            VipDayLimitNum = BaseUtil.VarToFloat(_pdaDI.ExecuteScalar<object>(sql, dayPars, true));//当天

            sql = string.Format(@"select SUM(ActualQty) 
                                        from Retail 
                                  inner join RetailEntry on retail.Id = RetailEntry.SheetId
                                       where ItemId =@ItemId and Barcode =@Barcode
                                             and VipId =@VipId 
					                         and PromotionSheet like @PromotionSheet
					                         and ActualQty > 0
                                             and BusinessDate >=@MonthBegin 
                                             and BusinessDate <@NextMonthBegin ");
            // The month window is half-open: from the first of this month up to, but not
            // including, the first of next month. AddMonths(1) carries December into January of
            // the next year.
            DbPars[] monthPars = new DbPars[] {
                new DbPars() { ParameterName = "@ItemId", Value = ItemId },
                new DbPars() { ParameterName = "@Barcode", Value = Barcode },
                new DbPars() { ParameterName = "@VipId", Value = VipId },
                new DbPars() { ParameterName = "@PromotionSheet", Value = "%" + PromotionId + "%" },
                new DbPars() { ParameterName = "@MonthBegin", Value = now.ToString("yyyy-MM-01") },
                new DbPars() { ParameterName = "@NextMonthBegin", Value = now.AddMonths(1).ToString("yyyy-MM-01") }
            };
            VipMonthLimitNum = BaseUtil.VarToFloat(_pdaDI.ExecuteScalar<object>(sql, monthPars, true));//本月
        }

        /// <summary>
        /// 获得次数
        /// 返回(是否符合次数要求) 【false：不通过，true：通过】
        /// </summary>
        public bool GetVipDayMonthRetailTimes(string VipId, string PromotionId, string BranchId)
        {
            DateTime now = DateTime.Now;
            // Three statements run in one batch, so the DataSet holds three tables in this order:
            // today's distinct sheet count, this month's count, then the promotion's limits.
            string sql = string.Format(@"select count(distinct sheetid) count
                                            from Retail 
                                            inner join RetailEntry on retail.Id = RetailEntry.SheetId
                                            where VipId =@VipId and PromotionSheet like @PromotionSheet
                                            and ActualQty > 0
                                            and BusinessDate =@Today 
                                            and BranchId =@BranchId ;
                                            ");

            sql += string.Format(@"select count(distinct sheetid) count
                                            from Retail 
                                            inner join RetailEntry on retail.Id = RetailEntry.SheetId
                                            where  VipId =@VipId 
                                            and PromotionSheet like @PromotionSheet
                                            and ActualQty > 0
                                            and BusinessDate >=@MonthBegin and BusinessDate <@NextMonthBegin
                                            and BranchId =@BranchId ; 
                                            ");

            sql += string.Format(@" select VipJoinTimesPreDay,VipJoinTimesPreMonth from Promotion where id=@PromotionId");

            DbPars[] pars = new DbPars[] {
                new DbPars() { ParameterName = "@VipId", Value = VipId },
                new DbPars() { ParameterName = "@PromotionSheet", Value = "%" + PromotionId + "%" },
                new DbPars() { ParameterName = "@PromotionId", Value = PromotionId },
                new DbPars() { ParameterName = "@BranchId", Value = BranchId },
                new DbPars() { ParameterName = "@Today", Value = now.ToString("yyyy-MM-dd") },
                new DbPars() { ParameterName = "@MonthBegin", Value = now.ToString("yyyy-MM-01") },
                new DbPars() { ParameterName = "@NextMonthBegin", Value = now.AddMonths(1).ToString("yyyy-MM-01") }
            };

            DataSet ds = _pdaDI.QueryData(sql, pars, isSqlText: true);

            // COUNT always returns one row, so Rows[0] exists for the first two tables; the
            // promotion row may be missing.
            int VipDayTimes = BaseUtil.VarToInt(ds.Tables[0].Rows[0][0]);
            int VipMonthTimes = BaseUtil.VarToInt(ds.Tables[1].Rows[0][0]);
            int VipJoinTimesPreDay = 0;
            int VipJoinTimesPreMonth = 0;

            // If the promotion is not found, both limits stay 0, which means unlimited.
            if (ds.Tables[2].Rows.Count > 0)
            {
                VipJoinTimesPreDay = BaseUtil.VarToInt(ds.Tables[2].Rows[0][0]);
                VipJoinTimesPreMonth = BaseUtil.VarToInt(ds.Tables[2].Rows[0][1]);
            }

            // A limit of 0 turns that check off; otherwise the member passes while the count is
            // below the limit. Example: with a limit of 2 per day, 2 sheets already today fails
            // and 1 passes.
            bool isTimesSuccess = (VipJoinTimesPreDay == 0 || VipDayTimes < VipJoinTimesPreDay);   //零售参与每日次数
            bool isMonthTimesSuccess = (VipJoinTimesPreMonth == 0 || VipMonthTimes < VipJoinTimesPreMonth);   //零售参与每月次数
            // Both flags are already computed, so the non-short-circuit & gives the same result as
            // &&.
            return (isTimesSuccess & isMonthTimesSuccess);
        }
    }
}
