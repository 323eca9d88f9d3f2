/*
 * Tracks a client's current and previous connection state, with a description and an optional
 * error, and tells subscribers through StateChanged each time ChangeState runs. ChangeState sets
 * the pending flags from the new state. ChangeDescAEx replaces only the description and the error,
 * without raising an event. GetMessage joins both into one text.
 */
using MelriVan.Models.Core;
using MelriVan.Services;
using System;
using System.Threading;

namespace MelriVan.Models.Network {
    public class ConnectState {
        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<EventArgs> MessageChanged;

        public ConnectState()
        {
            State = ConnectStateEnum.Disconnected;
            StateDescription = "Nepřipojeno";
        }

        public WSClient Owner { get; }

        public bool WasConnected { get; private set; }

        public string StateDescription { get; private set; }

        public AppException AppException { get; private set; }

        public ConnectStateEnum State { get; private set; }

        public ConnectStateEnum StateLast { get; private set; }

        public bool IsConnectionPending { get; private set; }

        public bool IsConnectionPendingCanceled { get; private set; }

        private CancellationTokenSource m_ConnectionPendingCTS;

        public void ChangeState( ConnectStateEnum state,string stateDescription, AppException aEx )
        {
            // The old state is saved before it is overwritten, so handlers can compare State with
            // StateLast.
            StateLast = State;
            State = state;
            StateDescription = stateDescription;
            // A previous error is kept unless a new one is passed. It is reset to the passed null
            // only when a fresh attempt starts from Disconnected. For example, Disconnected to
            // Connecting with null clears it, but Connecting to Disconnected with null keeps the
            // earlier failure.
            if( aEx != null || ( StateLast == ConnectStateEnum.Disconnected && State == ConnectStateEnum.Connecting ) ) {
                AppException = aEx;
            }
            switch( state ) {
                case ConnectStateEnum.Connecting: {
                    IsConnectionPending = true;
                    break;
                }
                case ConnectStateEnum.ConnectedUnauthorized: {
                    IsConnectionPending = false;
                        IsConnectionPendingCanceled = false;
                    break;
                }
                case ConnectStateEnum.Disconnected: {
                    IsConnectionPending = false;
                    IsConnectionPendingCanceled = false;
                    WasConnected = false;
                    break;
                }
                case ConnectStateEnum.ConnectedAuthorized: {
                    break;
                }
                case ConnectStateEnum.Disconnecting: {
                    break;
                }

                default:
                    break;
            }

            System.Console.WriteLine( "ConnectState:" + state.ToString() + " Thrd"+Thread.CurrentThread.ManagedThreadId.ToString());

            // Handlers run synchronously on the calling thread and read the properties of this
            // object.
            StateChanged?.Invoke( this, null );

            // WasConnected is set only after handlers have run, so during a ConnectedAuthorized
            // notification it still holds its previous value.
            if( state == ConnectStateEnum.ConnectedAuthorized ) {
                    WasConnected = true;
 
            }
        }

        /// <summary>
        /// This overwrites AppException even with null.
        /// </summary>
        public void ChangeDescAEx( string desc,AppException aEx )
        {
            StateDescription = desc;
            AppException = aEx;
        }

        /// <summary>
        /// Description "X" plus an error gives "X", a newline, then all error messages. An empty
        /// description gives only the error messages, and neither gives an empty string.
        /// </summary>
        public string GetMessage()
        {
            string message = "";
            if( StateDescription != null && StateDescription != "") {
                message = StateDescription;
            }
            if( AppException != null ) {
                if( message != "" ) {
                    message += Environment.NewLine;
                }
                message += AppException.GetAllMessages();
            }

            return message;
        }
    }
}
