// Stand-in for the maker's SDK (CDLAB): root paths (all under the user's home, where the files shipped beside the program are installed), settings and template-catalog providers, assembly resolver.
using System;
using System.IO;
using System.Reflection;

namespace CDLAB.Core
{
    public static class VXRootPathsProvider
    {
        // As the installer does: the files shipped beside the program under Documents go to the same place under the
        // documents root, none replacing a file already there.
        static VXRootPathsProvider()
        {
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Documents");
            if (!Directory.Exists(shipped))
                return;
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(DocumentsRootPath, file.Substring(shipped.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (!File.Exists(target))
                    File.Copy(file, target);
            }
        }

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
