/*
 * Menu command that asks AppService to invoke "OpenHMIConfigurationView" with one fixed GUID; any
 * exception from the call is caught and discarded, so a failure shows nothing.
 */
using Torvoto.Core;
using FenviDor.HMI.HMISetting;
using ICSharpCode.Core;
using System;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    class PaymentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                AppService.Invoke("OpenHMIConfigurationView", new object[] { Guid.Parse("F5DED772-227D-8D14-B860-4AFCC347EC31") });

            }
            catch (Exception)
            {
            }
        }
    }
}
