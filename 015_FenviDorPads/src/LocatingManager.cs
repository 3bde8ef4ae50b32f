/*
 * Handles a request to jump to a location. A location carrying a file path opens that file's
 * parent folder in Windows Explorer. Otherwise the given ILocatingService is checked and then run
 * through an observable whose results are handled on the UI thread, where reported errors are
 * logged and announced, stream exceptions are shown, and completion is logged. The three injected
 * services are set once in the constructor and shared by every Locate call.
 */
using System;
using System.Diagnostics;
using System.IO;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Locating;

namespace FenviDor.Pads
{
    public class LocatingManager
    {
        readonly IMessageService _messageService;
        readonly IStringParser _stringParser;
        readonly ILoggingService _loggingService;

        public LocatingManager([NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] ILoggingService loggingService)
        {
            if (messageService == null) throw new ArgumentNullException("messageService");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            if (loggingService == null) throw new ArgumentNullException("loggingService");

            this._messageService = messageService;
            this._stringParser = stringParser;
            this._loggingService = loggingService;
        }

        public void Locate([NotNull] ILocatingService locatingService, [NotNull] Location location, LocatingOption option = LocatingOption.None)
        {
            try
            {
                if (locatingService == null) throw new ArgumentNullException("locatingService");
                if (location == null) throw new ArgumentNullException("location");

                //打开目录位置（用于报错文件打开）
                if (!string.IsNullOrEmpty(location.fileLocation))
                {
                    // Directory.GetParent yields the containing folder, so C:\a\b.txt opens C:\a,
                    // and the locating service is never consulted.
                    Process.Start("explorer.exe", Directory.GetParent(location.fileLocation).ToString());
                    return;
                }

                if (!locatingService.CanLocate(location))
                {
                    // Only the None option shows the invalid-location message; any other option
                    // makes this failure silent.
                    if (option == LocatingOption.None)
                        this._messageService.ShowMessage(this._stringParser.Parse("${res:Locating_InvalidLocationMessage}"));
                    return;
                }
                foreach (var item in location.Frames)
                {

                    // A frame whose string form equals this identity stops the whole locate with
                    // no message.
                    if (item.ToString() == "IdentityLocationFrame:OpenHMISetting")
                        return;
                }
                // The service receives a token and the callback supplied by CreateObservable, so
                // the errors it reports reach the subscriber below.
                ReactiveExtensions.CreateObservable<Error>((token, action) => locatingService.Locate(location, token, action, option))
                    .ObserveOnUiThread()
                    .Subscribe(
                        error =>
                        {
                            // Errors without an attached exception are logged by message alone.
                            if (error.Exception == null)
                                this._loggingService.Error(error.Message);
                            else
                                this._loggingService.Error(error.Message, error.Exception);
                            this._messageService.ShowMessage(this._stringParser.Parse("${res:ErrorList_LocateFailedMessage}"));
                        },
                        exception =>
                        {
                            this._messageService.ShowException(exception, "Locating exception.");
                        },
                        () =>
                        {
                            this._loggingService.Debug("Locate finished.");
                        });
            }
            catch (NotRecognizedLocationFrameException e)
            {
                // An unrecognized frame shows its own message; any other exception, including the
                // null checks above, ends the call without notice.
                this._messageService.ShowMessage(e.Message);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
