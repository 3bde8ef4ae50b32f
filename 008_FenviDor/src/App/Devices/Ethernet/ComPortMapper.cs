/*
 * Builds the ComPrm port record for an Ethernet PLC from an InternetPLCModel and a build context
 * that must be an IBuildContext. A fixed IP and a constant port are packed straight into fields,
 * while variable-based ones are compiled into Var addresses through the context's services.
 * Advanced port settings are applied after all other fields are set.
 */
using AddressCompiler;
using BuildContexts;
using BuildServices;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.HMIWizard.Configurations;
using PlcPortConfig;
using System;

namespace App.Devices.Ethernet
{
    internal static class ComPortMapper
    {
        public static ComPrm GetComPrmEx(this object data, ushort port, object context)
        {
            // The cast throws InvalidCastException when data is not an InternetPLCModel.
            var plc = (InternetPLCModel)data;
            var comPrm = new ComPrm { _no = port, _workMode = 85 };
            // The broadcast bit is ORed into _flag, so any bits already in _flag are kept.
            comPrm._flag = plc.UseBroadCast ? 65536u | comPrm._flag : comPrm._flag;

            int? plcId = plc.PLCID;
            // Without a PLCID, _plcDrvNo keeps its default, and the config lookup below uses ID 0.
            if (plcId.HasValue)
                comPrm._plcDrvNo = (ushort)plcId.Value;
            if (plc.UseBroadCast)
                comPrm._broadNo = (byte)plc.BoradCastNO;

            var ipInput = plc.IPAddressInputInfo;
            // A fixed IP is stored as an integer in _baud, while a variable IP is compiled into
            // _tcpIp.
            if (ipInput.Type == IPAddressInputType.Fixed)
                comPrm._baud = UsefulExtension.GetIpValue(ipInput.Fixed);
            else
                comPrm._tcpIp = CreateVar(ipInput.Variable, context);

            var ipPort = (DataInfoBaseModel)plc.IPPort;
            if (ipPort.Type == NumberType.Constant)
            {
                // The port is split into bytes; for example, 502 gives _datBits 246 (502 & 255)
                // and _checkBits 1. ushort.Parse throws on text that is not a number from 0 to
                // 65535.
                ushort portValue = ushort.Parse(ipPort.Constant);
                comPrm._datBits = Convert.ToByte(portValue & 255);
                comPrm._checkBits = Convert.ToByte((portValue & 65280) >> 8);
            }
            else
            {
                comPrm._tcpPort = CreateVar(ipPort.Variable, context);
            }

            comPrm._hardware = 2;
            var config = PLCConfigManager.GetEthernetPLCConfig(plc.PLCID.GetValueOrDefault());
            if (config == null)
                throw new InvalidOperationException("找不到指定的网络plc信息:" + plc.PLCID.GetValueOrDefault().ToString());

            uint protocol = 0u;
            // Without EthernetSetting, both _protocolType and _maxListLen stay 0.
            if (config.EthernetSetting != null)
            {
                protocol = (uint)config.EthernetSetting.ListRead;
                var tagService = GetServices(context).SessionCache();
                // Bit 7 of the protocol is cleared when the device has fewer variable tags than
                // GenerateMapThreshold.
                if (tagService.GetVariableTagCount(plc.DeviceId) < config.GenerateMapThreshold)
                    Torvoto.BitHelper.SetBitOff(ref protocol, 7);
            }
            // Convert.ToByte throws OverflowException if ListRead exceeds 255.
            comPrm._protocolType = Convert.ToByte(protocol);
            comPrm._maxListLen = Convert.ToUInt16(config.EthernetSetting == null ? 0 : config.EthernetSetting.MaxList);

            PortModelExtensions.ApplyPortSettings(plc.AdvanceSetting, comPrm);
            return comPrm;
        }

        private static HmiServiceContainer GetServices(object context)
        {
            return ((IBuildContext)context).Services;
        }

        /// <summary>
        /// Compiles a variable reference into a Var using the register table, project, address
        /// label, tag library and session cache services from the context.
        /// </summary>
        private static Var CreateVar(object variable, object context)
        {
            var services = GetServices(context);
            return RegisterCompiler.BuildAddressValue(
                variable,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());
        }
    }
}
