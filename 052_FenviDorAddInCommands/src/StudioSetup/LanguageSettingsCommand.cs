/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView", passing one fixed GUID
 * as its only argument.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    public class LanguageSettingsCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("3872b68c-2e31-4cd0-9c56-6718b7835ce5") });
        }
    }
}
