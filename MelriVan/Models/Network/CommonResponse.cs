/*
 * Wraps a server reply as a server-side error in AEx, as a message tagged with its content type,
 * or as the shared Empty instance with content type None.
 */
using Xamarin.Forms;

namespace MelriVan.Models.Network
{
    public class CommonResponse
    {
        #region - properties -
        /// <summary>
        /// означает ошибку выполения на сервре
        /// </summary>
        public AppException AEx { get; }
        public MessageContentTypeEnum ContentType { get; }
        public object Message { get; }
        #endregion

        #region - constructors -
        public static readonly CommonResponse Empty = new CommonResponse();
        private CommonResponse()
        {
            this.ContentType = MessageContentTypeEnum.None;
        }

        /// <summary>
        /// Only AEx is set, so Message stays null and ContentType keeps its default enum value.
        /// </summary>
        public CommonResponse(AppException aEx)
        {
            this.AEx = aEx;
        }
        public CommonResponse(object message, MessageContentTypeEnum contentType)
        {
            this.Message = message;
            this.ContentType = contentType;
        }
        #endregion
    }
}
