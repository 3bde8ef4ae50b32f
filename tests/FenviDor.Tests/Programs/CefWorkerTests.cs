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

        [Fact]
        public void AHostMessageArgumentThatIsAnArrayOfNumbersGoesAsANestedList()
        {
            var list = CefListValue.Create();

            CefUtilities.SetList(new object[] { "values", new[] { 1, 2 } }, list);

            Assert.Equal(2, list.GetList(1).GetInt(1));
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
        public void APageMessageReachesTheBrowserHostAndItsReplyReachesThePage()
        {
            var folder = MonoProcess.NewFolder();
            var written = Path.Combine(folder, "notes.txt");
            using (var host = new BrowserHost(new BrowserHostSettings
                   {
                       SubProcessLogFilePrefix = Path.Combine(folder, "sub_"),
                       FileWriter = new FileWriter(new[] { written }),
                   }))
            {
                var client = host.CreateBrowser(System.IntPtr.Zero, "http://localhost/", 100, 100);
                // The runtime creates the browser on its own thread and hands it to the client.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => client.Browser != null, 10000));
                // The renderer sub-process started with the log prefix that the browser process hands its children.
                Assert.Single(Directory.GetFiles(folder, "sub_*.log"));
                client.MessageReceived += (name, args) => client.SendMessage("reply", name, args[0]);
                var bridge = CefRuntime.Extensions["fried/cef/webhost"].Item2;
                var received = new List<object>();
                var callback = CefV8Value.CreateFunction("onReply", (self, args) =>
                {
                    received.AddRange(args.Select(a => a.IsString ? (object)a.GetStringValue() : a.GetIntValue()));
                    return CefV8Value.CreateBool(true);
                });
                var context = new CefV8Context(client.Browser);
                context.Enter();
                try
                {
                    CallBridge(bridge, "setMessageCallback", CefV8Value.CreateString("reply"), callback);
                    var array = CefV8Value.CreateArray(1);
                    array.SetValue(0, CefV8Value.CreateInt(42));
                    CallBridge(bridge, "sendMessage", CefV8Value.CreateString("hello"), array);
                    var file = CefV8Value.CreateArray(2);
                    file.SetValue(0, CefV8Value.CreateString(written));
                    file.SetValue(1, CefV8Value.CreateString("saved"));
                    CallBridge(bridge, "sendMessage", CefV8Value.CreateString("writeFile"), file);
                }
                finally
                {
                    context.Exit();
                }

                Assert.Equal(new object[] { "reply", "hello", 42 }, received);
                Assert.Equal("saved", File.ReadAllText(written));
            }
        }
    }
}
