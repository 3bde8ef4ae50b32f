/*
 * Menu command that asks the application service to open the HMI configuration view, passing its
 * own fixed GUID.
 */
using System;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class EmailSettingCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("OpenHMIConfigurationView", Guid.Parse("8639D256-79E2-4C08-AAAA-B49858ECB583"));
        }
    }
}
