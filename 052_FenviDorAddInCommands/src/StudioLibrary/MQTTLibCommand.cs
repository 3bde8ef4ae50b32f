/*
 * Opens the MQTT address monitor point view model as a modal dialog, using the window settings
 * stored for "AddressLabelLibView".
 */
using Caliburn.Micro;
using FenviDor.HMI.Controls;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class MQTTLibCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var vm = new MqttAddressMonitorPointViewModel(-1, 0, false, 0, false, true, true);
            IoC.Get<IWindowManager>().ShowDialog(vm, null, ViewSettingsProvider.GetWindowSettings("AddressLabelLibView"));
        }
    }
}
