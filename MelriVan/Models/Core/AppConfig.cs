using System;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Uzivatelska konfigurace aplikace, ulozena v appconfig.json
    /// </summary>
    [DataContract]
    public class AppConfig
    {
        [DataMember]
        public RunEnvironment Environment { get; set; }

        [DataMember]
        public bool IsAdvancedOptionEnabled { get; set; }

        [DataMember]
        public int? LastLoginProfileId { get; set; }

        [DataMember]
        public string LastLoginProfileName { get; set; }

        /// <summary>
        /// 1 = jmeno a heslo, 2 = PIN
        /// </summary>
        [DataMember]
        public int LastLoginTabPage { get; set; }

        [DataMember]
        public string LastUserName { get; set; }

        /// <summary>
        /// Id zarizeni (device_uid), vytvori se jednou
        /// </summary>
        [DataMember]
        public string Wsid { get; set; }

        /// <summary>
        /// Id instance klienta (app_ci_uid), vytvori se jednou
        /// </summary>
        [DataMember]
        public Guid CCId { get; set; }
    }
}
