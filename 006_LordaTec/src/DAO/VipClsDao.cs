/*
 * Loads one VIP class row into a VipCls object and reads the highest VipClsTracing FlowId, both
 * through PDADI. The class has no access modifier, so it is internal to its assembly.
 */
using System;
using System.Linq;
using System.Data;
using LordaTec.Model;
using LordaTec.CommonUtil;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using Selrolio.Model.Sys.DBHelp;
namespace LordaTec.DAO
{
    class VipClsDao
    {
        PDADI _pdaDI = null;
        public VipClsDao(SysLogChannel custBr)
        {
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(custBr);
        }

        public VipCls Load(string VipClsId)
        {
            VipCls vip = new VipCls();
            // The returned object is never null. No row leaves default fields, and any exception
            // returns the object as filled up to that point.
            try
            {
                string s = "select * from VipCls where Id=@VipClsId";
                DbPars[] pars = new DbPars[] {
                    new DbPars() { ParameterName = "@VipClsId", Value = VipClsId }
                };
                DataTable dt = _pdaDI.QueryData(s, pars, isSqlText: true).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    vip.Id = BaseUtil.VarToStr(dt.Rows[0]["Id"]);
                    vip.Name = BaseUtil.VarToStr(dt.Rows[0]["Name"]);
                    vip.IntegralFlag = BaseUtil.VarToStr(dt.Rows[0]["IntegralFlag"]);
                    // Numeric columns go through VarToFloat, so NULL or unparseable values become
                    // 0.
                    vip.Discount = BaseUtil.VarToFloat(dt.Rows[0]["Discount"].ToString());
                    vip.Deposit = BaseUtil.VarToFloat(dt.Rows[0]["Deposit"].ToString());
                    vip.PreferentialFlag = BaseUtil.VarToStr(dt.Rows[0]["PreferentialFlag"]);
                    vip.PreferentialType = BaseUtil.VarToStr(dt.Rows[0]["PreferentialType"]);
                    vip.PriceType = BaseUtil.VarToStr(dt.Rows[0]["PriceType"]);
                    vip.SuperBranchGrantFlag = BaseUtil.VarToStr(dt.Rows[0]["SuperBranchGrantFlag"]);
                    vip.Integralcondition = BaseUtil.VarToFloat(dt.Rows[0]["Integralcondition"]);
                    vip.ReturnCardFlag = BaseUtil.VarToStr(dt.Rows[0]["ReturnCardFlag"]);
                }
                return vip;
            }
            catch (Exception)
            {
                return vip;
            }
        }

        /// <summary>
        /// 获得VipCls配置的最大版本号
        /// </summary>
        /// <returns></returns>
        public int GetVipClsTracingMaxFlowId()
        {
            string sql = " select MAX(FlowId) from VipClsTracing ";
            // An empty tracing table gives 0.
            return BaseUtil.VarToInt(_pdaDI.ExecuteScalar<object>(sql, isSqlText: true));
        }

    }
}
