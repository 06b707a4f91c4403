// Stand-in for the maker's SDK (CDLAB): web-integration settings (base addresses of the tile, geocoding and monitoring services, read from a key=value file under the documents root), the system web proxy and the monitoring connector, which records tile usage in its log folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using CDLAB.Core;

namespace CDLAB.Net.Licensing.Utils
{
    public class WebIntegrationConfig
    {
        public string TileServerUrl { get; set; }

        public string GeoCodingUrl { get; set; }

        public string MonitoringServerUrl { get; set; }
    }

    public static class WebIntegrationConfigProvider
    {
        public static string DefaultConfigPath => Path.Combine(VXRootPathsProvider.DocumentsRootPath, "Common", "Config", "WebIntegration.config");

        /// Reads lines such as "TileServerUrl=http://127.0.0.1:8080/tiles" from the file (the default file when the path is null).
        public static WebIntegrationConfig GetConfig(string path)
        {
            path = path ?? DefaultConfigPath;
            var values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, string>();
            return new WebIntegrationConfig
            {
                TileServerUrl = values.TryGetValue(nameof(WebIntegrationConfig.TileServerUrl), out var tiles) ? tiles : "http://127.0.0.1:8080/tiles",
                GeoCodingUrl = values.TryGetValue(nameof(WebIntegrationConfig.GeoCodingUrl), out var geo) ? geo : "http://127.0.0.1:8080/geocode",
                MonitoringServerUrl = values.TryGetValue(nameof(WebIntegrationConfig.MonitoringServerUrl), out var monitoring) ? monitoring : null
            };
        }
    }

    public static class WebProxyProvider
    {
        public static IWebProxy GetWebProxy() => WebRequest.DefaultWebProxy;
    }
}

namespace CDLAB.WinCan.Monitoring
{
    /// Records the application's start and its use of tile services, one line each, in the monitoring log folder.
    public static class MonitoringConnector
    {
        private static string logFile;

        public static void Startup(string logPath, string caCertificatePath, string serverUrl, string keyId, string version, string application)
        {
            Directory.CreateDirectory(logPath);
            logFile = Path.Combine(logPath, "monitoring.log");
            Write($"start {application} {version} server={serverUrl}");
        }

        public static void UseTiles(string tileSource) => Write("tiles " + tileSource);

        private static void Write(string line)
        {
            if (logFile != null)
            {
                File.AppendAllText(logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {line}{Environment.NewLine}");
            }
        }
    }
}
