/*
 * Adapts the IMqttService interface to the UI and build code. Opening the settings resolves an
 * MqttConfigViewModel from IoC and shows it as a dialog. Export, port lookup and register listing
 * pass their arguments on to the static build class and return its result unchanged.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Build;
using FenviDor.Hmi.Address;
using FenviDor.HMI.mqtt;
using FenviDor.UI;

namespace FenviDor.Hmi.Mqtt
{
    public class MqttService:IMqttService
    {
        public void OpenMqttSetting()
        {
            var mqttConfigViewModel = IoC.Resolve<MqttConfigViewModel>();
            // The dialog's window settings are looked up under the "MqttView" key.
            IoC.Resolve<IWindowManager>().ShowDialog(mqttConfigViewModel, settings: FenviDor.Services.Fs.ViewSettingsProvider.GetWindowSettings("MqttView"));
        }

        /// <summary>
        /// 导出MQTT配置表
        /// </summary>
        public List<string> ExportCon(String fileName, List<INewAddress> address, Guid deviceId)
        {
            // The full name is needed because this class has the same name as the build class.
            return FenviDor.Build.MqttService.Build(fileName, address, deviceId);
        }

        /// <summary>
        /// 获取端口号
        /// </summary>
        public ushort GetPortId(Guid id)
        {
            return FenviDor.Build.MqttService.GetPortId(id);
        }

        /// <summary>
        /// 获取寄存器地址列表
        /// </summary>
        public List<string> GetRegList(List<INewAddress> address)
        {
            return FenviDor.Build.MqttService.GetRegList(address);
        }
    }
}
