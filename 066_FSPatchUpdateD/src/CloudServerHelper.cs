/*
 * Talks to the patch server and reads local install state from the registry. GetTokenFromServer
 * gets a bearer token through a client-credentials form POST, and TryGetAsyncByToken sends that
 * token on a JSON GET against PatchUri, so a token has to be fetched first. The registry methods
 * report whether a product key holds values and which InstallVersion it records. Failures are
 * logged through PatchUpdateHelper.WriteLog; the token and registry methods swallow them and
 * return empty, false or null results, while the GET throws.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace FSPatchUpdateD
{
    public class CloudServerHelper
    {
        /// <summary>
        /// Both endpoints come from appSettings when present and from the built-in defaults
        /// otherwise; static initializers read them once per process.
        /// </summary>
        private static readonly string PatchTokenUri = ConfigurationManager.AppSettings["PatchTokenUri"] ?? "https://sso.vendor.example/connect/token";
        private static readonly string PatchUri = ConfigurationManager.AppSettings["PatchUri"] ?? "https://product.vendor.example";

        /// <summary>
        /// Returns a fresh, unpopulated model rather than null when the request fails, times out
        /// after 5 seconds, or answers with a status other than 200, so callers have to inspect the
        /// token fields.
        /// </summary>
        public static ServerTokenModelD GetTokenFromServer()
        {
            ServerTokenModelD serverTokenModelD = new ServerTokenModelD();
            string tokenUri = PatchTokenUri;
            try
            {
                // ServicePointManager is process-wide, so this also sets TLS 1.2 for every later
                // HttpWebRequest.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = WebRequest.Create(tokenUri) as HttpWebRequest;
                httpWebRequest.Timeout = 5000;
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";
                StringBuilder parameters = new StringBuilder();
                parameters.AppendFormat("&{0}={1}", "client_id", "YOUR_CLIENT_ID");
                parameters.AppendFormat("&{0}={1}", "client_secret", "YOUR_CLIENT_SECRET");
                parameters.AppendFormat("&{0}={1}", "grant_type", "client_credentials");
                using (StreamWriter requestWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    requestWriter.Write(parameters.ToString());
                }
                try
                {
                    using (HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse)
                    {
                        if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                        {
                            using (StreamReader myStreamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                            {
                                serverTokenModelD = JsonConvert.DeserializeObject<ServerTokenModelD>(myStreamReader.ReadToEnd());
                            }
                        }
                    }
                }
                catch (WebException webEx)
                {
                    // HttpWebRequest raises WebException for error statuses and timeouts, so
                    // server rejections end here and leave the empty model.
                    PatchUpdateHelper.WriteLog("Failed to get token response from server:" + webEx.Message);
                }
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("Failed to get token from server:" + ex.Message);
            }
            return serverTokenModelD;
        }
        /// <summary>
        /// Creates an HttpClient for each call and resolves uri relative to PatchUri, so "api/list"
        /// against a base with no path becomes base + "/api/list". It blocks on .Result, so
        /// transport failures surface as AggregateException, while non-success statuses are logged
        /// and rethrown carrying the status code.
        /// </summary>
        public static T TryGetAsyncByToken<T>(string uri, string token)
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(PatchUri);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                client.DefaultRequestHeaders.Add("jwtauth", "true");
                StringBuilder parameters = new StringBuilder();
                parameters.AppendFormat("{0}", uri);
                var response = client.GetAsync(parameters.ToString()).Result;
                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                PatchUpdateHelper.WriteLog("TryGetAsyncByToken Status Code: " + response.StatusCode);
                throw new Exception("TryGetAsyncByToken Status Code: " + response.StatusCode);
            }
        }

        /// <summary>
        /// Reports installed only when the 32-bit-view key exists and holds at least one value. The
        /// key is opened writable, so a process without write access gets an exception and
        /// therefore false.
        /// </summary>
        public static bool IsSoftwareInstalled()
        {
            try
            {
                var registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Torvoto\FStudio\2.8", true);
                if (registryKey != null)
                {
                    if (registryKey.ValueCount > 0)
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("IsSoftwareInstalled Exception===>" + ex.Message);
                return false;
            }
        }
        public static string GetSoftwareVersion()
        {
            try
            {
                string version = string.Empty;
                // Unlike IsSoftwareInstalled, this path uses the configured ProductName, so the
                // two methods can read different keys.
                var registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey($@"SOFTWARE\WOW6432Node\Torvoto\{PatchUpdateHelper.ProductName}\2.8", true);
                if (registryKey != null)
                {
                    if (registryKey.ValueCount > 0)
                    {
                        // A key with values but no InstallVersion makes GetValue return null and
                        // ToString throw, which the catch turns into null.
                        version = registryKey.GetValue("InstallVersion").ToString();
                        return version;
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("IsSoftwareInstalled Exception===>" + ex.Message);
                return null;
            }
        }
    }
}
