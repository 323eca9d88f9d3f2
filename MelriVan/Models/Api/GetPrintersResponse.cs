/*
 * Response with a success flag and the server printers as NameValue pairs.
 */
using MelriVan.Models.Core;
using System.Collections.Generic;

namespace MelriVan.Models.Api
{
    public class GetPrintersResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        public List<NameValue> ServerPrinters { get; set; }
    }
}
