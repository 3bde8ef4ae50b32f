/*
 * CefApp for renderer subprocesses, always handing CEF the same DefaultRenderProcessHandler
 * instance as the render process handler.
 */
using Xilium.CefGlue;

namespace Torvoto.Cef.Worker
{
    internal class RendererCefApp : CefApp
    {
        private readonly CefRenderProcessHandler _renderProcessHandler = new DefaultRenderProcessHandler();

        protected override CefRenderProcessHandler GetRenderProcessHandler()
        {
            return _renderProcessHandler;
        }
    }
}
