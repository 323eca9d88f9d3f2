/*
 * Wraps one WebSocket and runs its receive loop and send queue. RunAwaitable starts the SendQueue
 * and then reads whole messages with ReceiveSingleMessage, raising DataReceived for each one. This
 * continues until the socket leaves the Open state, a receive fails or Close has been called; then
 * it records the close status, stops the queue and raises ReceivingEnded. SendMessage,
 * SendJXRawMessage and SendMtS only enqueue, and the queue's thread calls SendMessageDequeued to
 * write each message. Close shuts the queue for good, then closes or aborts the socket and
 * disposes it.
 */
using MelriVan.Helpers;
using MelriVan.Models.Core;
using MelriVan.Models.Network.Messages;
using System;
using System.Globalization;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace MelriVan.Models.Network.Wrappers
{
    public class WSWrapper
    {
        public delegate void DataReceivedEventHandler(WSWrapper wrapper, ReceivedData receivedData);
        public delegate void StateChangedEventHandler(WSWrapper wrapper, WrapperStateEventArgs state);
        public delegate void ReceivingStartedEventHandler(WSWrapper wrapper);
        public delegate void ReceivingEndedEventHandler(WSWrapper wrapper, ReceivedData receivedData);
        public delegate void SendMessageDequeuedCompleteEventHandler(WSWrapper wrapper);
        
        public event DataReceivedEventHandler DataReceived;
        public event StateChangedEventHandler StateChanged;
        public event ReceivingStartedEventHandler ReceivingStarted;
        public event ReceivingEndedEventHandler ReceivingEnded;
        public event SendMessageDequeuedCompleteEventHandler SendMessageDequeuedComplete;
        public Guid UIdWrapper { get; } = Guid.NewGuid();
        public bool IsClosed { get; set; } = false;
        public bool IsCloseReceived { get; set; } = false;
        private readonly WebSocket WS;
        private byte[] ReceiveBuffer;
        /// <summary>
        /// Set once the receive loop ends; from then on SendMessageDequeued refuses to send.
        /// </summary>
        private bool IsClosing;
        private static bool cancelConnecting = false;

        public static bool NetworkIsConnected { get; set; }
        public int CloseStatus { get; set; }
        public string CloseStatusDescription { get; set; }

        SendQueue _SendQueue = null;
        private SendQueue SendQueue { get; set; }

        public WSWrapper(WebSocket ws)
        {
            WS = ws;
            this.SendQueue = new SendQueue(this);
        }

        public WrapperStateEnum State
        {
            // Casts WebSocketState by number, so WrapperStateEnum members must keep
            // WebSocketState's numeric values; ReceiveSingleMessage uses the same cast.
            get { return (WrapperStateEnum)WS.State; }
        }



        public async void Run()
        {
            // Fire-and-forget form of RunAwaitable; the final ReceivedData reaches callers only
            // through ReceivingEnded.
            await RunAwaitable();
        }


        public async Task<ReceivedData> RunAwaitable()
        {
            if (ReceiveBuffer == null)
                ReceiveBuffer = new byte[1024 * 64]; // 65 kB
            
            // The send thread starts here, so anything passed to SendMtS before this call is
            // rejected because the queue is not yet Started.
            SendQueue.Start(true);
            
            ReceivingStarted?.Invoke(this);
            // Returns only when the connection is no longer usable or Close was called; every
            // earlier message has already gone through DataReceived.
            ReceivedData rd = await Receiving();
            // Set before the queue stops, so a send the send thread has already picked up returns
            // false instead of writing to the closing socket.
            IsClosing = true;
            CloseStatus = rd.CloseStatusInt;
            CloseStatusDescription = rd.CloseStatusDescription;
            SendQueue.Stop();
            ReceivingEnded?.Invoke(this, rd);
            return rd;
        }

        public static void CancelConnecting()
        {
            cancelConnecting = true;
        }

        public async Task Close(bool abort, AppException aexMessage)
        {
            AppException aExWS = null;

            // Guarantees the body runs once; IsClosed also makes Receiving return after the next
            // receive completes.
            if (IsClosed)
                return;
            IsClosed = true;
            // Closing the queue first stops further dequeuing and makes later SendMtS calls return
            // false.
            SendQueue.Close();
            var state = this.State;
            if (!abort && state == WrapperStateEnum.Open)
                aExWS = await WSCloseWithMessage(WS, aexMessage);
            // Abort is used when requested, when the close frame could not be sent (including
            // WSCloseWithMessage's one-second timeout), or when the socket was not Open. For
            // example, Close(false, null) on an Open socket sends a NormalClosure frame and skips
            // Abort if that works.
            if (abort || aExWS != null || state != WrapperStateEnum.Open)
                WS.Abort();
            // Disposal follows on every path past the IsClosed check.
            WSDispose(WS);
        }

        internal static void WSDispose(WebSocket ws)
        {
            if (ws == null) 
                return;

            try
            {
                ws.Dispose();
            }
            catch { }
        }

        private async Task<ReceivedData> Receiving()
        {
            while (true)
            {
                // A fresh buffer for each message means a ReceivedData handed to DataReceived
                // keeps its bytes after the next receive.
                var buffer = new byte[1024 * 64]; // 65 kB
                ReceivedData rd = await ReceiveSingleMessage(WS, buffer);

                if (rd.BufferResized)
                    ReceiveBuffer = rd.Buffer;
                // The final ReceivedData is returned, not raised through DataReceived, so a close
                // or error never reaches data handlers.
                if (IsClosed || rd.AppException != null || rd.ConnectionWrapperState != WrapperStateEnum.Open)
                    return rd;
                DataReceived?.Invoke(this, rd);
            }
        }

        /// <summary>
        /// Builds one message from as many ReceiveAsync fragments as needed, appending each at
        /// recBuffOffset until EndOfMessage. The result carries the bytes read, the socket state
        /// and any close details, or the caught exception with state Aborted.
        /// </summary>
        private async Task<ReceivedData> ReceiveSingleMessage(WebSocket ws, byte[] buffer)
        {
            AppException aEx = null;
            int recBuffOffset = 0;
            bool bufferResized = false;
            bool isMessageTypeText = false;
            int closeStatusInt = 0;
            string closeStatusDescription = null;


            WebSocketReceiveResult r;
            WebSocketState wsState;
            do
            {
                /* podle toho zda pretekl buffer
                 * Z3 - nebo - realokace bufferu
                 */
                if (buffer.Length <= recBuffOffset)
                {
                    // When earlier fragments filled the buffer, it grows fourfold with its
                    // contents copied. For a 100 KiB message in a 64 KiB buffer, a first read of
                    // 65536 bytes triggers growth to 262144, the next read lands at offset 65536,
                    // and ReceivedLen ends at 102400.
                    bufferResized = true;
                    byte[] newBuffer = new byte[buffer.Length * 4];
                    System.Buffer.BlockCopy(buffer, 0, newBuffer, 0, buffer.Length);
                    buffer = newBuffer;
                }

                // If an exception occurs during a send or receive operation, the WebSocket state is WebSocketState.Aborted.
                // If either side sends the close message, the state is WebSocketState.CloseReceived or WebSocketState.Closed.
                // EXCEPTION, pokud je WS v preStavu, tedy volajici kód nepočítá s tím že je WS v prestavu. 
                try
                {
                    r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer, recBuffOffset, (buffer.Length - recBuffOffset)), CancellationToken.None);
                    wsState = ws.State;
                    closeStatusDescription = ws.CloseStatusDescription;
                }
                catch (Exception ex)
                {
                    /* Stav státu WS se neaktualizuje po vyhozené výjimce. */
                    aEx = new AppException(ex);
                    // Returns the bytes gathered before the failure with state Aborted; the
                    // exception is not rethrown.
                    return new ReceivedData(buffer, recBuffOffset, isMessageTypeText, bufferResized, WrapperStateEnum.Aborted, closeStatusInt, closeStatusDescription, aEx);
                }
                if (wsState == WebSocketState.Open)
                {
                    // Only fragments received while still Open are counted; a read that reports a
                    // close adds nothing to ReceivedLen.
                    recBuffOffset += r.Count;
                }
                else
                {
                    // else zpravidla se nastavuje receiver do stavu close po obdrzeni close od 2. kolegy
                    break;
                }
            }
            while (!r.EndOfMessage);

            if (wsState != WebSocketState.Open)
            {
                if (wsState == WebSocketState.CloseReceived)
                {
                    try
                    {
                        // When the peer began the close, its status is kept and a NormalClosure
                        // frame is sent back to finish the handshake. Failures here are ignored,
                        // and the state is reported as Closed either way.
                        IsCloseReceived = true;
                        if (ws.CloseStatus.HasValue)
                            closeStatusInt = (int)ws.CloseStatus.Value;
                        await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    }
                    catch { }
                    wsState = WebSocketState.Closed;
                }
            }
            else
                isMessageTypeText = r.MessageType == WebSocketMessageType.Text;

            // For a non-Open result isMessageTypeText stays false, and closeStatusInt is nonzero
            // only when a close arrived with a status.
            return new ReceivedData(buffer, recBuffOffset, isMessageTypeText, bufferResized, (WrapperStateEnum)wsState, closeStatusInt, closeStatusDescription, aEx);
        }

        public async Task<bool> SendMessageDequeued(MessageToSend mts)
        {
            AppException aEx = null;
            WebSocket ws = WS;  // better use local var

            // Returning false makes the SendQueue stop, so nothing more is sent once receiving has
            // ended.
            if (IsClosing)
                return false;
            try
            {
                await ws.SendAsync(mts.data, (WebSocketMessageType)mts.messageType, mts.eof, CancellationToken.None);
                // The event is raised before the message is marked Sent, so an exception from a
                // handler is caught below and the message is recorded as Failed.
                SendMessageDequeuedComplete?.Invoke(this);
                mts.State = MessageToSendStateEnum.Sent;
                mts.SentAEx = null;
            }
            catch (Exception ex)
            {
                // Code 6001 marks a failed send; the message keeps the exception in SentAEx.
                aEx = new AppException("WSSendEnqueueSender:Nepodařilo se odeslat data", 6001, ex);
            }
            if (aEx != null)
            {
                mts.State = MessageToSendStateEnum.Failed;
                mts.SentAEx = aEx;
            }
            return aEx == null;
        }

        /// <summary>
        /// Odeslání JXMessage
        /// </summary>
        public AppException SendMessage(MessageContentTypeEnum contentType, object message, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, int compressFrom, Guid uidHost, Guid uidCaller, Guid uidRequest, AppException sendAEx)
        {
            AppException aEx = null;
            MessageToSend mts = MessageHelper.SendMessagePrepare(contentType, message, dcType, requestType, requestOpType, routeTo, compressFrom, uidHost, uidCaller, uidRequest, sendAEx);
            // An enqueue rejected because the queue is not Started or is closed comes back as an
            // AppException. Null means queued, not sent; the send outcome is later recorded in the
            // MessageToSend.
            if (!SendMtS(mts))
                aEx = new AppException("WSSendMessage:Nepodařilo se zařadit data k odeslání");
            return aEx;
        }

        public void SendJXRawMessage(object jxMessage)
        {
            // na JXRawMessage se pakuje plne.
            MessageToSend mts = MessageHelper.SendJXRawMessagePrepare(jxMessage);
            // The enqueue result is ignored, so a rejected raw message is dropped without notice.
            SendMtS(mts);
        }

        public bool SendMtS(MessageToSend mts)
        {
            if (mts == null)
                return false;
            // False for a null message or whenever SendQueue.Enqueue refuses it.
            return SendQueue != null ? SendQueue.Enqueue(mts) : false;
        }

        internal async Task<AppException> WSCloseWithMessage(WebSocket ws, AppException aExToSend)
        {
            AppException aEx = null;
            // The close frame must be written within one second; cancellation surfaces as an
            // exception and is returned as AppException 6002.
            var cts = new CancellationTokenSource(1000);
            string sCloseDescription = null;

            if (ws == null)
                return null;
            // The culture change stays on the calling thread after this method returns.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

            WebSocketCloseStatus wsCloseStatus;
            if (aExToSend != null)
            {
                // With an error to report, the close status is InvalidMessageType and the
                // description is the error text. CloseOutputAsync throws if that text exceeds 123
                // UTF-8 bytes, and this is returned like any other close failure, so Close then
                // aborts.
                wsCloseStatus = WebSocketCloseStatus.InvalidMessageType; // zde bude konvence pro odesilani chybove zpravy s detailem chyby
                sCloseDescription = MessageHelper.ErrorsAExToStringEx(aExToSend);
            }
            else
                wsCloseStatus = WebSocketCloseStatus.NormalClosure;
            try
            {
                await ws.CloseOutputAsync(wsCloseStatus, sCloseDescription, cts.Token);
            }
            catch (Exception ex)
            {
                aEx = new AppException("Nepodařilo se uzavřít socket", 6002, ex);
            }
            cts.Dispose();
            return aEx;
        }
    }
}
