/*
 * Central static settings for the app: version numbers parsed from the installed version string,
 * product identifiers, update and crash-report URLs, message keys, file names, a time format and a
 * reconnect delay. The update URL methods combine the base URL and the product IDs with the
 * caller's major and minor version. They also read the environment from AppPropRuntime.AppConfig,
 * so that configuration must be loaded before they are called. The version getters re-read
 * VersionTracking on every access and keep no state.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;

namespace MelriVan.Common
{
    public static class AppConstants
    {
        /// <summary>
        /// Aplikace: Major verze
        /// </summary>
        public static int MajorVersion
        {
            get
            {
                int res;
                // The version text must split into exactly three dot-separated parts: "2.5.13"
                // gives Major 2, Minor 5 and Release 13, while "2.5" or a null version gives 0. A
                // part that does not parse also yields 0, because int.TryParse sets its out value
                // to zero on failure.
                string[] aver = VersionTracking.CurrentVersion?.Split('.');
                if (aver != null && aver.Length == 3)
                    int.TryParse(aver[0], out res);
                else
                    res = 0;
                return res;
            }
        }

        /// <summary>
        /// Aplikace: Minor verze
        /// </summary>
        public static int MinorVersion
        {
            get
            {
                int res;
                // Same three-part rule as MajorVersion, taking the second part.
                string[] aver = VersionTracking.CurrentVersion?.Split('.');
                if (aver != null && aver.Length == 3)
                    int.TryParse(aver[1], out res);
                else
                    res = 0;
                return res;
            }
        }

        /// <summary>
        /// Aplikace: Release verze
        /// </summary>
        public static int ReleaseVersion
        {
            get
            {
                int res;
                // Same three-part rule as MajorVersion, taking the third part.
                string[] aver = VersionTracking.CurrentVersion?.Split('.');
                if (aver != null && aver.Length == 3)
                    int.TryParse(aver[2], out res);
                else
                    res = 0;
                return res;
            }
        }

        /// <summary>
        /// Produkt ID identifikující Voucher.System
        /// </summary>
        public static string IdProd
        {
            get => "PRODUCT_ID_PLACEHOLDER";
        }

        /// <summary>
        /// Produkt ID aplikace Pokladny
        /// </summary>
        public static string IdProdApp
        {
            get => "PRODUCT_APP_ID_PLACEHOLDER";
        }

        /// <summary>
        /// Bázová URL adresa pro poskytování informací o aktualizaci softwaru
        /// </summary>
        public static string BaseUpdateUrl
        {
            get => "https://svc1.example/update/api/v1";
        }

        /// <summary>
        /// URL adresa pro poskytování manifestu o aktualizaci softwaru
        /// </summary>
        public static string ServerManifestUrl(int majorVer, int minorVer)
        {
            // Trailing slashes are trimmed from the base so the path joins with one slash. The
            // level parameter is added only outside Live: in Test, for example, the query gains
            // &level= and the configured EnvironmentId, while Live requests carry no level.
            // IdProdApp is appended last in every case.
            string url = $"{BaseUpdateUrl.TrimEnd('/')}/manifestget?idprod={IdProd}&vmaj={majorVer}&vmin={minorVer}";
            if (Models.Core.AppPropRuntime.AppConfig.Environment.EnvironmentItem != Models.Core.EnvironmentEnum.Live)
                url = $"{url}&level={Models.Core.AppPropRuntime.AppConfig.Environment.EnvironmentId.ToString()}";
            url = $"{url}&idprodapp={IdProdApp}";
            return url;
        }

        /// <summary>
        /// URL adresa poskytující informace o balíčkové APK aktualizaci 
        /// </summary>
        public static string UpdateApkUrl(int majorVer, int minorVer)
        {
            // Built the same way as ServerManifestUrl, but against the packageget endpoint.
            string url = $"{BaseUpdateUrl.TrimEnd('/')}/packageget?idprod={IdProd}&vmaj={majorVer}&vmin={minorVer}";
            if (Models.Core.AppPropRuntime.AppConfig.Environment.EnvironmentItem != Models.Core.EnvironmentEnum.Live)
                url = $"{url}&level={Models.Core.AppPropRuntime.AppConfig.Environment.EnvironmentId.ToString()}";
            url = $"{url}&idprodapp={IdProdApp}";
            return url;
        }

        public static string UpdateSpecifiedApkUrl(int majorVer, int minorVer)
        {
            // Unlike the two methods above, this URL uses its own fixed host instead of
            // BaseUpdateUrl and always sends the level, Live included.
            return $"https://svc1.example/filestore/download/package?idprod={IdProd}&idprodapp={IdProdApp}&vmaj={majorVer}&vmin={minorVer}&level={Models.Core.AppPropRuntime.AppConfig.Environment.EnvironmentId.ToString()}";
        }

        /// <summary>
        /// URL adresa pokud jsou předávány informace o selhání aplikace
        /// </summary>
        public static string CrashReportUrl
        {
            // Evaluated on each read, so it reflects the current StartupInfo.MachineName.
            get => $"https://svc1.example/crashreport/upload/send?hostname={Models.Core.StartupInfo.MachineName}";
        }

        // Messages
        public static readonly string AddEditProfileMessage = "AddEditProfile";
        public static readonly string DeleteProfileMessage = "DeleteProfile";
        public static readonly string StulChangedMessage = "AddEditProfile";

        // File names
        public static readonly string ProfilesFileName = "Profiles.json";
        public static readonly string ConfigFileName = "appconfig.json";
        public static readonly string ClientConfigFileName = "clientconfig.json";

        // Format for DateTime
        public static readonly string TimeFormat = "HH:mm:ss";

        // Waiting time between reconnect attempts
        public static readonly int WaitBetweenReconnectMs = 500;

        /// <summary>
        /// Fetched once by LCID through GetCultureInfo, which returns a cached read-only
        /// CultureInfo shared by every reader.
        /// </summary>
        public static readonly CultureInfo CI1033 = CultureInfo.GetCultureInfo(1033);

        public static readonly string UpdateFileName = "cz.vellanor.melrivan.apk";
    }
}
