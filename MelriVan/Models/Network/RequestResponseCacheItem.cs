/*
 * Ties a request id and its expected response type to a task that completes when the matching
 * MessageReceived is passed in.
 */
using MelriVan.Models.Network.Messages;
using System;
using System.Threading.Tasks;

namespace MelriVan.Models.Network
{
    public class RequestResponseCacheItem
    {
        public RequestResponseCacheItem(Guid uidRequest, Type respJSONType)
        {
            UIdRequest = uidRequest;
            ResponseJSONType = respJSONType;
            TCS = new TaskCompletionSource<MessageReceived>();
        }

        public Guid UIdRequest { get; }
        public Type ResponseJSONType { get; }
        public TaskCompletionSource<MessageReceived> TCS { get; }

        public void SetComplete(MessageReceived result)
        {
            try
            {
                // A second SetResult would throw; swallowing it makes only the first result count.
                TCS.SetResult(result);
            }
            catch (Exception)
            { }
        }

    }
}
