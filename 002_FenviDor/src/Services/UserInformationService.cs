/*
 * Uploads a description of this machine and product to remote services and posts periodic
 * check-ins with usage data. CheckInToCloud is the entry point. It keeps a JSON record of instance
 * ids and hardware and software hashes in the config directory. It uploads fresh details when that
 * record is missing or a hash has changed, and it posts a check-in at most once per local calendar
 * day. Upload and check-in requests first obtain an authorization string through
 * GetAuthorizationToken, which posts client credentials to the token server and stores the reply
 * as XML. Hardware details come from WMI queries, software details from Environment and
 * Fs.ProductInformation, and running time from a JSON cache that RecordRunningTime updates.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Configuration;
using System.Management;
using FenviDor.Services.EventLog;
using FenviDor.Utility;
using ICSharpCode.Core;
using System.Linq;
using System.Collections.Generic;

namespace FenviDor.Services
{
    public static class UserInformationService
    {
        /// <summary>
        /// Endpoint addresses are read once from appSettings when the class is first used. A
        /// missing key leaves the field null.
        /// </summary>
        private static readonly string GetInformationTokenUri = ConfigurationManager.AppSettings["InformationTokenServer"];
        private static readonly string UploadInformationUri = ConfigurationManager.AppSettings["InformationUploadServer"];
        private static readonly string ChenkinInformationUri = ConfigurationManager.AppSettings["InformationCheckinServer"];
        /// <summary>
        /// Both files live in PropertyService.ConfigDirectory. The XML file holds the stored token,
        /// and the JSON file holds the FStudioInformationDto record that CheckInToCloud reads and
        /// rewrites.
        /// </summary>
        private static string tokenInformationPath = System.IO.Path.Combine(PropertyService.ConfigDirectory, "InformationToken.xml");
        private static string UserInformationPath = System.IO.Path.Combine(PropertyService.ConfigDirectory, "Information.json");

        /// <summary>
        /// Runs one of three paths. With no record it registers and writes a new one. When a hash
        /// differs it re-uploads, adopts any new ids and rewrites the record. Otherwise it only
        /// checks in once per day.
        /// </summary>
        public static void CheckInToCloud()
        {
            var userIformationPath = UserInformationPath;
            try
            {
                // First run: no record exists, so fresh machine details are uploaded and the ids
                // the server returns are used.
                if (!File.Exists(userIformationPath))
                {
                    // With isReadDoc false, the payload is built from freshly gathered details and
                    // carries no stored ids.
                    var result = UploadUserInfoLog(false);
                    CheckinInfo(result);
                    var hardwareInfo = UserInformationService.GetHardwareInfo();
                    var softwareInfo = UserInformationService.GetSoftwareInfo();

                    // The hashes are stored so later runs can detect a change. For example, CPU
                    // name C with 17179869184 bytes of memory hashes the string "C_17179869184".
                    // The software hash joins platform, OS version, product name and product
                    // version with underscores.
                    var initializeFStudioInformationDto = new FStudioInformationDto
                    {
                        HardwareInstanceId = result.HardwareInstanceId,
                        ProductInstanceId = result.ProductInstanceId,
                        LastCheckTime = DateTime.Now,
                        HardwareHash = ComputeMd5Hash($"{hardwareInfo.CpuInfo}_{hardwareInfo.MemoryTotal}"),
                        SoftwareHash = ComputeMd5Hash(softwareInfo.OsPlatform + "_" + softwareInfo.OsPlatformVersion + "_" +
                                                softwareInfo.ProductSoftwareName + "_" + softwareInfo.ProductSoftwareVersion),
                    };

                    File.WriteAllText(userIformationPath, JsonConvert.SerializeObject(initializeFStudioInformationDto));
                    return;
                }

                // Existing record: both hashes are rebuilt from current details. The stored ids go
                // only into the info objects, and the hashes do not include them.
                var existFStudioInformationDto = JsonConvert.DeserializeObject<FStudioInformationDto>(File.ReadAllText(userIformationPath));

                var hardwareInfoEx = UserInformationService.GetHardwareInfo(existFStudioInformationDto.HardwareInstanceId);
                var softwareInfoEx = UserInformationService.GetSoftwareInfo(existFStudioInformationDto.ProductInstanceId);
                var currentHardwareHash = ComputeMd5Hash($"{hardwareInfoEx.CpuInfo}_{hardwareInfoEx.MemoryTotal}");
                var currentSoftwareHash = ComputeMd5Hash(softwareInfoEx.OsPlatform + "_" + softwareInfoEx.OsPlatformVersion + "_" +
                                               softwareInfoEx.ProductSoftwareName + "_" + softwareInfoEx.ProductSoftwareVersion);

                // A change in either hash triggers a new upload.
                if (!existFStudioInformationDto.HardwareHash.Equals(currentHardwareHash) ||
                    !existFStudioInformationDto.SoftwareHash.Equals(currentSoftwareHash))
                {

                    // Because isReadDoc is false, the record is passed in but its ids are not put
                    // into the payload.
                    var response = UploadUserInfoLog(false, existFStudioInformationDto);
                    // Only the id whose hash changed is replaced, and only when the server
                    // answered. For example, a new memory size swaps HardwareInstanceId but keeps
                    // ProductInstanceId. The stored hashes are then updated to the current ones.
                    existFStudioInformationDto.HardwareInstanceId = existFStudioInformationDto.HardwareHash.Equals(currentHardwareHash) || response == null ? existFStudioInformationDto.HardwareInstanceId : response.HardwareInstanceId;
                    existFStudioInformationDto.ProductInstanceId = existFStudioInformationDto.SoftwareHash.Equals(currentSoftwareHash) || response == null ? existFStudioInformationDto.ProductInstanceId : response.ProductInstanceId;
                    existFStudioInformationDto.HardwareHash = currentHardwareHash;
                    existFStudioInformationDto.SoftwareHash = currentSoftwareHash;

                    // Check-in runs at most once per local calendar day. LastCheckTime is updated
                    // whatever CheckinInfo returns, and CheckinInfo(null) sends nothing.
                    if (!existFStudioInformationDto.LastCheckTime.Date.Equals(DateTime.Now.Date))
                    {
                        CheckinInfo(response);
                        existFStudioInformationDto.LastCheckTime = DateTime.Now;
                    }

                    File.WriteAllText(userIformationPath, JsonConvert.SerializeObject(existFStudioInformationDto));
                }
                else
                {
                    // Unchanged machine: check in with the stored ids once per day, and rewrite
                    // the record only on that day's first call.
                    if (!existFStudioInformationDto.LastCheckTime.Date.Equals(DateTime.Now.Date))
                    {
                        CheckinInfo(new ResponseJsonDto
                        {
                            HardwareInstanceId = existFStudioInformationDto.HardwareInstanceId,
                            ProductInstanceId = existFStudioInformationDto.ProductInstanceId
                        });
                        existFStudioInformationDto.LastCheckTime = DateTime.Now;
                        File.WriteAllText(userIformationPath, JsonConvert.SerializeObject(existFStudioInformationDto));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure removes the record, so the next call takes the first-run path and
                // registers again.
                File.Delete(userIformationPath);
                LoggingService.Error("Send to checkin ===>" +ex);
            }
            
        }

        /// <summary>
        /// Posts the registration JSON to the upload endpoint. On a 200 or 204 reply it returns the
        /// ids parsed from the body. It returns null when no token was obtained or when the request
        /// fails; failures are logged.
        /// </summary>
        public static ResponseJsonDto UploadUserInfoLog(bool isReadDoc, FStudioInformationDto fStudioInformationDto = null)
        {
            // The payload is built before the try block, so an error while gathering WMI data
            // propagates to the caller.
            var informationString = InformationToJson(isReadDoc, fStudioInformationDto);

            try
            {
                string token = GetAuthorizationToken();
                if (!string.IsNullOrWhiteSpace(token))
                {
                    var request = (HttpWebRequest)WebRequest.Create(UploadInformationUri);
                    // The timeout is 60000 ms, against 5000 ms for the token request.
                    request.Timeout = 60000;
                    request.Method = "POST";
                    // The Authorization value is token_type and access_token joined by a space, as
                    // built in GetAuthorizationToken.
                    request.Headers = new WebHeaderCollection
                    {
                        ["Authorization"] = token,
                        ["jwtauth"] = "true"
                    };
                    request.ContentType = "application/json; charset=utf-8";
                    var jsonString = informationString;
                    var sendData = Encoding.UTF8.GetBytes(jsonString);
                    // ContentLength is the UTF-8 byte count rather than the character count, so
                    // non-ASCII text is sized correctly.
                    request.ContentLength = sendData.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(sendData, 0, sendData.Length);
                    }

                    try
                    {
                        using (var response = (HttpWebResponse)request.GetResponse())
                        {
                            if (response.StatusCode == HttpStatusCode.NoContent || response.StatusCode == HttpStatusCode.OK)
                            {
                                using (var sr = new StreamReader(response.GetResponseStream()))
                                {
                                    var result = sr.ReadToEnd();
                                    return JsonConvert.DeserializeObject<ResponseJsonDto>(result);
                                }
                            }
                        }
                    }
                    catch (WebException webex)
                    {
                        // An error response still carries a body, and that body is read and logged
                        // as the server's message.
                        var streamReader = new StreamReader(((HttpWebResponse)webex.Response).GetResponseStream(),
                            Encoding.UTF8);
                        Fs.LoggingService.Error("Failed to upload event log to server:" + streamReader.ReadToEnd());
                    }
                    catch (Exception ex)
                    {
                        Fs.LoggingService.Error("Failed to upload event log to server:", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("Failed to send crash info to server:", ex);
            }
            return null;
        }

        /// <summary>
        /// Posts the check-in body for the response's ProductInstanceId and returns true only for a
        /// 200 or 204 reply. A null argument or an empty ProductInstanceId sends nothing and
        /// returns false.
        /// </summary>
        public static bool CheckinInfo(ResponseJsonDto userInformationStr)
        {
            var result = false;

            try
            {
                if (userInformationStr != null && userInformationStr.ProductInstanceId != Guid.Empty)
                {
                    string token = GetAuthorizationToken();
                    if (!string.IsNullOrWhiteSpace(token))
                    {
                        var request = (HttpWebRequest)WebRequest.Create(ChenkinInformationUri);
                        request.Timeout = 60000;
                        request.Method = "POST";
                        request.Headers = new WebHeaderCollection
                        {
                            ["Authorization"] = token,
                            ["jwtauth"] = "true"
                        };
                        request.ContentType = "application/json; charset=utf-8";
                        // The body depends only on ProductInstanceId. HardwareInstanceId is not
                        // sent with the check-in.
                        var jsonString = GetCheckInfo(userInformationStr.ProductInstanceId);
                        var sendData = Encoding.UTF8.GetBytes(jsonString);
                        request.ContentLength = sendData.Length;
                        using (var stream = request.GetRequestStream())
                        {
                            stream.Write(sendData, 0, sendData.Length);
                        }

                        try
                        {
                            using (var response = (HttpWebResponse)request.GetResponse())
                            {
                                result = response.StatusCode == HttpStatusCode.NoContent ||
                                         response.StatusCode == HttpStatusCode.OK;
                            }
                        }
                        catch (WebException webex)
                        {
                            var streamReader = new StreamReader(((HttpWebResponse)webex.Response).GetResponseStream(),
                                Encoding.UTF8);
                            Fs.LoggingService.Error("Failed to Checkin event log to server:" + streamReader.ReadToEnd());
                        }
                        catch (Exception ex)
                        {
                            Fs.LoggingService.Error("Failed to Checkin event log to server:", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("Checkin Failed to send crash info to server:", ex);
            }

            // After a successful check-in the stored usage records are cleared, since GetCheckInfo
            // has just included them. On failure they stay for the next attempt.
            if (result)
            {
                UsageInfoHelper.ClearAllUsageInfos();
            }

            return result;
        }

        /// <summary>
        /// Serialises a CheckInDto whose CheckInData holds two entries. TotalRunningTime is in
        /// seconds: 0 when there is no cache and -1 on a read error. UsageInfo is hex text, empty
        /// when there are no records.
        /// </summary>
        public static string GetCheckInfo(Guid id)
        {
            var returnData = JsonConvert.SerializeObject(new CheckInDto()
            {
                ProductInstanceId = id,
                CheckInData = new Dictionary<string, object>
                {
                    {"TotalRunningTime", GetTotalRunningTime() },
                    {"UsageInfo", GetUsageInfo() }
                }
            });

            return returnData;
        }

        /// <summary>
        /// Requests a new token from the server on each call, saves it as XML and returns
        /// "token_type access_token". It returns an empty string when the server gave no
        /// access_token, and callers then skip their request.
        /// </summary>
        public static string GetAuthorizationToken()
        {
            var token = string.Empty;
            if (string.IsNullOrEmpty(token))
            {
                var serverTokenModel = GetTokenFromServer();
                if (serverTokenModel != null && !string.IsNullOrWhiteSpace(serverTokenModel.access_token))
                {
                    SaveTokenToLocal(serverTokenModel);
                    token = serverTokenModel.token_type + " " + serverTokenModel.access_token;
                }
            }

            return token;
        }

        /// <summary>
        /// Reads the stored XML token and returns "TokenType AccessToken" only while the stored
        /// expiry lies after the current UTC time. Otherwise, or when reading fails (which is
        /// logged), it returns an empty string.
        /// </summary>
        private static string GetTokenFromLocal()
        {
            var tokenModel = "";

            var localTokenPath = tokenInformationPath;
            if (System.IO.File.Exists(localTokenPath))
            {
                try
                {
                    var xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(localTokenPath);

                    var xs = new System.Xml.Serialization.XmlSerializer(typeof(LocalTokenModel));
                    using (var ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(xmlDoc.InnerXml)))
                    {
                        using (var reader = new System.IO.StreamReader(ms, Encoding.UTF8))
                        {
                            var token = (LocalTokenModel)xs.Deserialize(reader);
                            if (!string.IsNullOrWhiteSpace(token?.ExpiresTime))
                            {
                                // DateTime.Parse uses the current culture, matching the
                                // culture-dependent ToString used in SaveTokenToLocal.
                                var expiresTime = DateTime.Parse(token.ExpiresTime);
                                if (System.DateTime.Compare(DateTime.UtcNow, expiresTime) < 0)
                                {
                                    tokenModel = token.TokenType + " " + token.AccessToken;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Fs.LoggingService.Error("Failed to get token from local:", ex);
                }
            }

            return tokenModel;
        }

        /// <summary>
        /// Stores the token with an absolute UTC expiry; for example, expires_in 3600 gives a time
        /// one hour after now. The old file is deleted before the new one is written. Failures are
        /// logged and not rethrown.
        /// </summary>
        private static void SaveTokenToLocal(ServerTokenModel serverToken)
        {
            try
            {
                var localToken = new LocalTokenModel
                {
                    AccessToken = serverToken.access_token,
                    TokenType = serverToken.token_type,
                    ExpiresTime = DateTime.UtcNow.AddSeconds(serverToken.expires_in).ToString()
                };
                var localTokenPath = tokenInformationPath;

                System.IO.File.Delete(localTokenPath);

                // The token is serialised to memory first, then reloaded as an XmlDocument and
                // saved to the path.
                using (var stream = new System.IO.MemoryStream())
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(localToken.GetType());
                    serializer.Serialize(stream, localToken);
                    stream.Position = 0;
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        var xml = reader.ReadToEnd();
                        var xmlDoc = new System.Xml.XmlDocument();
                        xmlDoc.LoadXml(xml);
                        xmlDoc.Save(localTokenPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("Failed to save token to local:", ex);
            }

        }

        /// <summary>
        /// Get token from server
        /// </summary>
        /// <returns></returns>
        private static ServerTokenModel GetTokenFromServer()
        {
            // Starts from an empty model, so a failed request or a status other than 200 yields a
            // non-null object with a null access_token, which GetAuthorizationToken treats as no
            // token.
            var tokenModel = new ServerTokenModel();

            var requestUrl = GetInformationTokenUri;

            try
            {
                // This setting is process-wide and applies to later ServicePointManager-managed
                // connections, not just this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                
                var request = (HttpWebRequest)WebRequest.Create(requestUrl);
                request.Timeout = 5000;
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                // The body is a form-encoded client-credentials grant built with AppendFormat.
                var sb = new StringBuilder();
                sb.AppendFormat("&{0}={1}", "client_id", "<client-id>");
                sb.AppendFormat("&{0}={1}", "client_secret", "<client-secret>");
                sb.AppendFormat("&{0}={1}", "grant_type", "client_credentials");
                using (var sw = new StreamWriter(request.GetRequestStream()))
                {
                    sw.Write(sb.ToString());
                }

                try
                {
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                            {
                                var result = sr.ReadToEnd();
                                tokenModel = JsonConvert.DeserializeObject<ServerTokenModel>(result);
                            }
                        }
                    }
                }
                catch (System.Net.WebException ex)
                {
                    Fs.LoggingService.Error("Failed to get token response from server:", ex);
                }
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("Failed to get token from server:", ex);
            }

            return tokenModel;
        }

        /// <summary>
        /// Returns the Name of the last processor WMI lists, or an empty string when none is
        /// returned. On machines with several processors, earlier names are overwritten.
        /// </summary>
        private static string GetCpuInfo()
        {
            var cpuInfo = "";
            var searcher = new ManagementObjectSearcher("Select * from Win32_Processor");
            foreach (var o in searcher.Get())
            {
                var queryObj = (ManagementObject) o;
                cpuInfo = queryObj["Name"].ToString();
            }

            searcher.Dispose();

            return cpuInfo;
        }

        /// <summary>
        /// Sums Capacity in bytes over all Win32_PhysicalMemory modules; for example, two 8 GiB
        /// modules give 17179869184.
        /// </summary>
        private static long GetMemoryTotal()
        {
            long totalSize = 0;
            var physicalCapacity = new ManagementClass("Win32_PhysicalMemory");
            var physicalMemoryInstances = physicalCapacity.GetInstances();
            double m = 0;
            var i = 0;
            foreach (ManagementObject mod in physicalMemoryInstances)
            {
                i++;
                // Dividing by 1.0 and rounding to one decimal leave the whole-byte value unchanged
                // before it is added.
                m = Math.Round((long.Parse(mod.Properties["Capacity"].Value.ToString()) / 1.0), 1);
                totalSize += Convert.ToInt64(m);
            }

            physicalMemoryInstances.Dispose();
            physicalCapacity.Dispose();

            return totalSize;
        }

        /// <summary>
        /// With isReadDoc true and a record supplied, the stored ids go into the hardware and
        /// software objects. Otherwise both ids stay null.
        /// </summary>
        private static string InformationToJson(bool isReadDoc, FStudioInformationDto fStudioInformationDto = null)
        {
            ClientRegistrationDto registrationData = new ClientRegistrationDto();
            if (isReadDoc && fStudioInformationDto != null)
            {
                registrationData.HardwareInfo = UserInformationService.GetHardwareInfo(fStudioInformationDto.HardwareInstanceId);
                registrationData.SoftwareInfo = UserInformationService.GetSoftwareInfo(fStudioInformationDto.ProductInstanceId);
            }
            else
            {
                registrationData.HardwareInfo = UserInformationService.GetHardwareInfo();
                registrationData.SoftwareInfo = UserInformationService.GetSoftwareInfo();
            }
            return JsonConvert.SerializeObject(registrationData);
        }

        /// <summary>
        /// The Key entry in Detail is the same MD5 value that CheckInToCloud stores as the hardware
        /// hash.
        /// </summary>
        public static HardwareInfoDto GetHardwareInfo(Guid? id = null)
        {
            var hardwareInfo = new HardwareInfoDto();
            hardwareInfo.Id = id;
            hardwareInfo.CpuInfo = GetCpuInfo();
            hardwareInfo.MemoryTotal = GetMemoryTotal();
            hardwareInfo.Detail = new Dictionary<string, object>
            {
                { "MachineName", Environment.MachineName },
                { "Key" , UserInformationService.ComputeMd5Hash($"{hardwareInfo.CpuInfo}_{hardwareInfo.MemoryTotal}") },
                { "PNPDeviceID" , UserInformationService.GetVideoPNPID()}
            };
            return hardwareInfo;
        }

/// <summary>
/// Like GetCpuInfo, returns the PNPDeviceID of the last video controller WMI lists, or an empty
/// string when there is none.
/// </summary>
public static string GetVideoPNPID()
        {
            string strDes = string.Empty;  // 描述

            // 获取相关WMI
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_VideoController");
            foreach (ManagementObject obj in searcher.Get())
            {
                strDes = obj["PNPDeviceID"].ToString();
            }
            searcher.Dispose();
            return strDes;
        }

        /// <summary>
        /// Platform and version come from Environment.OSVersion. The product name appears both as
        /// ProductSoftwareName and as FSFullName in the detail dictionary.
        /// </summary>
        public static SoftwareInfoDto GetSoftwareInfo(Guid? id = null)
        {
            var softwareInfo = new SoftwareInfoDto();
            OperatingSystem os = Environment.OSVersion;
            softwareInfo.Id = id;
            softwareInfo.OsPlatform = os.Platform.ToString();
            softwareInfo.OsPlatformVersion = os.Version.ToString();
            softwareInfo.ProductSoftwareName = Fs.ProductInformation.ProductName;
            softwareInfo.ProductSoftwareVersion = Fs.ProductInformation.Version.ToString();
            softwareInfo.ProductDetail = new Dictionary<string, object>
            {
                { "UserName", Environment.UserName },
                {"FSFullName", Fs.ProductInformation.ProductName}
            };
            return softwareInfo;
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, or null for null
        /// input.
        /// </summary>
        private static string ComputeMd5Hash(string input)
        {
            if (input == null)
            {
                return null;
            }

            var data = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
            var sb = new StringBuilder();
            for (var i = 0; i < data.Count(); i++)
            {
                sb.Append(data[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the stored seconds from RunningCache.json. It returns 0 when the file is missing
        /// or deserialises to null, and -1 on any read or parse error, a value distinct from a real
        /// zero.
        /// </summary>
        private static double GetTotalRunningTime()
        {
            try
            {
                var path = Path.Combine(PropertyService.ConfigDirectory, "RunningCache.json");
                if (File.Exists(path))
                {
                    var cache = JsonConvert.DeserializeObject<FSRunningCache>(File.ReadAllText(path));
                    if (cache != null)
                    {
                        return cache.TotalSeconds;
                    }

                    return 0;
                }

                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Joins the records with commas inside braces and hex-encodes the ASCII bytes; for
        /// example, records a and b give "{a,b}", which is sent as 7B612C627D. Non-ASCII characters
        /// become '?' (3F), and any error yields an empty string.
        /// </summary>
        private static string GetUsageInfo()
        {
            var returnString = string.Empty;
            try
            {
                var usageLogs = UsageInfoHelper.GetAllUsageInfos();
                if (usageLogs != null && usageLogs.Count > 0)
                {
                    var info = new StringBuilder();
                    info.Append("{").Append(string.Join(",", usageLogs)).Append("}");
                    returnString = BitConverter.ToString(Encoding.ASCII.GetBytes(info.ToString())).Replace("-", string.Empty);
                }
            }
            catch { }

            return returnString;
        }

        /// <summary>
        /// Adds this process's CPU time so far (TotalProcessorTime, not wall-clock time) to the
        /// stored total and rewrites the cache. It returns false on any error.
        /// </summary>
        public static bool RecordRunningTime()
        {
            try
            {
                var path = Path.Combine(PropertyService.ConfigDirectory, "RunningCache.json");
                var oldSeconds = 0.0;
                if (File.Exists(path))
                {
                    oldSeconds = JsonConvert.DeserializeObject<FSRunningCache>(File.ReadAllText(path)).TotalSeconds;
                }

                var curTime = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
                var cache = new FSRunningCache
                {
                    TotalSeconds = oldSeconds + curTime.TotalSeconds
                };

                File.WriteAllText(path, JsonConvert.SerializeObject(cache));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Upload payload that InformationToJson serialises.
    /// </summary>
    public class ClientRegistrationDto
    {
        public HardwareInfoDto HardwareInfo { get; set; }
        public SoftwareInfoDto SoftwareInfo { get; set; }
    }

    /// <summary>
    /// Id is null on an upload built without a record.
    /// </summary>
    public class HardwareInfoDto
    {
        public Guid? Id { get; set; }
        public string CpuInfo { get; set; }
        public long MemoryTotal { get; set; }
        public Dictionary<string, object> Detail { get; set; }
    }

    public class SoftwareInfoDto
    {
        public Guid? Id { get; set; }
        public string OsPlatform { get; set; }
        public string OsPlatformVersion { get; set; }
        public string ProductSoftwareName { get; set; }
        public string ProductSoftwareVersion { get; set; }
        public Dictionary<string, object> ProductDetail { get; set; }
    }

    /// <summary>
    /// Body of the check-in request, built by GetCheckInfo.
    /// </summary>
    public class CheckInDto
    {
        public Guid ProductInstanceId { get; set; }
        public Dictionary<string, object> CheckInData { get; set; }
    }

    /// <summary>
    /// Ids parsed from the upload endpoint's reply. A missing field stays Guid.Empty, and
    /// CheckinInfo treats an empty ProductInstanceId as nothing to send.
    /// </summary>
    public class ResponseJsonDto
    {
        public Guid ProductInstanceId { get; set; }
        public Guid HardwareInstanceId { get; set; }
    }

    /// <summary>
    /// Record persisted as Information.json. Its hashes detect machine changes between runs, and
    /// LastCheckTime limits check-ins to one per day.
    /// </summary>
    public class FStudioInformationDto
    {
        public Guid ProductInstanceId { get; set; }
        public Guid HardwareInstanceId { get; set; }
        public DateTime LastCheckTime { get; set; }
        public string HardwareHash { get; set; }
        public string SoftwareHash { get; set; }
    }

    /// <summary>
    /// Shape of RunningCache.json, holding the accumulated seconds.
    /// </summary>
    public class FSRunningCache
    {
        public double TotalSeconds { get; set; }
    }
}
