/*
 * Plain shapes deserialized from JSON. One holds the reply of the token endpoint. The other holds
 * one entry of the patch list.
 */
using Caliburn.Micro;
using FenviDor.Basic;
using FenviDor.Services.Fs;
using System.Threading.Tasks;
using System.Windows;
using ICSharpCode.Core;
using Newtonsoft.Json;
using LoggingService = ICSharpCode.Core.LoggingService;
using System.Windows.Controls;
using System.Net.Http;
using System.Net.Http.Headers;
using FenviDor.Hmi.Models;
using Csla;
using Task = System.Threading.Tasks.Task;
using FenviDor.Asynchronous;

namespace FenviDor.PatchUpdate
{
    public class ServerTokenModel
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }
        public string scope { get; set; }
    }

    public class PatchOnlineInfo
    {
        /// <summary>
        /// IsChecked is not in the server data; LoadInfo sets it on the newest entry, and
        /// Btn_SelectedOne reads it back.
        /// </summary>
        public bool IsChecked { get; set; }
        public string versionNo { get; set; }

        public string downloadUrl { get; set; }

        public string md5 { get; set; }

        public string releaseNote { get; set; }
    }
}
