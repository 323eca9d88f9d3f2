/*
 * Holds the fixed outcome of one receive: the message bytes with their length and type, whether
 * the buffer was grown, the socket state, any close details and any exception caught while
 * receiving.
 */
using MelriVan.Models.Network.Wrappers;
using System;

namespace MelriVan.Models.Network
{
    public class ReceivedData
    {
        internal ReceivedData(byte[] buffer, int receivedLen, 
            bool isMessageTypeText, bool bufferResized, WrapperStateEnum connectionWrapperState, 
            int closeStatusInt, string closeStatusDescription, AppException aEx)
        {
            IsMessageTypeText = isMessageTypeText;
            Buffer = buffer;
            ReceivedLen = receivedLen;
            BufferResized = bufferResized;
            ConnectionWrapperState = connectionWrapperState;
            CloseStatusInt = closeStatusInt;
            CloseStatusDescription = closeStatusDescription;
            AppException = aEx;
        }

        public bool IsMessageTypeText { get; }
        /// <summary>
        /// Can be longer than the message; only the first ReceivedLen bytes are data.
        /// </summary>
        public byte[] Buffer { get; }
        public int ReceivedLen { get; }
        public bool BufferResized { get; }
        /// <summary>
        /// Set when the receive threw; ConnectionWrapperState is then Aborted.
        /// </summary>
        public AppException AppException { get; }
        public WrapperStateEnum ConnectionWrapperState { get; }
        public int CloseStatusInt { get; }
        public string CloseStatusDescription { get; }
    }
}
