/*
 * Builds data requests for list loads, record saves and named method calls, and hands each to
 * DCRequestResponse. DCRequestResponse registers a pending entry, sends it over the current
 * wrapper and awaits the matching response. Overloads without a host id pass Guid.Empty, which
 * DCRequestResponse turns into route 0. A non-empty host id becomes route 1. Every request here is
 * sent as Json and names JXDataMultiresultResponse as the type to deserialize an OK reply into.
 * With no wrapper attached, each returned task yields null rather than an error response.
 */
using MelriVan.Models.Core;
using MelriVan.Models.Network.Contracts;
using static MelriVan.Models.Network.Contracts.JXGCollection;
using MelriVan.Models.Network.Messages;
using System;
using System.Threading.Tasks;

namespace MelriVan.Models.Network
{
    public partial class NetworkSessionBase
    {
        #region Collection *****************************************
        /// <summary>
        /// Uses Guid.Empty, so the list load goes to the server rather than to a relayed host.
        /// </summary>
        public Task<MessageReceived> DCRequestResponseLoadList(string objectName, string[] columns,
            string filterStatic, string filterDynamic, string order, int? rc = null, string postOp = null)
        {
            // The request body comes from LoadListRequestGenerate with the arguments unchanged,
            // and rc and postOp are passed on even when null.
            return DCCollectionLoad(Guid.Empty,
                JXCollectionLoadRequest.LoadListRequestGenerate(objectName, columns, filterStatic, filterDynamic, order, rc, postOp));
        }

        /// <summary>
        /// Passing Guid.Empty as uidHost gives the same routing as the overload without a host.
        /// </summary>
        public Task<MessageReceived> DCRequestResponseLoadList(Guid uidHost, string objectName, string[] columns,
            string filterStatic, string filterDynamic, string order, int? rc = null, string postOp = null)
        {
            return DCCollectionLoad(uidHost,
                JXCollectionLoadRequest.LoadListRequestGenerate(objectName, columns, filterStatic, filterDynamic, order, rc, postOp));
        }


        public Task<MessageReceived> DCCollectionLoad(JXCollectionLoadRequest request)
        {
            // The request is typed Data_CollectionLoad with op LoadList. A null request does not
            // throw, because DCRequestResponse answers it with an AppException response for Json
            // content without a message.
            return DCRequestResponse(
                Guid.Empty,
                MessageRequestTypeEnum.Data_CollectionLoad,
                MessageRequestOpTypeEnum.LoadList,
                MessageContentTypeEnum.Json,
                request,
                typeof(JXDataMultiresultResponse)
                );
        }

        /// <summary>
        /// A non-empty uidHost makes DCRequestResponse send with route 1 and that host as the
        /// target id.
        /// </summary>
        public Task<MessageReceived> DCCollectionLoad(Guid uidHost, JXCollectionLoadRequest request)
        {
            return DCRequestResponse(
                uidHost,
                MessageRequestTypeEnum.Data_CollectionLoad,
                MessageRequestOpTypeEnum.LoadList,
                MessageContentTypeEnum.Json,
                request,
                typeof(JXDataMultiresultResponse)
                );
        }


        /// <summary>
        /// Uses Guid.Empty, so the save is routed to the server directly.
        /// </summary>
        public Task<MessageReceived> DCRequestResponseSaveDetail(string objectName, DataOpTypeEnum op, JXSPParamCollection keys, JXSPParamCollection columns, string postOpMethod)
        {
            // Delegates with Guid.Empty, so the single-row store is built once in the overload
            // below.
            return DCRequestResponseSaveDetail(Guid.Empty, objectName, op, keys, columns, postOpMethod);
        }

        //save detail...
        public Task<MessageReceived> DCRequestResponseSaveDetail(Guid uidHost, string objectName, DataOpTypeEnum op, JXSPParamCollection keys, JXSPParamCollection columns, string postOpMethod)
        {
            // Wraps a single row as a Detail collection over a Vw source, so one record is saved
            // through the generic collection save.
            JXCollectionStore committableList = new JXCollectionStore()
            {
                Hdr = new JXCollectionHeaderStore()
                {
                    CollectionKind = CollectionKindEnum.Detail,
                    DataObjectKind = DataObjectKindEnum.Vw,
                    Source = objectName,
                    Rows = new JXCollectionRowStore[] { new JXCollectionRowStore()
                { Keys = keys,Cols= columns, Op=op} }
                },
                PostOpMethod = postOpMethod
            };

            // keys and columns are placed in the row as given, so null collections are not
            // replaced before sending.
            return DCCollectionSave(uidHost, committableList);
        }

        public Task<MessageReceived> DCCollectionSave(JXCollectionStore request)
        {
            // The request is typed Data_CollectionSave with op Save. Like the load, a null request
            // comes back as an error response instead of an exception.
            return DCRequestResponse(
                Guid.Empty,
                MessageRequestTypeEnum.Data_CollectionSave,
                MessageRequestOpTypeEnum.Save,
                MessageContentTypeEnum.Json,
                request,
                typeof(JXDataMultiresultResponse)
                );
        }

        public Task<MessageReceived> DCCollectionSave(Guid uidHost, JXCollectionStore request)
        {
            // Same message as the host-less overload except for the routing. uidHost Guid.Empty
            // gives route 0, and any other value gives route 1.
            return DCRequestResponse(
                uidHost,
                MessageRequestTypeEnum.Data_CollectionSave,
                MessageRequestOpTypeEnum.Save,
                MessageContentTypeEnum.Json,
                request,
                typeof(JXDataMultiresultResponse)
                );
        }

        #endregion

        #region Method
        /// <summary>
        /// Short overloads pass no table parameters, run inside a transaction (notInTran is false)
        /// and use a timeout of -2.
        /// </summary>
        public Task<MessageReceived> DCMethodCall(Guid idHost, string method, JXSPParam[] @params)
        {
            // The timeout -2 goes into the request's tmo field unchanged. This method does not
            // interpret it.
            return DCMethodCall(idHost, method, @params, null, false, -2);
        }
        public Task<MessageReceived> DCMethodCall(string method, JXSPParam[] @params)
        {
            // Equivalent to the overload above with Guid.Empty, so the call is routed to the
            // server.
            return DCMethodCall(Guid.Empty, method, @params, null, false, -2);
        }

        public Task<MessageReceived> DCMethodCall(Guid idHost, string method, JXSPParam[] @params, JXSPTableParam[] tableParams, bool notInTran, int timeout)
        {
            // An empty parameter array is sent as null, the same as passing no parameters.
            if (@params != null && @params.Length == 0)
                @params = null;


            // Every collection and method call expects a JXDataMultiresultResponse, which is
            // deserialized when the response is OK and in JSON.
            return DCRequestResponse(
                idHost,
                MessageRequestTypeEnum.Data_Methods,
                MessageRequestOpTypeEnum.Method,
                MessageContentTypeEnum.Json,

                new JXMethodRequest()
                {
                    method = method,
                    @params = @params,
                    nit = notInTran,
                    tmo = timeout,
                    tableparams = tableParams
                },
                typeof(JXDataMultiresultResponse)
                );
        }
        #endregion
    }
}
