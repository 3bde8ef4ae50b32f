/*
 * Calls the firmware HTTP API for the cloud download screen. One method posts a snapshot download
 * request, and the other uploads a list of files one at a time as multipart requests. Both send
 * the account's access token and handle HttpResponseException the same way: they mark the transfer
 * as failed on the progress bar and turn known error codes into localized messages. On 401 they
 * clear the login state, await RunAsync and retry once the account reports it is logged in. They
 * share the isInitialized flag, which picks the message shown for codes that have no mapping.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using Caliburn.Micro;
using Csla;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Hmi.Models;


using FenviDor.Services;
using Newtonsoft.Json;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Returns the API result on success and null when a known error code was reported or login
        /// was not regained. For any other error code it returns the boxed value false, so callers
        /// must handle all three kinds of result.
        /// </summary>
        private async Task<object> DownloadSnapshotAsync(ServerDownloadSnapshotDto downloadSnapshot)
        {
            try
            {
                var resultApi = await HttpClientHelper.TryPostAsyncByToken<object>("/api/firmware/hmi/download",
                    downloadSnapshot, Fs.AccountInformation.AccessToken);

                return resultApi;
            }
            catch (HttpResponseException ex)
            {
                // Failure state is set before the code is examined, so every branch below, the 401
                // retry included, starts from this failed state.
                IsDownloading = false;
                IsDownloadFailed = true;
                ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");

                if (ex.Code == 401)
                {
                    // The stored login is cleared before RunAsync is awaited, and the request is
                    // repeated only when HasLoggedIn is true afterwards. The retry goes through
                    // this same method, so another 401 repeats the whole cycle.
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await RunAsync();
                    if (Fs.AccountInformation.HasLoggedIn)
                    {
                        return await DownloadSnapshotAsync(downloadSnapshot);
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

                if (ex.Code == 100000)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);
                    return null;
                }
                if (ex.Code == 130001)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_JsonNotExsist}"), null);
                    return null;
                }
                if (ex.Code == 130002)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_PasswordError}"), null);
                    return null;
                }
                if (ex.Code == 130003)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_JsonFormatError}"), null);
                    return null;
                }
                if (ex.Code == 130004)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_SnapshotNotExsist}"), null);
                    return null;
                }
                if (ex.Code == 130005)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_DeviceOffline}"), null);
                    return null;
                }
                if (ex.Code == 130006)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_DeviceUnusageOnline}"), null);
                    return null;
                }
                if (ex.Code == 130007)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_DeviceRemoved}"), null);
                    return null;
                }
                if (ex.Code == 130008)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_DeviceUpdating}"), null);
                    return null;
                }

                // Codes without a mapping land here. While isInitialized is true, the first such
                // failure shows the try-again text and clears the flag. Later ones then show the
                // repeated-failure text until something sets the flag again.
                if (isInitialized)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    isInitialized = false;
                    return false;
                }
                else
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                    return false;
                }

            }
        }

        /// <summary>
        /// Uploads each entry of md5List, using boxNameMap to look up the file path for that entry.
        /// Returns true only if every upload succeeded. A key missing from boxNameMap throws
        /// KeyNotFoundException, which is not caught here.
        /// </summary>
        private async Task<bool> InnerUploadAsync(System.Collections.Generic.List<string> md5List)
        {
            bool result = true;
            foreach (string item in md5List)
            {
                try
                {
                    var postFileResult = await HttpClientHelper.UploadResponseMulitipart("/api/firmware/file/upload",item,boxNameMap[item],"", Fs.AccountInformation.AccessToken);
                    // The non-short-circuit & keeps a failure sticky without stopping the loop.
                    // For three items where the second upload returns false, result becomes false
                    // and the third is still uploaded.
                    result = result & postFileResult;
                }
                catch (HttpResponseException ex)
                {
                    // Failure state is applied only while a download is shown as running. After
                    // the first failing item clears IsDownloading, later failures in the same loop
                    // leave the progress bar as it is.
                    if (IsDownloading)
                    {
                        IsDownloading = false;
                        IsDownloadFailed = true;
                        ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                    }


                    // The same item is retried once with the token current after RunAsync. That
                    // retry sits outside the try block, so an HttpResponseException from it
                    // propagates out of this method.
                    if (ex.Code == 401)
                    {
                        Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                        await RunAsync();
                        if (Fs.AccountInformation.HasLoggedIn)
                        {
                            var retryResult = await HttpClientHelper.UploadResponseMulitipart("/api/firmware/file/upload",item,boxNameMap[item],"", Fs.AccountInformation.AccessToken);
                            result = result & retryResult;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else if (ex.Code == 403)
                    {
                        // This and the following mapped codes show their message, mark the result
                        // failed and let the loop go on to the next item.
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                        result = false;
                    }
                    else if (ex.Code == 500)
                    {
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                        result = false;
                    }
                    else if (ex.Code == 100000)
                    {
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);
                        result = false;
                    }
                    else if (ex.Code == 120000)
                    {
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_FileExsits}"), null);
                        result = false;
                    }
                    else if (ex.Code == 120001)
                    {
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BucketIllegal}"), null);
                        result = false;
                    }
                    else if (isInitialized)
                    {
                        // Unmapped codes end the whole upload at once with false, skipping the
                        // remaining items and the progress update. The message follows the same
                        // isInitialized rule as the download path.
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                        isInitialized = false;
                        return false;
                    }
                    else
                    {
                        Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                        return false;
                    }
                }

                // Runs after each item that did not end the method, handled failures included.
                // Path.GetFileName keeps only the last segment of the mapped path for display.
                ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_Downloading}").FormatWith(Path.GetFileName(boxNameMap[item]));
            }

            return result;
        }

    }
}
