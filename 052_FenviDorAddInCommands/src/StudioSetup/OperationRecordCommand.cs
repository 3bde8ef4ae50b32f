/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView", passing one fixed GUID
 * as its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class OperationRecordCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("A1179FE9-2B70-4C6E-B8F9-D8B4232D5285") });
        }
    }
}
