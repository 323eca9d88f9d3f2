using System;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// DC objektu s base64 zakodovanymi daty
    /// </summary>
    [DataContract]
    public class DataB64_DC : IDataContract
    {
        /// <summary>
        /// Vraci data jako svazek bytu
        /// </summary>
        /// <returns>Objekt nebo default je-li kodovany string null nebo je velky 0</returns>
        public byte[] DCToByteArray(bool createDefault = false)
        {
            // Null and empty strings are treated alike; createDefault chooses between an empty
            // array and null.
            if (this.DataB64 == null || this.DataB64.Length == 0)
            {
                return createDefault ? new byte[0] : null;
            }
            else
            {
                return Convert.FromBase64String(this.DataB64);
            }
        }

        /// <summary>
        /// Naplni atribut s daty z pole Byte
        /// </summary>
        /// <param name="data">Pole s daty</param>
        /// <returns>Naplneny objekt nebo objekt s inicilizovanym atributem</returns>
        public static DataB64_DC ByteArrayToDC(byte[] data, bool createDefault = false)
        {
            // An empty input array yields no base64 text, so DataB64 stays null even with
            // createDefault.
            if (data == null || data.Length == 0)
            {
                return createDefault ? new DataB64_DC() : null;
            }
            else
            {
                return new DataB64_DC { DataB64 = Convert.ToBase64String(data) };
            }
        }

        /// <summary>
        /// Data kodovane Base64
        /// </summary>
        [DataMember]
        public string DataB64 { get; set; }
    }
}
