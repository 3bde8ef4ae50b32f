/*
 * Converts the device configuration enums to their DTO forms and back: DeviceType to
 * DeviceTypeDto, and HexType to HexTypeDto. Each direction is a switch that pairs members by name,
 * so the numeric values on the two sides may differ. Any value that no case names throws
 * InvalidCastException, and the message gives the type name and value. For every named case, ToDto
 * followed by FromDto returns the member it started from.
 */
using System;

namespace FenviDor.Hmi.Device.Configuration
{
	/// <summary>
	/// Twenty-eight members map one to one, from connection kinds such as COM and EthernetPLC to
	/// vendor-specific models. A new DeviceType member needs a case in both methods, or converting
	/// it throws.
	/// </summary>
	public static class DeviceTypeExtension
	{
		public static FenviDor.HMIWizard.DeviceTypeDto ToDto(this DeviceType deviceType)
		{
			switch (deviceType)
			{
			case DeviceType.Local:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Local;

			case DeviceType.COM:
				return global::FenviDor.HMIWizard.DeviceTypeDto.COM;

			case DeviceType.EthernetHMI:
				return global::FenviDor.HMIWizard.DeviceTypeDto.EthernetHMI;

			case DeviceType.EthernetPLC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.EthernetPLC;

			case DeviceType.InternetPLC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.InternetPLC;

			case DeviceType.EthernetService:
				return global::FenviDor.HMIWizard.DeviceTypeDto.EthernetService;

			case DeviceType.Recipe:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Recipe;

			case DeviceType.Printer:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Printer;

			case DeviceType.Keyboard:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Keyboard;

			case DeviceType.Control:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Control;
			case DeviceType.Device:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Device;
			case DeviceType.PLC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.PLC;
			case DeviceType.AreaBlock:
				return global::FenviDor.HMIWizard.DeviceTypeDto.AreaBlock;
			case DeviceType.PLCModel:
				return global::FenviDor.HMIWizard.DeviceTypeDto.PLCModel;
			// Undefined is an ordinary case that converts to DeviceTypeDto.Undefined. Only values
			// that name no member reach the throw below.
			case DeviceType.Undefined:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Undefined;
			case DeviceType.Tag:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Tag;
			case DeviceType.Modbus:
				return global::FenviDor.HMIWizard.DeviceTypeDto.Modbus;
			case DeviceType.IOTHubDevice:
				return global::FenviDor.HMIWizard.DeviceTypeDto.IOTHubDevice;
			case DeviceType.File:
				return global::FenviDor.HMIWizard.DeviceTypeDto.File;
			case DeviceType.VirtualDevice:
				return global::FenviDor.HMIWizard.DeviceTypeDto.VirtualDevice;
			case DeviceType.OPC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.OPC;
			case DeviceType.CnsPC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.CnsPC;
			case DeviceType.OmronPC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.OmronPC;
			case DeviceType.PanasonicPC:
				return global::FenviDor.HMIWizard.DeviceTypeDto.PanasonicPC;
			case DeviceType.CodesysModbusTcp:
				return global::FenviDor.HMIWizard.DeviceTypeDto.CodesysModbusTcp;
			case DeviceType.CodesysModbusRtu:
				return global::FenviDor.HMIWizard.DeviceTypeDto.CodesysModbusRtu;
			case DeviceType.KeyenceModbusTcp:
				return global::FenviDor.HMIWizard.DeviceTypeDto.KeyenceModbusTcp;
			case DeviceType.RS485:
				return global::FenviDor.HMIWizard.DeviceTypeDto.RS485;

			default:
				// An integer cast into DeviceType that matches no member ends up here. The message
				// ends in that number, for example "DeviceType.99" when 99 is not a defined value.
				throw new System.InvalidCastException("unknown type:" + deviceType.GetType().ToString() + "." + deviceType.ToString());
			}
		}

		/// <summary>
		/// Mirrors ToDto case for case. The global:: prefix resolves FenviDor.HMIWizard from the
		/// root namespace rather than relative to the enclosing FenviDor.Hmi.Device.Configuration.
		/// </summary>
		public static DeviceType FromDto(this global::FenviDor.HMIWizard.DeviceTypeDto deviceTypeDto)
		{
			switch (deviceTypeDto)
			{
			case global::FenviDor.HMIWizard.DeviceTypeDto.Local:
				return DeviceType.Local;

			case global::FenviDor.HMIWizard.DeviceTypeDto.COM:
				return DeviceType.COM;

			case global::FenviDor.HMIWizard.DeviceTypeDto.EthernetHMI:
				return DeviceType.EthernetHMI;

			case global::FenviDor.HMIWizard.DeviceTypeDto.EthernetPLC:
				return DeviceType.EthernetPLC;

			case global::FenviDor.HMIWizard.DeviceTypeDto.InternetPLC:
				return DeviceType.InternetPLC;

			case global::FenviDor.HMIWizard.DeviceTypeDto.EthernetService:
				return DeviceType.EthernetService;

			case global::FenviDor.HMIWizard.DeviceTypeDto.Recipe:
				return DeviceType.Recipe;

			case global::FenviDor.HMIWizard.DeviceTypeDto.Printer:
				return DeviceType.Printer;

			case global::FenviDor.HMIWizard.DeviceTypeDto.Keyboard:
				return DeviceType.Keyboard;

			case global::FenviDor.HMIWizard.DeviceTypeDto.Control:
				return DeviceType.Control;
			case global::FenviDor.HMIWizard.DeviceTypeDto.Device:
				return DeviceType.Device;
			case global::FenviDor.HMIWizard.DeviceTypeDto.PLC:
				return DeviceType.PLC;
			case global::FenviDor.HMIWizard.DeviceTypeDto.AreaBlock:
				return DeviceType.AreaBlock;
			case global::FenviDor.HMIWizard.DeviceTypeDto.PLCModel:
				return DeviceType.PLCModel;
			case global::FenviDor.HMIWizard.DeviceTypeDto.Undefined:
				return DeviceType.Undefined;
			case global::FenviDor.HMIWizard.DeviceTypeDto.Tag:
				return DeviceType.Tag;
			case global::FenviDor.HMIWizard.DeviceTypeDto.Modbus:
				return DeviceType.Modbus;
			case global::FenviDor.HMIWizard.DeviceTypeDto.IOTHubDevice:
				return DeviceType.IOTHubDevice;
			case global::FenviDor.HMIWizard.DeviceTypeDto.File:
				return DeviceType.File;
			case global::FenviDor.HMIWizard.DeviceTypeDto.VirtualDevice:
				return DeviceType.VirtualDevice;
			case global::FenviDor.HMIWizard.DeviceTypeDto.OPC:
				return DeviceType.OPC;
			case global::FenviDor.HMIWizard.DeviceTypeDto.CnsPC:
				return DeviceType.CnsPC;
			case global::FenviDor.HMIWizard.DeviceTypeDto.OmronPC:
				return DeviceType.OmronPC;
			case global::FenviDor.HMIWizard.DeviceTypeDto.PanasonicPC:
				return DeviceType.PanasonicPC;
			case global::FenviDor.HMIWizard.DeviceTypeDto.CodesysModbusTcp:
				return DeviceType.CodesysModbusTcp;
			case global::FenviDor.HMIWizard.DeviceTypeDto.CodesysModbusRtu:
				return DeviceType.CodesysModbusRtu;
			case global::FenviDor.HMIWizard.DeviceTypeDto.KeyenceModbusTcp:
				return DeviceType.KeyenceModbusTcp;
			case global::FenviDor.HMIWizard.DeviceTypeDto.RS485:
				return DeviceType.RS485;

			default:
				throw new System.InvalidCastException("unknown type:" + deviceTypeDto.GetType().ToString() + "." + deviceTypeDto.ToString());
			}
		}
	}

	/// <summary>
	/// Maps the Oct, Dec and Hex members by name to the DTO under FenviDor.Models.HMI. Only the
	/// choice is carried; no number is formatted or parsed here.
	/// </summary>
	public static class HexTypeExtension
	{
		public static global::FenviDor.Models.HMI.HexTypeDto ToDto(this HexType hexType)
		{
			switch (hexType)
			{
			case HexType.Oct:
				return global::FenviDor.Models.HMI.HexTypeDto.Oct;

			case HexType.Dec:
				return global::FenviDor.Models.HMI.HexTypeDto.Dec;

			case HexType.Hex:
				return global::FenviDor.Models.HMI.HexTypeDto.Hex;

			default:
				throw new System.InvalidCastException("unknown type:" + hexType.GetType().ToString() + "." + hexType.ToString());
			}
		}

		/// <summary>
		/// Any HexTypeDto value outside Oct, Dec and Hex throws rather than defaulting to one of
		/// them.
		/// </summary>
		public static HexType FromDto(this global::FenviDor.Models.HMI.HexTypeDto hexTypeDto)
		{
			switch (hexTypeDto)
			{
			case global::FenviDor.Models.HMI.HexTypeDto.Oct:
				return HexType.Oct;

			case global::FenviDor.Models.HMI.HexTypeDto.Dec:
				return HexType.Dec;

			case global::FenviDor.Models.HMI.HexTypeDto.Hex:
				return HexType.Hex;

			default:
				throw new System.InvalidCastException("unknown type:" + hexTypeDto.GetType().ToString() + "." + hexTypeDto.ToString());
			}
		}
	}
}
