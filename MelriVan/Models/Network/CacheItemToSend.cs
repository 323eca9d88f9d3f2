/*
 * Carries one pending WebSocket send: a byte segment, its message type, and an end-of-message
 * flag, each filled in by the constructor.
 */
using System;
using System.Net.WebSockets;

namespace MelriVan.Models.Network
{
    public class CacheItemToSend
    {
        internal ArraySegment<byte> data;
        internal WebSocketMessageType messageType;
        internal bool eof;

        public CacheItemToSend(ref ArraySegment<byte> data, WebSocketMessageType messageType, bool eof)
        {
            this.data = data;
            this.messageType = messageType;
            this.eof = eof;
        }

    }
}
