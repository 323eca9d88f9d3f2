namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ tisku Účtenky?
    /// Některé služby (případně zařízení) mohou pokaždé při platbě tisknout
    /// </summary>
    public enum TiskUctenkyEnum :int
    {
        /// <summary>
        /// Vždy tisknout
        /// </summary>
        TisknoutVzdy = 0,
        /// <summary>
        /// Výchozí je tisk, lze odmítnout
        /// </summary>
        VychoziTisknout = 0x01,
        /// <summary>
        /// Výchozí je NEtisknout, lze změnit a poté lze tisk dát
        /// </summary>
        VychoziNetisknout = 0x02     
    }
}
