namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ registrace zařízení
    /// </summary>
    public enum ZarizeniRegisterRequestTypeEnum : int
    {
        /// <summary>
        /// Žádost o registraci zařízení
        /// </summary>
        RequestSomebody         = 0,
        /// <summary>
        /// Registrace zařízení heslem
        /// </summary>
        RegisterByPwd          = 1
    }
}
