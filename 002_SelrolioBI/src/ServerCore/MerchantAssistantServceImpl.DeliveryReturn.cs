using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Selrolio.BI;
using Selrolio.BI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using System.IO;
using System.ServiceModel.Configuration;


namespace Selrolio.BI.ServerCore
{
    public partial class MerchantAssistantServceImpl : MerchantAssistantBase, IMerchantAssistantService
    {
        public Stream GetDeliveryReturnReceivingList(MaPrGetDeliveryReturnReceivingListReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.GetDeliveryReturnReceivingList(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream InsertDeliveryReturnReceiving(MaPrInsertDeliveryReturnReceivingReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.InsertDeliveryReturnReceiving(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream ApproveDeliveryReturn(MaPrApproveDeliveryReturnReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.ApproveDeliveryReturn(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        public Stream ApproveDeliveryReturnReceiving(MaPrApproveDeliveryReturnReceivingReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.ApproveDeliveryReturnReceiving(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream GetOrderDetail(OrderShareReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            if (!string.IsNullOrEmpty(req.Timestamp) || string.Compare(DateTime.Now.ToString("yyyy-MM-dd"), "2021-01-01") > 0)
            {
                if (string.IsNullOrEmpty(req.Timestamp) || DateTimeHelper.ToUnixTimeStamp(DateTime.Now, "s") - Convert.ToInt64(EncryptHelper2.DeBase64String(req.Timestamp, "utf-8")) >= 2592000000)
                {
                    var ret3 = Selrolio.Model.Sys.CommonDealReturnModel.Fail(new Selrolio.Model.Sys.ReturnModel<object>(), "-9", "会话过期", null);
                    return ResultWithLog(logChannelResult.Data, req, ret3, startTime, "GetOrderDetail");
                }
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.GetOrderDetail(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream GetAttachmentList(AttachmentReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var queryResult = Bi.GetAttachmentList(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        public Stream GetAttachmentDetail(AttachmentReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var queryResult = Bi.GetAttachmentDetail(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream DeleteAttachment(AttachmentReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var queryResult = Bi.DeleteAttachment(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        public Stream EditAttachment(AttachmentReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var queryResult = Bi.EditAttachment(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream GetItemPrintData(MaPrItemPrintReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.GetItemPrintData(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream GetItemPrintColumn(ItemPrintColumnReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.GetItemPrintColumn(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream GetShoppingCartList(ShoppingCartReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.GetShoppingCartList(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream CheckGrantState(AccessTokenReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var queryResult = Bi.CheckGrantState(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        public Stream InserOrderAndCost(MaPrVipCostAndPayReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.InserOrderAndCost(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public Stream VipIntegralPay(MaPrVipIntegralPayReq req)
        {
            var startTime = DateTime.Now;
            var logChannelResult = GetSysLogChannelByDuplex();
            if (!logChannelResult.Success || logChannelResult.Data == null || logChannelResult.Data.custId <= 0)
            {
                SysLogHelper.Error(null, System.Reflection.MethodBase.GetCurrentMethod().Name, logChannelResult.Message, "");
                return Result(logChannelResult);
            }
            CyravanBI Bi = ObjectFactoryHelper<CyravanBI>.GetInstrance(logChannelResult.Data);
            var validateResult = ValidateAccessToken(Bi, logChannelResult.Data, req.AccessToken);
            if (!validateResult.Success)
            {
                return ResultWithLog(logChannelResult.Data, req, validateResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            var queryResult = Bi.VipIntegralPay(req, false);
            return ResultWithLog(logChannelResult.Data, req, queryResult, startTime, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }


    }
}
