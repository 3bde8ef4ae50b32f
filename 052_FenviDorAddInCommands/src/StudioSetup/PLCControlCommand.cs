/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView" with one fixed GUID as
 * its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class PLCControlCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("9D4E4FD3-C1D0-44A0-99E5-28BDFFA53046") });
        }
    }
}
