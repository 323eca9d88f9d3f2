using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Kontrakty chyb predavanych mezi serverem a klientem (obsah typu Exception)
    /// </summary>
    public static class JXGException
    {
        /// <summary>
        /// Retezec vyjimek, items[0] je vnejsi vyjimka, dalsi radky jsou vnitrni vyjimky
        /// </summary>
        [DataContract]
        public class JXAppException
        {
            [DataMember]
            public List<JXExceptionRow> items { get; set; }
        }

        /// <summary>
        /// Jedna vyjimka retezce; pro IsApp = false se pouziva jen Message
        /// </summary>
        [DataContract]
        public class JXExceptionRow
        {
            [DataMember]
            public string Message { get; set; }
            [DataMember]
            public int IdEvent { get; set; }
            [DataMember]
            public ExceptionTypeEnum Type { get; set; }
            [DataMember]
            public int Severity { get; set; }
            [DataMember]
            public int SeverityState { get; set; }
            [DataMember]
            public bool IsApp { get; set; }
        }
    }
}
