namespace MelriVan.Models.Core
{
    /// <summary>
    /// Aplikační datové typy databáze (načtené z SQL typů)
    /// </summary>
    public enum SQLAppTypesEnum : short
    {
        nvarchar = 231,  // (Unicode Max.Length: 2000, MinLen 1, MaxLen: 40, zbytek 1 až k datové definici)
        /// <summary>
        /// The @ prefix lets the C# keywords int and decimal serve as member names.
        /// </summary>
        @int = 56,   
        bigint = 127,
        smallint = 52,
        tinyint = 48,
        bit = 104,
        @decimal = 106,
        datetime = 61,
        varbinary = 165,
        timestamp = 189,
        uniqueidentifier = 36
    }
}
