/*
 * Builds the ComPrm communication record for an Ethernet PLC from an InternetPLCModel and a
 * BuildContext. BuildComPrm is the only public entry point, and every other method is a one-line
 * cast-and-read or delegating wrapper that it calls. The model supplies the broadcast, PLC id, IP
 * and port settings. The context's StudioServiceContainer supplies the five services handed to
 * RegisterAddressBuilder.CreateVar when the IP or port comes from a variable instead of a
 * constant. The PLC id also selects an EthernetPLCConfig that decides the protocol byte and list
 * length, and advance settings are applied last.
 */
using BuildContexts;
using DeviceHosting;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.IPAddressInput;
using SerialPortConfiguration;
using System;
using System.Runtime.CompilerServices;
using VariableFactories;
using kcgt134uLF2iu1nIswP;

namespace EthernetPlcCommands
{
	internal static class EthernetPlcComPrmBuilder
	{
		/// <summary>
		/// Expects model to be an InternetPLCModel and context a BuildContext, since the helpers
		/// cast them and throw InvalidCastException otherwise; throws InvalidOperationException
		/// when no Ethernet PLC config exists for the PLC id.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ComPrm BuildComPrm(this object model, ushort no, object context)
		{
			ComPrm result = new ComPrm
			{
				_no = no,
				_workMode = 85
			};
			// 65536U is bit 16, so with broadcast on a flag of 0 becomes 0x10000; with broadcast
			// off the flag keeps its initial value.
			result._flag = (IsBroadCastEnabled(model) ? (65536U | result._flag) : result._flag);
			int? plcId = ((InternetPLCModel)model).PLCID;
			if (plcId != null)
			{
				ComPrm comPrm = result;
				plcId = ((InternetPLCModel)model).PLCID;
				// Only a non-null PLC id is written; otherwise _plcDrvNo keeps its initial value.
				comPrm._plcDrvNo = (ushort)plcId.Value;
			}
			if (IsBroadCastEnabled(model))
			{
				// The byte cast keeps only the low 8 bits, so a broadcast number of 300 becomes
				// 44.
				result._broadNo = (byte)GetBroadCastNo(model);
			}
			// A Fixed IP is stored as its numeric value in _baud, and any other input type is
			// bound to a variable in _tcpIp, so only one of the two fields is set.
			if (GetIpAddressInputType(GetIpAddressInputInfo(model)) == IPAddressInputType.Fixed)
			{
				result._baud = ToIpValue(GetFixedIp(GetIpAddressInputInfo(model)));
			}
			else
			{
				result._tcpIp = (Var)CreateVar(GetIpInputVariable(GetIpAddressInputInfo(model)), GetServiceTag(GetServices(context)), GetServiceAddress(GetServices(context)), GetServiceArea(GetServices(context)), GetServiceOffset(GetServices(context)), GetServiceLength(GetServices(context)));
			}
			if (GetNumberType(GetIpPort(model)) == NumberType.Direct)
			{
				// ushort.Parse throws on null, non-numeric text or values above 65535.
				ushort port = ParsePort(GetConstant(GetIpPort(model)));
				// The port is split into bytes: 502 (0x01F6) puts 246 in _datBits and 1 in
				// _checkBits.
				result._datBits = ToByteValue(port & 255);
				result._checkBits = ToByteValue((port & 65280) >> 8);
			}
			else
			{
				result._tcpPort = (Var)CreateVar(GetDataVariable(GetIpPort(model)), GetServiceTag(GetServices(context)), GetServiceAddress(GetServices(context)), GetServiceArea(GetServices(context)), GetServiceOffset(GetServices(context)), GetServiceLength(GetServices(context)));
			}
			result._hardware = 2;
			plcId = ((InternetPLCModel)model).PLCID;
			// A null PLC id is looked up as id 0.
			EthernetPLCConfig ethernetPLCConfig = (EthernetPLCConfig)GetEthernetPlcConfig(plcId.GetValueOrDefault());
			if (ethernetPLCConfig == null)
			{
				string text = "找不到指定的网络plc信息:";
				plcId = ((InternetPLCModel)model).PLCID;
				throw new InvalidOperationException((string)ConcatMessage(text, plcId.GetValueOrDefault().ToString()));
			}
			uint protocol = 0U;
			// Without an EthernetSetting the protocol stays 0 and the list length below becomes 0.
			if (GetEthernetSetting(ethernetPLCConfig) != null)
			{
				protocol = (uint)GetListRead(GetEthernetSetting(ethernetPLCConfig));
				// The tag count for this DeviceId comes from the tag library updater, cast to
				// ControlSource; a count below GenerateMapThreshold (e.g. 10 against 50) sends bit
				// 7 of the protocol to SetBitOff, while an equal or larger count leaves ListRead
				// as read.
				if (GetVariableTagCount2(GetServiceLength(GetServices(context)), GetDeviceId(model)) < GetGenerateMapThreshold(ethernetPLCConfig))
				{
					Torvoto.BitHelper.SetBitOff(ref protocol, 7);
				}
			}
			// Convert.ToByte throws OverflowException if the protocol value exceeds 255.
			result._protocolType = ToProtocolType(protocol);
			// Convert.ToUInt16 throws OverflowException for a negative MaxList or one above 65535.
			result._maxListLen = ToUInt16Value(GetEthernetSetting(ethernetPLCConfig) == null ? 0 : GetMaxList(GetEthernetSetting(ethernetPLCConfig)));
			// Runs after every other field is set, passing the advance settings and the record to
			// PortConfigMapper.FillComParams.
			ApplyAdvanceSetting(GetAdvanceSetting(model), result);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBroadCastEnabled(object model)
		{
			return ((InternetPLCModel)model).UseBroadCast;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBroadCastNo(object model)
		{
			return ((InternetPLCModel)model).BoradCastNO;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIpAddressInputInfo(object model)
		{
			return ((InternetPLCModel)model).IPAddressInputInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IPAddressInputType GetIpAddressInputType(object ipAddressInput)
		{
			return ((IPAddressInputModel)ipAddressInput).Type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFixedIp(object ipAddressInput)
		{
			return ((IPAddressInputModel)ipAddressInput).Fixed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToIpValue(object ip)
		{
			return ((string)ip).GetIpValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIpInputVariable(object ipAddressInput)
		{
			return ((IPAddressInputModel)ipAddressInput).Variable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object context)
		{
			return ((BuildContext)context).Services;
		}

		/// <summary>
		/// Returns the temp store; the next four helpers return the HMI project builder, address
		/// label service, variable provider and tag library updater, in the order CreateVar takes
		/// them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServiceTag(object services)
		{
			return ((StudioServiceContainer)services).GetTempStore();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServiceAddress(object services)
		{
			return ((StudioServiceContainer)services).GetHmiProjectBuilder();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServiceArea(object services)
		{
			return ((StudioServiceContainer)services).GetAddressLabelService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServiceOffset(object services)
		{
			return ((StudioServiceContainer)services).GetVariableProvider();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServiceLength(object services)
		{
			return ((StudioServiceContainer)services).GetTagLibraryUpdater();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVar(object variable, object tempStore, object hmiProjectBuilder, object addressLabelService, object variableProvider, object tagLibraryUpdater)
		{
			return RegisterAddressBuilder.CreateVar(variable, tempStore, hmiProjectBuilder, addressLabelService, variableProvider, tagLibraryUpdater);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIpPort(object model)
		{
			return ((InternetPLCModel)model).IPPort;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static NumberType GetNumberType(object dataInfo)
		{
			return ((DataInfoBaseModel)dataInfo).Type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConstant(object dataInfo)
		{
			return ((DataInfoBaseModel)dataInfo).Constant;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ushort ParsePort(object text)
		{
			return ushort.Parse((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte ToByteValue(int value)
		{
			return Convert.ToByte(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataVariable(object dataInfo)
		{
			return ((DataInfoBaseModel)dataInfo).Variable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEthernetPlcConfig(int plcId)
		{
			return PLCConfigManager.GetEthernetPLCConfig(plcId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatMessage(object first, object second)
		{
			return (string)first + (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEthernetSetting(object config)
		{
			return ((EthernetPLCConfig)config).EthernetSetting;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetListRead(object setting)
		{
			return ((EthernetSetting)setting).ListRead;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Guid GetDeviceId(object model)
		{
			return ((InternetPLCModel)model).DeviceId;
		}

		/// <summary>
		/// Casts the tag library updater to ControlSource to count the variable tags of one device.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetVariableTagCount2(object source, Guid deviceId)
		{
			return ((ControlSource)source).GetVariableTagCount(deviceId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetGenerateMapThreshold(object config)
		{
			return ((EthernetPLCConfig)config).GenerateMapThreshold;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte ToProtocolType(uint value)
		{
			return Convert.ToByte(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMaxList(object setting)
		{
			return ((EthernetSetting)setting).MaxList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ushort ToUInt16Value(int value)
		{
			return Convert.ToUInt16(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAdvanceSetting(object model)
		{
			return ((InternetPLCModel)model).AdvanceSetting;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyAdvanceSetting(object advanceSetting, object comPrm)
		{
			PortConfigMapper.FillComParams(advanceSetting, comPrm);
		}
	}
}
