/*
 * Data contract with the settings of a session. Every property is a DataMember. It does not derive
 * from DataContractBase, so it carries no response status.
 */
using MelriVan.Reports;
using MelriVan.Services;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Informace o relaci cisnika
    /// </summary>
    [DataContract]
    public class JXCisnikSessionInfo
    {
        [DataMember]
        public int IdProvozovna { get; set; }

        [DataMember]
        public ReportsCollection ReportsCollection { get; set; }

        [DataMember]
        public ProvozovnaDruhProdejeEnum DruhProdeje { get; set; }
        [DataMember]
        public int StulBarvaUzamceny { get; set; }
        [DataMember]
        public int StulBarvaObsazeny { get; set; }
        [DataMember]
        public PlatbaUctenkaTiskEnum PlatbaUctenkaTisk { get; set; }


        /// <summary>
        /// DataContractJsonSerializer writes this enum as its underlying number, so reordering the
        /// members changes the wire values: UctenkyTisknoutVzdy is 0 and UctenkyTiskZakazat is 3.
        /// </summary>
        public enum PlatbaUctenkaTiskEnum
        {
            UctenkyTisknoutVzdy,
            UctenkyTiskVychoziTisknout,
            UctenkyTiskVychoziNetisknout,
            UctenkyTiskZakazat,
        }
    }
}
