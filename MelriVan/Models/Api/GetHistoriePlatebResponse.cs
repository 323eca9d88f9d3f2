/*
 * Response with a success flag and the list of PaymentHistoryItem entries.
 */
using System.Collections.Generic;

namespace MelriVan.Models.Api
{
    public class GetHistoriePlatebResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        public List<PaymentHistoryItem> PaymentHistoryList { get; set; }
    }
}
