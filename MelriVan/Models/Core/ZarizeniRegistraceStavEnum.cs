namespace MelriVan.Models.Core
{
    /// <summary>
    /// Stav registrace zařízení
    /// </summary>
    public enum ZarizeniRegistraceStavEnum : byte
    {
        /// <summary>
        /// Nečekáš a ani nemá žádost o registraci
        /// </summary>
        NotRegistered   = (byte)ZarizeniStavEnum.NotRegistered,
        /// <summary>
        /// Zařízení je zaregistrováno
        /// </summary>
        Registered      = (byte)ZarizeniStavEnum.Registered,
        /// <summary>
        /// Čeká se na potvrzení
        /// </summary>
        AwaitingCommit  = (byte)ZarizeniStavEnum.AwaitingCommit,
        /// <summary>
        /// Registrace odmítnuta
        /// </summary>
        Rejected        = (byte)ZarizeniStavEnum.Rejected
    }

    /// <summary>
    /// Stavy registrace zařízení
    /// </summary>
    public enum ZarizeniStavEnum : byte
    {
        /// <summary>
        /// Nečekáš a ani nemá žádost o registraci
        /// </summary>
        NotRegistered   = 0,
        /// <summary>
        /// Zařízení je zaregistrováno
        /// </summary>
        Registered      = 1,
        /// <summary>
        /// Čeká se na potvrzení
        /// </summary>
        AwaitingCommit  = 4,
        /// <summary>
        /// Registrace odmítnuta
        /// </summary>
        Rejected        = 5
    }
}
