/*
 * Wraps two authenticated POST calls to the firmware server and gives both the same failure
 * handling. One call sends the keys of downloadMap to check server files, and the other verifies
 * HMI passwords. On an HttpResponseException, each call first marks a running download as failed
 * and sets the progress text. A 401 clears the login state, awaits SaveAsync and repeats the call
 * only if HasLoggedIn is true again; 403, 500 and 100000 each show their own message and return
 * null. A helper builds a predicate that matches XML elements by their numeric ID attribute.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.HttpClientManager;
using FenviDor.Hmi.Models;
using FenviDor.Services;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;



namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Posts downloadMap.Keys as the request body and returns the server's deserialized string
        /// list unchanged on success.
        /// </summary>
        [NotNull] 
        private async Task<List<string>> LoadServerFileListAsync()
        {
            try
            {
                return await HttpClientHelper.TryPostAsyncByToken<List<string>>("/api/firmware/file/check", downloadMap.Keys, Fs.AccountInformation.AccessToken);
            }
            catch (HttpResponseException exception)
            {
                // Only a download in progress is flipped to the failed state, so a failed check
                // outside a download leaves the progress fields alone.
                if (IsDownloading)
                {
                    IsDownloading = false;
                    IsDownloadFailed = true;
                    ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                }
                if (exception.Code == 401)
                {
                    // The login is cleared before SaveAsync, so the retry below runs only if
                    // HasLoggedIn became true again during that await; otherwise the caller gets
                    // null.
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await SaveAsync();
                    if (Fs.AccountInformation.HasLoggedIn)
                    {
                        return  await LoadServerFileListAsync();
                    }
                    return null;
                }
                else if(exception.Code == 403)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }
                else if(exception.Code== 500)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                    return null;
                }
                else if(exception.Code==100000)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);
                    return null;
                }
                else
                {
                    // While hasLoadedSettings is true, the first such failure shows the try-again
                    // text and clears the flag, so the next failure shows the repeated-failure
                    // text instead.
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

        /// <summary>
        /// Uses the same error handling as LoadServerFileListAsync; a 401 retry resends the same
        /// items list.
        /// </summary>
        [NotNull]
        private async Task<List<ServerPasswordCheckResultDto>> VerifyPasswordsAsync(List<ServerPasswordVerifyDto> items)
        {
            try
            {
                return await HttpClientHelper.TryPostAsyncByToken<List<ServerPasswordCheckResultDto>>("/api/firmware/hmi/verifypassword", items, Fs.AccountInformation.AccessToken);
            }
            catch (HttpResponseException exception)
            {
                if (IsDownloading)
                {
                    IsDownloading = false;
                    IsDownloadFailed = true;
                    ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                }
                if (exception.Code == 401)
                {
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await SaveAsync();
                    if (Fs.AccountInformation.HasLoggedIn)
                    {
                        return await VerifyPasswordsAsync(items);
                    }
                    return null;
                }
                else if (exception.Code == 403)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }
                else if (exception.Code == 500)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                    return null;
                }
                else if (exception.Code == 100000)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);
                    return null;
                }
                else
                {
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

        /// <summary>
        /// Returns a predicate for filtering XElements; for subCPUId 2, an element with ID="2"
        /// matches. An element without an ID attribute makes Value throw NullReferenceException,
        /// and a non-numeric ID makes int.Parse throw FormatException.
        /// </summary>
        [Pure]
        private Func<XElement, bool> CheckSunCPU(int subCPUId)
        {
            return xe => int.Parse(xe.Attribute("ID").Value) == subCPUId;
        }

    }

}
