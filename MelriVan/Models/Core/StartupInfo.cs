/*
 * Holds process-wide values as static properties, and Init fills them in one pass. The private
 * constructor means the type is used only through its statics. Until Init runs, reference
 * properties are null and value properties keep their defaults. A later call overwrites every
 * value it assigns, including the session Guid and the start time.
 */
using MelriVan.Common;
using MelriVan.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Xamarin.Essentials;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Informace platne pro cely beh aplikace 
    /// </summary> 
    public class StartupInfo
    {
        public static Guid WSId { get; set; }
        public static Guid CCId { get; set; }
        public static int PId { get; set; }
        public static DateTime StartupTime { get; set; }
        public static List<KeyValuePair<string, string>> StartupArgs { get; set; }
        public static int ThreadMainId { get; set; }

        public static string AppName { get; set; }
        public static Version AppVersion { get; set; }
        public static string AppExecutable { get; set; }
        public static PlatformEnum Platform { get; set; }
        public static string OSName { get; set; }
        public static string OSVersion { get; set; }
        public static string MachineName { get; set; }
        public static string PathProgDataMain { get; set; }
        public static string PathProgDataGroup { get; set; }
        public static string PathProgDataApp { get; set; }
        public static string PathProgDataAppConfigs { get; set; }
        public static string PathProgDataAppUpdates { get; set; }
        public static string PathProgDataAppTmp { get; set; }
        public static string PathProgDataAppLogs { get; set; }
        public static string PathDB { get; set; }
        public static string PathBackup { get; set; }
        public static string PathStartup { get; set; }
        public static string NetworkAddressSuffix { get; set; }
        public static string NetworkUser { get; set; }
        public static string NetworkPwd { get; set; }
        public static int NetworkPort { get; set; }
        public static Guid ProductId { get; set; }
        public static string ServiceName { get; set; }
        public static string DatabasePrefix { get; set; }
        public static string ServiceDescription { get; set; }
        public static Assembly AppAssembly { get; set; }
        public static Guid AppAssemblyGuid { get; set; }
        public static Guid AppProdIdGuid { get; set; }

        /// <summary>
        /// Stored values are 1 and 16; Init always sets Android, whatever platform is actually
        /// running.
        /// </summary>
        public enum PlatformEnum
        {
            Windows = 1,
            Android = 16,
        }

        /// <summary>
        /// A fixed default of 6100; NetworkPort holds whatever Init received and is never checked
        /// against this value.
        /// </summary>
        public static int DefNetworkPort
        {
            get
            {
                return 6100;
            }
        }

        public static string DefNetworkAddressSuffix
        {
            get
            {
                return "pokladna/";
            }
        }

        /// <summary>
        /// A fixed path part; unlike NetworkAddressSuffix, it has no setter and Init does not touch
        /// it.
        /// </summary>
        public static string NetworkURLSuffix
        {
            get
            {
                return "cisnik";
            }
        }

        /// <summary>
        /// Neimplementovatelny constructor
        /// </summary>
        private StartupInfo()
        {
        }

        /// <summary>
        /// Assigns the statics one after another without locking, so a thread reading them while
        /// Init runs can see a mix of old and new values.
        /// </summary>
        public static void Init(
            string appName,
            string[] args,
            Version appVersion,
            string progDataMainFolder,
            string progDataGroupFolder,
            string progDataAppFolder,
            string dbFolder,
            string backupFolder,
            bool logConsole,
            bool logSystem,
            string logName,
            string logSource,
            string networkAddressSuffix,
            int networkPort,
            string networkUser,
            string networkPwd,
            string databasePrefix,
            string serviceName,
            string serviceDescription)
        {
            AppName = appName;
            // The BaseDirectory of the current AppDomain, which is the folder the application
            // loads from.
            PathStartup = AppDomain.CurrentDomain.BaseDirectory;
            // Resetting these paths means a repeated Init keeps none of the locations set by an
            // earlier run.
            PathDB = null;
            PathBackup = null;

            PathProgDataMain = null;
            PathProgDataGroup = null;
            PathProgDataApp = null;
            PathProgDataAppConfigs = null;
            PathProgDataAppUpdates = null;
            PathProgDataAppTmp = null;
            PathProgDataAppLogs = null;
            
            // Local time, not UTC.
            StartupTime = DateTime.Now; // aktualni datum a cas
            PId = Process.GetCurrentProcess().Id; // id procesu aplikace
            // Each Init call creates a new Guid, so every run of the process gets its own session
            // id.
            CCId = Guid.NewGuid(); // session id aplikace

            AppVersion = appVersion;

            Platform = PlatformEnum.Android;
            // The OS name, OS version and device name come from Xamarin.Essentials DeviceInfo for
            // the running device.
            OSName = DeviceInfo.Platform.ToString();
            OSVersion = DeviceInfo.VersionString;
            MachineName = DeviceInfo.Name;

            // The network values are stored exactly as passed; no DefNetworkPort or
            // DefNetworkAddressSuffix default is applied when they are empty or zero.
            NetworkAddressSuffix = networkAddressSuffix;
            NetworkPort = networkPort;
            NetworkUser = networkUser;
            NetworkPwd = networkPwd;

            // ProductId comes from ObjectHelper, while the two Guids at the end are parsed from
            // AppConstants; a constant that is not a Guid string (a placeholder) gives Guid.Empty.
            ProductId = ObjectHelper.GetAppGUID();
            DatabasePrefix = databasePrefix;

            ServiceName = serviceName;
            ServiceDescription = serviceDescription;

            // The entry assembly is recorded apart from AppAssemblyGuid, which comes from
            // AppConstants rather than from the assembly's own attributes.
            AppAssembly = System.Reflection.Assembly.GetEntryAssembly();
            AppAssemblyGuid = Guid.TryParse(AppConstants.IdProd, out Guid idProd) ? idProd : Guid.Empty;
            AppProdIdGuid = Guid.TryParse(AppConstants.IdProdApp, out Guid idProdApp) ? idProdApp : Guid.Empty;
        }
    }
}
