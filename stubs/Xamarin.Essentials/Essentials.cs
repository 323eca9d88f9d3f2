// Stand-in for the device side of Xamarin.Essentials (the served package's netstandard build throws off a
// device): the app's version, the device's name and platform, and the connection profile type.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        /// <summary>The installed package's version name; the device sets it from the app's manifest.</summary>
        public static string VersionString { get; set; } = "1.0.0";

        public static Version Version => new Version(VersionString);
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => name;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string VersionString => "13";

        public static string Name => Environment.MachineName;
    }

    public enum ConnectionProfile
    {
    }
}
