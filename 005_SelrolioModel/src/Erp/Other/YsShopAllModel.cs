/*
 * Wraps a list of shop items; DATA_1 stays null until assigned.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.Other
{
    public class YsShopAllModel
    {
        public List<YsShopItemModel> DATA_1{get;set;}
    }
}
