/*
 * Posts to two server endpoints with the account access token and returns the server's lists,
 * turning any HttpResponseException into a null result. Both methods share one recovery path: a
 * download in progress is marked failed, and a 401 clears the login state and calls RunAsync. The
 * call is then retried if the account reports being logged in again. Other status codes show a
 * message, and the isInitialized field picks which generic failure text appears.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using System.Collections.Generic;
using FenviDor.Services;
using FenviDor.Hmi.HttpClientManager;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {

        /// <summary>
        /// Sends the keys of boxNameMap as the request body and returns the server's string list,
        /// or null when the request fails.
        /// </summary>
        private async Task<List<string>> LoadMd5ListAsync()
        {

            try
            {
                return await HttpClientHelper.TryPostAsyncByToken<List<string>>(
                    "/api/firmware/file/check",
                    boxNameMap.Keys,
                    Fs.AccountInformation.AccessToken);
            }
            catch (HttpResponseException ex)
            {
                // Any failed request also ends a running transfer, so the progress bar shows the
                // failure instead of staying in the downloading state.
                if (IsDownloading)
                {
                    IsDownloading = false;
                    IsDownloadFailed = true;
                    ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                }

                if (ex.Code == 401)
                {
                    // The login state is cleared before RunAsync, so HasLoggedIn afterwards shows
                    // only what RunAsync left behind.
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await RunAsync();

                    if (Fs.AccountInformation.HasLoggedIn)
                    {
                        // Each retry goes through this same handler again, so another 401 repeats
                        // the clear, run and check sequence.
                        return await LoadMd5ListAsync();
                    }

                    return null;
                }

                // The codes 403, 500 and 100000 each map to their own server-error resource
                // string, and only codes other than these reach the generic messages.
                if (ex.Code == 403)
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);

                else if (ex.Code == 500)
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);

                else if (ex.Code == 100000)
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);

                else if (isInitialized)
                {
                    // The first generic failure after isInitialized was set shows the "try again"
                    // text. Clearing the flag makes later failures show the "failed continuously"
                    // text instead.
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse(
                        "${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    isInitialized = false;
                }
                else
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse(
                        "${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                return null;

            }

        }
        /// <summary>
        /// Posts the password verification items and returns the server's per-item results, or null
        /// on failure. On a 401 it retries with the same items.
        /// </summary>
        private async Task<List<ServerPasswordCheckResultDto>> CheckPasswordsAsync(List<ServerPasswordVerifyDto> items)
        {

            try
            {
                return await HttpClientHelper.TryPostAsyncByToken<List<ServerPasswordCheckResultDto>>(
                    "/api/firmware/hmi/verifypassword",
                    items,
                    Fs.AccountInformation.AccessToken);
            }
            catch (HttpResponseException ex)
            {
                if (IsDownloading)
                {
                    IsDownloading = false;
                    IsDownloadFailed = true;
                    ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                }

                if (ex.Code == 401)
                {
                    Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await RunAsync();
                    if (Fs.AccountInformation.HasLoggedIn)
                        return await CheckPasswordsAsync(items);
                    return null;
                }

                if (ex.Code == 403)
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);

                else if (ex.Code == 500)
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);

                else if (ex.Code == 100000)
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);

                else if (isInitialized)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse(
                        "${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    isInitialized = false;
                }
                else
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse(
                        "${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                // Callers get null both for a handled error and when a 401 leaves no logged-in
                // account.
                return null;

            }

        }
    }


}
