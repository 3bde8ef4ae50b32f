/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView" with one fixed GUID as
 * its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class UserRuleCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("35265052-86dd-4dc4-a8e6-f13f12fb6e16") });
        }
    }
}
