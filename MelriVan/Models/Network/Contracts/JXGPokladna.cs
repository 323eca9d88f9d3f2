/*
 * Defines the request bodies the till sends as JSON to finish a table's payment and to move, split
 * or start payment of a table's items. Only DataMember properties are serialized. With no Name
 * set, each property's own name, in its own case, becomes its key, so renaming a property changes
 * what the server receives.
 */
using MelriVan.Models.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Kontrakty pozadavku pokladny posilanych jako JSON
    /// </summary>
    public static class JXGPokladna
    {
        /// <summary>
        /// Dokonceni platby stolu
        /// </summary>
        [DataContract]
        public class JXPlatbaRequest
        {
            [DataMember]
            public int idstul { get; set; }
            [DataMember]
            public bool prodejsebou { get; set; }
            [DataMember]
            public bool zaokrouhlit { get; set; }
            /// <summary>
            /// Spropitne
            /// </summary>
            [DataMember]
            public decimal dyskoHrube { get; set; }
            [DataMember]
            public decimal dyskoCiste { get; set; }
            [DataMember]
            public decimal platbaUhrada { get; set; }
            [DataMember]
            public decimal platbaKarta { get; set; }
            [DataMember]
            public decimal platbaHotovost { get; set; }
            [DataMember]
            public bool netisknout { get; set; }
        }

        /// <summary>
        /// Presazeni, rozdeleni nebo zahajeni platby; Polozky null = cely stul
        /// </summary>
        [DataContract]
        public class JXPresaditRozdelitPlatbaRequest
        {
            [DataMember]
            public int IdZeStolu { get; set; }
            /// <summary>
            /// Nullable, so a request with no target table sends null rather than 0.
            /// </summary>
            [DataMember]
            public int? IdNaStul { get; set; }
            [DataMember]
            public int? ProvIdNaStul { get; set; }
            [DataMember]
            public string KodStolu { get; set; }
            [DataMember]
            public string Poznamka { get; set; }
            [DataMember]
            public StulAktualniOpTypeEnum OpType { get; set; }
            /// <summary>
            /// An empty list serializes as an empty array, not null, so only null carries the
            /// whole-table meaning.
            /// </summary>
            [DataMember]
            public List<JXIdPolozkaRequest> Polozky { get; set; }
        }

        /// <summary>
        /// Mnozstvi polozky stolu
        /// </summary>
        [DataContract]
        public class JXIdPolozkaRequest
        {
            [DataMember]
            public int idkod { get; set; }
            [DataMember]
            public int idpolozka { get; set; }
            /// <summary>
            /// Decimal, so a fractional quantity such as 0.5 is sent exactly.
            /// </summary>
            [DataMember]
            public decimal mnozstvi { get; set; }
        }
    }
}
