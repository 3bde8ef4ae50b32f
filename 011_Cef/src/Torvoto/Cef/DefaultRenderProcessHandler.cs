/*
 * Runs in the renderer process. When WebKit initializes, it registers a JavaScript extension whose
 * script is read from an embedded resource and whose native calls go to
 * JsIntegrationExtensionHandler. That handler stores script functions here, keyed by message name
 * and browser id, together with the V8 context they came from. When a process message arrives with
 * a matching name, the stored context is entered and the function is called with the name followed
 * by the converted arguments. A bool result reports whether the message was handled. Entries are
 * dropped when their context is released, and a "kill-yourself" message makes the process leave
 * its message loop.
 */
namespace Torvoto.Cef
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Xilium.CefGlue;
    using System.IO;
    using System.Reflection;

    public class DefaultRenderProcessHandler : CefRenderProcessHandler
    {
        private readonly JsIntegrationExtensionHandler _extensionHandler;
        /// <summary>
        /// The key is the message name plus the browser identifier. Registering the same name again
        /// for the same browser replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<Tuple<string, int>, Tuple<CefV8Context, CefV8Value>> _callbackMap = new Dictionary<Tuple<string, int>, Tuple<CefV8Context, CefV8Value>>();

        public DefaultRenderProcessHandler()
        {
            this._extensionHandler = new JsIntegrationExtensionHandler(this);
        }

        /// <summary>
        /// Each call returns a new load handler that points back to this instance.
        /// </summary>
        protected override CefLoadHandler GetLoadHandler()
        {
            return new RenderProcessCefLoadHandler(this);
        }

        protected override void OnRenderThreadCreated(CefListValue extraInfo)
        {
            base.OnRenderThreadCreated(extraInfo);
        }

        protected override bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
        {
            try
            {
                var ret = false;
                var name = message.Name;

                // This message is handled before any lookup and reports success at once. The quit
                // itself runs later, when the UI thread runs the posted task.
                if (name == "kill-yourself")
                {
                    Trace.TraceInformation("Killing self.");
                    CefRuntime.PostTask(CefThreadId.UI, new SuicideTask());
                    return true;
                }

                Tuple<CefV8Context, CefV8Value> tv;
                var key = new Tuple<string, int>(name, browser.Identifier);
                // With no callback registered for this name and browser, the message is reported
                // as not handled (false).
                if (this._callbackMap.TryGetValue(key, out tv))
                {
                    var context = tv.Item1;
                    var cb = tv.Item2;

                    // The saved context is entered before any V8 values are created or the
                    // function is called. Exit sits in a finally, so the context is left even when
                    // conversion or the call throws.
                    context.Enter();
                    try
                    {
                        var list = message.Arguments;

                        // The message name goes in args[0] and the arguments are shifted by one.
                        // For example, message "x" with arguments [5, "a"] calls the function as
                        // ("x", 5, "a").
                        var args = new CefV8Value[list.Count + 1];
                        args[0] = CefV8Value.CreateString(name);

                        CefUtilities.SetV8ValueArray(list, args, 1);

                        // The function is called with a null receiver. Only a bool return value is
                        // used; any other value, or none, leaves the result false.
                        var retV8 = cb.ExecuteFunction(null, args);
                        if (retV8 != null)
                        {
                            if (retV8.IsBool)
                            {
                                ret = retV8.GetBoolValue();
                            }
                        }
                    }
                    finally
                    {
                        context.Exit();
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                // Any failure, including NotSupportedException from argument conversion, is logged
                // and reported as not handled.
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        protected override void OnWebKitInitialized()
        {
            base.OnWebKitInitialized();

            // If the resource is missing, the extension is registered with empty script.
            var code = string.Empty;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Torvoto.Cef.injected.js"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        code = reader.ReadToEnd();
                    }
                }
            }

            CefRuntime.RegisterExtension("fried/cef/webhost", code, this._extensionHandler);
        }

        protected override void OnContextReleased(CefBrowser browser, CefFrame frame, CefV8Context context)
        {
            // The matching keys are copied with ToArray before any removal, because removing from
            // the dictionary while enumerating it would throw.
            foreach (var kv in this._callbackMap.Where(x => x.Value.Item1.IsSame(context)).Select(x => x.Key).ToArray())
            {
                this._callbackMap.Remove(kv);
            }
        }

        #region メッセージコールバック Dictionary

        public void SetMessageCallback(string callbackname, int browserId, CefV8Context context, CefV8Value value)
        {
            this._callbackMap[new Tuple<string, int>(callbackname, browserId)] = new Tuple<CefV8Context, CefV8Value>(context, value);
        }

        /// <summary>
        /// Disposes the stored context before removing the entry. Returns false when nothing is
        /// registered under this name for this browser.
        /// </summary>
        public bool RemoveMessageCallback(string callbackname, int browserId)
        {
            var key = new Tuple<string, int>(callbackname, browserId);

            Tuple<CefV8Context, CefV8Value> ret;
            if (this._callbackMap.TryGetValue(key, out ret))
            {
                ret.Item1.Dispose();

                return this._callbackMap.Remove(key);
            }

            return false;
        }

        #endregion

        internal void OnDomLoaded()
        {
        }

        /// <summary>
        /// Quits the CEF message loop on the thread that runs it; it is posted to the UI thread
        /// above.
        /// </summary>
        private class SuicideTask : CefTask
        {
            protected override void Execute()
            {
                CefRuntime.QuitMessageLoop();
            }
        }
    }
}
