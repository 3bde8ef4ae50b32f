/*
 * Tree entry for the MQTT address library. On double-click it shows a
 * MqttAddressMonitorPointViewModel as a modal dialog through the Caliburn.Micro window manager.
 */
using Caliburn.Micro;
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.HMI.Controls;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    /// <summary>
    /// MQTT 地址库节点
    /// </summary>
    public class IotMqttLibraryNode : TreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public IotMqttLibraryNode()
        {

            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.HMI";
            Name = "${res:iotmqtt.Mqtt.address.library}".Parse();
        }

        public override void DoubleClick()
        {
            base.DoubleClick();

            var viewModel = new MqttAddressMonitorPointViewModel(-1, 0, false, 0, false, true, true);
            // The dialog reuses the window settings registered for "AddressLabelLibView", and
            // ShowDialog returns only after the dialog closes.
            var windowSetting = ViewSettingsProvider.GetWindowSettings("AddressLabelLibView");
            IoC.Get<IWindowManager>().ShowDialog(viewModel, null, windowSetting);
        }
    }
}
