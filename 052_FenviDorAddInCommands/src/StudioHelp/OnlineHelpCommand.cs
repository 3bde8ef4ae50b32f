/*
 * Opens online help. OEM names "305" and "306" go through the project service's global online
 * handler, and any other name opens a fixed web page in the default browser. Exceptions from
 * either path are shown with a localized browser-failure message.
 */
using System.Diagnostics;
using FenviDor.Project;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioHelp
{
    public class OnlineHelpCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                //如果如果是OEM直接跳转
                if (ProductInformation.OemName == "305" || ProductInformation.OemName == "306")
                {
                    FsProjectService.GlobalOnlineFunc();
                }
                else
                {
                    string uri = "http://www.vendor.example/chat/chatlink1.html";
                    using (Process p =Process.Start(uri))
                    {
                        
                    }
                }
               
            }
            catch (System.Exception e)
            {
                // Passes the exception, plus a localized lead message, to the shared display
                // helper.
                ExceptionUtils.DisplayException(e,
                    new System.Text.StringBuilder(FenviDor.Services.Fs.StringParser.Parse("${res:OpenBrowserFailed}")));
            }
        }
    }
}
