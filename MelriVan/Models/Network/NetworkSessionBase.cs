/*
 * Manages one WebSocket session over a WSWrapper. It relays the wrapper's events, keeps an idle
 * link alive, and matches outgoing requests with their responses. ReceiveAwaitable subscribes to a
 * wrapper and can run it until it ends, then fails any requests still pending; CloseConnection
 * detaches and closes the wrapper. Incoming frames go through OnDataReceived: frames addressed
 * elsewhere go to OnReceivedForRelay, requests and info go to ReceivedForLocal subscribers, and a
 * response completes the waiting DCRequestResponse task with the same request id. The keep-alive
 * timer reads NetLastActivityTicks, which receives and dequeued sends refresh, and it sends only
 * after a quiet period.
 */
using MelriVan.Helpers;
using MelriVan.Models.Core;
using MelriVan.Models.Network.Contracts;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using System;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MelriVan.Models.Network
{
    public abstract partial class NetworkSessionBase
    {
        #region Properties
        public delegate void ConnectStateChangedEventHandler(NetworkSessionBase networkSessionBase, ConnectState connectState);
        public event ConnectStateChangedEventHandler ConnectStateChanged;
        /// <summary>
        /// The attached wrapper. It is null before the first ReceiveAwaitable and after
        /// CloseConnection. DCRequestResponse and DCSendResponse copy it into a local first, so the
        /// null check and the send use the same instance.
        /// </summary>
        protected WSWrapper Wrapper;
        public Guid UIdSession { get; }
        /// <summary>
        /// CloseConnection sets this so that repeated calls return early. ReceiveAwaitable clears
        /// it when a new wrapper is attached, so the next close runs again.
        /// </summary>
        protected bool IsClosed;
        /// <summary>
        /// Created once in the constructor. ConnectStateChange changes this same object in place
        /// and never replaces it.
        /// </summary>
        public ConnectState ConnectState { get; }

        public DateTime CreateDate { get; } = DateTime.Now;

        /// <summary>
        /// Pending requests keyed by request id. Created with the session, so concurrent first
        /// requests share one dictionary.
        /// </summary>
        private ConcurrentDictionary<Guid, RequestResponseCacheItem> DCRequestResponseCache { get; set; } = new ConcurrentDictionary<Guid, RequestResponseCacheItem>();

        internal byte[] ReceiveBuffer { get; set; }
        public DateTime LastConnectSince { get; set; }

        /// <summary>
        /// Starts at construction time. It is refreshed on every received frame and every dequeued
        /// send, and KeepAliveTimerElapsed compares it against the keep-alive delay.
        /// </summary>
        public virtual long NetLastActivityTicks { get; set; } = DateTime.Now.Ticks;
        internal MessageToSend KeepAliveMtS { get; }
        internal int KeepAliveDelayInSec { get; }
        /// <summary>
        /// Null when KeepAliveDelayInSec is zero or negative, which is why every use goes through
        /// the null-conditional operator.
        /// </summary>
        internal System.Threading.Timer KeepAliveTimer { get; }

        /// <summary>
        /// Passed as the compressFrom argument of every SendMessage call. DCSendResponse replaces
        /// it with -1 when the incoming request carries SuppressCompression.
        /// </summary>
        internal int CompressFrom { get; }
        /// <summary>
        /// Set to true when ReceiveAwaitable replaces an already attached wrapper. Cleared by
        /// CloseConnection.
        /// </summary>
        public bool IsReconnect { get; set; }
        public string RemoteEP { get; set; }
        public bool PersistentSession { get; }
        #endregion

        #region Constructor
        protected NetworkSessionBase(Guid uidSession, bool persistentSession, int receiveBufferSize, byte[] keepAliveDataToExchange, int keepAliveDelayInSec,  int compressFrom)
        {

            UIdSession = uidSession;
            PersistentSession = persistentSession;

            ConnectState = new ConnectState();

            ReceiveBuffer = new byte[receiveBufferSize];
            ArraySegment<byte> keepAliveSegment = new ArraySegment<byte>(keepAliveDataToExchange);
            // Built once from the supplied bytes and reused for every keep-alive send, so nothing
            // is allocated per tick.
            KeepAliveMtS = new MessageToSend(ref keepAliveSegment, WrapperMessageTypeEnum.Binary, true);
            KeepAliveDelayInSec = keepAliveDelayInSec;

            CompressFrom = compressFrom;

            if (KeepAliveDelayInSec > 0 && KeepAliveMtS != null)
            {

                // The callback-only Timer constructor leaves the timer stopped. It does not fire
                // until ReceiveAwaitable calls Change with a one-second period.
                KeepAliveTimer = new System.Threading.Timer(KeepAliveTimerElapsed);
            }
        }
        #endregion

        #region network events
        /// <summary>
        /// A fire-and-forget wrapper around ReceiveAwaitable for callers that cannot await it.
        /// </summary>
        public async void Receive(WSWrapper wrapper, string remoteEP, bool withRun)
        {
            await ReceiveAwaitable(wrapper, remoteEP, withRun);
        }

        public async Task ReceiveAwaitable(WSWrapper wrapper, string remoteEP, bool withRun)
        {
            // A session can be re-bound to a new connection. The old wrapper is detached from the
            // field before it is closed, and the session is marked as reconnecting.
            if (Wrapper != null)
            {
                WSWrapper wrapperClose = Wrapper;
                Wrapper = null;
                IsReconnect = true;
                await wrapperClose.Close(true, null);
            }

            //<PreOPEN>
            Wrapper = wrapper;
            Wrapper.SendMessageDequeuedComplete += Wrapper_SendMessageDequeuedComplete;
            Wrapper.DataReceived += Wrapper_DataReceived;
            Wrapper.ReceivingStarted += Wrapper_ReceivingStarted;
            Wrapper.ReceivingEnded += Wrapper_ReceivingEnded;

            // Clears the closed flag so that a later CloseConnection for this new wrapper is not
            // skipped.
            IsClosed = false;

            NetLastActivitySetToNow();

            // Uses the tick value just stored, so the connect time and the last-activity time
            // start out identical.
            LastConnectSince = new DateTime(NetLastActivityTicks);
            RemoteEP = remoteEP;

            // With withRun false, the wrapper is only attached: the timer does not start, the
            // wrapper is not run, and pending requests are not failed here.
            if (withRun) {

                // The timer checks once per second, starting one second from now.
                // KeepAliveTimerElapsed decides on each tick whether a send is due.
                KeepAliveTimer?.Change(1000, 1000);

                // Awaiting RunAwaitable keeps this method suspended for as long as the wrapper
                // runs. The statements below execute only after it returns.
                await wrapper.RunAwaitable();
                //<OPEN>
                //already disconnected...so dont care
                KeepAliveTimer?.Change(-1, -1);

                // Requests still awaiting a response get none on a closed connection, so each
                // completes with an error instead of leaving its caller waiting.
                foreach (var uidRequest in DCRequestResponseCache.Keys)
                    if (DCRequestResponseCache.TryRemove(uidRequest, out RequestResponseCacheItem cacheItem))
                        cacheItem.SetComplete(MessageReceived.CreateAExResp(new AppException("Spojení se serverem bylo přerušeno")));

            }
        }

        /// <summary>
        /// When the state actually changes, ChangeState is called. Otherwise only the description
        /// and exception are updated on the current state.
        /// </summary>
        public void ConnectStateChange(ConnectStateEnum state, string description = null, AppException aEx = null)
        {
            if (ConnectState.State != state)
                ConnectState.ChangeState(state, description, aEx);
            else
                ConnectState.ChangeDescAEx(description, aEx);
        }


        /// <summary>
        /// Runs at most once per attached wrapper. It moves the state through Disconnecting to
        /// Disconnected, skipping steps already reached, detaches and closes the wrapper, and then
        /// calls OnConnectionClosed.
        /// </summary>
        public void CloseConnection(bool abort, AppException aexMessage = null)
        {
            if (IsClosed)
                return;

            IsClosed = true;
            IsReconnect = false;

            if (ConnectState.State != ConnectStateEnum.Disconnecting && ConnectState.State != ConnectStateEnum.Disconnected)
                ConnectStateChange(ConnectStateEnum.Disconnecting, null, null);

            // The handlers are removed before Close, so events the old wrapper raises while
            // closing no longer reach this session.
            if (Wrapper != null)
            {
                Wrapper.SendMessageDequeuedComplete -= Wrapper_SendMessageDequeuedComplete;
                Wrapper.DataReceived -= Wrapper_DataReceived;
                Wrapper.ReceivingStarted -= Wrapper_ReceivingStarted;
                Wrapper.ReceivingEnded -= Wrapper_ReceivingEnded;

                var wrapperClose = Wrapper;
                Wrapper = null;
                try
                {
                    // The close call is not awaited. The empty catch only swallows exceptions
                    // thrown synchronously by the call.
                    wrapperClose.Close(abort, aexMessage);
                }
                catch
                {
                }
            }

            if (ConnectState.State != ConnectStateEnum.Disconnected)
                ConnectStateChange(ConnectStateEnum.Disconnected, null, null);

            // A hook for derived sessions, called after the state has reached Disconnected.
            OnConnectionClosed();
        }

        protected virtual void OnConnectionClosed()
        {

        }

        private void NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
        }

        #endregion

        #region wrapper events
        private void Wrapper_DataReceived(WSWrapper wrapper, ReceivedData receivedData)
        {
            NetLastActivitySetToNow();
            OnDataReceived(wrapper, receivedData);
        }

        private void Wrapper_ReceivingStarted(WSWrapper wrapper)
        {
            OnReceivingStarted(wrapper);
        }

        private void Wrapper_ReceivingEnded(WSWrapper wrapper, ReceivedData receivedData)
        {
            OnReceivingEnded(wrapper, receivedData);
        }

        private void Wrapper_SendMessageDequeuedComplete(WSWrapper wrapper)
        {
            NetLastActivitySetToNow();
        }
        #endregion

        #region message events

        /// <summary>
        /// Returns early on a null or empty frame. Otherwise it routes the frame by destination and
        /// then by message kind.
        /// </summary>
        protected virtual void OnDataReceived(WSWrapper wrapper, ReceivedData receivedData)
        {
            if (receivedData == null || receivedData.ReceivedLen == 0)
                return;
            // A one-byte frame holding the value 255 is dropped without further processing.
            if(receivedData.ReceivedLen == 1 && receivedData.Buffer[0] == 255)
            {
                return;
            }

            // uidHost and routeTo are passed by reference so that the helper can fill them in. The
            // fresh Guid only serves as an initial value.
            Guid uidHost = Guid.NewGuid();
            byte routeTo = 0;
            if (!MessageHelper.ReceivedMessageIsDestination(receivedData.Buffer, UIdSession, ref routeTo, ref uidHost))
            {
                // Frames for another destination are handed over raw, without being parsed into a
                // MessageReceived.
                OnReceivedForRelay(uidHost, routeTo, receivedData);
                return;
            }
            

            // Only frames addressed to this session are parsed, using exactly ReceivedLen bytes of
            // the buffer.
            MessageReceived msgReceived = new MessageReceived(receivedData.Buffer, receivedData.ReceivedLen, false);

            RequestResponseCacheItem cacheItem = null;

            switch (msgReceived.DCType)
            {
                case MessageDCTypeEnum.Request:
                    
                    OnReceivedForLocal(msgReceived);
                    break;

                case MessageDCTypeEnum.Info:

                    OnReceivedForLocal(msgReceived);
                    break;

                case MessageDCTypeEnum.Response:

                    // A response whose request id has no pending entry is dropped. This covers
                    // requests already failed on disconnect and unknown ids. Removing the entry
                    // also guarantees that each request completes once.
                    if (!DCRequestResponseCache.TryRemove(msgReceived.UIdRequest, out cacheItem))
                        return;



                    AppException aex = null;
                    // Only an OK response with Json or JsonString content is deserialized, into
                    // the type the requester passed to DCRequestResponse. Any other response
                    // reaches the requester as received.
                    if(msgReceived.State == ResponseStateEnum.OK)
                    {
                        if (msgReceived.ContentType == MessageContentTypeEnum.Json || msgReceived.ContentType == MessageContentTypeEnum.JsonString)
                        {
                            if (cacheItem.ResponseJSONType != null)
                            {
                                msgReceived.DeserializeToJSONObject(cacheItem.ResponseJSONType, out aex);

                            }
                        }
                    }

                    // Completes the task that DCRequestResponse is awaiting, and that method
                    // returns this message.
                    cacheItem.SetComplete(msgReceived);
                    break;

                // Partial responses leave the pending entry in place, so the request keeps waiting
                // for a full Response.
                case MessageDCTypeEnum.ResponsePartial:
                    break;

                default:
                    break;
            }

        
        }

        /// <summary>
        /// The default local handling raises ReceivedForLocal. Derived sessions can override it to
        /// handle requests and info themselves.
        /// </summary>
        protected virtual void OnReceivedForLocal(MessageReceived msgReceived)
        {
            ReceivedForLocal?.Invoke(this, msgReceived);
        }

        /// <summary>
        /// Does nothing by default. Derived sessions override this to forward frames meant for
        /// another host.
        /// </summary>
        protected virtual void OnReceivedForRelay(Guid uidHost, byte routeTo, ReceivedData receivedData)
        {
            
        }

        public delegate void ReceivedForLocalEventHandler(NetworkSessionBase networkSessionBase, MessageReceived msgReceived);
        public event ReceivedForLocalEventHandler ReceivedForLocal;


        public delegate void ReceivedForRelayEventHandler(NetworkSessionBase networkSessionBase, Guid idHost, byte routeTo, ReceivedData receivedData);
        public event ReceivedForRelayEventHandler ReceivedForRelay;

        public delegate void ReceivingStartedEventHandler(NetworkSessionBase networkSessionBase);
        public event ReceivingStartedEventHandler ReceivingStarted;
        protected virtual void OnReceivingStarted(WSWrapper wrapper)
        {
            
        }

        public delegate void ReceivingEndedEventHandler(NetworkSessionBase networkSessionBase, ReceivedData receivedData);
        public event ReceivingEndedEventHandler ReceivingEnded;
        protected virtual void OnReceivingEnded(WSWrapper wrapper, ReceivedData receivedData)
        {
            
        }

        /// <summary>
        /// Every path returns null. When no wrapper is attached, the send is silently skipped.
        /// </summary>
        public AppException SendJXRawMessage(object jxMessage)
        {
            if (Wrapper != null)
                Wrapper.SendJXRawMessage(jxMessage);
            
            return null;
        }

        /// <summary>
        /// Returns null when no wrapper is attached; otherwise it returns the wrapper's send
        /// result.
        /// </summary>
        public bool? SendMtS(MessageToSend mts)
        {
            return Wrapper?.SendMtS(mts);
        }

        /// <summary>
        /// Extracts the text between the first two '$' characters of the exception message. For
        /// example, with '$' at index 3 and index 10 it takes 6 characters starting at index 4. It
        /// turns '-' back into '=' and decodes the result as Base64 UTF-8 text. If there are fewer
        /// than two '$', the WebSocketException is wrapped as is. Invalid Base64 makes
        /// Convert.FromBase64String throw.
        /// </summary>
        protected static AppException ErrorsUpgradeStringExToAEx(WebSocketException wsex)
        {
            //ws upgrade exceptions:
            string exceptionMessage = wsex.Message;
            int indexFirst = exceptionMessage.IndexOf("$");
            if (indexFirst != -1)
            {
                int indexSecond = exceptionMessage.IndexOf("$", indexFirst + 1);
                if (indexSecond != -1)
                {
                    string bstr = exceptionMessage.Substring(indexFirst + 1, indexSecond - indexFirst - 1).Replace("-", "=");
                    bstr = Encoding.UTF8.GetString(Convert.FromBase64String(bstr));
                    return MessageHelper.ErrorsStringExToAEx(bstr);
                }
            }

            return new AppException(wsex);
        }
        #endregion

        #region Network implementation
        /// <summary>
        /// Called from the receive and send-dequeued handlers and from ReceiveAwaitable.
        /// OnNetLastActivitySet then sees the same tick value that was stored.
        /// </summary>
        internal void NetLastActivitySetToNow()
        {
            NetLastActivityTicks = DateTime.Now.Ticks;
            OnNetLastActivitySet(NetLastActivityTicks);

        }

        private void KeepAliveTimerElapsed(object state)
        {
            //it can happen, that message are sending right in millisecond, when keep alive is sended, both 
            //messages are sended... keep alive isnt important, so it sends no matter who only when some other data
            //isnt send...

            long temp = NetLastActivityTicks; //could be changed during the run
            // Returns while the last activity falls inside the delay window. For example, with a
            // 30-second delay, activity 10 s ago returns here, while activity 40 s ago leads to a
            // send.
            if (temp >= DateTime.Now.AddSeconds(-1 * KeepAliveDelayInSec).Ticks)
                return;

            System.Console.WriteLine(GetType().ToString() + " sending keepalive " + DateTime.Now.ToLongTimeString());
            
            // Goes through SendMtS, so nothing is sent while no wrapper is attached.
            SendMtS(KeepAliveMtS);
        }

        protected virtual void OnNetLastActivitySet(long ticks)
        {

        }
        #endregion

        #region DC
        /// <summary>
        /// Sends to the directly connected peer. Guid.Empty as host gives routeTo 0 in the overload
        /// below.
        /// </summary>
        public Task<MessageReceived> DCRequestResponse(MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, MessageContentTypeEnum contentType, object message,
            Type respJSONType)
        {
            return DCRequestResponse(Guid.Empty, requestType, requestOpType, contentType, message, respJSONType);
        }

        /// <summary>
        /// Registers a pending entry under a new request id, sends the request, and awaits the
        /// matching response from OnDataReceived. Errors become an error response and are not
        /// thrown. Returns null when no wrapper is attached.
        /// </summary>
        public async Task<MessageReceived> DCRequestResponse(Guid uidHost, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, MessageContentTypeEnum contentType, object message,
            Type respJSONType)
        {
            WSWrapper wrapper = Wrapper;
            if (wrapper == null)
                return null;


            // A fresh id for every call. TryAdd below fails only if that id is already in the
            // dictionary.
            RequestResponseCacheItem itemResponseCache = new RequestResponseCacheItem(Guid.NewGuid(), respJSONType);
            if (DCRequestResponseCache == null)
                DCRequestResponseCache = new ConcurrentDictionary<Guid, RequestResponseCacheItem>();

            if (!DCRequestResponseCache.TryAdd(itemResponseCache.UIdRequest, itemResponseCache))
                return MessageReceived.CreateAExResp(new AppException("DCRequestResponse failed to add queue item"));

            // When this check fails, the entry added above is removed again.
            if (contentType != MessageContentTypeEnum.None && message == null)
            {
                DCRequestResponseCache.TryRemove(itemResponseCache.UIdRequest, out _);
                return MessageReceived.CreateAExResp(new AppException("DCRequestResponse content type [" + contentType.ToString() + "] message null"));
            }

            // Guid.Empty gives routeTo 0; any other host id gives routeTo 1.
            byte routeTo = (byte)(uidHost == Guid.Empty ? 0 : 1);
            AppException aex = wrapper.SendMessage(contentType, message, MessageDCTypeEnum.Request, requestType, requestOpType, routeTo,
                CompressFrom, uidHost, UIdSession, itemResponseCache.UIdRequest, null);

            // On a send failure the entry is removed, so no response can complete it later.
            if (aex != null)
            {
                DCRequestResponseCache.TryRemove(itemResponseCache.UIdRequest, out _);
                return MessageReceived.CreateAExResp(aex);
            }

            // There is no timeout here. The task completes when a matching Response arrives or,
            // with an error, when the connection closes.
            return await itemResponseCache.TCS.Task;
        }

        /// <summary>
        /// These overloads reuse the request's own op type and fill in content, message and
        /// exception from the supplied arguments.
        /// </summary>
        public AppException DCSendResponse(MessageReceived msgReceived, CommonResponse cr)
        {
            return DCSendResponse(msgReceived, msgReceived.RequestOpType, cr.ContentType, cr.Message, cr.AEx);
        }

        public AppException DCSendResponse(MessageReceived msgReceived, AppException aEx)
        {
            return DCSendResponse(msgReceived, msgReceived.RequestOpType, MessageContentTypeEnum.None, null, aEx);
        }

        public AppException DCSendResponse(MessageReceived msgReceived, MessageContentTypeEnum contentType, object message, AppException sendAEx)
        {
            return DCSendResponse(msgReceived, msgReceived.RequestOpType, contentType, message, sendAEx);
        }

        /// <summary>
        /// Sends a Response that carries the incoming request's id, so the requesting side can find
        /// its pending entry. Returns the send error, or an AppException when no wrapper is
        /// attached.
        /// </summary>
        public AppException DCSendResponse(MessageReceived msgReceived, MessageRequestOpTypeEnum requestOpType, MessageContentTypeEnum contentType, object message, AppException sendAEx)
        {
            WSWrapper wrapper = Wrapper;
            int compressFrom = CompressFrom;
            byte routeTo = 0;
            if (wrapper == null)
                return new AppException("DCSendResponse:WSWrapper null");


            // A -1 threshold turns off compression for this one response only. CompressFrom itself
            // is left unchanged.
            if ((msgReceived.Options & MessageOptionsEnum.SuppressCompression) > 0) //client dont wanted compressed response (slower cloud runtime) ...
                compressFrom = -1;

            //respone [to caller] is to host and vice versa
            if (msgReceived.RouteTo != (byte)RouteTargetEnum.None) routeTo = 1;

            // The caller and host ids are passed in swapped positions compared with
            // DCRequestResponse, so the original caller becomes the destination.
            return wrapper.SendMessage(contentType, message, MessageDCTypeEnum.Response, msgReceived.RequestType, requestOpType, routeTo,
                compressFrom, msgReceived.UIdCaller, msgReceived.UIdHost, msgReceived.UIdRequest, sendAEx);
        }
        #endregion
    }
}
