/*
 * Opens a fixed custom-scheme URI through the shell to start a chat client. Any failure to launch
 * shows a localized message instead.
 */
using System.Diagnostics;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioHelp
{
    class ContactUsCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                // The returned process is disposed at once, and nothing waits on it.
                using (Process p = Process.Start("tencent://message/?uin=100000000&Site=www.vendor.example&Menu=yes"))
                {

                }
            }
            catch (System.Exception)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:StartQQFailedException}"));
            }
        }
    }
}
