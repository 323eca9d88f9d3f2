/*
 * Connects a WebSocket session to the server and drives its connection-state changes. Connect
 * fixes the target URI and starts ClientConnectAndReceive without awaiting it. That method adds
 * the auth and batch values to the query, opens the socket through ClientConnectToServer, runs the
 * receive loop until it ends, then picks the next state from how the socket closed. A pending
 * flag, a cancelled flag and a token source are shared with the cancel methods, so a close during
 * an attempt can abort ConnectAsync.
 */
using MelriVan.Helpers;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using static MelriVan.Models.Network.Contracts.JXGSysConnection;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Services.Interface;
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelriVan.Services
{
    public class WSClient : NetworkSessionBase
    {
        /// <summary>
        /// True from the start of a connect attempt; cleared on failure but left set after success.
        /// </summary>
        private bool ConnectionToServerPending;
        private bool ConnectionToServerPendingCanceled;
        /// <summary>
        /// Exists only during ConnectAsync: created lazily by ConnectionPendingCTGet and disposed
        /// in the finally block.
        /// </summary>
        private CancellationTokenSource ConnectionToServerPendingCTS;
        internal string SubProtocol { get; }
        protected internal int ReconnectDelay { get; set; }
        public Uri Uri { get; set; }

        private IToast _toastService { get; }

        public WSClient(
			Guid uidSession,
			bool persistentSession,
			int receiveBufferInitialSize,
			string subProtocol,
			int reconnectDelay,
			byte[] keepAliveDataToExchange,
			int keepAliveDelayInSec,
            int compressFrom)
            : base(
				uidSession,
				persistentSession,
				receiveBufferInitialSize,
				keepAliveDataToExchange,
				keepAliveDelayInSec,
                compressFrom)
        {
            SubProtocol = subProtocol;
            ReconnectDelay = reconnectDelay;
			_toastService = DependencyService.Resolve<IToast>();
		}

		public AppException Connect(Uri uri, bool endlessConecting)
        {
            // A given URI replaces the stored one and null reuses it; with none stored, the state
            // goes to Disconnected with an error.
            if (uri != null)
                Uri = uri;
            else
                uri = Uri;

            if (Uri == null)
            {
                var ae = new AppException("Nebyla zadána cílová adresa serveru");
                ConnectStateChange(ConnectStateEnum.Disconnected, null, ae);

                return ae;
            }

            // Not awaited, so the exception returned is the one in the connect state at this
            // moment, before the attempt finishes.
            ClientConnectAndReceive();

            return ConnectState.AppException;
        }

        public async void ClientConnectAndReceive()
        {
            string queryString = QueryStringHelper.QSBuild(new List<KeyStrValueNullableItem>
            {
                new KeyStrValueNullableItem("idx2", ClientCoreBase.This.Props.AuthToken),
                new KeyStrValueNullableItem("provstolybatchid", ClientCoreBase.This.Props.ProvStolyBatchId.ToString()),
                new KeyStrValueNullableItem("provlogobatchid", ClientCoreBase.This.Props.ProvLogoBatchId.ToString())
            });

            Uri uriWithQueryString = new Uri(Uri + "?" + queryString);

            WsConnectResult wrapper = await ClientConnectToServer(uriWithQueryString, SubProtocol, ReconnectDelay, endlessConnecting: true);

            // An error means ClientConnectToServer has already set the state, so nothing more is
            // done.
            if (wrapper?.AppException != null)
                return;

            // No wrapper and no error occur when the socket ended Closed or Aborted without an
            // exception; a reconnect is requested unless that is already the state.
            if (wrapper?.WSWrapper == null)
            {
                if (ConnectState.State != ConnectStateEnum.WsReconnect)
                {
                    ConnectState.ChangeState(ConnectStateEnum.WsReconnect, null, new AppException("WsReconnect"));
                }
                return;
            }

            // Returns when the receive loop ends; the close status then decides the next state.
            await ReceiveAwaitable(wrapper.WSWrapper, null, withRun: true);

            // Close codes of 4100 and above end the session: the client logs out and shows the
            // server's reason if one was sent.
            if (wrapper.WSWrapper.CloseStatus >= 4100)
            {
                ConnectState.ChangeState(ConnectStateEnum.Disconnected, "Disconnected", new AppException("Disconnected"));
                await ClientCore.This.Logout();
                if (!string.IsNullOrEmpty(wrapper.WSWrapper.CloseStatusDescription))
                    await _toastService.ShowAlert(wrapper.WSWrapper.CloseStatusDescription);
            }
            else if (wrapper.WSWrapper.IsClosed)
                ConnectState.ChangeState(ConnectStateEnum.Disconnecting, "Disconnecting", new AppException("Disconnecting"));
            else
                ConnectState.ChangeState(ConnectStateEnum.WsReconnect, "WsReconnect", new AppException("WsReconnect"));
        }

        private async Task<WsConnectResult> ClientConnectToServer(Uri uri, string subProtocol, int reconnectDelay, bool endlessConnecting)
        {
            IsClosed = false;
            ConnectionToServerPending = true;
            ConnectionToServerPendingCanceled = false;
            AppException aEx = null;

            WSWrapper ws_wrapper = null;

            ClientWebSocket ws = new ClientWebSocket();
            if (!string.IsNullOrEmpty(subProtocol))
                ws.Options.AddSubProtocol(subProtocol);

            ws.Options.KeepAliveInterval = new TimeSpan(0, 0, 5);

            ConnectStateChange(ConnectStateEnum.Connecting, "Připojuje se...");

            try
            {

            ConnectionToServerPendingCTS = null;

            string queryString = QueryStringHelper.QSBuild(new List<KeyStrValueNullableItem>
            {
                new KeyStrValueNullableItem("idx2", ""),
                new KeyStrValueNullableItem("provstolybatchid", ClientCoreBase.This.Props.ProvStolyBatchId.ToString()),
                new KeyStrValueNullableItem("provlogobatchid", ClientCoreBase.This.Props.ProvLogoBatchId.ToString())
            });
            await Task.Delay(100);
            await Task.Yield();

            await ws.ConnectAsync(uri, ConnectionPendingCTGet());
			}
			catch (WebSocketException wsEx)
			{
				// Error code 1168 leaves aEx null unless the attempt was cancelled, so the
				// socket's state below decides the outcome; any other code, or a cancelled
				// attempt, becomes an error.
				if (wsEx.ErrorCode != 1168 || ConnectionToServerPendingCanceled)
				{
					// A message mentioning "Upgrade" means the HTTP upgrade was refused. Its error
					// is mapped by ErrorsUpgradeStringExToAEx. The session is closed only when not
					// connecting endlessly.
					if (wsEx.Message != null && wsEx.Message.Contains("Upgrade"))
					{
						if (!endlessConnecting)
							IsClosed = true;

						aEx = ErrorsUpgradeStringExToAEx(wsEx);
					}
					else
					{
						aEx = new AppException("Připojení k serveru bylo resetováno", (int)ErrorsEnum.ErrConnectionReset);

						if (aEx.Severity >= (int)SeverityErrorsEnum.Error && !endlessConnecting)
							IsClosed = true;
					}
				}
			}
			catch (Exception ex)
			{
				aEx = new AppException(ex);
			}
			finally
			{
				// Releases the token source on every path, so a later cancel finds it null and
				// cancels nothing.
				ConnectionPendingCTClose();
			}

			// aby byla na SocketState i chyba se sníženou závažností
			var wsState = ws.State;
			// Errors and aborted sockets are disposed. A severe error moves to Disconnecting and a
			// lesser one to WsReconnect, each only when not already in that state; an aborted
			// socket with null aEx compares as false and takes the reconnect path.
			if (aEx != null || wsState == WebSocketState.Aborted)
			{
				WSWrapper.WSDispose(ws);
				if (aEx?.Severity >= (int)SeverityErrorsEnum.SevereError && ConnectState.State != ConnectStateEnum.Disconnecting)
					ConnectStateChange(ConnectStateEnum.Disconnecting, null, aEx);
				else if (ConnectState.State != ConnectStateEnum.WsReconnect)
					ConnectStateChange(ConnectStateEnum.WsReconnect, null, aEx);
			}
			else if (wsState == WebSocketState.Open)
			{
				ws_wrapper = new WSWrapper(ws);

				ConnectStateChange(ConnectStateEnum.ConnectedUnauthorized, "Připojeno");
			}

			else if (wsState == WebSocketState.Closed)
			{
				// A socket already Closed is disposed with no state change and no error, which the
				// caller turns into a reconnect.
				WSWrapper.WSDispose(ws);
			}

			else
			{
				// Any other state, such as still Connecting, becomes an error and ends in
				// Disconnected.
				WSWrapper.WSDispose(ws);

				aEx = new AppException("WebSocketMethods:WebSocketConnectToServer Invalid WSState=" + wsState);

				ConnectStateChange(ConnectStateEnum.Disconnected);
			}

			// On success the pending flags are left set. They are reset on the failure paths below,
			// and the cancelled flag also at the start of the next attempt.
			if (ws_wrapper != null)
				return new WsConnectResult { WSWrapper = ws_wrapper };

			ConnectionToServerPending = false;
			ConnectionToServerPendingCanceled = false;

			return new WsConnectResult { WSWrapper = ws_wrapper, AppException = aEx };
        }

        private CancellationToken ConnectionPendingCTGet()
        {
            if (ConnectionToServerPendingCTS == null)
                ConnectionToServerPendingCTS = new CancellationTokenSource();

            return ConnectionToServerPendingCTS.Token;
        }

        private void ConnectionPendingCTClose()
        {
            if (ConnectionToServerPendingCTS == null)
                return;

            ConnectionToServerPendingCTS.Dispose();

            ConnectionToServerPendingCTS = null;
        }


        private void ConnectionPendingCancel()
        {
            // Acts only once per pending attempt. The cancelled flag is set before Cancel, so the
            // WebSocketException handler sees it when ConnectAsync fails.
            if (!ConnectionToServerPending)
                return;

            if (ConnectionToServerPendingCanceled)
                return;

            ConnectionToServerPendingCanceled = true;

            var ct = ConnectionToServerPendingCTS;
            if (ct != null && !ct.IsCancellationRequested)
                ct.Cancel();
        }

        public void CancelCT()
        {
            // Unlike ConnectionPendingCancel, this checks no pending state and sets no cancelled
            // flag, so an error it causes is judged only by its code.
            if (ConnectionToServerPendingCTS != null && !ConnectionToServerPendingCTS.IsCancellationRequested)
                ConnectionToServerPendingCTS.Cancel();
        }

        protected override void OnConnectionClosed()
        {
            // Success leaves ConnectionToServerPending set, so a close after connecting also
            // reaches ConnectionPendingCancel; with the token source already released, that only
            // sets the cancelled flag.
            if (ConnectionToServerPending)
                ConnectionPendingCancel();
        }

        protected internal static JXConnectStateResponse GetConnectStateJX(ConnectState cs, string exDesc)
        {
            // An empty description falls back to all messages of the state's exception, or null
            // when there is none.
            if (string.IsNullOrEmpty(exDesc))
                exDesc = cs.AppException?.GetAllMessages();

            return JXConnectStateResponse.Create(cs.State, cs.StateDescription, exDesc);
        }

        public JXConnectStateResponse GetConnectStateJX()
        {
            return GetConnectStateJX(ConnectState, null);
        }

        public static Uri WSConnectPrepareIdxURI(string url, IDataContract idxContract)
        {
            // A null url gives null; any other url must be absolute or the Uri constructor throws.
            if (url == null)
                return null;

            if (idxContract != null)
            {
                var idxStream = JSONHelper.NetSerializeToMS(idxContract, 0);
                // Only the bytes written, up to Position, are encoded. GetBuffer returns the whole
                // 4096-byte backing array. The Base64 text is escaped, so its plus, slash and
                // padding reach the server unchanged.
                url = url + "?idx=" + Uri.EscapeDataString(Convert.ToBase64String(idxStream.GetBuffer(), 0, (int)idxStream.Position));
                idxStream.Close();
            }

            return new Uri(url);
        }

    }
}
