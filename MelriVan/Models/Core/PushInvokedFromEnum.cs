namespace MelriVan.Models.Core
{
    /// <summary>
    /// Odesílatek push notifikace
    /// </summary>
    public enum PushInvokedFromEnum : byte
    {
        /// <summary>
        /// Stůl - vytvoření nového
        /// </summary>
        StulDetailCreate = 0x0f,
        /// <summary>
        /// Stůl - otevření svého stolu
        /// </summary>
        StulDetailOpen = 0x10,
        /// <summary>
        /// Objednávka
        /// </summary>
        ObjednavkaDokoncit = 0x12,
        /// <summary>
        /// Platba - stav
        /// </summary>
        Platba = 0x13,
        /// <summary>
        /// Stůl - presadit nový
        /// </summary>
        PresaditNovy = 0x16,
        /// <summary>
        /// Stůl - rozdělit nový
        /// </summary>
        RozdelitNovy = 0x17,
        /// <summary>
        /// Stůl otevření cíle přesazení
        /// </summary>
        PresaditOtevrit = 0x18,
        /// <summary>
        /// Stůl otevření cíle rozdělení
        /// </summary>
        RozdelitOtevrit = 0x19
    }

}
