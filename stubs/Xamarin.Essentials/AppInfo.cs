// Stand-in for Xamarin.Essentials.AppInfo: reads the installed app's AndroidManifest.xml, which the Android head copies beside its binary.
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static string VersionString => (string)Manifest().Attribute(android + "versionName");

        static XElement Manifest()
        {
            return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
        }
    }
}
