namespace MelriVan.Models.Network
{
    /// <summary>
    /// Obsah message v komunikačním protokolu pro cíl přesměrování
    /// </summary>
    public enum MessageContentTypeEnum : int
    {
        /// <summary>
        /// Žádný obsah
        /// </summary>
        None        = 0,
        /// <summary>
        /// obsahem jsou byte-array (blob) s Json Utf8 kódovaným textem
        /// </summary>
        Json        = 1,
        /// <summary>
        /// Obsahem jsou byte-array (blob) s textovými daty Utf8 kódovanými. 
        /// </summary>
        Text        = 2,
        /// <summary>
        /// Obsahem je Query String (TargetURL = vždy jen jméno URL nebo fyzický objekt (u StoredProc prefix sp_)
        /// </summary>
        QueryString = 3,
        /// <summary>
        /// Obsah jsou byte-array (blob) s originálními daty Utf8 kódovanými (např. název souboru pro send)
        /// </summary>
        Binary      = 4,
        /// <summary>
        /// Přiložen string kódovaný Base64 s obsahem Json string. UTF-8
        /// </summary>
        JsonString  = 5,
        /// <summary>
        /// Příslušný obsah je serializovaný výjimky ExceptionMessage,. Pro všeobecné chyby komunikace.
        /// </summary>
        Exception   = 6
    }
}
