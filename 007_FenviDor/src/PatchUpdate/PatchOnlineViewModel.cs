/*
 * Lists the online patch packages for the running version and lets the user pick one. When the
 * view loads, the locale query is chosen. LoadInfo then gets a token through a blocking form POST
 * and calls the patch API with it. It filters and sorts the result into PatchOnlineInfos and
 * preselects the newest entry. Btn_SelectedOne stores the checked entry in SelectedItems before
 * closing with a true result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using System.Configuration;
using Csla;
using FenviDor.Asynchronous;
using FenviDor.Basic;
using FenviDor.Hmi.Models;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using Newtonsoft.Json;
using LoggingService=FenviDor.Services.Fs.LoggingService;
using Task = System.Threading.Tasks.Task;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.PatchUpdate
{
    public class PatchOnlineViewModel : Screen
    {
        /// <summary>
        /// Both addresses come from the application settings. A missing key leaves them null, and
        /// new Uri(PatchUri) then throws inside TryGetAsyncByToken.
        /// </summary>
        private static readonly string PatchTokenUri = ConfigurationManager.AppSettings["PatchPackageTokenServer"];
        private static readonly string PatchUri = ConfigurationManager.AppSettings["PatchPackageServer"];
        /// <summary>
        /// Static, so the locale that OnViewLoaded sets here is seen by every instance until it is
        /// set again.
        /// </summary>
        private static string urlApi = "/api/sdk/upgradePack/7/supportedVersions?modelCode=SWIDFSFSFS01";
        private string CurrentFsVersion;

        private bool isEnableSelected;
        /// <summary>
        /// Setting this raises change notification so bound controls follow it. LoadInfo reads it
        /// afterwards to decide whether to warn that no patch was found.
        /// </summary>
        public bool IsEnableSelected
        {
            get { return isEnableSelected; }
            set
            {
                isEnableSelected = value;
                NotifyOfPropertyChange(() => IsEnableSelected);
            }
        } 

        public PatchOnlineViewModel()
        {
            CurrentFsVersion = "2.8.12542.0";
            PatchOnlineInfos = new ObservableCollection<PatchOnlineInfo>();

            DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Online.Patch.Title}");
        }

        protected override void OnViewLoaded(object view)
        {
            if (CultureOptions.CurrentLanguage.Code.ToLower() == "zh")
            {
                urlApi = "/api/sdk/upgradePack/7/supportedVersions?modelCode=SWIDFSFSFS01&localeName=zh-CN";
            }
            else
            {
                urlApi = "/api/sdk/upgradePack/7/supportedVersions?modelCode=SWIDFSFSFS01&localeName=en-US";
            }

            // LoadInfo is async void, so the base handler runs once LoadInfo reaches its first
            // await, before the list is filled.
            LoadInfo();
            base.OnViewLoaded(view);
        }
        public ObservableCollection<PatchOnlineInfo> PatchOnlineInfos { get; set; }

        /// <summary>
        /// FW信息
        /// </summary>
        public PatchOnlineInfo SelectedItems { get; set; }

        public ICommand CheckBoxClickCommand { get; set; }

        


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Fills the list once per view load. Every failure is caught below and shown in a message
        /// box instead of propagating, including an HTTP error or an unparseable versionNo.
        /// </summary>
        private async void LoadInfo()
        {
            try
            {
                // The inner finally disposes the wait dialog, so it is gone before any warning or
                // error box appears.
                var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.GetInfo.Now}"), false);
                try
                {
                    monitor.Progress = 1;

                    // This call blocks until the token request ends. If it failed, access_token is
                    // null and the request carries a bare Bearer scheme.
                    var token = GetTokenFromServer().access_token;
                    var allPatchinfo = await TryGetAsyncByToken<List<PatchOnlineInfo>>(urlApi, token);
                    var filterPatch = new List<PatchOnlineInfo>();
                    foreach (var patchInfo in allPatchinfo)
                    {
                        var isFilter = FirmwareHelper.EqualPatchVersions(CurrentFsVersion,patchInfo.versionNo);
                        if (isFilter)
                        {
                            filterPatch.Add(patchInfo);
                        }
                    }
                    foreach (var fw in filterPatch.OrderByDescending(p => new Version(p.versionNo)).ToList())
                    {
                        this.PatchOnlineInfos.Add(fw);
                    }
                    if (this.PatchOnlineInfos != null && this.PatchOnlineInfos.Count > 0)
                    {
                        PatchOnlineInfos[0].IsChecked = true;
                        SelectedItems = PatchOnlineInfos[0];
                        IsEnableSelected = true;
                    }
                    else
                    {
                        IsEnableSelected = false;
                    }
                }
                finally
                {
                    monitor?.Dispose();
                }
                monitor = null;
                if (!IsEnableSelected)
                {
                    ICSharpCode.Core.MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.No.Patch}"));
                }
            }
            catch (Exception ex)
            {
                ICSharpCode.Core.LoggingService.Error("LoadPatchInfo===>" + ex);
                // With the network reachable, the exception text is shown; otherwise a localized
                // network error replaces it.
                if (FirmwareHelper.IsiNetworkAvailable())
                {
                    System.Windows.MessageBox.Show(ex.Message, DisplayName);
                }
                else
                {
                    System.Windows.MessageBox.Show(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Network.Error}"), DisplayName);
                }
            }

        }

        /// <summary>
        /// 异步调用webApi
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<T> TryGetAsyncByToken<T>(string uri, string token)
        {
            // A new client is made per call with PatchUri as base address, so uri is resolved
            // relative to it. The bearer token and the jwtauth header go on its request.
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(PatchUri);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                client.DefaultRequestHeaders.Add("jwtauth", "true");
                var requestUrl = new StringBuilder();
                requestUrl.AppendFormat("{0}", uri);
                var resultJson = await client.GetAsync(requestUrl.ToString());
                // A non-success status is logged and thrown rather than returned. Callers get
                // either the deserialized T or an exception.
                if (resultJson.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<T>(await resultJson.Content.ReadAsStringAsync());
                }
                else
                {
                    ICSharpCode.Core.LoggingService.Error($@"TryGetAsyncByToken Status Code: {resultJson.StatusCode.ToString()}");
                    throw new Exception("TryGetAsyncByToken Status Code: " + resultJson.StatusCode.ToString());
                }
            }
        }
        /// <summary>
        /// Errors here are only logged. If the request fails or the status is not OK, the returned
        /// model keeps null and zero fields, so callers must cope with a null access_token.
        /// </summary>
        private static ServerTokenModel GetTokenFromServer()
        {
            var returnModel = new ServerTokenModel();
            var url = PatchTokenUri;
            try
            {
                // This sets the protocol for the whole process, not only for this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 5000;
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                // Credentials go as a form-encoded body, each pair prefixed with an ampersand.
                var regParams = new StringBuilder();
                regParams.AppendFormat("&{0}={1}", "client_id", "YOUR_CLIENT_ID");
                regParams.AppendFormat("&{0}={1}", "client_secret", "YOUR_CLIENT_SECRET");
                regParams.AppendFormat("&{0}={1}", "grant_type", "client_credentials");
                // The writer is disposed before GetResponse so the body is flushed and the request
                // stream closed.
                using (var outStream = new StreamWriter(request.GetRequestStream()))
                {
                    outStream.Write(regParams.ToString());
                }
                try
                {
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                            {
                                returnModel = JsonConvert.DeserializeObject<ServerTokenModel>(reader.ReadToEnd());
                            }
                        }
                    }
                }
                catch (WebException e)
                {
                    LoggingService.Error("Failed to get token response from server:", e);
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed to get token from server:", e);
            }

            return returnModel;
        }

        public void Btn_SelectedOne()
        {
            // If several entries are checked, the last one in list order wins. With none checked,
            // SelectedItems becomes null.
            SelectedItems = PatchOnlineInfos.LastOrDefault(p => p.IsChecked);
            this.TryClose(true);
        }

        public void Btn_Close()
        {
            // Closes without a dialog result, leaving the preselected SelectedItems in place.
            this.TryClose();
        }
    }
}
