namespace MelriVan.Models.Core
{
    /// <summary>
    /// Co se právě se stolem (OID) se právě provádí?
    /// </summary>
    public enum StulAktualniOpTypeEnum : int
    {
        /// <summary>
        /// Nic
        /// </summary>
        None = 0,
        /// <summary>
        /// Objednávka
        /// </summary>
        Objednavka = 1,
        /// <summary>
        /// Na stole probíhá operace s přesazením položek
        /// Toto OID je Z - odkud se přesazuje
        /// </summary>
        PresaditZ = 0x08,
        /// <summary>
        /// Na stole probíhá operace s přesazením položek
        /// Toto OID je NA - kam se přesazuje
        /// </summary>
        PresaditNa = 9,
        /// <summary>
        /// Na stole probíhá operace s rozdělením položek
        /// Toto OID je Z - odkud se rozděluje
        /// </summary>
        RozdelitZ = 0x10,
        /// <summary>
        /// Na stole probíhá operace s rozdělením položek
        /// Toto OID je NA - kam se rozděluje
        /// </summary>
        RozdelitNa = 17,
        /// <summary>
        /// Na stole probíhá operace s platbou a dokončením položek
        /// </summary>
        Platba = 0x20,
        /// <summary>
        /// Stůl se ruší
        /// </summary>
        Delete = 0x40
    }
}
