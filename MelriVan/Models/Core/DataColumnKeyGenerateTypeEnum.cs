namespace MelriVan.Models.Core
{
    /// <summary>
    /// Těi generování klíčových sloupců
    /// </summary>
    public enum DataColumnKeyGenerateTypeEnum :int
    {
        /// <summary>
        /// Nemá generování
        /// </summary>
        No = 0,
        /// <summary>
        /// Bude generován jedinečný (unikátní) v rámci skupiny da této klasifikace
        /// </summary>
        UniqueInGroup,
        /// <summary>
        /// Bude generován jedinečný (unikátní) v rámci tabulky
        /// </summary>
        UniqueInTable,
        /// <summary>
        /// Bude tvořen s hodnotou, pokud je takvá hodnota definována v SQL StmtObjectdef deklaraci proměnné pro generovaný tvorby OID
        /// </summary>
        StmtDefVariableKnown = 8,
        /// <summary>
        /// Bude tvořen s hodnotou, pokud je takvá hodnota definována v SQL StmtObjectdef deklaraci proměnné pro generovaný tvorby OID
        /// </summary>
        StmtDefVariableReload
    }
}
