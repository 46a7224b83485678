using System.Collections.Generic;
using System.Data;
using System.Linq;
using LordaTec.CommonUtil;
using LordaTec.Model;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;

namespace LordaTec.DAO
{
    /// <summary>
    /// 商品类别数据层
    /// </summary>
    public class ItemClsDao
    {
        PDADI _pdaDI = null;

        public ItemClsDao(SysLogChannel custBr)
        {
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(custBr);
        }

        /// <summary>
        /// 获得类别及其各级上级类别（类别编码逐级包含上级编码），下级在前
        /// </summary>
        /// <param name="ClsId">类别编码</param>
        /// <returns></returns>
        public List<ItemCls> GetClsListByChild(string ClsId)
        {
            List<ItemCls> clsList = new List<ItemCls>();
            string childId = BaseUtil.VarToStr(ClsId);
            if (childId.Length == 0)
            {
                return clsList;
            }
            List<DbPars> pars = new List<DbPars>();
            for (int i = 1; i <= childId.Length; i++)
            {
                pars.Add(new DbPars() { ParameterName = "@ClsId" + i.ToString(), Value = childId.Substring(0, i) });
            }
            string sql = " select Id from ItemCls where Id in (" + string.Join(",", pars.Select(a => a.ParameterName)) + ") order by Id desc ";
            DataTable dt = _pdaDI.QueryData(sql, pars.ToArray(), true).Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                clsList.Add(new ItemCls() { Id = BaseUtil.VarToStr(dr["Id"]) });
            }
            return clsList;
        }
    }
}
