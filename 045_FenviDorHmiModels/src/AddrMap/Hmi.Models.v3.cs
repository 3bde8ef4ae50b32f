using System;
using System.Collections.Generic;

using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.AddrMap
{
	/// <summary>
	/// 表示帧元素地址映射的读写类型。
	/// </summary>
	public enum ReadWriteType
	{
		/// <summary>
		/// 读写。
		/// </summary>
		ReadAndWrite,
		/// <summary>
		/// 只读。
		/// </summary>
		Read
	}
}

namespace FenviDor.Hmi.Models.Common
{
	using Csla;

	/// <summary>
	/// 表示可用于辅助属性撤消的Csla属性处理器。
	/// </summary>
	interface ICslaPropertyReverseHandler
	{
		/// <summary>
		/// 根据指定的Csla属性和属性值处理撤消属性的操作。
		/// </summary>
		/// <typeparam name="TProperty">属性类型。</typeparam>
		/// <param name="property">Csla属性。</param>
		/// <param name="value">属性值。</param>
		void ReverseProperty<TProperty>([NotNull]PropertyInfo<TProperty> property, TProperty value);
	}
}


namespace FenviDor.Hmi.Models.Components
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	using FenviDor.Hmi;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Address;
	using FenviDor.GraphicsDesign;
	using FenviDor.GraphicsDesigner.Presentation.Media;

	/// <summary>
	/// 提供组建地址Provider的工厂。
	/// </summary>
	public interface IComponentAddressProviderFactory
	{
		/// <summary>
		/// 返回创建的Provider。
		/// </summary>
		/// <param name="graphic">图形元素实例。</param>
		/// <returns>创建的Provider。</returns>
		[NotNull]IComponentAddressProvider Create([NotNull]IGraphicModel graphic);
	}

	/// <summary>
	/// Read-only view of line styling; only rotation among these style interfaces is writable.
	/// </summary>
	public interface IGraphicDashStyleModel
	{
		bool IsLineUsed { get; }		// 使用线条时，可用线条颜色、线条宽度
		string LineColor { get; }
		double LineWidth { get; }
		DashStyleType LineDashStyle { get; }
		/// <summary>
		/// Kept separate from IsLineUsed, so whether a line is drawn and whether its settings may
		/// be edited are two independent flags.
		/// </summary>
		bool LineCanChanged { get; }
	}

	/// <summary>
	/// 图形Dto地图接口。
	/// </summary>
	public interface IGraphicModelMapper
	{
		/// <summary>
		/// 根据图形Dto实例创建并返回其对应的图形元素实体。
		/// </summary>
		/// <param name="dto">图形Dto实例。</param>
		/// <returns>返回其对应的图形元素实体。</returns>
		[NotNull]GraphicBaseModel MapToModel([NotNull]GraphicsBaseDto dto);
		/// <summary>
		/// Counterpart of MapToModel; both sides are declared non-null for non-null input, so a
		/// mapper must return an object rather than null for any graphic it is given.
		/// </summary>
		[NotNull]GraphicsBaseDto MapToDto([NotNull]GraphicBaseModel graphic);
	}

	/// <summary>
	/// All three members are read-only through this interface; the flag and the values are exposed
	/// together, so callers see Radius even when UseRadius is false.
	/// </summary>
	public interface IGraphicRadiusModel
	{
		bool UseRadius { get; }		// 可以使用角圆弧时，控制使用角圆弧
		RadiusType RadiusType { get; }
		double Radius { get; }
	}
	public interface IGraphicRotateModel
	{
		/// <summary>
		/// Both rotation members have setters, unlike the line, radius and shadow style interfaces,
		/// so rotation can be changed through this interface.
		/// </summary>
		RotatePositionType RotatePosition { get; set; }
		double Angle { get; set; }
	}

	/// <summary>
	/// Read-only like the line and radius interfaces; the offsets are doubles and may be negative
	/// or zero, with no range enforced here.
	/// </summary>
	public interface IGraphicShadowModel
	{
		bool UseShadow { get; }		// 可以使用投影时，控制使用投影
		string ShadowColor { get; }
		double ShadowX { get; }
		double ShadowY { get; }
	}

	/// <summary>
	/// 表示图片类型的枚举。
	/// </summary>
	public enum ImageType
	{
		/// <summary>
		/// 表示图片类型未知。
		/// </summary>
		Unknown,
		/// <summary>
		/// Windows位图格式。
		/// </summary>
		Bmp,
		/// <summary>
		/// Jpeg格式。
		/// </summary>
		Jpeg,
		/// <summary>
		/// Png格式
		/// </summary>
		Png,
		/// <summary>
		/// Gif格式.
		/// </summary>
		Gif,
		/// <summary>
		/// A picture drawn from a canvas brush (008's GraphicImages.PictureInfo leaves its size out of the hash).
		/// </summary>
		CanvasBrush,
		/// <summary>
		/// An SVG picture (008's PictureDescriptor and Imaging.PictureInfo leave its size out of the hash).
		/// </summary>
		Svg,
		/// <summary>
		/// The device pixel formats 009's ImageHelper converts a picture to (RGB565 and None it refuses).
		/// </summary>
		RGB565,
		RGB16,
		YUV422,
		None
	}
}

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
	using FenviDor.Hmi.Components.Parts.PopupWindowPart;
	using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;

	/// <summary>
	/// 窗口弹出功能模块实体接口。
	/// </summary>
	public interface IPopupWindowModel : IComponentModel, IGraphicModel, IHasComment
	{
		/// <summary>
		/// 获取选择菜单模块公共信息实体。
		/// </summary>
		IPopupWindowCommonModel CommonInfo { get; }
		/// <summary>
		/// 获取显示设置和条件实体。
		/// </summary>
		IDisplaySettingsWithConditionModel DisplaySettings { get; }
	}
}

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Components.Parts.PopupWindowPart;

	/// <summary>
	/// 窗口弹出功能实体接口。
	/// </summary>
	public interface IPopupWindowCommonModel
	{
		/// <summary>
		/// 获取窗口模块类型。
		/// </summary>
		PopupWindowType WindowType { get; }
		/// <summary>
		/// 获取窗口ID地址对象。
		/// </summary>
		IWritableAddress PopupWindowID { get; }
		/// <summary>
		/// 获取窗口弹出触发地址对象。
		/// </summary>
		IWritableAddress TriggerBit { get; }
		/// <summary>
		/// 获取是否使用变量设置窗口ID的标识。
		/// </summary>
		bool IsUseVariableWindowID { get; }
		/// <summary>
		/// 获取窗口ID变量的唯一标识。
		/// </summary>
		Guid PopupWindowNumber { get; }
		/// <summary>
		/// 获取可变窗口ID地址对象。
		/// </summary>
		IWritableAddress VariableWindowID { get; }
		/// <summary>
		/// 获取窗口需要改背景的标识。
		/// </summary>
		bool IsCanChangePosition { get; }
		/// <summary>
		/// 获取窗口位置地址对象。
		/// </summary>
		IWritableAddress PositionAddress { get; }
		/// <summary>
		/// 获取窗口大小可变的标识。
		/// </summary>
		bool IsCanChangeSize { get; }
		/// <summary>
		/// 获取窗口大小地址对象。
		/// </summary>
		IWritableAddress SizeAddress { get; }
		/// <summary>
		/// 获取窗口需要画标题的标识。
		/// </summary>
		bool IsShowTitle { get; }
		/// <summary>
		/// 获取窗口标题对象。
		/// </summary>
		ITitleSettingModel Title { get; }
		/// <summary>
		/// 获取窗口携带控制按钮的标识。
		/// </summary>
		bool IsWithWindowControlBar { get; }
	}
}


namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Components.Parts.TimerPart;

	/// <summary>
	/// 定时器功能模块实体接口。
	/// </summary>
	public interface ITimerModel : IComponentModel, IGraphicModel, IHasComment
	{
		/// <summary>
		/// 获取定时器列表接口。
		/// </summary>
		ITimerListModel TimerList { get; }
	}
}

namespace FenviDor.Hmi.Models.Device
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Device;

	public interface IHMIProjectModel
	{
		/// <summary>
		/// The same Guid-typed DeviceId also appears on port and Ethernet models, so these are
		/// compared across models as Guids, not as the int ID below.
		/// </summary>
		Guid DeviceId { get; }	// 设备的Schema+ID
		/// <summary>
		/// Int identifier, kept separate from the Guid DeviceId above.
		/// </summary>
		int ID { get; }
		int AdjustedColor { get; }		// 调整色彩C-B：0,1024,2048,3072(0,128,256,384)
		/// <summary>
		/// Only Local carries NotNull among these members; EthernetConnectionInfo and ServiceInfo
		/// have no such contract and should be null-checked before use.
		/// </summary>
		[NotNull]ILocalConnectionModel Local { get; }				// Local HMI 的连机设置
		/// <summary>
		/// The comment reads as a presence flag, but the member is a model object; with no NotNull
		/// contract, callers should check it for null before reading its collections.
		/// </summary>
		EthernetConnect.IEthernetConnectionModel EthernetConnectionInfo { get; }		// 是否拥有以太网机构
		IServiceModel ServiceInfo { get; }			// 服务，提示信息设置
	}

	public interface ILocalConnectionModel
	{
		string IP { get; }			// HMI的IP
		int Port { get; }			// HMI的链接端口
		/// <summary>
		/// Exposed only as IEnumerable, so ports cannot be added or removed through this interface;
		/// no NotNull contract is given.
		/// </summary>
		IEnumerable<IPortModel> Ports { get; }			// PortCollection
		DisplayType DisplayType { get; }	// 显示类型————款式与分辨率
	}

	public interface IPortModel
	{
		/// <summary>
		/// Same Guid DeviceId field as on IHMIProjectModel, giving a device identity shared between
		/// the two models.
		/// </summary>
		Guid DeviceId { get; }	// 设备的Schema+ID
		int PortID { get; }
		string PortName { get; }		// Port1～Port32
		bool IsUsed { get; }			// 是否开启
		ModeType Mode { get; }		// 设置PLC/RS-232C/RS-485/RS-422
		int PLCID { get; }
		string DeviceAlias { get; }	// 设备别称
		string PLCName { get; }	// PLC的代码
		/// <summary>
		/// DefaultStation is a plain int, with no null or absent value defined, unlike the optional
		/// address-based station.
		/// </summary>
		int DefaultStation { get; }	// 默认站号
		/// <summary>
		/// UseAddressStation decides whether AddressStation is read; the address may still be set
		/// while the flag is false.
		/// </summary>
		bool UseAddressStation { get; }	// 检视Address站号
		FenviDor.Hmi.Address.IWritableAddress AddressStation { get; }// Address站号
		/// <summary>
		/// Same pairing as above for the service station: the flag decides whether
		/// ServiceAddressStation applies.
		/// </summary>
		bool UseServiceAddressStation { get; }	// 服务Address站号
		FenviDor.Hmi.Address.IWritableAddress ServiceAddressStation { get; }// 服务Address站号
	}
}

namespace FenviDor.Hmi.Models.Device.EthernetConnect
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
	using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
	using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;

	public interface IEthernetConnectionModel
	{
		/// <summary>
		/// The three collections hold different connection kinds, HMI peers, Ethernet PLCs and
		/// Internet PLCs, each with its own model type and fields.
		/// </summary>
		IEnumerable<IEthernetHMIModel> EthernetHMIInfos { get; }
		IEnumerable<IEthernetPLCModel> EthernetPLCInfos { get; }
		IEnumerable<IInternetPLCModel> InternetPLCInfos { get; }
	}
}

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.IPAddressInput;
	using FenviDor.Hmi.Number;

	public interface IEthernetHMIModel
	{
		Guid DeviceId { get; }	// 设备的Schema+ID
		string DeviceAlias { get; }	// 设备别称
		int HMIID { get; }
		IIPAddressInputModel IPAddressInputInfo { get; }	// IPAddress，对方IP地址
		INumberModel IPPort { get; }	// IPPort，对方IP端口
	}
}

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.IPAddressInput;
	using FenviDor.Hmi.Data;

	public interface IEthernetPLCModel
	{
		Guid DeviceId { get; }	// 设备的Schema+ID
		int COMPortID { get; }
		/// <summary>
		/// Derived from COMPortID, for example a COMPortID of 3 gives "COM3", so the two members
		/// are expected to change together.
		/// </summary>
		string COMPortName { get; }	// "COM" + COMPortID
		string PLCName { get; }	// PLC的代码
		string DeviceAlias { get; }	// 设备别称
		int DefaultStation { get; }	// 默认站号
		int PLCID { get; }
		IIPAddressInputModel IPAddressInputInfo { get; }	// IPAddress，对方IP地址
		/// <summary>
		/// Typed as IDataModel, matching IInternetPLCModel but not IEthernetHMIModel, whose IPPort
		/// is an INumberModel.
		/// </summary>
		IDataModel IPPort { get; }	// IPPort，对方IP端口
		/// <summary>
		/// Gates AddressOfStationNo in the same way that UseAddressStation gates AddressStation on
		/// IPortModel.
		/// </summary>
		bool UseAddressStation { get; }	// 检视Address站号
		IWritableAddress AddressOfStationNo { get; }// Address站号
	}
}

namespace FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Data;
	using FenviDor.Hmi.IPAddressInput;
	using FenviDor.Hmi.OPCUA;

	public interface IInternetPLCModel
	{
		Guid DeviceId { get; }	// 设备的Schema+ID
		/// <summary>
		/// Unlike PLCID on IPortModel and IEthernetPLCModel, this one is nullable, so code that
		/// reads PLC ids from all three connection kinds must handle a missing value here instead
		/// of assuming an int.
		/// </summary>
		int? PLCID { get; }
		string DeviceAlias { get; }	// 设备别称
		int DefaultStation { get; }	// 默认站号
		/// <summary>
		/// Gates AddressOfStationNo, following the same pattern as the Ethernet PLC model.
		/// </summary>
		bool UseAddressStation { get; }	// 检视Address站号
		IWritableAddress AddressOfStationNo { get; }// Address站号
		IIPAddressInputModel IPAddressInputInfo { get; }// IP
		/// <summary>
		/// IPPort has type IDataModel here and in IEthernetPLCModel, but INumberModel in
		/// IEthernetHMIModel, so port-handling code cannot treat the three connection kinds through
		/// one common port type.
		/// </summary>
		IDataModel IPPort { get; }	// IPPort，对方IP端口
		/// <summary>
		/// Credentials for the device are held here as part of the connection model, so anything
		/// that serialises or logs this model carries them too.
		/// </summary>
		IAccountAndPasswordModel AccountAndPassword { get; }	// 设备的账号与密码
		/// <summary>
		/// Only the Internet PLC kind has OPC UA client settings; the Ethernet PLC and HMI models
		/// have no such member.
		/// </summary>
		IOPCUAClientModel UAClientInfo { get; }	// OPCUAClient，客户端设置
	}
}


namespace FenviDor.Hmi.Models.Locating
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.Locating;

	/// <summary>
	/// 位置检测器的接口。
	/// </summary>
	public interface ILocationChecker
	{
		/// <summary>
		/// 获取指定编译上下文是否可以位置。
		/// </summary>
		/// <param name="locatingContext">位置上下文。</param>
		/// <returns>如果可以定位返回true，否则返回false。</returns>
		bool CanLocate([NotNull]LocatingContext locatingContext);
	}

	/// <summary>
	/// 位置检测器工厂的接口。
	/// </summary>
	public interface ILocationCheckerFactory
	{
		/// <summary>
		/// 根据指定的图形元素，返回其位置检测器。
		/// </summary>
		/// <param name="graphic">图形元素。</param>
		/// <returns>返回位置检测器。</returns>
		[NotNull]
		ILocationChecker Create([NotNull]IGraphicModel graphic);
	}
}

namespace FenviDor.Hmi.Models.Macro
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Macro;

	/// <summary>
	/// 表示宏工程元素模型定义的地址。
	/// </summary>
	public interface IMacroAddressDefinition
	{
		/// <summary>
		/// 获取地址类型
		/// </summary>
		AddressType AddressType { get; }

		/// <summary>
		/// 获取或设置引用数。
		/// </summary>
		int ReferenceCount { get; set; }

		/// <summary>
		/// 获取地址的名字
		/// </summary>
		string Name { get; }

		/// <summary>
		/// 获取或设置地址索引。
		/// </summary>
		int AddressIndex { get; set; }

		/// <summary>
		/// 获取位地址。
		/// </summary>
		IWritableAddress BitAddress { get; }

		/// <summary>
		/// 获取字地址。
		/// </summary>
		IWritableAddress WordAddress { get; }
	}

	/// <summary>
	/// 宏模型。
	/// </summary>
	public interface IMacroModel
	{
		/// <summary>
		/// 获取元素的唯一标识符。
		/// </summary>
		Guid UniqueId { get; }

		/// <summary>
		/// 获取源代码。
		/// </summary>
		string SourceCode { get; }

		/// <summary>
		/// 获取宏文件名字。
		/// </summary>
		string FileName { get; }

		/// <summary>
		/// 获取宏的名字。
		/// </summary>
		string Name { get; }

		/// <summary>
		/// 获取宏的类型。
		/// </summary>
		MacroType MacroType { get; }

		/// <summary>
		/// 获取定义地址集合。
		/// </summary>
		[NotNull]
		IList<IMacroAddressDefinition> AddressDefinitions { get; }

		/// <summary>
		/// 重置引用数为0
		/// </summary>
		void ResetReferenceCount();
	}
}

namespace FenviDor.Hmi.Models.Mqtt
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// 表示数据类型的枚举。
	/// </summary>
	public enum DataType
	{
		/// <summary>
		/// 单个位，等同于N4:23/23。
		/// </summary>
		Bit = 0,
		/// <summary>
		/// 无符号单整数，等同于N4:23,UI。
		/// </summary>
		UInt16 = 1,
		/// <summary>
		/// 单整数，等同于N4:23,DI。
		/// </summary>
		Int16 = 2,
		/// <summary>
		/// 以BCD格式解释的单整数，等同于N4:23,BCD。
		/// </summary>
		Bcd16 = 3,
		/// <summary>
		/// 以16进制格式解释的单整数，等同于N4:23,HEX。
		/// </summary>
		Hex16 = 4,
		/// <summary>
		/// 以二进制进制解释的单整数，等同于N4:23,BIN。
		/// </summary>
		Bin16 = 5,
		/// <summary>
		/// 无符号双整数，等同于N4:23,UL。
		/// </summary>
		UInt32 = 11,
		/// <summary>
		/// 双符号整数，等同于N4:23,DL。
		/// </summary>
		Int32 = 12,
		/// <summary>
		/// 以BCD格式解释双整数，等同于N4:23,BCDD。
		/// </summary>
		Bcd32 = 13,
		/// <summary>
		/// 以16进制格式解释的双整数，等同于N4:23,HEXL。
		/// </summary>
		Hex32 = 14,
		/// <summary>
		/// 以二进制格式解释的双整数,等同于N4:23,BINL。
		/// </summary>
		Bin32 = 15,
		/// <summary>
		/// 单精度浮点数，等同于N4:23,F。
		/// </summary>
		Float = 16,
		/// <summary>
		/// 无符号四倍整数，等同于N4:23,UD。
		/// </summary>
		UInt64 = 21,
		/// <summary>
		/// 符号四倍整数，等同于N4:23,DD。
		/// </summary>
		Int64 = 22,
		/// <summary>
		/// 以BCD格式解释的四倍整数，等同于N4:23,BCDL。
		/// </summary>
		Bcd64 = 23,
		/// <summary>
		/// 以16进制格式解释的四倍整数，等同于N4:23,HEXLL。
		/// </summary>
		Hex64 = 24,
		/// <summary>
		///  以二进制格式解释的四倍整数，等同于N4:23,BINLL。
		/// </summary>
		Bin64 = 25,
		/// <summary>
		/// 双精度浮点数，等同于N4:23,FF。
		/// </summary>
		Double = 26,
		/// <summary>
		/// 字符串。
		/// </summary>
		String = 30,
		// Offered by 017's MQTT data type list (a byte, unsigned and signed 8-bit integers).
		BYTE,
		UINT8,
		INT8
	}

	/// <summary>
	/// 表示读写类型的枚举。
	/// </summary>
	/// <remarks>将枚举之进行编译时，形成的HMIFile.ltm文件对应的模块（WindowSetting等
	/// 模块）存储的读写类型是2，4，6，分别对应于枚举值2，4，6。实际中将枚举值1，3，5
	/// 还对应其它的类型且没有对应的定义，所以这里对每种类型分别赋值为2，4，6，不是
	/// 1，2，3。</remarks>
	public enum ReadAndWriteType
	{
		/// <summary>
		/// 写。
		/// </summary>
		Write = 2,
		/// <summary>
		/// 读。
		/// </summary>
		Read = 4,
		/// <summary>
		/// 读、写。
		/// </summary>
		ReadAndWrite = 6
	}

	/// <summary>
	/// 表示数据存储类型的枚举。
	/// </summary>
	public enum StoreType
	{
		/// <summary>
		/// 不存储。
		/// </summary>
		None = 0,
		/// <summary>
		/// SD卡。
		/// </summary>
		Sd = 1,
		/// <summary>
		/// U盘。
		/// </summary>
		Usb = 2,
	}
}

namespace FenviDor.Hmi.Models.Rule
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Locating;
	using FenviDor.Hmi.Rule;
	using FenviDor.Hmi.Components;

	/// <summary>
	/// 表示检查Checker的接口。
	/// </summary>
	public interface IChecker
	{
		/// <summary>
		/// 根据传入的上下文和父级位置进行固件检查检查。
		/// </summary>
		/// <param name="ruleContext">上下文。</param>
		/// <param name="parentLocation">父级位置。</param>
		void Check([NotNull]IRuleContext ruleContext, [NotNull]Location parentLocation);
	}

	/// <summary>
	/// 表示Checker工厂的接口。
	/// </summary>
	public interface ICheckerFactory
	{
		/// <summary>
		/// 根据传入的图形元素创建其对应的Checker实例。
		/// </summary>
		/// <param name="graphic">图形元素实例。</param>
		/// <returns>返回与该元素对应Checker的实例。</returns>
		[NotNull]IChecker Create([NotNull]IGraphicModel graphic);
	}
}

namespace FenviDor.Hmi.Models.Status
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// 表示包含状态通知消息的接口。
	/// </summary>
	public interface INotifyStatusChanged : INotifyPropertyChanged
	{
		/// <summary>
		/// 获取元素所在状态的ID。
		/// </summary>
		int StatusId { get; }
	}
}

namespace FenviDor.Hmi.Models.Text
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Locating;
	using FenviDor.Hmi.Components;
	using FenviDor.Hmi.SearchAndReplace;
	using FenviDor.Hmi.Locating;

	/// <summary>
	/// 表示文字替换者的接口。
	/// </summary>
	public interface ITextReplacer
	{
		/// <summary>
		/// 根据传入的编译上下文对象和要替换的文本调用替换文本方法进行替换。
		/// </summary>
		/// <param name="locatingContext">编译上下文。</param>
		/// <param name="replacementText">替换的文本内容。</param>
		void ReplaceText([NotNull]LocatingContext locatingContext, [NotNull]string replacementText);
	}

	/// <summary>
	/// 表示文字替换者工厂的接口。
	/// </summary>
	public interface ITextReplacerFactory
	{
		/// <summary>
		/// 根据传入的图形元素返回图形元素对应文字替换的实例。
		/// </summary>
		/// <param name="graphic">图形元素实例。</param>
		/// <returns>返回元素对应文字替换的实例。</returns>
		[NotNull]ITextReplacer Create([NotNull]IGraphicModel graphic);
	}

	/// <summary>
	/// 表示文字搜索器的接口。
	/// </summary>
	public interface ITextSearcher
	{
		/// <summary>
		/// 根据传入的搜索选择方案和父级位置对文字进行搜索。
		/// </summary>
		/// <param name="option">搜索选择方案。</param>
		/// <param name="parentLocation">父级位置。</param>
		/// <returns>文字搜索的结果。</returns>
		[NotNull]IEnumerable<TextSearchResult> SearchText([NotNull]TextSearchOption option, [NotNull]Location parentLocation);
	}

	/// <summary>
	/// 表示文字搜索器工厂的接口。
	/// </summary>
	public interface ITextSearcherFactory
	{
		/// <summary>
		/// 根据传入的图形元素创建其对应的文字搜索实例。
		/// </summary>
		/// <param name="graphic">图形元素实例。</param>
		/// <returns>与图形元素对应的文字搜索实例。</returns>
		[NotNull]ITextSearcher Create([NotNull]IGraphicModel graphic);
	}
}

namespace FenviDor.Hmi.Models.TextLibrary
{
	using System;
	using System.Collections.Generic;

	using FenviDor.Locating;

	/// <summary>
	/// 表示包含文本库引用信息的元素。
	/// </summary>
	public interface IHasTextLibraryItemRefs
	{
		/// <summary>
		/// 根据指定的位置，返回具体文本的引用信息。
		/// </summary>
		/// <param name="location">指定的位置。</param>
		/// <returns>返回文本的引用信息。</returns>
		[NotNull]IEnumerable<TextLibraryItemRef> GetTextLibraryItemRefs([NotNull]Location location);
	}
}
