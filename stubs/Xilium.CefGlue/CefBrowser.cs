// Stand-in for Xilium.CefGlue's browser, frame and process-message types: a message sent to the other process is
// handed to that side's handler of the browser, the client for the browser process and the running renderer's
// handler for the renderer (in this stand-in both sides live in one process).
using System;

namespace Xilium.CefGlue
{
    public enum CefErrorCode
    {
        None = 0, Failed = -2, Aborted = -3, FileNotFound = -6, TimedOut = -7, ConnectionRefused = -102, NameNotResolved = -105, InternetDisconnected = -106,
    }

    public sealed class CefProcessMessage
    {
        private CefProcessMessage(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public CefListValue Arguments { get; } = CefListValue.Create();

        public static CefProcessMessage Create(string name) => new CefProcessMessage(name);
    }

    public sealed class CefFrame
    {
        public CefFrame(long identifier, bool isMain)
        {
            Identifier = identifier;
            IsMain = isMain;
        }

        public long Identifier { get; }
        public bool IsMain { get; }
    }

    public sealed class CefBrowser : IDisposable
    {
        public CefBrowser(int identifier)
        {
            Identifier = identifier;
        }

        public int Identifier { get; }

        internal CefClient Client { get; set; }
        public CefWindowInfo WindowInfo { get; internal set; }
        public CefBrowserSettings Settings { get; internal set; }
        public string Url { get; internal set; }

        /// <summary>Gets the messages this side sends to the given process.</summary>
        public event Action<CefProcessId, CefProcessMessage> ProcessMessageSent;

        public bool SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
            var sent = ProcessMessageSent;
            sent?.Invoke(target, message);
            if (target == CefProcessId.Browser && Client != null)
                Client.OnProcessMessageReceived(this, CefProcessId.Renderer, message);
            else if (target == CefProcessId.Renderer && CefRuntime.Renderer != null)
                CefRuntime.Renderer.OnProcessMessageReceived(this, CefProcessId.Browser, message);
            else
                return sent != null;
            return true;
        }

        public void Dispose() { }
    }
}
