using System;

namespace MelriVan.Models.Network
{
    /// <summary>
    /// Příznaky ZKulturováni
    /// </summary>
    [Flags]
    public enum MessageOptionsEnum : int
    {
        /// <summary>
        /// Nic
        /// </summary>
        None = 0,
        /// <summary>
        /// Komprimován
        /// </summary>
        Compressed = 0x1,
        /// <summary>
        /// Šifrován
        /// </summary>
        Crypted = 0x02,
        /// <summary>
        /// Potlačení komprese
        /// </summary>
        SuppressCompression = 0x04
    }
}
