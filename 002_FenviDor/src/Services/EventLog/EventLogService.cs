/*
 * Reports client events to a remote log service over HTTP. UploadEventLog gets a token, serializes
 * an InternalEventLogItem with machine, version and user details to JSON, and POSTs it with that
 * token. Tokens come from a client-credentials request to one of two configured endpoints, chosen
 * by whether the caller passes "log". Each token received is also written, with its expiry, to one
 * XML file per endpoint under the config directory. GetTokenFromLocal reads such a file back and
 * returns the token only before that expiry. Failures are logged through Fs.LoggingService and
 * become false or empty results.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using FenviDor;
using Newtonsoft.Json;
using ICSharpCode.Core;

namespace FenviDor.Services.EventLog
{
	public static class EventLogService
	{
		/// <summary>
		/// Read once from appSettings when the class is first used; a missing key leaves null, and
		/// the failure when a request is created is caught and logged.
		/// </summary>
		private static readonly string GetTokenUri = ConfigurationManager.AppSettings["EventLogTokenServer"];
		private static readonly string UploadLogUri = ConfigurationManager.AppSettings["EventLogUploadServer"];
		/// <summary>
		/// Token file for the "log" endpoint; tokenGlobalPath is used for every other token kind.
		/// </summary>
		private static string filePath = Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "EventLogToken.xml");
		private static readonly string GetUserTokenUri = ConfigurationManager.AppSettings["UserInfoTokenServer"];
		private static string tokenGlobalPath = Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, "GlobalToken.xml");
		/// <summary>
		/// Returns true only for 200 OK or 204 No Content. No token, a network error, an error
		/// status (which HttpWebRequest raises as WebException) or any other exception gives false
		/// after logging. errorCode defaults to "400", and info is sent as UserData and may be
		/// null.
		/// </summary>
		public static bool UploadEventLog(EnumEventSeverityType severityType, string callStack, string errorCode = "400", string attachmentId = "", UserInfo info = null)
		{
			bool flag = false;
			try
			{
				string authorizationToken = EventLogService.GetAuthorizationToken("log");
				// Without a token no request is sent and the result stays false.
				if (!string.IsNullOrWhiteSpace(authorizationToken))
				{
					HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(EventLogService.UploadLogUri);
					// 60000 ms, a one-minute limit for the upload.
					httpWebRequest.Timeout = 60000;
					httpWebRequest.Method = "POST";
					WebHeaderCollection headers = httpWebRequest.Headers;
					headers["Authorization"] = authorizationToken;
					headers["jwtauth"] = "true";
					httpWebRequest.Headers = headers;
					httpWebRequest.ContentType = "application/json; charset=utf-8";
					string eventLogStr = EventLogService.GetEventLogStr(severityType, callStack, errorCode, attachmentId, info);
					byte[] bytes = Encoding.UTF8.GetBytes(eventLogStr);
					// ContentLength must be the UTF-8 byte count, not the string length; a body
					// with any non-ASCII character makes the two differ.
					httpWebRequest.ContentLength = (long)bytes.Length;
					using (Stream requestStream = httpWebRequest.GetRequestStream())
					{
						requestStream.Write(bytes, 0, bytes.Length);
					}
					try
					{
						using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
						{
							// Any other success status, such as 201, still yields false.
							flag = (httpWebResponse.StatusCode == HttpStatusCode.NoContent || httpWebResponse.StatusCode == HttpStatusCode.OK);
						}
					}
					catch (WebException ex)
					{
						// For an error status, the server's response body is read and logged as
						// the failure detail.
						StreamReader streamReader = new StreamReader(((HttpWebResponse)ex.Response).GetResponseStream(), Encoding.UTF8);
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
			return flag;
		}

		private static string GetEventLogStr(EnumEventSeverityType SeverityType, string callStack, string errorCode, string attachmentId, UserInfo userInfo)
		{
			string productName = Fs.ProductInformation.ProductName;
			// Builds the upload body; ClientId is the machine's host name and ClientVersion is the
			// entry assembly's informational version.
			return JsonConvert.SerializeObject(new InternalEventLogItem
			{
				SeverityType = SeverityType,
				ClientId = Dns.GetHostName(),
				ClientType = EnumClientType.Client,
				ErrorCode = errorCode,
				ErrorStack = callStack,
				ClientVersion = EventLogService.GetAppVersionStr(),
				ApplicationId = productName,
				Detail = EventLogService.GetVersionInformationCollection(),
				UserData = userInfo,
				OssAttachmentId = attachmentId
			});
		}

		/// <summary>
		/// Empty when the entry assembly carries no AssemblyInformationalVersionAttribute.
		/// </summary>
		private static string GetAppVersionStr()
		{
			string result = "";
			object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
			if (customAttributes.Length == 1)
			{
				result = ((AssemblyInformationalVersionAttribute)customAttributes[0]).InformationalVersion;
			}
			return result;
		}

		/// <summary>
		/// Each optional entry sits in its own try block, so a failure drops only that entry and
		/// the rest are still sent.
		/// </summary>
		private static Dictionary<string, object> GetVersionInformationCollection()
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Computer Name", Dns.GetHostName());
			dictionary.Add("User Name", Environment.UserName);
			dictionary.Add(".NET Version", Environment.Version.ToString());
			dictionary.Add("OS Version", Environment.OSVersion.ToString());
			string text = null;
			try
			{
				text = CultureInfo.CurrentCulture.Name;
				dictionary.Add("Current culture", CultureInfo.CurrentCulture.EnglishName + " (" + text + ")");
			}
			catch
			{
			}
			try
			{
				// The UI language is added only when the culture name doesn't start with it:
				// culture "en-US" with language "en" omits it, and language "de" adds it. If the
				// culture lookup failed, text is null and the language is always added.
				if (text == null || !text.StartsWith(ResourceService.Language))
				{
					dictionary.Add("Current UI language", ResourceService.Language);
				}
			}
			catch
			{
			}
			try
			{
				// This variable is set only for a 32-bit process running on 64-bit Windows, so the
				// entry appears only then.
				string environmentVariable = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
				if (!string.IsNullOrEmpty(environmentVariable))
				{
					dictionary.Add("Running under WOW6432, processor architecture", environmentVariable);
				}
			}
			catch
			{
			}
			// Integer division truncates: a 5,000,000-byte working set is reported as 4882kb.
			dictionary.Add("Working Set Memory", Environment.WorkingSet / 1024L + "kb");
			dictionary.Add("GC Heap Memory", GC.GetTotalMemory(false) / 1024L + "kb");
			return dictionary;
		}

		/// <summary>
		/// Because text starts empty, the server is always queried and any token saved on disk is
		/// not consulted. Returns token_type, a space, then access_token, for example "Bearer abc".
		/// Returns an empty string when no access token arrives. "log" selects the event-log
		/// endpoint; any other value selects the user-info endpoint.
		/// </summary>
		public static string GetAuthorizationToken(string paramToken)
		{
			string text = string.Empty;
			if (string.IsNullOrEmpty(text))
			{
				ServerTokenModel tokenFromServer = EventLogService.GetTokenFromServer(paramToken);
				if (tokenFromServer != null && !string.IsNullOrWhiteSpace(tokenFromServer.access_token))
				{
					EventLogService.SaveTokenToLocal(tokenFromServer, paramToken);
					text = tokenFromServer.token_type + " " + tokenFromServer.access_token;
				}
			}
			return text;
		}

		/// <summary>
		/// Returns the saved token for the "log" file or the global file. It returns an empty
		/// string when the file is absent, unreadable or expired.
		/// </summary>
		private static string GetTokenFromLocal(string localStr)
		{
			string result = "";
			string text = string.Empty;
			if (localStr == "log")
			{
				text = EventLogService.filePath;
			}
			else
			{
				text = EventLogService.tokenGlobalPath;
			}
			if (File.Exists(text))
			{
				try
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.Load(text);
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(LocalTokenModel));
					using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlDocument.InnerXml)))
					{
						using (StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8))
						{
							LocalTokenModel localTokenModel = (LocalTokenModel)xmlSerializer.Deserialize(streamReader);
							// A token without an expiry time is never returned.
							if (!string.IsNullOrWhiteSpace(localTokenModel?.ExpiresTime))
							{
								// Parsed with the current culture, matching the current-culture
								// ToString used when the time was saved.
								DateTime t = DateTime.Parse(localTokenModel.ExpiresTime);
								if (DateTime.Compare(DateTime.UtcNow, t) < 0)
								{
									result = localTokenModel.TokenType + " " + localTokenModel.AccessToken;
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
			return result;
		}

		private static void SaveTokenToLocal(ServerTokenModel serverToken, string saveStr)
		{
			try
			{
				LocalTokenModel localTokenModel = new LocalTokenModel();
				localTokenModel.AccessToken = serverToken.access_token;
				localTokenModel.TokenType = serverToken.token_type;
				LocalTokenModel tokenModel = localTokenModel;
				string expiresTime;
				// Expiry is the UTC time now plus expires_in seconds; expires_in 3600 gives one
				// hour from the save.
				DateTime d = DateTime.UtcNow;
				d = d.AddSeconds((double)serverToken.expires_in);
				tokenModel.ExpiresTime = d.ToString();
				// expiresTime holds the destination file path, not a time.
				expiresTime = string.Empty;
				if (saveStr == "log")
				{
					expiresTime = EventLogService.filePath;
				}
				else
				{
					expiresTime = EventLogService.tokenGlobalPath;
				}
				// The previous file is removed first, so each file holds only the latest token.
				File.Delete(expiresTime);
				using (MemoryStream memoryStream = new MemoryStream())
				{
					// The token is serialized to memory and reloaded as an XmlDocument, which then
					// writes the file.
					XmlSerializer xmlSerializer = new XmlSerializer(localTokenModel.GetType());
					xmlSerializer.Serialize(memoryStream, localTokenModel);
					memoryStream.Position = 0L;
					using (StreamReader streamReader = new StreamReader(memoryStream))
					{
						string xml = streamReader.ReadToEnd();
						XmlDocument xmlDocument = new XmlDocument();
						xmlDocument.LoadXml(xml);
						xmlDocument.Save(expiresTime);
					}
				}
			}
			catch (Exception ex)
			{
				Fs.LoggingService.Error("Failed to save token to local:", ex);
			}
		}

		/// <summary>
		/// Never lets an exception escape. On any failure, or a status other than 200, it returns
		/// an empty ServerTokenModel, which GetAuthorizationToken rejects because access_token is
		/// blank.
		/// </summary>
		private static ServerTokenModel GetTokenFromServer(string tokenStr)
		{
			ServerTokenModel serverTokenModel = new ServerTokenModel();
			string text = string.Empty;
			if (tokenStr == "log")
			{
				text = EventLogService.GetTokenUri;
			}
			else
			{
				text = EventLogService.GetUserTokenUri;
			}
			try
			{
				// ServicePointManager is process-wide, so this TLS 1.2 setting also applies to
				// later HttpWebRequest connections elsewhere in the process.
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(text);
				httpWebRequest.Timeout = 5000;
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				httpWebRequest.Method = "POST";
				// Form-encoded client-credentials body; each pair is written with a leading '&',
				// so the body also starts with '&'.
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat("&{0}={1}", "client_id", "YOUR_CLIENT_ID");
				stringBuilder.AppendFormat("&{0}={1}", "client_secret", "YOUR_CLIENT_SECRET");
				stringBuilder.AppendFormat("&{0}={1}", "grant_type", "client_credentials");
				using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
				{
					streamWriter.Write(stringBuilder.ToString());
				}
				try
				{
					using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
					{
						if (httpWebResponse.StatusCode == HttpStatusCode.OK)
						{
							using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
							{
								string value = streamReader.ReadToEnd();
								serverTokenModel = JsonConvert.DeserializeObject<ServerTokenModel>(value);
							}
						}
					}
				}
				catch (WebException exception)
				{
					Fs.LoggingService.Error("Failed to get token response from server:", exception);
				}
			}
			catch (Exception ex)
			{
				Fs.LoggingService.Error("Failed to get token from server:", ex);
			}
			return serverTokenModel;
		}
	}
}
