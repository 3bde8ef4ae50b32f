/*
 * Sends JSON-oriented HTTP requests to a server and turns the replies into typed results or
 * HttpResponseException errors. Every method builds and disposes its own HttpClient per call. All
 * but TryUploadAsync pick the base address from two app settings according to the product's
 * OemName and the shared static isOemMatic flag. A successful body is deserialized into T with
 * Json.NET, or returned as a string or true by the two upload methods. A failed status is
 * translated into an exception carrying either a fixed HTTP code or the code and message from an
 * ErrorCode JSON body.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace FenviDor.Hmi.HttpClientManager
{
    using Services = FenviDor.Services;
    public static class HttpClientHelper
    {
        /// <summary>
        /// Read once, when the class is first used, from the FBoxServer app setting; if the setting
        /// is missing the value is null, and the later new Uri(BaseUri) throws
        /// ArgumentNullException on every request routed here.
        /// </summary>
        private static readonly string BaseUri = System.Configuration.ConfigurationManager.AppSettings["FBoxServer"];
        /// <summary>
        /// Read once from the GlobalFBoxServer setting and used instead of BaseUri for the OEM
        /// cases tested in each method.
        /// </summary>
        private static readonly string GlobalBaseUri = System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"];

        /// <summary>
        /// Public mutable switch read on every request; it only matters when OemName is "306" or
        /// empty, since "305" routes to GlobalBaseUri whatever its value.
        /// </summary>
        public static bool isOemMatic = false;

        /// <summary>
        /// Shape expected in the body of error replies that carry a server error; Code is kept as
        /// text and later passed to int.Parse, so a missing or non-numeric code raises
        /// ArgumentNullException or FormatException instead of HttpResponseException.
        /// </summary>
        public class ErrorCode
        {
            public string Code { get; set; }
            public string Msg { get; set; }
        }

        /// <summary>
        /// GET with a query string built from param, returning the JSON reply deserialized into T.
        /// </summary>
        public static async Task<T> TryGetAsync<T>(string action, Dictionary<string, string> param)
        {
            using (var httpClient = new HttpClient())
            {
                // Base-address routing, repeated in the other methods: OemName "305" always uses
                // GlobalBaseUri; "306" or a null/empty OemName use it only while isOemMatic is
                // true; e.g. "306" with isOemMatic false falls through to BaseUri.
                if (Services.Fs.ProductInformation.OemName=="305")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if(isOemMatic&&Services.Fs.ProductInformation.OemName=="306")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && string.IsNullOrEmpty(Services.Fs.ProductInformation.OemName))
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else
                {
                    httpClient.BaseAddress = new Uri(BaseUri);
                }
                // Replaces any default Accept values so the server is asked for JSON only.
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                StringBuilder sb = new StringBuilder();
                // The "?" is always appended and each pair adds a trailing "&", so the single
                // character removed below is either the last "&" or, with no parameters, the lone
                // "?"; e.g. "api/x" with {a:"1", b:"x y"} becomes "api/x?a=1&b=x+y", and with none
                // stays "api/x".
                sb.AppendFormat("{0}?", action);
                if (param != null && param.Count > 0)
                {
                    foreach (var keyValuePair in param)
                    {
                        // Keys and values are both URL-encoded, so spaces become "+" and reserved
                        // characters such as "&" or "=" cannot break the pair structure.
                        sb.AppendFormat("{0}={1}&", HttpUtility.UrlEncode(keyValuePair.Key), HttpUtility.UrlEncode(keyValuePair.Value));
                    }
                    // Strips the trailing "&" left by the last pair.
                    sb.Remove(sb.Length - 1, 1);
                }
                else
                {
                    // Strips the "?" so a call without parameters requests the bare action path.
                    sb.Remove(sb.Length - 1, 1);
                }

                // The relative path is resolved against BaseAddress with standard Uri rules, so a
                // leading "/" in action replaces any path part of the configured server address.
                HttpResponseMessage response = await httpClient.GetAsync(sb.ToString());
                if (response.IsSuccessStatusCode)
                {
                    // Only the read and deserialization of a successful reply are guarded;
                    // malformed JSON or a type mismatch is logged with the (successful) status
                    // code and rethrown as code 0.
                    try
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<T>(resultStr);
                    }
                    catch (Exception)
                    {
                        ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                        throw new HttpResponseException(0, "Unknown Error.");
                    }
                }
                else
                {
                    // A 400 reply is expected to carry an ErrorCode body whose numeric Code and
                    // Msg become the exception's code and message; a body that is not that JSON
                    // lets the parsing exception escape instead.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                        throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // 401, 403 and 500 are reported with their HTTP number and an empty
                        // message, without reading the body.
                        throw new HttpResponseException(401, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        throw new HttpResponseException(403, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        throw new HttpResponseException(500, string.Empty);
                    }
                    else
                    {
                        // Any other failure, such as 404 or 502, is logged with its status and
                        // reported as code 0.
                        ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                        throw new HttpResponseException(0, "Unknown Error.");
                    }
                }
            }
        }

        //带token的get
        public static async Task<T> TryGetAsyncByToken<T>(string uri, string token)
        {
            // GET of a ready-made relative uri with a Bearer token header; it uses the same
            // routing and status mapping as the parameter overload, but a successful reply that
            // fails to deserialize propagates the Json.NET exception unwrapped.
            using (var httpClient = new HttpClient())
            {
                if (Services.Fs.ProductInformation.OemName == "305")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && Services.Fs.ProductInformation.OemName == "306")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && string.IsNullOrEmpty(Services.Fs.ProductInformation.OemName))
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else
                {
                    httpClient.BaseAddress = new Uri(BaseUri);
                }
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                //设置token
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                // The uri is sent exactly as given, so any query string must already be built and
                // encoded by the caller.
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0}", uri);

                HttpResponseMessage response = await httpClient.GetAsync(sb.ToString());
                if (response.IsSuccessStatusCode)
                {
                    var resultStr = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(resultStr);
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                        throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        throw new HttpResponseException(401, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        throw new HttpResponseException(403, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        throw new HttpResponseException(500, string.Empty);
                    }
                    else
                    {
                        ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                        throw new HttpResponseException(0, "Unknown Error.");
                    }
                }
            }
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="action">相对路径</param>
        public static async Task<T> TryGetAsync<T>(string action)
        {
            // GET of a ready-made path with no token and no query building; its failure mapping
            // differs from the other methods, as described at the status checks below.
            using (var httpClient = new HttpClient())
            {
                if (Services.Fs.ProductInformation.OemName == "305")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && Services.Fs.ProductInformation.OemName == "306")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && string.IsNullOrEmpty(Services.Fs.ProductInformation.OemName))
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else
                {
                    httpClient.BaseAddress = new Uri(BaseUri);
                }
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // action is used verbatim, so callers must encode any query string themselves.
                HttpResponseMessage response = await httpClient.GetAsync(action);
                if (response.IsSuccessStatusCode)
                {
                    var resultStr = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(resultStr);
                }
                else
                {
                    // Here a 403 body is also parsed as ErrorCode and its server code is used,
                    // rather than the fixed 403 the other methods throw.
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest || response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                        throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // A 401 keeps the fixed code 401 but takes its message from the body's
                        // Msg, so the body must be ErrorCode JSON for this branch to raise
                        // HttpResponseException.
                        var resultStr = await response.Content.ReadAsStringAsync();
                        var ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                        throw new HttpResponseException(401, ec.Msg);
                    }
                    else
                    {
                        // Since 500 has no branch in this method, a server error lands here and is
                        // reported as code 0 after logging.
                        ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                        throw new HttpResponseException(0, "Unknown Error.");
                    }
                }
            }
        }

        /// <summary>
        /// POST that sends param as a JSON body and deserializes the JSON reply into T.
        /// </summary>
        public static async Task<T> TryPostAsync<T>(string action, object param)
        {
            using (var httpClient = new HttpClient())
            {
                if (Services.Fs.ProductInformation.OemName == "305")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && Services.Fs.ProductInformation.OemName == "306")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && string.IsNullOrEmpty(Services.Fs.ProductInformation.OemName))
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else
                {
                    httpClient.BaseAddress = new Uri(BaseUri);
                }
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The JsonMediaTypeFormatter serializes param into the request body with an
                // application/json content type; the reply is read separately with Json.NET.
                HttpResponseMessage response = await httpClient.PostAsync(action, param, new JsonMediaTypeFormatter());
                if (response.IsSuccessStatusCode)
                {
                    // Deserialization failures on a successful reply are not caught here and reach
                    // the caller as Json.NET exceptions.
                    var resultStr = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(resultStr);
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                        throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        throw new HttpResponseException(401, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        throw new HttpResponseException(403, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        throw new HttpResponseException(500, string.Empty);
                    }
                    else
                    {
                        ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                        throw new HttpResponseException(0, "Unknown Error.");
                    }
                }
            }
        }

        /// <summary>
        /// 带token的post
        /// </summary>
        public static async Task<T> TryPostAsyncByToken<T>(string action, object param, string token)
        {
            // Same request and error mapping as TryPostAsync, with a Bearer token added to every
            // request sent by this client.
            using (var httpClient = new HttpClient())
            {
                if (Services.Fs.ProductInformation.OemName == "305")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && Services.Fs.ProductInformation.OemName == "306")
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else if (isOemMatic && string.IsNullOrEmpty(Services.Fs.ProductInformation.OemName))
                {
                    httpClient.BaseAddress = new Uri(GlobalBaseUri);

                }
                else
                {
                    httpClient.BaseAddress = new Uri(BaseUri);
                }
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The token is placed after the "Bearer" scheme as given, so it must be passed
                // without its own scheme prefix.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                HttpResponseMessage response = await httpClient.PostAsync(action, param, new JsonMediaTypeFormatter());
                if (response.IsSuccessStatusCode)
                {
                    var resultStr = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(resultStr);
                }
                else
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                        throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        throw new HttpResponseException(401, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        throw new HttpResponseException(403, string.Empty);
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        throw new HttpResponseException(500, string.Empty);
                    }
                    else
                    {
                        ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                        throw new HttpResponseException(0, "Unknown Error.");
                    }
                }
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="filePaths">文件绝对路径/文件名</param>
        public static async Task<string> TryUploadAsync(string baseUri, string action, Dictionary<string, string> filePaths, Dictionary<string, string> param)
        {
            // Unlike the other methods, the caller supplies the base address, so OemName and
            // isOemMatic have no effect here, and no Accept header is set.
            using (var httpClient = new HttpClient())
            {
                httpClient.BaseAddress = new Uri(baseUri);
                // The multipart body and the parts added to it are disposed together once the
                // request completes or throws.
                using (var content = new MultipartFormDataContent())
                {
                    // Each key is a local path whose whole file is read into memory, and each
                    // value is the file name sent for it; a missing file throws from ReadAllBytes
                    // before any request is made, and a null filePaths throws when the loop
                    // starts.
                    foreach (KeyValuePair<string, string> keyValuePair in filePaths)
                    {
                        var fileContent = new ByteArrayContent(System.IO.File.ReadAllBytes(keyValuePair.Key));
                        // File parts carry only a FileName in an "attachment" disposition, with no
                        // form field name.
                        fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                        {
                            FileName = keyValuePair.Value,
                        };
                        content.Add(fileContent);
                    }

                    // Every param value is sent as a UTF-8 text part whose disposition Name is the
                    // key; param must not be null.
                    foreach (KeyValuePair<string, string> keyValuePair in param)
                    {
                        var fileContent = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(keyValuePair.Value));
                        fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                        {
                            Name = keyValuePair.Key,
                        };
                        content.Add(fileContent);
                    }

                    // The reply is returned as the raw response string, with no JSON
                    // deserialization on success.
                    HttpResponseMessage response = await httpClient.PostAsync(action, content);
                    if (response.IsSuccessStatusCode)
                    {
                        var resultStr = await response.Content.ReadAsStringAsync();
                        return resultStr;
                    }
                    else
                    {
                        // Error statuses are mapped the same way as in TryPostAsync, with 400 read
                        // as an ErrorCode body.
                        if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            var resultStr = await response.Content.ReadAsStringAsync();
                            ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                            throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            throw new HttpResponseException(401, string.Empty);
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                        {
                            throw new HttpResponseException(403, string.Empty);
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                        {
                            throw new HttpResponseException(500, string.Empty);
                        }
                        else
                        {
                            ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                            throw new HttpResponseException(0, "Unknown Error.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uploads one file as multipart form data with its MD5 passed in the query string and a
        /// Bearer token; it returns true on success, and every failure is reported as
        /// HttpResponseException code 0.
        /// </summary>
        public static async Task<bool> UploadResponseMulitipart(string url, string md5, string filePath, string postData, string token)
        {
            // The catch at the end replaces any exception from this block, including the coded
            // HttpResponseException values thrown by the status branches, with code 0 "Unknown
            // Error.", so callers cannot tell a 401 from a missing file.
            try
            {
                StringBuilder sb = new StringBuilder();
                // md5 is appended without URL encoding as the only query parameter; e.g. url
                // "api/upload" with md5 "abc" gives "api/upload?md5=abc".
                sb.AppendFormat("{0}?", url);
                sb.AppendFormat("md5={0}", md5);
                using (var httpClient = new HttpClient())
                {
                    if (Services.Fs.ProductInformation.OemName == "305")
                    {
                        httpClient.BaseAddress = new Uri(GlobalBaseUri);

                    }
                    else if (isOemMatic && Services.Fs.ProductInformation.OemName == "306")
                    {
                        httpClient.BaseAddress = new Uri(GlobalBaseUri);

                    }
                    else if (isOemMatic && string.IsNullOrEmpty(Services.Fs.ProductInformation.OemName))
                    {
                        httpClient.BaseAddress = new Uri(GlobalBaseUri);

                    }
                    else
                    {
                        httpClient.BaseAddress = new Uri(BaseUri);
                    }
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // postData is not placed into the request; only the file part and the md5
                    // query value are sent.
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    using (var content = new MultipartFormDataContent())
                    {
                        // The form file name drops the extension; e.g. "C:\data\fw.bin" is sent as
                        // "fw".
                        var fileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                        var fileContent = new ByteArrayContent(System.IO.File.ReadAllBytes(filePath));
                        // The file part's own Content-Type header is set before it is added under
                        // the form field name "file".
                        fileContent.Headers.Add("Content-Type", "multipart/form-data");
                        content.Add(fileContent, "file", fileName);

                        var response = await httpClient.PostAsync(sb.ToString(), content);
                        // The body of a successful reply is read but not inspected, so any 2xx
                        // status counts as success.
                        if (response.IsSuccessStatusCode)
                        {
                            var resultStr = await response.Content.ReadAsStringAsync();
                            return true;
                        }
                        else
                        {
                            // These coded exceptions do not reach the caller, because the
                            // surrounding catch rethrows them all as code 0.
                            if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                            {
                                var resultStr = await response.Content.ReadAsStringAsync();
                                ErrorCode ec = JsonConvert.DeserializeObject<ErrorCode>(resultStr);
                                throw new HttpResponseException(int.Parse(ec.Code), ec.Msg);
                            }
                            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                throw new HttpResponseException(401, string.Empty);
                            }
                            else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                            {
                                throw new HttpResponseException(403, string.Empty);
                            }
                            else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                            {
                                throw new HttpResponseException(500, string.Empty);
                            }
                            else
                            {
                                ICSharpCode.Core.LoggingService.Error("Unknown Error. Status Code: " + response.StatusCode.ToString());
                                throw new HttpResponseException(0, "Unknown Error.");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The original exception is discarded here, so its details are neither logged nor
                // attached to the new one.
                throw new HttpResponseException(0, "Unknown Error.");
            }
        }
    }
}
