/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView" with one fixed GUID as
 * its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class TaskSchedulerCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("5861204C-88B1-4D74-9692-BC0295149B03") });
        }
    }
}
