/*
 * Fetches the firmware box list from the server with the account's access token, gives each box a
 * model name from the HMI configuration collection, and drops any box that gets none. A 401
 * response clears the login state, awaits RunAsync, and reloads through LoadBoxesAsync only if the
 * account is logged in afterwards. Other known error codes show a message and return null. Any
 * other code shows one of two messages, chosen by the isInitialized flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Model;
using FenviDor.Hmi;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.FBox;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Services;
using FenviDor.Utility;
using Path = System.IO.Path;
using System.IO;
using FenviDor.Build.Common;



namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Returns null on every handled HTTP error, so callers must check for null. Exceptions
        /// other than HttpResponseException are not caught here.
        /// </summary>
        private async Task<List<Box>> InitBoxes()
        {
            try
            {
                var data = await HttpClientHelper.TryGetAsyncByToken<List<Box>>("/api/firmware/box/getlist",
                    FenviDor.Services.Fs.AccountInformation.AccessToken);

                foreach (var box in data)
                {
                    foreach (var config in HMIConfigCollection.Instance)
                    {
                        // A match on a configuration's own ID takes that configuration's name. The
                        // break keeps the first match in collection order.
                        if (config.ID == box.HmiProductId)
                        {
                            box.HmiModel = config.Name;
                            break;
                        }

                        // A configuration without sub-CPUs can only match by its own ID.
                        if (config.SubCPUs == null)
                            continue;

                        // A sub-CPU match gets its name from ResolveSubCpuHwid, not from the
                        // configuration's name.
                        if (config.SubCPUs.Count(t => t.SubID == box.HmiProductId) > 0)
                        {
                            box.HmiModel = ResolveSubCpuHwid(box.HmiProductId);
                            break;
                        }
                    }
                }

                // The log is written before filtering, so it still includes boxes that had no
                // match.
                PerfLog.AddPerfLog($"[InitBoxes] {JsonConvert.SerializeObject(data)}");
                // Boxes whose HmiModel is still null after the loop are removed.
                data.RemoveAll(t => t.HmiModel == null);

                return data;
            }
            catch (HttpResponseException ex)
            {
                if (ex.Code == 401)
                {
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);

                    await RunAsync();

                    // This retry happens only after RunAsync has completed. Otherwise null is
                    // returned.
                    if (Fs.AccountInformation.HasLoggedIn)
                        return await LoadBoxesAsync();
                    return null;
                }
                else if (ex.Code == 403)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }
                else if (ex.Code == 500)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                    return null;
                }
                else if (ex.Code == 100001)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_UserAuthenticationFailed}"), null);
                    return null;
                }
                else if (ex.Code == 100002)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }
                else if (ex.Code == 100003)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_InterfaceCallFailed}"), null);
                    return null;
                }

                // isInitialized is cleared here, so the next failure that reaches this point shows
                // the other message instead.
                if (isInitialized)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    isInitialized = false;
                    return null;
                }
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);

                return null;
            }
        }
    }
}
