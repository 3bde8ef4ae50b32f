/*
 * Empty CefApp that Program uses for every process type except renderer.
 */
using Xilium.CefGlue;

namespace Torvoto.Cef.Worker
{
    internal class OtherCefApp : CefApp { }
}
