using MelriVan.Helpers;
using System;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Hodnoty platne za behu aplikace; konfigurace se nacte z appconfig.json pri prvnim pristupu
    /// </summary>
    public static class AppPropRuntime
    {
        public static AppConfig AppConfig { get; } = ObjectHelper.LoadAppConfig();

        /// <summary>
        /// Id instance klienta
        /// </summary>
        public static Guid CCId => AppConfig.CCId;
    }
}
