/*
 * Response with a success flag and the print data as a list of object arrays.
 */
using System.Collections.Generic;

namespace MelriVan.Models.Api
{
    public class UctenkaOpakovanyTiskResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        public List<object[]> PrintData { get; set; }
    }
}
