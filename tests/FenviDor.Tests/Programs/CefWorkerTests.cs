using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Torvoto.Cef;
using Xilium.CefGlue;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class CefWorkerTests
    {
        [Fact]
        public void ARendererSubProcessEndsWithCodeZeroAndWritesItsTraceLog()
        {
            var prefix = Path.Combine(MonoProcess.NewFolder(), "20260101_sub_");

            var code = MonoProcess.Run(Path.Combine(MonoProcess.TestBin, "CefWorker.exe"), "--type=renderer \"--trace-log-prefix=" + prefix + "\"",
                new Dictionary<string, string>(), out _);

            Assert.Equal(0, code);
            var log = File.ReadAllText(Directory.GetFiles(Path.GetDirectoryName(prefix), "20260101_sub_*.log").Single());
            Assert.Contains("Process type is renderer", log);
            Assert.Contains("Subproc returned with 0", log);
        }

        private sealed class Renderer : DefaultRenderProcessHandler
        {
            public void WebKitInitialized() => OnWebKitInitialized();
            public bool Receive(CefBrowser browser, CefProcessMessage message) => OnProcessMessageReceived(browser, CefProcessId.Browser, message);
        }

        /// <summary>Calls a native function of the page bridge, as the injected script does.</summary>
        private static CefV8Value CallBridge(CefV8Handler bridge, string name, params CefV8Value[] arguments)
        {
            var execute = typeof(CefV8Handler).GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic);
            var call = new object[] { name, null, arguments, null, null };
            Assert.True((bool)execute.Invoke(bridge, call), (string)call[4]);
            return (CefV8Value)call[3];
        }

        [Fact]
        public void ThePageBridgeCarriesMessagesBothWays()
        {
            var renderer = new Renderer();
            renderer.WebKitInitialized();
            var extension = CefRuntime.Extensions["fried/cef/webhost"];
            Assert.Contains("native function setMessageCallback();", extension.Item1);
            var browser = new CefBrowser(7);
            var sent = new List<CefProcessMessage>();
            browser.ProcessMessageSent += (target, message) => sent.Add(message);
            var context = new CefV8Context(browser);
            var received = new List<object>();
            var callback = CefV8Value.CreateFunction("onUpdate", (self, args) =>
            {
                received.AddRange(args.Select(a => a.IsString ? (object)a.GetStringValue() : a.GetIntValue()));
                return CefV8Value.CreateBool(true);
            });

            context.Enter();
            try
            {
                CallBridge(extension.Item2, "setMessageCallback", CefV8Value.CreateString("update"), callback);
                var array = CefV8Value.CreateArray(1);
                array.SetValue(0, CefV8Value.CreateInt(42));
                CallBridge(extension.Item2, "sendMessage", CefV8Value.CreateString("ready"), array);
            }
            finally
            {
                context.Exit();
            }
            var update = CefProcessMessage.Create("update");
            update.Arguments.SetInt(0, 5);
            update.Arguments.SetString(1, "five");

            Assert.True(renderer.Receive(browser, update));
            Assert.Equal(new object[] { "update", 5, "five" }, received);
            Assert.Equal("ready", sent.Single().Name);
            Assert.Equal(42, sent.Single().Arguments.GetInt(0));
            Assert.False(renderer.Receive(new CefBrowser(8), update));
        }
    }
}
