/*
 * Handles the native functions of the injected page script inside the renderer process,
 * dispatching by the function name: sendMessage, setMessageCallback and removeMessageCallback.
 * sendMessage builds a process message from a name and an optional array and sends it to the
 * browser process. The two callback functions register or remove a script function in
 * DefaultRenderProcessHandler, keyed by the current browser's identifier. A call with the wrong
 * arguments fails with a script exception. The current context is disposed after each call unless
 * it was just stored for later use.
 */
namespace Torvoto.Cef
{
    using Xilium.CefGlue;

    internal class JsIntegrationExtensionHandler : CefV8Handler
    {
        private readonly DefaultRenderProcessHandler renderProcessHandler;

        public JsIntegrationExtensionHandler(DefaultRenderProcessHandler renderProcessHandler)
        {
            this.renderProcessHandler = renderProcessHandler;
        }

        /// <summary>
        /// Returns true with a V8 bool when the call is accepted. Otherwise it returns false and
        /// sets exception, which is raised in the calling script.
        /// </summary>
        protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            var ret = false;
            returnValue = null;
            exception = null;

            var retainContext = false;
            var context = CefV8Context.GetCurrentContext();
            var browser = context.GetBrowser();
            try
            {
                switch (name)
                {
                    case "sendMessage":
                        // The first argument is read as the message name. The second is converted
                        // only when it is an array; if it is missing or not an array, the message
                        // is sent with no arguments.
                        if (arguments.Length > 0)
                        {
                            var msg = CefProcessMessage.Create(arguments[0].GetStringValue());

                            if (arguments.Length > 1 && arguments[1].IsArray)
                            {
                                CefUtilities.SetList(arguments[1], msg.Arguments);
                            }

                            browser.SendProcessMessage(CefProcessId.Browser, msg);
                            returnValue = CefV8Value.CreateBool(true);
                            ret = true;
                        }
                        break;
                    case "setMessageCallback":
                        // Requires exactly two arguments. The second is stored as given, without
                        // any check that it is a function.
                        if (arguments.Length == 2)
                        {
                            var callbackName = arguments[0].GetStringValue();
                            this.renderProcessHandler.SetMessageCallback(callbackName, browser.Identifier, context, arguments[1]);

                            // The context is now held in the callback map and will be entered
                            // later when a message arrives, so it must not be disposed in the
                            // finally block below.
                            retainContext = true;
                            returnValue = CefV8Value.CreateBool(true);
                            ret = true;
                        }
                        break;
                    case "removeMessageCallback":
                        // Requires exactly one string argument. The script receives true only if
                        // an entry existed and was removed.
                        if (arguments.Length == 1 && arguments[0].IsString)
                        {
                            var callbackName = arguments[0].GetStringValue();
                            var result = this.renderProcessHandler.RemoveMessageCallback(callbackName, browser.Identifier);
                            returnValue = CefV8Value.CreateBool(result);
                            ret = true;
                        }
                        break;
                }

                if (!ret)
                {
                    // Reached for an unknown function name or for arguments that fail the checks
                    // above.
                    exception = "Invalid method arguments";
                }

                return ret;
            }
            finally
            {
                // The browser wrapper is released on every call. The context is released only when
                // it was not handed to the callback map.
                browser.Dispose();
                if (!retainContext)
                {
                    context.Dispose();
                }
            }
        }
    }
}
