using System.Collections.Generic;

namespace MelriVan.Models.Api
{
    public class DokonceniPlatbyResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Data pro tisk na bon (pokud je to treba)
        /// </summary>
        public List<object[]> BonyData { get; set; }
        /// <summary>
        /// Data pro tisk na uctenku (pokud je to treba)
        /// </summary>
        public List<object[]> Uctenky { get; set; }
    }
}
