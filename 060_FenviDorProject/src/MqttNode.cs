/*
 * Tree entry that opens the MQTT settings of the current project through its MqttService on
 * double-click, and does nothing further when no project is open.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Project
{
    public class MqttNode : TreeNode
    {
        public MqttNode()
        {
            Name = "${res:Hmi.Mqtt.Setting}".Parse();
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.HMI";
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            HmiServices.ProjectService.CurrentProject?.Services.MqttService.OpenMqttSetting();
        }
    }
}
