/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView" with one fixed GUID as
 * its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class VideoOutputCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("a48cbb38-1473-4382-a0cf-02f5eeccfb1d") });
        }
    }
}
