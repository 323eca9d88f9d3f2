using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Services;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MelriVan.Helpers
{
    public static class ObjectHelper
    {
        /// <summary>
        /// Slozka konfiguracnich souboru aplikace (jako Profiles.json)
        /// </summary>
        private static string ConfigFolder => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Vytvori instanci typu bezparametrickym konstruktorem; pri chybe vraci null a aEx
        /// </summary>
        public static object CreateObjectInstance(Type type, ref AppException aEx)
        {
            try
            {
                return Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                aEx = new AppException("Objekt typu [" + type?.Name + "] se nepodařilo vytvořit", ex);
                return null;
            }
        }

        /// <summary>
        /// Guid aplikace z atributu Guid sestaveni, Guid.Empty kdyz ho sestaveni nema
        /// </summary>
        public static Guid GetAppGUID()
        {
            GuidAttribute attr = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetCustomAttribute<GuidAttribute>();
            return attr == null ? Guid.Empty : new Guid(attr.Value);
        }

        /// <summary>
        /// Nacte appconfig.json; chybejici hodnoty (prostredi, Wsid, CCId) vytvori a soubor hned ulozi
        /// </summary>
        internal static AppConfig LoadAppConfig()
        {
            AppConfig config = JSONHelper.NetDeserializeFromFile(ConfigFolder, AppConstants.ConfigFileName, typeof(AppConfig)) as AppConfig;
            bool created = false;
            if (config == null)
            {
                config = new AppConfig();
                created = true;
            }
            if (config.Environment == null)
            {
                config.Environment = new RunEnvironment() { EnvironmentItem = EnvironmentEnum.Live };
                created = true;
            }
            if (string.IsNullOrEmpty(config.Wsid))
            {
                config.Wsid = Guid.NewGuid().ToString();
                created = true;
            }
            if (config.CCId == Guid.Empty)
            {
                config.CCId = Guid.NewGuid();
                created = true;
            }
            if (created)
                JSONHelper.NetSerializeToFile(config, ConfigFolder, AppConstants.ConfigFileName);
            return config;
        }

        /// <summary>
        /// Ulozi AppPropRuntime.AppConfig do appconfig.json
        /// </summary>
        public static void SaveAppConfig()
        {
            JSONHelper.NetSerializeToFile(AppPropRuntime.AppConfig, ConfigFolder, AppConstants.ConfigFileName);
        }
    }
}
