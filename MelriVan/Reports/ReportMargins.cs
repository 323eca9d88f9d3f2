using System.Runtime.Serialization;

namespace MelriVan.Reports
{
    /// <summary>
    /// Okraje sestavy v bodech tiskarny (pixelech)
    /// </summary>
    [DataContract]
    public class ReportMargins
    {
        [DataMember]
        public int LeftUM { get; set; }
        [DataMember]
        public int RightUM { get; set; }
        [DataMember]
        public int TopUM { get; set; }
    }
}
