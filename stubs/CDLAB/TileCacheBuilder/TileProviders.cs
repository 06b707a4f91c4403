// Stand-in for the maker's SDK (CDLAB): the tile-cache builder's tile provider and geocoding client. Both request only the base address configured in the web-integration settings.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CDLAB.Core.Logs.Export;
using CDLAB.Net.Licensing.Utils;
using TileCacheBuilder.Model;

namespace CDLAB.Core.Logs.Export
{
    public enum TileTheme
    {
        LightTheme,
        DarkTheme,
        GreyscaleTheme,
        Hybrid
    }

    public class Boundingbox
    {
        public float west;
        public float east;
        public float north;
        public float south;
    }

    public class Copyright
    {
        public string Text { get; set; }

        public string LogoCachePath { get; set; }

        public string TermsOfUseLink { get; set; }

        public string GetCopyrightShortText() => Text;
    }
}

namespace TileCacheBuilder
{
    public interface ITileUrlProvider
    {
        string ProviderCompanyName { get; }

        BingImagerySet[] GetImagerySets();

        BingImagerySet GetImagerySetByName(string name);

        Task<bool> CheckApiAvailabilityAsync();

        string ReadTileUrlFromWeb(string tileId, string layer);

        Copyright GetCopyrightData(Boundingbox boundingbox, int zoom, string layer);
    }

    public class Address
    {
        public string Street { get; set; }

        public string HouseNumber { get; set; }

        public string ZipCode { get; set; }

        public string Town { get; set; }

        public string OtherPlace { get; set; }
    }

    public interface ILocation
    {
        double? WestLongitude { get; }

        double? SouthLatitude { get; }

        double? EastLongitude { get; }

        double? NorthLatitude { get; }
    }

    public interface IGeoCodingService
    {
        ILocation GetLocationByQuery(Address address);
    }
}

namespace TileCacheBuilder.Model
{
    public class BingImagerySet
    {
        private static readonly BingImagerySet[] all =
        {
            new BingImagerySet("Aerial", "aerial", TileTheme.Hybrid),
            new BingImagerySet("Road", "road", TileTheme.LightTheme),
            new BingImagerySet("Road Dark", "roaddark", TileTheme.DarkTheme),
            new BingImagerySet("Road Grey", "roadgrey", TileTheme.GreyscaleTheme)
        };

        private BingImagerySet(string name, string webName, TileTheme theme)
        {
            Name = name;
            WebName = webName;
            Theme = theme;
        }

        public string Name { get; }

        public string WebName { get; }

        public TileTheme Theme { get; }

        internal static BingImagerySet[] All => all;

        public static BingImagerySet GetByName(string name) => all.FirstOrDefault(s => s.Name == name);
    }

    public static class TileProviderFactory
    {
        public static ITileUrlProvider[] GetTileProviders() => new ITileUrlProvider[] { new ConfiguredTileProvider(WebIntegrationConfigProvider.GetConfig(null).TileServerUrl) };

        public static IGeoCodingService GetGeoCodingProvider() => new ConfiguredGeoCodingService(WebIntegrationConfigProvider.GetConfig(null).GeoCodingUrl);
    }

    /// Tiles at "<base address>/<imagery set>/<z>/<x>/<y>.png".
    internal class ConfiguredTileProvider : ITileUrlProvider
    {
        private readonly string baseAddress;

        public ConfiguredTileProvider(string baseAddress)
        {
            this.baseAddress = baseAddress.TrimEnd('/');
        }

        public string ProviderCompanyName => new Uri(baseAddress).Host;

        public BingImagerySet[] GetImagerySets() => BingImagerySet.All;

        public BingImagerySet GetImagerySetByName(string name) => BingImagerySet.GetByName(name);

        public async Task<bool> CheckApiAvailabilityAsync()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                using (var response = await client.GetAsync(baseAddress).ConfigureAwait(false))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (HttpRequestException)
            {
                return false;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
        }

        public string ReadTileUrlFromWeb(string tileId, string layer) => $"{baseAddress}/{layer}{tileId}.png";

        public Copyright GetCopyrightData(Boundingbox boundingbox, int zoom, string layer) => new Copyright
        {
            Text = $"\u00a9 {ProviderCompanyName} {layer}",
            TermsOfUseLink = baseAddress
        };
    }

    /// Asks "<base address>?q=<address>" and reads the answer "west,south,east,north" (degrees).
    internal class ConfiguredGeoCodingService : IGeoCodingService
    {
        private readonly string baseAddress;

        public ConfiguredGeoCodingService(string baseAddress)
        {
            this.baseAddress = baseAddress;
        }

        public ILocation GetLocationByQuery(Address address)
        {
            var query = string.Join(" ", new[] { address.Street, address.HouseNumber, address.ZipCode, address.Town, address.OtherPlace }.Where(s => !string.IsNullOrWhiteSpace(s)));
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    var answer = client.GetStringAsync(baseAddress + "?q=" + Uri.EscapeDataString(query)).GetAwaiter().GetResult();
                    var parts = answer.Split(',');
                    if (parts.Length != 4)
                    {
                        return null;
                    }

                    var values = parts.Select(p => double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : (double?)null).ToArray();
                    return new Location { WestLongitude = values[0], SouthLatitude = values[1], EastLongitude = values[2], NorthLatitude = values[3] };
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
        }

        private class Location : ILocation
        {
            public double? WestLongitude { get; set; }

            public double? SouthLatitude { get; set; }

            public double? EastLongitude { get; set; }

            public double? NorthLatitude { get; set; }
        }
    }
}
