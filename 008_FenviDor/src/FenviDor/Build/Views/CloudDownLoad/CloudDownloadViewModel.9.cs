/*
 * Fetches the account's box list from the cloud, labels each box with an HMI model name taken from
 * the local HMI configuration collection, logs the list, and returns only the boxes whose
 * HmiVerify flag is set. HTTP failures become a user message and a null result, while a 401 clears
 * and saves the login state before the fetch may be repeated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Hmi.FBox;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.HMIWizard.Configurations;
using Newtonsoft.Json;
using FenviDor.Utility;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        private async Task<List<Box>> GetBoxesAsync()
        {
            try
            {
                var box = await HttpClientHelper.TryGetAsyncByToken<List<Box>>($"/api/firmware/box/getlist", Fs.AccountInformation.AccessToken);
                foreach (var box1 in box)
                {
                    // Each box takes its model name from the first configuration, in collection
                    // order, that matches either by ID or through one of its sub-CPUs. A box with
                    // no match keeps its previous HmiModel.
                    foreach (var hmiConfig in HMIConfigCollection.Instance)
                    {
                        if (hmiConfig.ID == box1.HmiProductId)
                        {
                            box1.HmiModel = hmiConfig.Name;
                            break;
                        }
                        // The ID test runs before this check so that configurations without
                        // sub-CPUs can still match directly.
                        if (hmiConfig.SubCPUs == null)
                        {
                            continue;
                        }
                        if (hmiConfig.SubCPUs.Count(t => t.SubID == box1.HmiProductId) > 0)
                        {
                            // A sub-CPU match takes its name from GetHwidForSubCpu rather than
                            // from this configuration's Name.
                            box1.HmiModel = GetHwidForSubCpu(box1.HmiProductId);
                            break;
                        }
                    }
                }
                PerfLog.AddPerfLog("[InitBoxes] " + JsonConvert.SerializeObject(box));
                // Filtering happens after logging, so the log also records unverified boxes.
                box.RemoveAll(b => !b.HmiVerify);
                return box;
            }
            catch (HttpResponseException ex)
            {
                if (ex.Code == 401)
                {
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await SaveAsync();
                    // The fetch is repeated only if the account reports being logged in after the
                    // save; otherwise null is returned.
                    if (Fs.AccountInformation.HasLoggedIn)
                    {
                        return await GetBoxesAsync();
                    }
                    return null;
                }

                if (ex.Code == 403)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }
                if (ex.Code == 500)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                    return null;
                }
                if (ex.Code == 100001)
                {

                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_UserAuthenticationFailed}"), null);
                    return null;
                }
                if (ex.Code == 100002)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }
                if (ex.Code == 100003)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_InterfaceCallFailed}"), null);
                    return null;
                }
                // hasLoadedSettings is cleared here. The first unmapped failure after it is set
                // shows the retry message, and later failures show the repeated-failure message
                // until it is set again.
                if (hasLoadedSettings)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    hasLoadedSettings = false;
                    return null;
                }
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                return null;
            }
        }
    }
}
