/*
 * An outgoing message: a byte segment, its frame type (text or binary) and an end-of-message flag.
 * The second constructor turns received data into a single complete message of the same frame
 * type. State and SentAEx hold the outcome of sending.
 */
using System;
using MelriVan.Models.Network.Wrappers;

namespace MelriVan.Models.Network.Messages
{
    public class MessageToSend
    {
        internal ArraySegment<byte> data;
        internal WrapperMessageTypeEnum messageType;
        internal bool eof;

        /// <summary>
        /// ArraySegment is a struct, so the ref parameter is copied into the field. The copy still
        /// points at the caller's array, so later writes to that array change what is sent.
        /// </summary>
        public MessageToSend(ref ArraySegment<byte> data, WrapperMessageTypeEnum messageType, bool eof)
        {
            this.data = data;
            this.messageType = messageType;
            this.eof = eof;
        }

        public MessageToSend(ReceivedData receivedData)
        {
            // The segment always starts at index 0, covers ReceivedLen bytes and shares the
            // received Buffer array instead of copying it.
            this.data = new ArraySegment<byte>(receivedData.Buffer, 0, receivedData.ReceivedLen);
            this.messageType = receivedData.IsMessageTypeText ? WrapperMessageTypeEnum.Text : WrapperMessageTypeEnum.Binary;
            this.eof = true;
        }

        public MessageToSendStateEnum State { get; set; }

        public AppException SentAEx { get; set; }
    }
}
