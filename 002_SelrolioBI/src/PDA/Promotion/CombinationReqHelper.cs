/*
 * Splits a list of combination-promotion requests into item groups. Fresh items become
 * CombinationFreshReq entries grouped by their resolved code. Non-fresh items, and the fresh
 * FreshMerchandise18 items flagged IsNotToGetPCPrice, become lists merged by itemsubno. Every
 * method asks a fresh FreshMerchandise checker, through AbsMerchandise.Create, for each request.
 * None of the methods depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Model.Erp.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.Promotion
{
    public class CombinationReqHelper
    {
        /// <summary>
        /// Returns fresh requests keyed by realItemsubno, with each list in input order:
        /// realItemsubno values X, X, Y become {X: [first, second], Y: [third]}. Fresh
        /// FreshMerchandise18 items flagged IsNotToGetPCPrice are left out here and are collected
        /// by GetFresh18PCNReqList instead.
        /// </summary>
        public static Dictionary<string, List<CombinationFreshReq>> GetFreshReqList(SysLogChannel sysLogChannel, List<CombinationReq> reqSource)
        {
            List<CombinationFreshReq> req = new List<CombinationFreshReq>();

            foreach (var r in reqSource)
            {
                if (FreshMerchandise.Create(sysLogChannel).IsFreshMerchandise(r.itemsubno, r.branchno))
                {
                    // The item is rebuilt with the member number so the priced object reflects the
                    // member. The cast assumes the factory returns a FreshMerchandise for an item
                    // that IsFreshMerchandise accepted.
                    var obj = (FreshMerchandise)AbsMerchandise.Create(sysLogChannel, new BasePromotionReqItem()
                    {
                        ItemSubNo = r.itemsubno,
                        BranchNo = r.branchno,
                        VipNo = r.vipno
                    });

                    if (obj is FreshMerchandise18)
                    {
                        if (((FreshMerchandise18)obj).IsNotToGetPCPrice)
                            continue;
                    }

                    CombinationFreshReq creq;
                    // FreshMerchandise5 takes its real count from the request's own count. Every
                    // other fresh kind takes it from the object's ResQty.
                    if (obj is FreshMerchandise5)
                    {
                        creq = new CombinationFreshReq()
                        {
                            branchno = obj.BranchNo,
                            count = obj.Count,
                            isfresh = true,
                            itemsubno = obj.ItemSubNo,
                            realcount = r.count,
                            realItemsubno = obj.Input,
                            vipno = obj.VipNo,
                            innerprice = obj.ResPrice
                        };
                    }
                    else
                    {
                        creq = new CombinationFreshReq()
                        {
                            branchno = obj.BranchNo,
                            count = obj.Count,
                            isfresh = true,
                            itemsubno = obj.ItemSubNo,
                            realcount = obj.ResQty,
                            realItemsubno = obj.Input,
                            vipno = obj.VipNo,
                            innerprice = obj.ResPrice
                        };
                    }

                    req.Add(creq);
                }
            }

            Dictionary<string, List<CombinationFreshReq>> result = new Dictionary<string, List<CombinationFreshReq>>();
            // Lists are built from the full req list on the first occurrence of a key, so later
            // duplicates of the key are skipped rather than appended again.
            foreach (var item in req)
            {
                if (!result.Keys.Contains(item.realItemsubno))
                {
                    result.Add(item.realItemsubno, req.Where(r => r.realItemsubno == item.realItemsubno).ToList());
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps only non-fresh requests and merges repeats of an itemsubno into one entry by
        /// summing counts: A×2, B×1, A×3 becomes A×5, B×1.
        /// </summary>
        public static List<CombinationReq> GetGeneratalReqList(SysLogChannel sysLogChannel, List<CombinationReq> reqSource)
        {
            List<CombinationReq> req = new List<CombinationReq>();
            foreach (var r in reqSource)
            {
                if (!FreshMerchandise.Create(sysLogChannel).IsFreshMerchandise(r.itemsubno, r.branchno))
                {
                    if (req.Count() > 0 && req.Exists(reqTemp => reqTemp.itemsubno == r.itemsubno))
                    {
                        // The first request seen for an itemsubno is added by reference, so merged
                        // counts are written into that caller-supplied object itself.
                        req.Where(reqTemp => reqTemp.itemsubno == r.itemsubno).FirstOrDefault().count += r.count;
                    }
                    else
                    {
                        req.Add(r);
                    }
                }
            }
            return req;
        }

        /// <summary>
        /// Same filtering and merging as GetGeneratalReqList, applied to CombinationReq4 requests;
        /// GeneralCombFangAnHelper consumes its output.
        /// </summary>
        public static List<CombinationReq4> GetGeneratal2ReqList(SysLogChannel sysLogChannel, List<CombinationReq4> reqSource)
        {
            List<CombinationReq4> req = new List<CombinationReq4>();
            foreach (var r in reqSource)
            {
                if (!FreshMerchandise.Create(sysLogChannel).IsFreshMerchandise(r.itemsubno, r.branchno))
                {
                    if (req.Count() > 0 && req.Exists(reqTemp => reqTemp.itemsubno == r.itemsubno))
                    {
                        req.Where(reqTemp => reqTemp.itemsubno == r.itemsubno).FirstOrDefault().count += r.count;
                    }
                    else
                    {
                        req.Add(r);
                    }
                }
            }
            return req;
        }

        /// <summary>
        /// Collects only the fresh items whose object is a FreshMerchandise18 with
        /// IsNotToGetPCPrice set, merging counts per itemsubno as the general lists do.
        /// </summary>
        public static List<CombinationReq> GetFresh18PCNReqList(SysLogChannel sysLogChannel, List<CombinationReq> reqSource)
        {
            List<CombinationReq> req = new List<CombinationReq>();
            foreach (var r in reqSource)
            {
                if (FreshMerchandise.Create(sysLogChannel).IsFreshMerchandise(r.itemsubno, r.branchno))
                {
                    var obj = AbsMerchandise.Create(sysLogChannel, new BasePromotionReqItem()
                    {
                        BranchNo = r.branchno,
                        ItemSubNo = r.itemsubno,
                        VipNo = r.vipno
                    }) as FreshMerchandise;

                    // The as-cast yields null for a non-fresh object, so the null check guards the
                    // type test and cast.
                    if (obj != null && obj is FreshMerchandise18 && ((FreshMerchandise18)obj).IsNotToGetPCPrice)
                    {
                        if (req.Count() > 0 && req.Exists(reqTemp => reqTemp.itemsubno == r.itemsubno))
                        {
                            req.Where(reqTemp => reqTemp.itemsubno == r.itemsubno).FirstOrDefault().count += r.count;
                        }
                        else
                        {
                            req.Add(r);
                        }
                    }
                }
            }
            return req;
        }
    }
}
