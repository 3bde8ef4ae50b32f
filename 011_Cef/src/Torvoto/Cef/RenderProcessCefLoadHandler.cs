/*
 * Reports page load failures from the renderer process to the browser process. Only errors in the
 * main frame are handled. Each one is logged and sent as a "FrameLoadError" process message with
 * four string arguments in a fixed order. Errors in subframes are ignored.
 */
namespace Torvoto.Cef
{
    using System.Diagnostics;
    using System.Globalization;
    using Torvoto.Cef;
    using Xilium.CefGlue;

    public class RenderProcessCefLoadHandler : CefLoadHandler
    {
        private readonly DefaultRenderProcessHandler owner;

        public RenderProcessCefLoadHandler(DefaultRenderProcessHandler owner)
        {
            this.owner = owner;
        }

        protected override void OnLoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            // Errors in subframes are not reported.
            if (frame.IsMain)
            {
                Trace.TraceWarning("Preload failed for {2}: {0} error code: {1}", errorText, errorCode, failedUrl);

                var msg = CefProcessMessage.Create("FrameLoadError");
                // The arguments are, in order: frame id, failed URL, error code name and error
                // text. The frame id is formatted with the invariant culture so the receiver can
                // parse it the same way everywhere.
                msg.Arguments.SetString(0, frame.Identifier.ToString(CultureInfo.InvariantCulture));
                msg.Arguments.SetString(1, failedUrl);
                // This sends the enum member's name rather than its number, so the receiver gets
                // the code as text.
                msg.Arguments.SetString(2, errorCode.ToString());
                msg.Arguments.SetString(3, errorText);
                browser.SendProcessMessage(CefProcessId.Browser, msg);
            }
        }
    }
}
