/*
 * Turns any exception thrown by a WCF service operation into an HTTP 200 JSON reply that carries a
 * failed ReturnModel<string>. Callers therefore read the error from the body instead of from a
 * fault or an error status. GlobalExceptionHandlerBehaviourAttribute is applied as a service
 * behaviour. When the host builds its dispatchers, it creates one instance of the given handler
 * type and registers it on every ChannelDispatcher. WCF then calls HandleError and ProvideFault on
 * that shared instance for each failing request.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using System;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;

namespace Selrolio.BI.ServerCore
{
    public class GlobalExceptionHandler : IErrorHandler
    {
        /// <summary>
        /// Returning true tells WCF the error has been handled, so it does not abort the session or
        /// a non-single instance context because of this exception.
        /// </summary>
        public bool HandleError(Exception ex)
        {
            return true;
        }



        /// <summary>
        /// 异常切面在这里进行处理，每次异常的时候返回ReturnModel,如果只想在前端处理异常返回结果格式化，可以直接抛异常
        /// 但是这种情况下的异常处理逻辑就是在客户端指定，这样的话就容易造成需要客户端处理异常的情况，以返回报错结果
        /// 所以，实际的异常处理中，还是服务端指定时最好
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="version"></param>
        /// <param name="msg"></param>
        public void ProvideFault(Exception ex, System.ServiceModel.Channels.MessageVersion version, ref System.ServiceModel.Channels.Message msg)
        {
            // The exception is logged with no log channel before the fault message replaces
            // whatever reply the operation would have produced.
            SysLogHelper.Error(null, ex);

            ReturnModel<string> exceptionResult = new ReturnModel<string>();
            // Fail marks the model as failed with the code "-9" and the exception text. The
            // appended text widens the message to also cover request parameters that could not be
            // bound.
            CommonDealReturnModel.Fail(exceptionResult, "-9", ex.Message);
            exceptionResult.Message += "或者wcfrestful请求参数的格式不匹配";

            // Replaces the outgoing message with one whose action is empty and whose body is the
            // model serialised by DataContractJsonSerializer for its runtime type.
            msg = Message.CreateMessage(version, "", exceptionResult, new DataContractJsonSerializer(exceptionResult.GetType()));
            // The Json body-format property makes the web encoder write the body as JSON rather
            // than XML.
            WebBodyFormatMessageProperty wbfProp = new WebBodyFormatMessageProperty(WebContentFormat.Json);
            msg.Properties.Add(WebBodyFormatMessageProperty.Name, wbfProp);
            HttpResponseMessageProperty resProp = new HttpResponseMessageProperty();
            // The status stays 200, so HTTP clients parse the body rather than treating the call
            // as a transport failure; success or failure is read from the model.
            resProp.StatusCode = HttpStatusCode.OK;
            resProp.Headers[HttpResponseHeader.ContentType] = "application/json";
            resProp.Headers[HttpResponseHeader.ContentEncoding] = "utf-8";
            msg.Properties.Add(HttpResponseMessageProperty.Name, resProp);
        }
    }

    public class GlobalExceptionHandlerBehaviourAttribute : Attribute, IServiceBehavior
    {
        private readonly Type _errorHandlerType;
        public GlobalExceptionHandlerBehaviourAttribute(Type errorHandlerType)
        {
            _errorHandlerType = errorHandlerType;
        }


        public void AddBindingParameters(
            ServiceDescription description,
            System.ServiceModel.ServiceHostBase serviceHostBase,
            System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints,
            System.ServiceModel.Channels.BindingParameterCollection parameters)
        {
        }



        public void ApplyDispatchBehavior(ServiceDescription description, System.ServiceModel.ServiceHostBase serviceHostBase)
        {
            // One handler is created through its parameterless constructor and shared by every
            // dispatcher, so it must hold no per-request state. A type without such a constructor,
            // or one that does not implement IErrorHandler, throws here when the host opens.
            IErrorHandler errorHandler = (IErrorHandler)Activator.CreateInstance(_errorHandlerType);
            foreach (ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                // Only ChannelDispatcher exposes ErrorHandlers, so other dispatcher kinds are
                // skipped.
                ChannelDispatcher channelDispatcher = channelDispatcherBase as ChannelDispatcher;
                if (channelDispatcher != null)
                {
                    channelDispatcher.ErrorHandlers.Add(errorHandler);
                }
            }
        }


        public void Validate(ServiceDescription description, System.ServiceModel.ServiceHostBase serviceHostBase)
        {
        }
    }
}
