using MelriVan.Models.Core;
using SkiaSharp;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Kontrakty prihlaseni (HTTP sessioninit) a stavu spojeni
    /// </summary>
    public static class JXGSysConnection
    {
        /// <summary>
        /// Vysledek autorizace v odpovedi sessioninit
        /// </summary>
        /// <remarks>Enum propojený s Enum na serveru. Obě verze je NUTNÉ synchronizovat.</remarks>
        public enum AuthStateEnum
        {
            Unknown = 0,
            Authorized = 1,
            Refused = 2,
            /// <summary>
            /// Prihlaseni je ted casove omezene, klient to po chvili zkusi znovu
            /// </summary>
            TimeConstrain = 3
        }

        /// <summary>
        /// Pozadavek sessioninit (POST JSON)
        /// </summary>
        [DataContract]
        public class JXSessionInitRequest
        {
            /// <summary>
            /// LoginTypeEnum
            /// </summary>
            [DataMember]
            public int auth_type { get; set; }
            [DataMember]
            public string auth_id { get; set; }
            /// <summary>
            /// Base64 bajtu z SecurityHelper.GetPwdBytes
            /// </summary>
            [DataMember]
            public string auth_pwd { get; set; }
            [DataMember]
            public string app_product_uid { get; set; }
            [DataMember]
            public string app_version { get; set; }
            [DataMember]
            public ProstrediLTDEnum app_env_ltd { get; set; }
            [DataMember]
            public string app_ci_uid { get; set; }
            [DataMember]
            public string app_ssn_uid { get; set; }
            [DataMember]
            public string device_uid { get; set; }
            [DataMember]
            public string device_name_machine { get; set; }
            [DataMember]
            public string device_os_name { get; set; }
        }

        /// <summary>
        /// Odpoved sessioninit; AppException, ApiException a NewSession plni klient a na sit nejdou
        /// </summary>
        [DataContract]
        public class JXSessionInitResponse
        {
            [DataMember]
            public string auth_token { get; set; }
            [DataMember]
            public AuthStateEnum auth_state { get; set; }
            [DataMember]
            public string auth_message { get; set; }
            /// <summary>
            /// Cesta WebSocketu za adresou profilu
            /// </summary>
            [DataMember]
            public string uri_service { get; set; }
            [DataMember]
            public JXCisnikSessionInfo cisnik { get; set; }
            [DataMember]
            public List<JXProvozovnaInfo> provozovny { get; set; }
            [DataMember]
            public JXServerInfoResponse server_info { get; set; }

            public AppException AppException { get; set; }
            public AppException ApiException { get; set; }
            public bool NewSession { get; set; }
        }

        /// <summary>
        /// Informace serveru o prihlasenem zarizeni
        /// </summary>
        [DataContract]
        public class JXServerInfoResponse
        {
            [DataMember]
            public JXZarizeni Zarizeni { get; set; }
        }

        /// <summary>
        /// Zarizeni registrovane na serveru
        /// </summary>
        [DataContract]
        public class JXZarizeni
        {
            [DataMember]
            public int? id { get; set; }
        }

        /// <summary>
        /// Provozovna dostupna cisnikovi; loga plni klient po prijeti z WebSocketu
        /// </summary>
        [DataContract]
        public class JXProvozovnaInfo
        {
            [DataMember]
            public int IdProvozovna { get; set; }

            public SKImage LogoImage { get; set; }
            public SKImage LogoThumb { get; set; }
        }

        /// <summary>
        /// Informace o spojeni se serverem
        /// </summary>
        [DataContract]
        public class JXConnectResponse
        {
        }

        /// <summary>
        /// Stav spojeni s popisem
        /// </summary>
        [DataContract]
        public class JXConnectStateResponse
        {
            [DataMember]
            public ConnectStateEnum State { get; set; }
            [DataMember]
            public string StateDescription { get; set; }
            [DataMember]
            public string ExDescription { get; set; }

            public static JXConnectStateResponse Create(ConnectStateEnum state, string stateDescription, string exDescription)
            {
                return new JXConnectStateResponse() { State = state, StateDescription = stateDescription, ExDescription = exDescription };
            }
        }
    }
}
