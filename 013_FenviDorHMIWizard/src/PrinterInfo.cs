/*
 * Holds a printer's settings as a CSLA child business object that is loaded from and saved back to
 * a PrinterInfoDto, along with the PrinterType conversions and the display list for printer types.
 * A new instance takes its serial-line values from the first PrinterConfigCollection entry whose
 * Serial is 1. Choosing a different Name later reloads Data, Stop, Bote, Parity, Driver and
 * WorkMode from the Serial-1 entry with that name. A validation rule on Tongxun reports a clash
 * when printing is enabled and a COM or Keyboard device in the current project has a name
 * containing the Tongxun value. While the object is referenced, that rule reruns whenever the
 * project's device list or local device changes. Child_Fetch upgrades DTOs whose Version is below
 * 1 before copying them in, and Save always stamps Version 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 打印机实体类
    /// </summary>
    [Serializable]
    public class PrinterInfo : XmlModelBase<PrinterInfo>, ILocationDescriptor
    {
        #region Properties

        #region 是否启用打印

        /// <summary>
        /// The Tongxun rule reads IsUsePrint: both port-clash errors are raised only while it is
        /// true, and a Dependency rule reruns Tongxun's rules whenever it changes.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUsePrintProperty = RegisterProperty<bool>(c => c.IsUsePrint, RelationshipTypes.PrivateField);
        /// <summary>
        /// 是否启用打印
        /// </summary>
        public bool IsUsePrint
        {
            get { return GetProperty<bool>(IsUsePrintProperty); }
            set { SetProperty<bool>(IsUsePrintProperty, value); }
        }

        #endregion

        #region 打印机类型

        public static readonly PropertyInfo<PrinterType> PrinterTypeProperty = RegisterProperty<PrinterType>(c => c.PrinterType, RelationshipTypes.PrivateField);
        /// <summary>
        /// 打印机类型
        /// </summary>
        public PrinterType PrinterType
        {
            get { return GetProperty<PrinterType>(PrinterTypeProperty); }
            set { SetProperty<PrinterType>(PrinterTypeProperty, value); }
        }

        #endregion

        #region 序号

        /// <summary>
        /// PrinterNo is forced to 0 when a DTO older than version 1 is fetched.
        /// </summary>
        public static readonly PropertyInfo<int> PrinterNoProperty = RegisterProperty<int>(c => c.PrinterNo, RelationshipTypes.PrivateField);

        public int PrinterNo
        {
            get { return GetProperty<int>(PrinterNoProperty); }
            set { SetProperty<int>(PrinterNoProperty, value); }
        }

        #endregion

        #region 序号

        public static readonly PropertyInfo<int> UsBPrinterNoProperty = RegisterProperty<int>(c => c.UsBPrinterNo, RelationshipTypes.PrivateField);

        public int UsBPrinterNo
        {
            get { return GetProperty<int>(UsBPrinterNoProperty); }
            set { SetProperty<int>(UsBPrinterNoProperty, value); }
        }

        #endregion

        #region 通讯口

        /// <summary>
        /// The Tongxun rule matches this value by substring against device names, so "COM1" also
        /// matches a device named "COM10".
        /// </summary>
        public static readonly PropertyInfo<string> TongxunProperty = RegisterProperty<string>(c => c.Tongxun, RelationshipTypes.PrivateField);

        /// <summary>
        /// 通讯口
        /// </summary>
        public string Tongxun
        {
            get { return GetProperty<string>(TongxunProperty); }
            set { SetProperty<string>(TongxunProperty, value); }
        }

        #endregion

        #region 波特

        public static readonly PropertyInfo<int> BoteProperty = RegisterProperty<int>(c => c.Bote, RelationshipTypes.PrivateField);

        /// <summary>
        /// 波特
        /// </summary>
        public int Bote
        {
            get { return GetProperty<int>(BoteProperty); }
            set { SetProperty<int>(BoteProperty, value); }
        }

        #endregion

        #region 校验类型

        /// <summary>
        /// jiou is a ParityType kept separately from the string Parity property; the two are loaded
        /// and saved independently and never synchronised here.
        /// </summary>
        public static readonly PropertyInfo<ParityType> jiouProperty = RegisterProperty<ParityType>(c => c.jiou, RelationshipTypes.PrivateField);

        /// <summary>
        /// 校验类型
        /// </summary>
        public ParityType jiou
        {
            get { return GetProperty<ParityType>(jiouProperty); }
            set { SetProperty<ParityType>(jiouProperty, value); }
        }

        #endregion

        #region 数据位

        public static readonly PropertyInfo<int> DataProperty = RegisterProperty<int>(c => c.Data, RelationshipTypes.PrivateField);

        /// <summary>
        /// 数据位
        /// </summary>
        public int Data
        {
            get { return GetProperty<int>(DataProperty); }
            set { SetProperty<int>(DataProperty, value); }
        }

        #endregion

        #region 停止位

        public static readonly PropertyInfo<int> StopProperty = RegisterProperty<int>(c => c.Stop, RelationshipTypes.PrivateField);

        /// <summary>
        /// 停止位
        /// </summary>
        public int Stop
        {
            get { return GetProperty<int>(StopProperty); }
            set { SetProperty<int>(StopProperty, value); }
        }

        #endregion

        public static readonly PropertyInfo<string> DriverProperty = RegisterProperty<string>(c => c.Driver);

        /// <summary>
        /// Shared catalogue of printer presets; every lookup in this class uses only entries whose
        /// Serial is 1.
        /// </summary>
        public IEnumerable<PrinterConfig> PrinterConfigs
        {
            get { return PrinterConfigCollection.Instance; }
        }

        /// <summary>
        /// 驱动
        /// </summary>
        public string Driver
        {
            get { return GetProperty<string>(DriverProperty); }
            set { SetProperty<string>(DriverProperty, value); }
        }

        public static readonly PropertyInfo<string> WorkModeProperty = RegisterProperty<string>(c => c.WorkMode);

        /// <summary>
        /// 工作模式
        /// </summary>
        public string WorkMode
        {
            get { return GetProperty<string>(WorkModeProperty); }
            set { SetProperty<string>(WorkModeProperty, value); }
        }

        public static readonly PropertyInfo<string> ParityProperty = RegisterProperty<string>(c => c.Parity);

        /// <summary>
        /// 校验
        /// </summary>
        public string Parity
        {
            get { return GetProperty<string>(ParityProperty); }
            set { SetProperty<string>(ParityProperty, value); }
        }

        /// <summary>
        /// Setting Name outside a bypass block makes PropertyHasChanged overwrite the serial values
        /// with the catalogue entry of that name.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 打印机型号
        /// </summary>
        public string Name
        {
            get { return GetProperty<string>(NameProperty); }
            set { SetProperty<string>(NameProperty, value); }
        }

        #endregion

        /// <summary>
        /// When Name changes, finds the first Serial-1 catalogue entry with that name and copies
        /// its DataBits, StopBits, Baud, Parity, Driver and WorkMode into Data, Stop, Bote, Parity,
        /// Driver and WorkMode; First throws InvalidOperationException if no entry matches. Each
        /// assignment re-enters this method for its own property, but none of them is Name, so
        /// there is no recursion. The base call runs last, so rules and notifications for Name see
        /// the copied values.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == NameProperty)
            {
                PrinterConfig printerConfig = PrinterConfigs.First(t => t.Serial == 1 && t.Name == Name);
                Data = printerConfig.DataBits;
                Stop = printerConfig.StopBits;
                Bote = printerConfig.Baud;
                Parity = printerConfig.Parity;
                Driver = printerConfig.Driver;
                WorkMode = printerConfig.WorkMode;
            }
            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// Dependency reruns Tongxun's rules when IsUsePrint changes; the Lambda rule checks
        /// Tongxun against the current project's devices.
        /// </summary>
        protected override void AddBusinessRules()
        {
            BusinessRules.AddRule(new Dependency(IsUsePrintProperty, TongxunProperty));
            BusinessRules.AddRule(new Lambda(TongxunProperty, t =>
            {
                var info = (PrinterInfo)t.Target;
                // With no open project the rule adds no result, so Tongxun counts as valid.
                if (HmiServices.ProjectService.CurrentProject == null)
                    return;
                IDeviceService ds = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                // Contains matches substrings: Tongxun "COM1" also flags a device named "COM10",
                // and an empty Tongxun matches every device name.
                bool hasComDevice = ds.ObservableDevices.Any(device => device.DeviceType == DeviceType.COM && device.Name.Contains(info.Tongxun));
                bool hasKeyboardDevice = ds.ObservableDevices.Any(keyboard => keyboard.DeviceType == DeviceType.Keyboard && keyboard.Name.Contains(info.Tongxun));
                // A COM clash takes precedence: when both kinds of device match, only the COM
                // message is added, and when IsUsePrint is false neither message is added.
                if (hasComDevice && info.IsUsePrint)
                    t.AddErrorResult(StringParser.Parse("${res:PrinterServiceComUnused}").FormatWith(info.Tongxun));
                else if (info.IsUsePrint && hasKeyboardDevice)
                    t.AddErrorResult(StringParser.Parse("${res:EnsureKeyboardComPortUnused}").FormatWith(info.Tongxun));
            }));
            base.AddBusinessRules();
        }

        /// <summary>
        /// Checks Tongxun once against the current devices, then subscribes to device changes so
        /// the check reruns later. The handlers are attached to the current project's
        /// DeviceService, so OnUnReferenced must find the same project current to detach them.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            BusinessRules.CheckRules(TongxunProperty);
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.LocalDeviceChanged += DeviceService_LocalDeviceChanged;
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.ObservableDevices.CollectionChanged += Devices_CollectionChanged;
            base.OnReferenced(projectContext);
        }

        /// <summary>
        /// Calling PropertyHasChanged for Tongxun reruns its rules and raises notifications without
        /// changing Tongxun itself; the local-device handler below does the same.
        /// </summary>
        private void Devices_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PropertyHasChanged(TongxunProperty);
        }

        private void DeviceService_LocalDeviceChanged(object sender, LocalDeviceChangedEventArgs e)
        {
            PropertyHasChanged(TongxunProperty);
        }

        /// <summary>
        /// Rechecks Tongxun, then removes the two handlers that OnReferenced added.
        /// </summary>
        protected override void OnUnReferenced()
        {
            BusinessRules.CheckRules(TongxunProperty);
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.LocalDeviceChanged -= DeviceService_LocalDeviceChanged;
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.ObservableDevices.CollectionChanged -= Devices_CollectionChanged;
            base.OnUnReferenced();
        }

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only through CreateAsChild or FetchAsChild via the data
        /// portal.
        /// </summary>
        private PrinterInfo() { }

        public static PrinterInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PrinterInfo>();
        }

        /// <summary>
        /// Seeds a new printer from the first Serial-1 catalogue entry; First throws if there is
        /// none. BypassPropertyChecks suppresses PropertyHasChanged, so assigning Name does not
        /// trigger a second catalogue copy. IsUsePrint stays false and Tongxun stays null until
        /// set.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                PrinterConfig defaultPrinter = PrinterConfigs.First(t => t.Serial == 1);
                Data = defaultPrinter.DataBits;
                Stop = defaultPrinter.StopBits;
                Bote = defaultPrinter.Baud;
                Parity = defaultPrinter.Parity;
                Driver = defaultPrinter.Driver;
                WorkMode = defaultPrinter.WorkMode;
                Name = defaultPrinter.Name;
            }
            base.Child_Create();
        }

        public static PrinterInfo FetchAsChild(PrinterInfoDto printerInfoDto)
        {
            return DataPortal.FetchChild<PrinterInfo>(printerInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(PrinterInfoDto printerInfoDto)
        {
            if (printerInfoDto == null)
                throw new ArgumentNullException("printerInfoDto");
            // DTOs written before versioning (Version below 1) are patched in place from the
            // default Serial-1 entry. PrinterNo becomes 0, and Parity, Driver, WorkMode and Name
            // come from that entry. IsChar becomes "是" when the entry's Char is "1" and "否"
            // otherwise. Data, Stop and Bote keep their stored values, and IsChar exists only on
            // the DTO.
            if (printerInfoDto.Version < 1)
            {
                PrinterConfig defaultPrinter = PrinterConfigs.First(t => t.Serial == 1);
                printerInfoDto.PrinterNo = 0;
                printerInfoDto.Parity = defaultPrinter.Parity;
                printerInfoDto.IsChar = defaultPrinter.Char == "1" ? "是" : "否";
                printerInfoDto.Driver = defaultPrinter.Driver;
                printerInfoDto.WorkMode = defaultPrinter.WorkMode;
                printerInfoDto.Name = defaultPrinter.Name;
            }
            // Under BypassPropertyChecks, assigning Name skips PropertyHasChanged, so the stored
            // Data, Stop, Bote, Parity, Driver and WorkMode are kept rather than replaced from the
            // catalogue.
            using (BypassPropertyChecks)
            {
                IsUsePrint = printerInfoDto.IsUsePrint;
                PrinterType = printerInfoDto.PrinterType.FromDto();
                PrinterNo = printerInfoDto.PrinterNo;
                UsBPrinterNo = printerInfoDto.UsBPrinterNo;
                Tongxun = printerInfoDto.Tongxun;
                Bote = printerInfoDto.Bote;
                jiou = printerInfoDto.jiou.FromDto();
                Data = printerInfoDto.Data;
                Stop = printerInfoDto.Stop;
                Parity = printerInfoDto.Parity;
                Driver = printerInfoDto.Driver;
                WorkMode = printerInfoDto.WorkMode;
                Name = printerInfoDto.Name;
            }
        }

        /// <summary>
        /// Copies every property back into the caller's DTO and sets Version to 1, so a later fetch
        /// of that DTO skips the upgrade branch. PrinterType and jiou go through ToDto, which
        /// throws InvalidCastException for a value it does not map.
        /// </summary>
        public void Save(PrinterInfoDto printerInfoDto)
        {
            if (printerInfoDto == null) throw new ArgumentNullException("printerInfoDto");
            printerInfoDto.IsUsePrint = IsUsePrint;
            printerInfoDto.PrinterType = PrinterType.ToDto();
            printerInfoDto.PrinterNo = PrinterNo;
            printerInfoDto.UsBPrinterNo = UsBPrinterNo;
            printerInfoDto.Tongxun = Tongxun;
            printerInfoDto.Bote = Bote;
            printerInfoDto.jiou = jiou.ToDto();
            printerInfoDto.Data = Data;
            printerInfoDto.Stop = Stop;
            printerInfoDto.Parity = Parity;
            printerInfoDto.Driver = Driver;
            printerInfoDto.WorkMode = WorkMode;
            printerInfoDto.Name = Name;
            printerInfoDto.Version = 1;
        }

        #endregion

        #region Custom Locator Implementation

        /// <summary>
        /// Resolves a localised resource string each time it is read.
        /// </summary>
        public string Location
        {
            get
            {
                return ICSharpCode.Core.StringParser.Parse("${res:打印机}");
            }
        }

        #endregion
    }

    #region PrinterType type converter

    /// <summary>
    /// Maps members by name rather than by numeric value, so the two enums may number their members
    /// differently; any other value, such as an undefined number cast to the enum, throws
    /// InvalidCastException naming the type and value.
    /// </summary>
    public static class PrinterTypeExtension
    {
        public static PrinterTypeDto ToDto(this PrinterType printerType)
        {
            switch (printerType)
            {
                case PrinterType.smallPrint:
                    return PrinterTypeDto.smallPrint;
                case PrinterType.UsbPrint:
                    return PrinterTypeDto.UsbPrint;
                case PrinterType.WebPrint:
                    return PrinterTypeDto.WebPrint;
                default:
                    throw new InvalidCastException("unknown type:" + printerType.GetType() + "." + printerType);
            }
        }

        public static PrinterType FromDto(this PrinterTypeDto printerTypeDto)
        {
            switch (printerTypeDto)
            {
                case PrinterTypeDto.smallPrint:
                    return PrinterType.smallPrint;
                case PrinterTypeDto.UsbPrint:
                    return PrinterType.UsbPrint;
                case PrinterTypeDto.WebPrint:
                    return PrinterType.WebPrint;
                default:
                    throw new InvalidCastException("unknown type:" + printerTypeDto.GetType() + "." + printerTypeDto);
            }
        }
    }

    #endregion

    #region PrinterTypeCollection

    /// <summary>
    /// Name-value list of the three printer types, each paired with a localised display name.
    /// </summary>
    [Serializable]
    public class PrinterTypeCollection : NameValueListBase<PrinterType, string>
    {
        private PrinterTypeCollection() { }

        public static PrinterTypeCollection Fetch()
        {
            return DataPortal.Fetch<PrinterTypeCollection>();
        }

        /// <summary>
        /// Adds the entries in a fixed order (smallPrint, UsbPrint, WebPrint), resolving each
        /// display name from a resource key at load time.
        /// </summary>
        private void Child_Fetch()
        {
            Items.Add(new NameValuePair(PrinterType.smallPrint, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SmallPrinter}")));
            Items.Add(new NameValuePair(PrinterType.UsbPrint, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.UsbPrinter}")));
            Items.Add(new NameValuePair(PrinterType.WebPrint, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.WebPrinter}")));
        }
    }

    #endregion
}
