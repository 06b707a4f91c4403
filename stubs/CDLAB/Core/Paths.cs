// Stand-in for the maker's SDK (CDLAB): root paths (all under the user's home), settings and template-catalog providers, assembly resolver.
using System;
using System.IO;
using System.Reflection;

namespace CDLAB.Core
{
    public static class VXRootPathsProvider
    {
        public static string DocumentsRootPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "CDLAB");

        public static string ApplicationRootPath => Path.Combine(DocumentsRootPath, "Application");
    }

    public class AssemblyResolver
    {
        // Every assembly the program needs ships beside it, so there is nothing further to resolve.
        public Assembly AssemblyResolve(string name) => null;
    }

    public static class clsAppConfig
    {
        public const string SecGeneral = "General";

        public static bool GetBool(string section, string key, bool defaultValue) => defaultValue;
    }
}

namespace CDLAB.Core.LOGIC
{
    public static class V9DataStructure
    {
        public static string RootFolder => VXRootPathsProvider.DocumentsRootPath;
    }

    public static class VxPathsProvider
    {
        public static string GetPublicTempFolderPath() => Path.Combine(VXRootPathsProvider.DocumentsRootPath, "Temp");
    }
}

namespace CDLAB.Core.Integrity
{
    public static class TemplateCatalogProvider
    {
        public static string TemplateDirectory { get; set; }
    }

    public class SettingsProvider
    {
        public static SettingsProvider Instance { get; } = new SettingsProvider();

        public string SettingsPath { get; set; }
    }
}
