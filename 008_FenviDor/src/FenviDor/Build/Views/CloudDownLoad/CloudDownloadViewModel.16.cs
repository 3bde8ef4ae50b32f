/*
 * Sends a snapshot download request to the server and uploads local files named by MD5, turning
 * failed responses into user messages and download-state flags. Both methods call the server with
 * the current account access token and catch only HttpResponseException, so any other exception
 * reaches the caller. On a 401 they clear the login state, await SaveAsync, and send the same
 * request again if the account reports being logged in afterwards. The hasLoadedSettings field is
 * shared by both: the first unrecognised error shows a "try again" message and clears it, and
 * later ones show the "failed continuously" message. downloadMap must map every MD5 passed to the
 * upload method to a file path.
 */
namespace FenviDor.Build.Views.CloudDownLoad
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows;

    using Caliburn.Micro;

    using Torvoto.Services;
    using FenviDor.Hmi.HttpClientManager;
    using FenviDor.Services;

    using Path = System.IO.Path;

    /// <summary>
    /// 下载到终端
    /// </summary>
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// 下载快照
        /// </summary>
        /// <param name="downloadSnapshot">快照</param>
        /// <returns>服务器返回结果</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Logged.")]
        private async Task<object> DownloadSnapshotAsync(ServerDownloadSnapshotDto downloadSnapshot)
        {
            try
            {
                // The server reply is passed back untyped as object, so callers get null for
                // recognised errors, boxed false for unrecognised ones, and the server result on
                // success.
                return await HttpClientHelper.TryPostAsyncByToken<object>(
                    "/api/firmware/hmi/download",
                    downloadSnapshot,
                    FenviDor.Services.Fs.AccountInformation.AccessToken);
            }
            catch (HttpResponseException ex)
            {
                // These flags and the failure text are set before the code is examined, so every
                // caught response leaves them set, including a 401 whose retry then succeeds.
                this.IsDownloading = false;
                this.IsDownloadFailed = true;
                this.ProgressBarContent = FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");

                // The retry calls this method again, so each further 401 repeats the logout,
                // SaveAsync and retry for as long as HasLoggedIn is true afterwards; if it is
                // false the result is null.
                if (ex.Code == 401)
                {
                    FenviDor.Services.Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                    await this.SaveAsync();
                    if (FenviDor.Services.Fs.AccountInformation.HasLoggedIn)
                    {
                        return await this.DownloadSnapshotAsync(downloadSnapshot);
                    }

                    return null;
                }

                // Each recognised code below shows one localised message and returns null without
                // retrying.
                if (ex.Code == 403)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                    return null;
                }

                if (ex.Code == 500)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                    return null;
                }

                // Codes such as 100000 and 130001 to 130008 are outside the three-digit HTTP
                // status range and are matched against ex.Code in the same way as the HTTP
                // statuses above.
                if (ex.Code == 100000)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);
                    return null;
                }

                if (ex.Code == 130001)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_JsonNotExsist}"), null);
                    return null;
                }

                if (ex.Code == 130002)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_PasswordError}"), null);
                    return null;
                }

                if (ex.Code == 130003)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_JsonFormatError}"), null);
                    return null;
                }

                if (ex.Code == 130004)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_SnapshotNotExsist}"), null);
                    return null;
                }

                if (ex.Code == 130005)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_DeviceOffline}"), null);
                    return null;
                }

                if (ex.Code == 130006)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_DeviceUnusageOnline}"), null);
                    return null;
                }

                if (ex.Code == 130007)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_DeviceRemoved}"), null);
                    return null;
                }

                if (ex.Code == 130008)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_DeviceUpdating}"), null);
                    return null;
                }

                // hasLoadedSettings is cleared here, so only the first unrecognised error shows
                // the milder message and later ones fall through to the message below.
                if (hasLoadedSettings)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    hasLoadedSettings = false;
                    // Returns boxed false rather than null, so a caller can tell an unrecognised
                    // failure from a recognised one.
                    return false;
                }

                FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                return false;
            }
        }

        /// <summary>
        /// Uploads each file in md5List in turn, sending the MD5 and the path from downloadMap, and
        /// returns true only if no upload returned false and no error code was caught.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Logged.")]
        private async Task<bool> UploadFileAsync(List<string> md5List)
        {
            // Starts as true, so an empty list returns true. The &= keeps it false once any upload
            // fails, while the loop goes on to the remaining files.
            var isUpload = true;

            foreach (var md5 in md5List)
            {
                try
                {
                    isUpload &= await HttpClientHelper.UploadResponseMulitipart(
                        "/api/firmware/file/upload",
                        md5,
                        this.downloadMap[md5],
                        string.Empty,
                        FenviDor.Services.Fs.AccountInformation.AccessToken);
                }
                catch (HttpResponseException ex)
                {
                    // The guard means the flags and failure text are set only while a download is
                    // still marked as running, so repeated failures in one run do not set them
                    // again.
                    if (this.IsDownloading)
                    {
                        this.IsDownloading = false;
                        this.IsDownloadFailed = true;
                        this.ProgressBarContent = FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                    }

                    // The retry for this file runs inside the catch block, outside the try, so an
                    // HttpResponseException from it goes to the caller instead of being handled
                    // here.
                    if (ex.Code == 401)
                    {
                        FenviDor.Services.Fs.AccountInformation.SetLoginState(false, string.Empty, string.Empty);
                        await this.SaveAsync();
                        if (FenviDor.Services.Fs.AccountInformation.HasLoggedIn)
                        {
                            isUpload &= await HttpClientHelper.UploadResponseMulitipart(
                                "/api/firmware/file/upload",
                                md5,
                                this.downloadMap[md5],
                                string.Empty,
                                FenviDor.Services.Fs.AccountInformation.AccessToken);
                        }
                        else
                        {
                            isUpload = false;
                        }
                    }
                    else if (ex.Code == 403)
                    {
                        // A recognised code marks the whole upload as failed but does not stop the
                        // loop; the next MD5 is still tried.
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_Unauthorized}"), null);
                        isUpload = false;
                    }
                    else if (ex.Code == 500)
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_ServerBroken}"), null);
                        isUpload = false;
                    }
                    else if (ex.Code == 100000)
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_BadRequest}"), null);
                        isUpload = false;
                    }
                    else if (ex.Code == 120000)
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_FileExsits}"), null);
                        isUpload = false;
                    }
                    else if (ex.Code == 120001)
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ServerError_BucketIllegal}"), null);
                        isUpload = false;
                    }
                    else
                    {
                        // An unrecognised code returns false at once, skipping the remaining files
                        // and the progress update below.
                        if (hasLoadedSettings)
                        {
                            FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                            hasLoadedSettings = false;
                            return false;
                        }

                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                        return false;
                    }
                }

                // This runs after every file that did not return early, including one that failed
                // with a recognised code, so it replaces the transfer-failed text with the
                // "downloading" text filled in with the file's name. For example, after the MD5
                // mapped to "C:\\data\\a.bin", the name shown is "a.bin".
                this.ProgressBarContent = FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownLoad_Downloading}").FormatWith(Path.GetFileName(this.downloadMap[md5]));
            }

            // For example, with three MD5s where the second gets a 403, all three are tried and
            // the result is false.
            return isUpload;
        }
    }
}
