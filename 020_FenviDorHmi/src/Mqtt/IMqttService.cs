/*
 * Opens the MQTT settings editor and turns address lists into string lists through ExportCon and
 * GetRegList. GetPortId returns a UInt16 for a given Guid.
 */
namespace FenviDor.Hmi.Mqtt
{
    using FenviDor.Validation;
        using System;
    using System.Collections.Generic;
    using FenviDor.Hmi.Address;

    /// <summary>
    /// MQTT服务
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IMqttService
    {
        /// <summary>
        /// 打开MQTT设置编辑
        /// </summary>
        void OpenMqttSetting();

        List<string> ExportCon(string fileName,List<INewAddress> address, Guid deviceId);

        UInt16 GetPortId(Guid id);

        List<string> GetRegList(List<INewAddress> address);
    }
}
