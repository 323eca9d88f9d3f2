/*
 * Frames outgoing payloads behind a fixed 60-byte header and reads routing and identity fields
 * back out of received frames. SendMessagePrepare is the entry point for sending: it picks a
 * builder for the content type, and each builder reserves the header area, places the body after
 * it, optionally compresses, and only then calls SendHeaderSet so the length and option bytes
 * describe the final body. The receive side reads single header fields straight from the raw
 * array, and the Guid readers undo the byte order that the SendHeaderSetUId methods write.
 * Exceptions travel either as a flattened JX row list, which AppExceptionDeserialize rebuilds into
 * a nested chain, or as a compact pipe-and-tilde string.
 */
using Autofac;
using MelriVan.Models.Network;
using static MelriVan.Models.Network.Contracts.JXGException;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Services;
using System;
using System.Collections.Generic;

using System.Text;

namespace MelriVan.Helpers
{
    /// <summary>
    /// Helpers for receiving and sending messages and errors from Network
    /// Buffer positions:
    /// SOH: mandatory, value 1 - Start of header
    /// 1: dcType - Always set value see MessageDCTypeEnum
    /// 2: contentType - Always set see MessageContentTypeEnum
    /// 3-6: contentLen - Always set Content length
    /// 7: options - Always set options see MessageOptionsEnum
    /// 8-9: requestType - Always set value see MessageRequestTypeEnum
    /// 10: requestOpType - Always set value see RequestOpType
    /// 11: routing - To which Host we should route the message; 0 = there is no routing, see MessageRoutingEnum
    /// 12-27: Host id
    /// 28-43: Caller id
    /// 44-59: Request id
    /// </summary>
    public class MessageHelper
    {
        /// <summary>
        /// Bytes reserved at the front of every framed message; every body starts at this offset,
        /// and every content length written to bytes 3-6 is the total frame length minus this
        /// value.
        /// </summary>
        public const int HeaderSize = 60;
        /// <summary>
        /// One-byte array holding 255; as a static array instance, the same array object is handed
        /// to every user of this field.
        /// </summary>
        public static byte[] KeepAliveArray = new byte[] { 255 };
        /// <summary>
        /// Shared zero-length array used by SendJXRawMessagePrepare for a null message, so an empty
        /// segment needs no new allocation each time.
        /// </summary>
        public static byte[] BufferEmpty = new byte[0];

        /// <summary>
        /// Rebuilds the host id from bytes 12-27 in the layout Guid.ToByteArray writes: the first
        /// four bytes form a little-endian int, the next two pairs form little-endian shorts, and
        /// the last eight are taken in order. This makes it the exact inverse of
        /// SendHeaderSetUIdHost. The buffer must hold at least 28 bytes or an
        /// IndexOutOfRangeException is raised.
        /// </summary>
        public static Guid ReceiveBufferGetIdHost(byte[] buffer)
        { return new Guid((Convert.ToInt32(buffer[15]) << 24) | (Convert.ToInt32(buffer[14]) << 16) | (Convert.ToInt32(buffer[13]) << 8) | buffer[12], (short)(Convert.ToInt16(buffer[17]) << 8 | buffer[16]), (short)(Convert.ToInt16(buffer[19]) << 8 | buffer[18]), buffer[20], buffer[21], buffer[22], buffer[23], buffer[24], buffer[25], buffer[26], buffer[27]); }
        /// <summary>
        /// Same decoding as the host reader, applied to the caller id at bytes 28-43; inverse of
        /// SendHeaderSetUIdCaller.
        /// </summary>
        public static Guid ReceiveBufferGetIdCaller(byte[] buffer)
        { return new Guid((Convert.ToInt32(buffer[31]) << 24) | (Convert.ToInt32(buffer[30]) << 16) | (Convert.ToInt32(buffer[29]) << 8) | buffer[28], (short)(Convert.ToInt16(buffer[33]) << 8 | buffer[32]), (short)(Convert.ToInt16(buffer[35]) << 8 | buffer[34]), buffer[36], buffer[37], buffer[38], buffer[39], buffer[40], buffer[41], buffer[42], buffer[43]); }
        /// <summary>
        /// Same decoding for the request id at bytes 44-59, so the buffer needs the full 60-byte
        /// header; inverse of SendHeaderSetUIdRequest.
        /// </summary>
        public static Guid ReceiveBufferGetIdRequest(byte[] buffer)
        { return new Guid((Convert.ToInt32(buffer[47]) << 24) | (Convert.ToInt32(buffer[46]) << 16) | (Convert.ToInt32(buffer[45]) << 8) | buffer[44], (short)(Convert.ToInt16(buffer[49]) << 8 | buffer[48]), (short)(Convert.ToInt16(buffer[51]) << 8 | buffer[50]), buffer[52], buffer[53], buffer[54], buffer[55], buffer[56], buffer[57], buffer[58], buffer[59]); }

        /// <summary>
        /// Decides whether a received frame is meant for this session. routeTo is always filled
        /// from byte 11, but uidHostReceived is only overwritten when the frame carries a routing
        /// target.
        /// </summary>
        public static bool ReceivedMessageIsDestination(byte[] buffer, Guid uIdHostSession, ref byte routeTo, ref Guid uidHostReceived)
        {
            // Frames with no routing target, or marked Undeliverable, are treated as local and
            // accepted without reading the host id.
            if (!ReceivedMessageShouldRouteTo(buffer, ref routeTo)) return true;
            uidHostReceived = ReceiveBufferGetIdHost(buffer);
            // Routed frames are accepted only when the embedded host id equals the session's host
            // id.
            return (uidHostReceived == uIdHostSession);
        }
        public static bool ReceivedMessageShouldRouteTo(byte[] buffer, ref byte routeTo)
        {
            routeTo = buffer[11];
            // Both None and Undeliverable count as not routable; any other byte value, including
            // one outside the enum, is reported as a route.
            return routeTo != (byte)RouteTargetEnum.None && routeTo != (byte)RouteTargetEnum.Undeliverable;
        }
        public static void ReceivedMessageSetRouteTo(byte[] buffer, byte value)
        {
            // Overwrites only byte 11 of the existing frame, leaving the ids and length untouched;
            // after writing None, ReceivedMessageShouldRouteTo reports no route.
            buffer[11] = value;
        }
        /// <summary>
        /// A non-null sendAEx takes priority: message and contentType are then ignored, and the
        /// exception chain is flattened and sent as a JX body with content type Exception.
        /// </summary>
        public static MessageToSend SendMessagePrepare(MessageContentTypeEnum contentType, object message, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, int compressFrom, Guid uidHost, Guid uidCaller, Guid uidRequest, AppException sendAEx)
        {
            if (sendAEx != null) return SendJXPrepare(SendErrorSerializePrepare(sendAEx), dcType, requestType, requestOpType, routeTo, compressFrom, true, uidHost, uidCaller, uidRequest);
            // message must match the runtime type each case casts to (string or byte[]), otherwise
            // the cast throws InvalidCastException. Only the Json and JsonString paths honour
            // compressFrom.
            switch (contentType)
            {
                case MessageContentTypeEnum.Json: return SendJXPrepare(message, dcType, requestType, requestOpType, routeTo, compressFrom, false, uidHost, uidCaller, uidRequest);
                case MessageContentTypeEnum.JsonString: return SendJsonStringPrepare((string)message, dcType, requestType, requestOpType, routeTo, compressFrom, uidHost, uidCaller, uidRequest);
                case MessageContentTypeEnum.QueryString: return SendQueryStringPrepare((string)message, dcType, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
                case MessageContentTypeEnum.Text: return SendStringPrepare((string)message, dcType, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
                case MessageContentTypeEnum.Binary: return SendBinaryPrepare((byte[])message, dcType, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
                // Any other content type, None included, produces a header-only frame whose
                // content type is written as None and whose length is 0.
                default: return SendHeaderOnlyPrepare(dcType, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            }
        }
        private static MessageToSend SendHeaderOnlyPrepare(MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            // A fresh array is zero-filled, so when routeTo is None and the host and caller ids
            // are skipped, bytes 12-43 stay zero.
            var buffer = new byte[HeaderSize];
            SendHeaderSet(buffer, dcType, MessageContentTypeEnum.None, 0, MessageOptionsEnum.None, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            ArraySegment<byte> target = new ArraySegment<byte>(buffer, 0, buffer.Length);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Binary, true);
        }
        private static MessageToSend SendJXPrepare(object jxMessage, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, int compressFrom, bool isException, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            byte[] buffer;
            byte[] bufferOut;
            int resultLen = 0;
            int bufferLen = 0;
            MessageOptionsEnum options = MessageOptionsEnum.None;

            // Serialize to net
            var msO = JSONHelper.NetSerializeToMS(jxMessage, HeaderSize);
            // GetBuffer returns the stream's whole underlying array, which can be longer than the
            // data written, so Position is taken as the real length. That length is treated as
            // including the header, which is why HeaderSize is subtracted for the content length
            // below.
            buffer = msO.GetBuffer();
            bufferLen = (int)msO.Position;
            msO.Close();

            // Compress when set 
            if (compressFrom >= 0 && bufferLen >= compressFrom)
            {
                // Here the threshold is compared with the total length including the header, and a
                // negative compressFrom disables compression. Only the body after the header is
                // compressed, into a new array whose first HeaderSize bytes are left for the
                // header; resultLen receives the compressed body length.
                bufferOut = CompressHelper.Compress(buffer, HeaderSize, bufferLen - HeaderSize, HeaderSize, ref resultLen);
                // The compressed frame is used only if strictly shorter. For example, a 1000-byte
                // body (bufferLen 1060) that compresses to 400 bytes gives 460 < 1060, so
                // bufferLen becomes 460 and the Compressed flag is set; otherwise the uncompressed
                // buffer is kept.
                if ((resultLen + HeaderSize) < bufferLen)
                {
                    buffer = bufferOut;
                    bufferLen = resultLen + HeaderSize;
                    options |= MessageOptionsEnum.Compressed;
                }
            }

            //Create SendMessage
            SendHeaderSet(buffer, dcType, isException ? MessageContentTypeEnum.Exception : MessageContentTypeEnum.Json, (uint)(bufferLen - HeaderSize), options, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            // The segment is cut to bufferLen, so any spare capacity in the stream's array is not
            // sent.
            ArraySegment<byte> target = new ArraySegment<byte>(buffer, 0, bufferLen);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Binary, true);
        }
        private static MessageToSend SendQueryStringPrepare(string queryString, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            byte[] buffer;
            int bufferLen;
            // Null and empty strings both give a header-only frame, but the content type is still
            // QueryString with length 0, unlike the None type used by the default branch.
            if (queryString == null || queryString == string.Empty)
            {
                buffer = new byte[HeaderSize];
                bufferLen = HeaderSize;
            }
            else
            {
                // Sized from the exact UTF-8 byte count so the encoded text fills the array after
                // the header; GetBytes returns the number of bytes written, and adding HeaderSize
                // gives the frame length.
                buffer = new byte[HeaderSize + Encoding.UTF8.GetByteCount(queryString)];
                bufferLen = Encoding.UTF8.GetBytes(queryString, 0, queryString.Length, buffer, HeaderSize) + HeaderSize;
            }
            SendHeaderSet(buffer, dcType, MessageContentTypeEnum.QueryString, (uint)(bufferLen - HeaderSize), MessageOptionsEnum.None, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            ArraySegment<byte> target = new ArraySegment<byte>(buffer, 0, bufferLen);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Binary, true);
        }
        private static MessageToSend SendStringPrepare(string text, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            byte[] buffer;
            int bufferLen;
            // Same shape as the query-string builder, differing only in the content type Text
            // written to byte 2.
            if (text == null || text == string.Empty)
            {
                buffer = new byte[HeaderSize];
                bufferLen = HeaderSize;
            }
            else
            {
                buffer = new byte[HeaderSize + Encoding.UTF8.GetByteCount(text)];
                bufferLen = Encoding.UTF8.GetBytes(text, 0, text.Length, buffer, HeaderSize) + HeaderSize;
            }
            SendHeaderSet(buffer, dcType, MessageContentTypeEnum.Text, (uint)(bufferLen - HeaderSize), MessageOptionsEnum.None, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            ArraySegment<byte> target = new ArraySegment<byte>(buffer, 0, bufferLen);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Binary, true);
        }
        private static MessageToSend SendBinaryPrepare(byte[] buffer, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            byte[] bufferOut;
            // The caller's array is copied rather than framed in place, so the frame is always a
            // new array of its length plus 60. An empty array gives a 60-byte frame with length 0,
            // and a null array throws at buffer.Length.
            int bufferOutLen = buffer.Length + HeaderSize;
            bufferOut = new byte[bufferOutLen];
            Buffer.BlockCopy(buffer, 0, bufferOut, HeaderSize, buffer.Length);
            SendHeaderSet(bufferOut, dcType, MessageContentTypeEnum.Binary, (uint)(bufferOutLen - HeaderSize), MessageOptionsEnum.None, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            ArraySegment<byte> target = new ArraySegment<byte>(bufferOut, 0, bufferOutLen);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Binary, true);
        }
        /// <summary>
        /// Sends an already-serialized JSON text. Unlike SendJXPrepare, the compression threshold
        /// is compared with the encoded body length only, without the header.
        /// </summary>
        public static MessageToSend SendJsonStringPrepare(string jsonString, MessageDCTypeEnum dcType, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, int compressFrom, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            byte[] buffer = null;
            int bufferOutLen = 0;
            int bufferLen = 0;
            MessageOptionsEnum options = MessageOptionsEnum.None;

            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string, so a null
            // jsonString is not accepted here.
            var bufferIn = Encoding.UTF8.GetBytes(jsonString);
            bool isDone = false;

            // Compress when set 
            if (compressFrom >= 0 && bufferIn.Length >= compressFrom)
            {
                // Compress reads the whole body from offset 0 and writes it after a reserved
                // HeaderSize prefix in the returned array; bufferOutLen receives the compressed
                // body length, excluding that prefix.
                buffer = CompressHelper.Compress(bufferIn, 0, bufferIn.Length, HeaderSize, ref bufferOutLen);
                // Compression is accepted only if strictly smaller than the original text; for
                // example, 800 encoded bytes compressing to 300 give bufferLen 360 and the
                // Compressed flag.
                if (bufferOutLen < bufferIn.Length)
                {
                    bufferLen = bufferOutLen + HeaderSize;
                    options |= MessageOptionsEnum.Compressed;
                    isDone = true;
                }
            }
            // Reached when compression is disabled, below the threshold or not smaller; the body
            // is then copied after a fresh header area.
            if (!isDone)
            {
                bufferLen = HeaderSize + bufferIn.Length;
                buffer = new byte[bufferLen];
                Buffer.BlockCopy(bufferIn, 0, buffer, HeaderSize, bufferIn.Length);
            }

            //Create SendMessage
            SendHeaderSet(buffer, dcType, MessageContentTypeEnum.JsonString, (uint)(bufferLen - HeaderSize), options, requestType, requestOpType, routeTo, uidHost, uidCaller, uidRequest);
            ArraySegment<byte> target = new ArraySegment<byte>(buffer, 0, bufferLen);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Binary, true);
        }
        /// <summary>
        /// Sets message's header
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="dcType"></param>
        /// <param name="contentType">ConentType to Add</param>
        /// <param name="contentLen">Length of data message</param>
        /// <param name="options"></param>
        /// <param name="requestType"></param>
        /// <param name="requestOpType"></param>
        /// <param name="routeTo">Route to host; 0 means no routing</param>
        /// <param name="uidHost">Session uniqe identifie - probably Session iD; but send from Host; in Node SessionIdentifer</param>
        /// <param name="uidCaller">Unique id of connection client; set from host</param>
        /// <param name="uidRequest">Unique id of request client; endpoint to external system; like the client browser identification</param>
        private static void SendHeaderSet(byte[] buffer, MessageDCTypeEnum dcType, MessageContentTypeEnum contentType, uint contentLen, MessageOptionsEnum options, MessageRequestTypeEnum requestType, MessageRequestOpTypeEnum requestOpType, byte routeTo, Guid uidHost, Guid uidCaller, Guid uidRequest)
        {
            buffer[0] = Convert.ToByte(1);
            // Convert.ToByte on an enum value throws OverflowException outside 0-255, so the enums
            // written to bytes 1, 2 and 7 must fit in one byte.
            buffer[1] = Convert.ToByte(dcType);
            buffer[2] = Convert.ToByte(contentType);
            // BitConverter uses the machine's byte order, so on little-endian machines bytes 3-6
            // hold contentLen least significant byte first; a 300-byte body is written as 44, 1,
            // 0, 0.
            byte[] lenBytes = BitConverter.GetBytes(contentLen);
            buffer[3] = lenBytes[0];
            buffer[4] = lenBytes[1];
            buffer[5] = lenBytes[2];
            buffer[6] = lenBytes[3];
            //options
            buffer[7] = Convert.ToByte(options);
            //requestType
            lenBytes = BitConverter.GetBytes(Convert.ToUInt16(requestType));
            // requestType is stored as two bytes in machine order; Convert.ToUInt16 throws
            // OverflowException for values outside 0-65535.
            buffer[8] = lenBytes[0];
            buffer[9] = lenBytes[1];
            // Unlike the other enums, the request op type is cast rather than converted, so in an
            // unchecked context a larger value is truncated to its low byte instead of throwing.
            buffer[10] = (byte)requestOpType;
            buffer[11] = routeTo;
            // The request id is written whatever the routing value.
            SendHeaderSetUIdRequest(buffer, uidRequest);
            // ID
            if (routeTo != (byte)RouteTargetEnum.None)
            {
                // Host and caller ids are written only when routeTo is not None, so Undeliverable
                // still writes them. Otherwise bytes 12-43 keep whatever the buffer already held,
                // which is zero for the freshly allocated arrays in this class.
                SendHeaderSetUIdHost(buffer, uidHost);
                SendHeaderSetUIdCaller(buffer, uidCaller);
            }
        }
        public static void SendHeaderSetUIdHost(byte[] buffer, Guid uidHost)
        {
            // ToByteArray gives the first three Guid fields little-endian followed by the last
            // eight bytes, which the matching ReceiveBufferGetId method reverses; the three
            // setters differ only in their 16-byte target range.
            byte[] idBytes = uidHost.ToByteArray();
            buffer[12] = idBytes[0];
            buffer[13] = idBytes[1];
            buffer[14] = idBytes[2];
            buffer[15] = idBytes[3];
            buffer[16] = idBytes[4];
            buffer[17] = idBytes[5];
            buffer[18] = idBytes[6];
            buffer[19] = idBytes[7];
            buffer[20] = idBytes[8];
            buffer[21] = idBytes[9];
            buffer[22] = idBytes[10];
            buffer[23] = idBytes[11];
            buffer[24] = idBytes[12];
            buffer[25] = idBytes[13];
            buffer[26] = idBytes[14];
            buffer[27] = idBytes[15];
        }
        public static void SendHeaderSetUIdCaller(byte[] buffer, Guid uidCaller)
        {
            byte[] idBytes = uidCaller.ToByteArray();
            buffer[28] = idBytes[0];
            buffer[29] = idBytes[1];
            buffer[30] = idBytes[2];
            buffer[31] = idBytes[3];
            buffer[32] = idBytes[4];
            buffer[33] = idBytes[5];
            buffer[34] = idBytes[6];
            buffer[35] = idBytes[7];
            buffer[36] = idBytes[8];
            buffer[37] = idBytes[9];
            buffer[38] = idBytes[10];
            buffer[39] = idBytes[11];
            buffer[40] = idBytes[12];
            buffer[41] = idBytes[13];
            buffer[42] = idBytes[14];
            buffer[43] = idBytes[15];
        }
        public static void SendHeaderSetUIdRequest(byte[] buffer, Guid uidRequest)
        {
            // The request id occupies the last 16 header bytes, 44-59, so the buffer must be at
            // least HeaderSize long.
            byte[] idBytes = uidRequest.ToByteArray();
            buffer[44] = idBytes[0];
            buffer[45] = idBytes[1];
            buffer[46] = idBytes[2];
            buffer[47] = idBytes[3];
            buffer[48] = idBytes[4];
            buffer[49] = idBytes[5];
            buffer[50] = idBytes[6];
            buffer[51] = idBytes[7];
            buffer[52] = idBytes[8];
            buffer[53] = idBytes[9];
            buffer[54] = idBytes[10];
            buffer[55] = idBytes[11];
            buffer[56] = idBytes[12];
            buffer[57] = idBytes[13];
            buffer[58] = idBytes[14];
            buffer[59] = idBytes[15];
        }

        /// <summary>
        /// Replaces the entire options byte with the given value rather than combining it with the
        /// flags already set, so a frame marked Compressed loses that flag unless it is passed
        /// again.
        /// </summary>
        public static void SendHeaderSetOptionsAdd(byte[] buffer, MessageOptionsEnum options)
        {
            // Options
            buffer[7] = Convert.ToByte(options);
        }
        /// <summary>
        /// Compares the whole options byte for equality, so the result is true only when exactly
        /// the given set of flags is present; with two flags set, asking for one of them returns
        /// false.
        /// </summary>
        public static bool SendHeaderGetOption(byte[] buffer, MessageOptionsEnum options)
        {
            return (buffer[7] == ((byte)options));
        }
        /// <summary>
        /// Flattens an exception and its InnerException chain into one row list, outermost first,
        /// by recursing with the same JXAppException. AppException rows keep event id, type,
        /// severity and severity state and are marked IsApp, while other exceptions keep only their
        /// message.
        /// </summary>
        public static JXAppException SendErrorSerializePrepare(Exception currEx, JXAppException jxEx = null)
        {
            if (jxEx == null) jxEx = new JXAppException() { items = new List<JXExceptionRow>() };
            if (currEx is AppException currAEx)
            {
                jxEx.items.Add(new JXExceptionRow() { Message = currAEx.Message, IdEvent = currAEx.IdEvent, Type = currAEx.Type, Severity = currAEx.Severity, SeverityState = currAEx.SeverityState, IsApp = true });
                if (currAEx.InnerException != null) SendErrorSerializePrepare(currAEx.InnerException, jxEx);
            }
            else
            {
                jxEx.items.Add(new JXExceptionRow() { Message = currEx.Message, IsApp = false });
                if (currEx.InnerException != null) SendErrorSerializePrepare(currEx.InnerException, jxEx);
            }
            return jxEx;
        }
        /// <summary>
        /// Serializes a JX object at offset 0 with no header and wraps it as a Text wrapper message
        /// rather than Binary; a null message gives an empty segment over the shared BufferEmpty.
        /// </summary>
        internal static MessageToSend SendJXRawMessagePrepare(object jxMessage)
        {
            byte[] buffer;
            int bufferLen;
            if (jxMessage != null)
            {
                var msO = JSONHelper.NetSerializeToMS(jxMessage, 0);
                buffer = msO.GetBuffer();
                bufferLen = (int)msO.Position;
                msO.Close();
            }
            else
            {
                buffer = BufferEmpty;
                bufferLen = 0;
            }
            var target = new ArraySegment<byte>(buffer, 0, bufferLen);
            return new MessageToSend(ref target, WrapperMessageTypeEnum.Text, true);
        }
        /// <summary>
        /// Save Exception only instale of JX format
        /// </summary>
        /// <param name="aEx"></param>
        /// <returns></returns>
        public static string ErrorsAExToStringEx(AppException aEx)
        {
            // Produces idEvent|severity|severityState~message; for example, IdEvent 12, Severity
            // 3, SeverityState 0 and message Disk full give 12|3|0~Disk full, which
            // ErrorsStringExToAEx parses back. Type and inner exceptions are not included.
            return aEx.IdEvent + @"|" + aEx.Severity + @"|" + aEx.SeverityState + @"~" + aEx.Message;
        }
        /// <summary>
        /// Parses the string made by ErrorsAExToStringEx and returns null for null, empty or any
        /// malformed input instead of throwing.
        /// </summary>
        internal static AppException ErrorsStringExToAEx(string stringError)
        {
            string msg;
            int idEvent = 0, er, erSt = 0;
            if (!string.IsNullOrEmpty(stringError))
            {
                // Only the first tilde splits the codes from the message, so tildes inside the
                // message survive: 12|3|0~a~b yields message a~b.
                int idx = stringError.IndexOf(@"~");
                if (idx != -1)
                {
                    string[] codes = stringError.Substring(0, idx).Split(@"|", StringSplitOptions.None);
                    msg = stringError.Substring(idx + 1);
                    // Exactly three pipe-separated integers are required, so 12|3~x or 12|x|0~y
                    // return null. The three numbers are passed to the AppException constructor in
                    // that order, followed by no other fields.
                    if (codes.Length == 3)
                        if (int.TryParse(codes[0], out idEvent))
                            if (int.TryParse(codes[1], out er))
                                if (int.TryParse(codes[2], out erSt))
                                {
                                    // Proper format
                                    return new AppException(msg, idEvent, er, erSt);
                                }
                }
            }
            // no format
            return null;
        }

        /// <summary>
        /// Rebuilds the exception chain from rows written by SendErrorSerializePrepare, where row 0
        /// is the outermost. Walking from the last row backwards lets each new exception take the
        /// previously built one as its inner exception.
        /// </summary>
        internal static AppException AppExceptionDeserialize(JXAppException resp)
        {
            Exception aEx = null;
            List<JXExceptionRow> items = resp.items;
            if (items.Count > 0)
            {
                for (var i = items.Count - 1; i >= 0; i--)
                {
                    // For rows [A, B, C] it builds C, then B with inner C, then A with inner B; i
                    // == 0 marks the outermost row.
                    aEx = AppExceptionDeserializeItem(items[i], aEx, (i == 0));
                }
            }
            else
            {
                // An empty row list still yields an AppException with a fixed message, so this
                // path never returns null; a null items list throws at items.Count instead.
                aEx = new AppException("INTERNAL ERROR HANDLER: Error was not posted");
            }
            // The cast holds for a non-empty list because AppExceptionDeserializeItem creates the
            // outermost row as an AppException in both of its branches.
            return (AppException)aEx;
        }
        private static Exception AppExceptionDeserializeItem(JXExceptionRow item, Exception innerEx, bool isLast)
        {
            Exception aEx;
            if (item.IsApp)
            {
                // App rows regain event id, severity, severity state and type from the row,
                // chained onto the already built inner exception.
                aEx = new AppException(item.Message, item.IdEvent, item.Severity, item.SeverityState, item.Type, innerEx);
            }
            else
            {
                // Non-app rows become plain Exceptions when nested, but the outermost one is
                // created as an AppException carrying only its message, so the result of
                // AppExceptionDeserialize is always an AppException.
                if (isLast)
                {
                    aEx = new AppException(item.Message, innerEx); // If outside AppException is not App exception then it is coverted to appExceptions
                }
                else
                {
                    aEx = new Exception(item.Message, innerEx);
                }
            }
            return aEx;
        }
    }
}
