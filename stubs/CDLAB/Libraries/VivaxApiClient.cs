// Stand-in for the maker's SDK (CDLAB): client of the locator (Vivax) web API. It requests only paths under the configured base address: "token" for a bearer token, "surveys?from=&to=" and "surveys/<id>/records".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CDLAB.Core.Logs;
using Newtonsoft.Json;

namespace CDLAB.WinCan.VivaxApiClient
{
    /// <summary>
    /// The client requires an absolute base address. On its first request it gets a token from the
    /// token provider, which posts the user name and password, and keeps that token as the bearer
    /// header for every later request. A refused login (401 or 403) or a 401 on a request raises
    /// VivaxApiAuthorizationException, any other failure status raises VivaxApiException, and a
    /// successful body is read as JSON into surveys or records. The timeout is
    /// AuthenticationTimeoutInSeconds when that is positive, otherwise 30 seconds. BaseConfig's
    /// Decode reverses Encode when given the same scramble flag, and returns its input unchanged
    /// when that input is not valid Base64.
    /// </summary>
    public class VivaxApiClientOptions
    {
        public string BaseApiAddress { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public int AuthenticationTimeoutInSeconds { get; set; }

        public bool RefreshTokenAutomatically { get; set; }

        public string TiffCorrectionPath { get; set; }
    }

    public class Survey
    {
        public int id { get; set; }

        public string name { get; set; }

        public override string ToString() => name;
    }

    public class SurveyRecord
    {
        public int index { get; set; }

        public double latitude { get; set; }

        public double longitude { get; set; }

        public double altitudeMsl { get; set; }

        public double antennaHeight { get; set; }

        public double geoidSeparation { get; set; }

        public int datumWkid { get; set; }
    }

    public class VivaxApiException : Exception
    {
        public VivaxApiException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class VivaxApiAuthorizationException : VivaxApiException
    {
        public VivaxApiAuthorizationException(string message) : base(message)
        {
        }
    }

    /// Gets a bearer token by posting the user name and password to "<base address>token".
    public class VivaxApiTokenProvider
    {
        private readonly VivaxApiClientOptions options;
        private readonly ILogger logger;

        public VivaxApiTokenProvider(VivaxApiClientOptions options, ILogger logger)
        {
            this.options = options;
            this.logger = logger;
        }

        internal async Task<string> GetTokenAsync(HttpClient client)
        {
            var body = JsonConvert.SerializeObject(new { username = options.Username, password = options.Password });
            using (var response = await client.PostAsync("token", new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false))
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                {
                    throw new VivaxApiAuthorizationException($"Authentication of {options.Username} refused");
                }

                response.EnsureSuccessStatusCode();
                logger.Debug("Vivax API token received for {0}", options.Username);
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false))["token"];
            }
        }
    }

    public class VivaxApiClient
    {
        private readonly HttpClient client;
        private readonly VivaxApiTokenProvider tokenProvider;
        private readonly ILogger logger;

        public VivaxApiClient(VivaxApiClientOptions options, VivaxApiTokenProvider tokenProvider, ILogger logger)
        {
            if (!Uri.TryCreate(options.BaseApiAddress, UriKind.Absolute, out var baseAddress))
            {
                throw new VivaxApiException($"Invalid Vivax API address '{options.BaseApiAddress}'");
            }

            client = new HttpClient { BaseAddress = baseAddress, Timeout = TimeSpan.FromSeconds(options.AuthenticationTimeoutInSeconds > 0 ? options.AuthenticationTimeoutInSeconds : 30) };
            this.tokenProvider = tokenProvider;
            this.logger = logger;
        }

        public Task<List<Survey>> GetSurveys(DateTime from, DateTime to)
        {
            return GetAsync<List<Survey>>($"surveys?from={from.ToString("o", CultureInfo.InvariantCulture)}&to={to.ToString("o", CultureInfo.InvariantCulture)}");
        }

        public Task<List<SurveyRecord>> GetSurveyRecords(int surveyId)
        {
            return GetAsync<List<SurveyRecord>>($"surveys/{surveyId}/records");
        }

        private async Task<T> GetAsync<T>(string relativeUrl)
        {
            if (client.DefaultRequestHeaders.Authorization == null)
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await tokenProvider.GetTokenAsync(client).ConfigureAwait(false));
            }

            logger.Debug("Vivax API request {0}", relativeUrl);
            using (var response = await client.GetAsync(relativeUrl).ConfigureAwait(false))
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new VivaxApiAuthorizationException("Vivax API token refused");
                }

                if (!response.IsSuccessStatusCode)
                {
                    throw new VivaxApiException($"Vivax API answered {(int)response.StatusCode} for {relativeUrl}");
                }

                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
        }
    }
}

namespace WinCan.Database.Database
{
    /// Keeps stored passwords out of plain sight: Base64 of the UTF-8 text, reversed when scrambled.
    public static class BaseConfig
    {
        public static string Encode(string text, bool scramble)
        {
            var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return scramble ? Reverse(encoded) : encoded;
        }

        public static string Decode(string text, bool scramble)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(scramble ? Reverse(text) : text));
            }
            catch (FormatException)
            {
                return text;
            }
        }

        private static string Reverse(string text)
        {
            var chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }
}
