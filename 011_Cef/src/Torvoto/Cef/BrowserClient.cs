using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xilium.CefGlue;

namespace Torvoto.Cef
{
    /// <summary>
    /// The browser half of a browser: answers requests that an override names from the local file store and sends
    /// the rest through the response filter, and carries the page bridge's process messages. A page's
    /// webhost.sendMessage(name, args) arrives as <see cref="MessageReceived"/> ("writeFile" with a file name and its
    /// text goes to the file writer; the renderer's "FrameLoadError" is logged), and <see cref="SendMessage"/> calls the
    /// page's callback of that name.
    /// </summary>
    public class BrowserClient : CefClient
    {
        private readonly BrowserHostSettings settings;
        private readonly RequestHandler requestHandler;
        private readonly LifeSpanHandler lifeSpanHandler;

        public BrowserClient(BrowserHostSettings settings)
        {
            this.settings = settings;
            requestHandler = new RequestHandler(settings);
            lifeSpanHandler = new LifeSpanHandler(this);
        }

        /// <summary>The browser, once the runtime has created it (null before).</summary>
        public CefBrowser Browser { get; internal set; }

        public event Action<string, object[]> MessageReceived;

        protected override CefRequestHandler GetRequestHandler() => requestHandler;

        protected override CefLifeSpanHandler GetLifeSpanHandler() => lifeSpanHandler;

        protected override bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
        {
            var args = CefUtilities.GetValue(message.Arguments);
            switch (message.Name)
            {
                case "FrameLoadError":
                    Trace.TraceWarning("Frame {0} failed to load {1}: {2} {3}", args[0], args[1], args[2], args[3]);
                    return true;
                case "writeFile":
                    return settings.FileWriter != null && args.Length > 1 &&
                           settings.FileWriter.Write((string)args[0], Encoding.UTF8.GetBytes((string)args[1] ?? ""));
            }
            var received = MessageReceived;
            received?.Invoke(message.Name, args);
            return received != null;
        }

        /// <summary>Sends a message to the page's callback of that name.</summary>
        public bool SendMessage(string name, params object[] args)
        {
            var message = CefProcessMessage.Create(name);
            CefUtilities.SetList(args, message.Arguments);
            return Browser.SendProcessMessage(CefProcessId.Renderer, message);
        }

        /// <summary>Receives the browser that the runtime created for the client.</summary>
        private sealed class LifeSpanHandler : CefLifeSpanHandler
        {
            private readonly BrowserClient client;

            public LifeSpanHandler(BrowserClient client)
            {
                this.client = client;
            }

            protected override void OnAfterCreated(CefBrowser browser)
            {
                client.Browser = browser;
            }
        }

        private sealed class RequestHandler : CefRequestHandler
        {
            private readonly BrowserHostSettings settings;

            public RequestHandler(BrowserHostSettings settings)
            {
                this.settings = settings;
            }

            protected override CefReturnValue OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request, CefRequestCallback callback)
            {
                if (settings.ResponseFilter != null && settings.LocalResourceFileSource?.FindName(request.Url) == null)
                    request.Url = settings.ResponseFilter.Redirect(request.Url);
                return CefReturnValue.Continue;
            }

            protected override CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request)
            {
                var name = settings.LocalResourceFileSource?.FindName(request.Url);
                return name == null ? null : new CefStreamResourceHandler(MimeType(new Uri(request.Url).AbsolutePath), new MemoryStream(settings.LocalResourceFileSource.Read(name)));
            }

            private static string MimeType(string path)
            {
                switch (Path.GetExtension(path).ToLowerInvariant())
                {
                    case ".js":
                        return "application/javascript";
                    case ".css":
                        return "text/css";
                    case ".json":
                        return "application/json";
                    case ".png":
                        return "image/png";
                    case ".svg":
                        return "image/svg+xml";
                    case "":
                    case ".htm":
                    case ".html":
                        return "text/html";
                    default:
                        return "application/octet-stream";
                }
            }
        }
    }
}
