using System;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Stav SQL databáze serveru pro Mobilní číšník
    /// </summary>
    /// <remarks>
    /// In this Flags enum DataManagerInitializing is 0, so test it with ==, because HasFlag
    /// with 0 is always true. The other members are separate bits and can combine, for example
    /// DBNotCreated | DBConnectFailed gives 0x0A.
    /// </remarks>
    [Flags]
    public enum ServerDBStatusEnum : int
    {
        /// <summary>
        /// Datové konektory se ještě inicializují
        /// </summary>
        DataManagerInitializing = 0,
        /// <summary>
        /// Vše v pořádku
        /// </summary>
        OK = 0x1,
        /// <summary>
        /// SQL Server není připojen
        /// </summary>
        DBServerNotConnected = 0x20,
        /// <summary>
        /// SQL databáze není vytvořena
        /// </summary>
        DBNotCreated = 0x2,
        /// <summary>
        /// SQL databáze je vytvořena, ale nebyla inicializována
        /// </summary>
        DBNotInitialized = 0x04,
        /// <summary>
        /// SQL databáze je vytvořena, ale nebylo navázáno spojení s databázi
        /// </summary>
        DBConnectFailed = 0x08,
        /// <summary>
        /// Problém v průběhu provádění SQL dotazu
        /// </summary>
        DBReadException = 0x200,
        DBRefInvalid = 0x0400

    }
}
