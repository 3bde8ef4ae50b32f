/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView" with one fixed GUID as
 * its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class UserLevelCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("47121F40-80D4-48FD-9687-CFD2DC98233F") });
        }
    }
}
