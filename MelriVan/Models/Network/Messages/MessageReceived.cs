/*
 * Decodes a received message buffer. Fixed header fields are read by byte position, the body is
 * decompressed if the Compressed option is set, and then, by content type, the body becomes a Data
 * stream, Text, a parsed QS or an AppException. The static factories build responses in memory
 * without any buffer. DeserializeToJSONObject later turns a Json or JsonString body into an object
 * and records any failure in AppException and State.
 */
using MelriVan.Helpers;
using MelriVan.Services;
using System;
using System.IO;
using System.Text;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Models.Network.Contracts;

namespace MelriVan.Models.Network.Messages
{
    /// <summary>
    /// Trida pro prijatou zpravu
    /// </summary>
    public class MessageReceived
    {
        public AppException AppException { get; set; }
        public MessageDCTypeEnum DCType { get; }
        public MessageContentTypeEnum ContentType { get; set; }
        public MessageOptionsEnum Options { get; }
        /// <summary>Pro jaky cile je urcen 0-server,1- prijimac</summary>
        public byte RouteTo { get; }
        public MessageRequestTypeEnum RequestType { get; }
        public MessageRequestOpTypeEnum RequestOpType { get; }
        public Guid UIdRequest { get; }
        public Guid UIdHost { get; }
        public Guid UIdCaller { get; }
        public ResponseStateEnum State { get; set; }
        public string Text { get; }
        public MemoryStream Data { get; }
        public object JSONObject { get; set; }
        /// <summary>
        /// Starts as the shared Empty collection, so callers can query it without a null check. It
        /// is replaced only for QueryString content.
        /// </summary>
        public MessageReceivedQS QS { get; } = MessageReceivedQS.Empty;

        private MessageReceived()
        {
        }

        /// <summary>
        /// The factories set only state and content; header values such as DCType and the GUIDs
        /// keep their defaults.
        /// </summary>
        public static MessageReceived CreateNoContentResp()
        {// vraci obsah bez Contenu = vse OK
            MessageReceived retVal = new MessageReceived();
            retVal.State = ResponseStateEnum.OK;
            retVal.ContentType = MessageContentTypeEnum.None;
            return retVal;
        }

        public static MessageReceived CreateJSONResp(object obj)
        {// vraci obsah s JSON objektem = vse OK
            MessageReceived retVal = new MessageReceived();
            retVal.State = ResponseStateEnum.OK;
            retVal.ContentType = MessageContentTypeEnum.Json;
            retVal.JSONObject = obj;
            return retVal;
        }

        public static MessageReceived CreateAExResp(AppException aEx)
        {// vraci obsah plne AExResp
            MessageReceived retVal = new MessageReceived();
            retVal.State = ResponseStateEnum.Ex;
            retVal.ContentType = MessageContentTypeEnum.Exception;
            retVal.AppException = aEx;
            return retVal;
        }

        /// <summary>Prijata zprava napr ze serveru?</summary>
        public MessageReceived(byte[] receivedBuffer, int receivedLen, bool onlyHeader)
        {
            const int headerLen = MessageHelper.HeaderSize;
            byte[] buffer = receivedBuffer;
            int offset = headerLen;
            int length = receivedLen;
            int dataLen = receivedLen - headerLen;
            this.DCType = (MessageDCTypeEnum)buffer[1];
            this.ContentType = (MessageContentTypeEnum)buffer[2];
            this.Options = (MessageOptionsEnum)buffer[7];
            this.RequestType = (MessageRequestTypeEnum)Convert.ToInt32((Convert.ToUInt16(buffer[9]) << 8) | buffer[8]);
            this.RequestOpType = (MessageRequestOpTypeEnum)buffer[10];
            this.RouteTo = buffer[11];
            this.UIdRequest = MessageHelper.ReceiveBufferGetIdRequest(buffer);
            this.UIdHost = MessageHelper.ReceiveBufferGetIdHost(buffer);
            this.UIdCaller = MessageHelper.ReceiveBufferGetIdCaller(buffer);
            this.State = ResponseStateEnum.OK;

            // With onlyHeader set, the body members stay null and State stays OK.
            if (onlyHeader)
                return;

            // After decompression the body starts at index 0 of the new array. Without it, the
            // body starts at headerLen and length still counts the header.
            if ((this.Options & MessageOptionsEnum.Compressed) > 0)
            {
                buffer = CompressHelper.Decompress(receivedBuffer, headerLen, dataLen);
                dataLen = buffer.Length;
                length = dataLen;
                offset = 0;
            }
            switch (this.ContentType)
            {
                case MessageContentTypeEnum.Json:
                case MessageContentTypeEnum.Binary:
                    // The stream spans the buffer from 0 with Position at offset, so in
                    // uncompressed input the header bytes are in the stream but skipped. The last
                    // argument lets DeserializeToJSONObject call GetBuffer on the stream. The
                    // stream is read-only.
                    this.Data = new MemoryStream(buffer, 0, length, false, true) { Position = offset };
                    break;
                case MessageContentTypeEnum.Text:
                case MessageContentTypeEnum.QueryString:
                case MessageContentTypeEnum.JsonString:
                    this.Text = Encoding.UTF8.GetString(buffer, offset, dataLen);
                    if (this.ContentType == MessageContentTypeEnum.QueryString)
                        this.QS = new MessageReceivedQS(System.Web.HttpUtility.ParseQueryString(this.Text));
                    break;
                case MessageContentTypeEnum.Exception:
                    // If parsing fails, DeserializeInternal has already set AppException and State
                    // Ex. Only a successfully parsed server error sets ServerLogicError.
                    object obj = this.DeserializeInternal(buffer, typeof(JXGException.JXAppException), offset, dataLen);
                    if (!(obj is JXGException.JXAppException))
                        break;
                    this.AppException = MessageHelper.AppExceptionDeserialize((JXGException.JXAppException)obj);
                    this.State = ResponseStateEnum.ServerLogicError;
                    break;
                case MessageContentTypeEnum.None:
                    break;
                // Any content-type byte outside the listed values ends up here.
                default:
                    this.AppException = new AppException("DataContractReceivedExceptionError invalid content type");
                    this.State = ResponseStateEnum.Ex;
                    break;
            }
        }

        /// <summary>Deserializuje a prida chybu je-li</summary>
        public object DeserializeToJSONObject(Type toType, out AppException aEx)
        {
            object retVal;
            aEx = null;
            if (this.ContentType == MessageContentTypeEnum.Json)
            {
                // Because the current Position is used, anything that has already read from Data
                // moves the start of the parsed JSON.
                retVal = this.DeserializeInternal(Data.GetBuffer(), toType, (int)Data.Position, (int)(Data.Length - Data.Position));
            }
            else if (this.ContentType == MessageContentTypeEnum.JsonString)
            {
                retVal = JSONHelper.NetDeserialize(this.Text, toType, 0);
            }
            else
            {
                retVal = new AppException("MessageReceived deserialize no json type");
                this.State = ResponseStateEnum.Ex;
            }
            if (retVal is AppException)
            {
                aEx = (AppException)retVal;
                AppException = aEx;
                JSONObject = null;
                State = ResponseStateEnum.Ex;
            }
            else
            {
                JSONObject = retVal;
            }
            return JSONObject;
        }

        private object DeserializeInternal(byte[] buff, Type toType, int offset, int dataLen)
        {
            object retVal = JSONHelper.NetDeserialize(buff, toType, offset, dataLen);
            // The type must match exactly, so a result of a subclass of toType also counts as an
            // error.
            if (retVal == null || retVal.GetType() != toType)
            {
                if (retVal is AppException)
                {
                    this.AppException = (AppException)retVal;
                }
                else
                {
                    this.AppException = new AppException("MessageReceived internal deserialize error");
                }
                State = ResponseStateEnum.Ex;
            }
            return retVal;
        }
    }
}
