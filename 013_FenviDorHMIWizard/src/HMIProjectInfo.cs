/*
 * Holds the settings of one HMI device in a project as a CSLA child business object. It loads them
 * from and saves them to a versioned DTO file, and exposes read-only hardware facts looked up by
 * model ID in a shared catalogue of device configurations. Changing the model ID refreshes the
 * cached catalogue entry, resets name, colour, GPRS, FlexLINK and cloud settings to that model's
 * defaults, prunes local ports the model lacks and raises change notifications for the derived
 * display properties. Network values are read through from the LocalConnectionInfo child, whose
 * property changes are re-raised on this object, and an IP change is copied into each Ethernet
 * service entry. Loading upgrades older DTO versions step by step to version 8, the version Save
 * always writes.
 */
using System;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using FenviDor.HMIWizard.Configurations;
using System.Collections.Generic;
using Torvoto;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.Rules;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using Torvoto.Obdetor;

namespace FenviDor.HMIWizard
{
   /// <summary>
   /// The static PropertyInfo fields register each managed property with CSLA, so GetProperty and
   /// SetProperty can store the value, run its rules and raise notifications. The unregistered
   /// computed properties read through to the cached hmiConfig catalogue entry or to the
   /// LocalConnectionInfo child.
   /// </summary>
   [Serializable]
   public class HMIProjectInfo : XmlFileModelBase<HMIProjectInfo>, IHMIProjectModel
   {
       public static readonly PropertyInfo<Guid> DeviceIdProperty = RegisterProperty<Guid>(c => c.DeviceId );
        /// <summary>
        /// Id
        /// </summary>
        public Guid DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            // Written with LoadProperty, so assigning DeviceId raises no change notification and
            // runs no rules; it gets a new Guid in Child_Create and the stored value in
            // LoadFromDto.
            private set { LoadProperty(DeviceIdProperty,value); }
        }


       public const string RelativeFileName = @"HMI\System\ConnectInfo.cfg";
        /// <summary>
        /// Model ID of the selected HMI and the key into HMIConfigCollection and the device
        /// configuration provider; a normal set runs the ID rule that refreshes hmiConfig and,
        /// through OnPropertyChanged, IdValueChanged, which resets the model-dependent defaults.
        /// </summary>
        public static readonly PropertyInfo<int> IDProperty = RegisterProperty<int>(c => c.ID);
        /// <summary>
        /// Id
        /// </summary>
        public int ID
        {
            get { return GetProperty(IDProperty); }
            set { SetProperty(IDProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            // Private setter: the name is copied from the catalogue entry in IdValueChanged, or
            // taken from the configuration provider or the file in LoadFromDto.
            private set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> SubTypeProperty = RegisterProperty<string>(c => c.SubType);
        public string SubType
        {
            get { return GetProperty(SubTypeProperty); }
            private set { SetProperty(SubTypeProperty,value); }
        }

        /// <summary>
        /// Colour depth chosen for the device; ColorBits returns this value, and OnPropertyChanged
        /// re-raises ColorBits whenever it changes.
        /// </summary>
        public static readonly PropertyInfo<int> AdjustedColorProperty = RegisterProperty<int>(c => c.AdjustedColor);
        public int AdjustedColor
        {
            get { return GetProperty(AdjustedColorProperty); }
            set { SetProperty(AdjustedColorProperty, value); }
        }

        /// <summary>
        /// When the model shows FlexLINK options, OnPropertyChanged recomputes this flag from FLink
        /// each time FLink changes, overwriting any value set directly.
        /// </summary>
        public static readonly PropertyInfo<bool> IsGprsProperty = RegisterProperty<bool>(c => c.IsGprs);
        /// <summary>
        /// 是否使用GPRS
        /// </summary>
        public bool IsGprs
        {
            get { return GetProperty(IsGprsProperty); }
            set { SetProperty(IsGprsProperty, value); }
        }

        /// <summary>
        /// Only persisted, and only mapped onto FLink, when IsSupportFlink2 is true; IdValueChanged
        /// resets it to BasicOnline for every newly selected model.
        /// </summary>
        public static readonly PropertyInfo<CloudServiceOnlineType> CloudServiceOnlineTypeProperty = RegisterProperty<CloudServiceOnlineType>(c => c.CloudServiceOnlineType);
        /// <summary>
        /// 云在线类型（仅厂家）
        /// </summary>
        public CloudServiceOnlineType CloudServiceOnlineType
        {
            get { return GetProperty(CloudServiceOnlineTypeProperty); }
            set { SetProperty(CloudServiceOnlineTypeProperty, value); }
        }

        /// <summary>
        /// Cached catalogue entry for the current ID; being NonSerialized and NotUndoable it is
        /// excluded from serialization and undo snapshots, so it starts as null after
        /// deserialization and is rebuilt from ID by the lazy lookups below.
        /// </summary>
        [NotUndoable]
        [NonSerialized]
        private HMIConfig hmiConfig;

        /// <summary>
        /// IP
        /// </summary>
        public string IP
        {
            // This getter and the network getters after it read the LocalConnectionInfo child and
            // throw ArgumentNullException while that child is null, so they can only be read after
            // Child_Create or a load that supplied the child.
            get
            {
                if(LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.IP;
            }
        }

        /// <summary>
        /// 网关
        /// </summary>
        public string GateWay
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.GateWay;
            }
        }

        /// <summary>
        /// 子网掩码
        /// </summary>
        public string SubnetMask
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.SubnetMask;
            }
        }

        /// <summary>
        /// PC/PLC/HMI链接端口
        /// </summary>
        public int Port
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.Port;
            }
        }

        /// <summary>
        /// PREF DNS
        /// </summary>
        public string DNS1
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.DNS1;
            }
        }

        /// <summary>
        /// SECO DNS
        /// </summary>
        public string DNS2
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.DNS2;
            }
        }

        /// <summary>
        /// 启用第二以太网口
        /// </summary>
        public bool Ethernet2Checked
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.Ethernet2Checked;
            }
        }

        /// <summary>
        /// IP2
        /// </summary>
        public string IP2
        {
            get
            {
                if (LocalConnectionInfo== null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.IP2;
            }
        }

        public DisplayType DisplayType
        {
            get
            {
                if (LocalConnectionInfo == null)
                {
                    throw new ArgumentNullException("LocalConnectionInfo");
                }
                return LocalConnectionInfo.DisplayType;
            }
            set
            {
                LocalConnectionInfo.DisplayType = value;
            }
        }
      

        /// <summary>
        /// 配置中决定相关取值行为的类
        /// </summary>
        public HMIConfig HMIConfig
        {
            // Returns the cached field as is, without a lookup, so it stays null until
            // EnsureHmiConfig or one of the lazy lookups in the getters below has run.
            get
            {
                return hmiConfig;
            }
            set
            {
            }
        }

        public string SeriesName
        {
            get
            {
                // Resolves the catalogue entry on first use and throws when no entry matches ID;
                // the lookup only runs while the cache is null, so after an ID change these
                // getters rely on EnsureHmiConfig to replace a stale entry.
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if(hmiConfig == null)
                    {
                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                return hmiConfig.SeriesName;
            }
        }

        public double LCDSize
        {
            get
            {
                // Same lazy lookup as SeriesName; throws when the ID has no catalogue entry.
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {
                        throw new ArgumentNullException("hmiConfig");
                    }
                }

                return hmiConfig.LCDSize;
            }
        }

        public DisplaySize DisplaySize
        {
            get
            {
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                

                return hmiConfig.DisplaySize;
            }
        }

        /// <summary>
        /// Returns the model's USB host count as a number, whereas the USBHostCount string property
        /// shows a "No" text for zero.
        /// </summary>
        public int USB
        {
            get
            {
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                return hmiConfig.USBHostCount;
            }
        }

        public int Video
        {
            get
            {
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                return hmiConfig.Video;
            }
        }

        public bool ColorAdjustable
        {
            get
            {
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                return hmiConfig.ColorAdjustable;
            }
        }

        /// <summary>
        /// Reports the user's chosen AdjustedColor, not the model's native hmiConfig.ColorBits that
        /// ColorBitsName describes.
        /// </summary>
        public int ColorBits
        {
            get
            {
                return AdjustedColor;
            }
        }

        public string ColorBitsName
        {
            get
            {
                // Returns an empty string until hmiConfig is resolved; a model value of 1 gives
                // the single-colour text, and any other value, for example 16, gives "16" followed
                // by the bits-colour suffix.
                if (hmiConfig != null)
                {
                    if (1 == hmiConfig.ColorBits)
                    {
                        return StringParser.Parse("${res:Wizard.ColorBits.SingleColor}");
                    }
                    else
                    {
                        return hmiConfig.ColorBits.ToString() + StringParser.Parse("${res:Wizard.ColorBits.BitsColor}");
                    }
                }
                return string.Empty;
            }
        }

        public bool GprsVisibilty
        {
            get
            {
                // Refreshes the cache first so the FlexLINK check reads the current model; for
                // FlexLINK models GPRS options are shown for any link other than NONE and UART,
                // and for other models the catalogue's Gprs flag decides.
                EnsureHmiConfig();
                if (FlinkVisibilty)
                {
                    return FLink != (int)FlexLINKType.NONE && FLink != (int)FlexLINKType.UART;
                }
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                return hmiConfig.Gprs;
            }
        }

        public bool IsLan
        {
            get
            {
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }

                // LAN counts as available when the model has Lan, or when the model offers
                // FlexLINK or FlexLINK2 and FLink is not NONE; for example, a model without Lan
                // and without either FlexLINK capability gives false.
                bool result = false;
                if(!hmiConfig.Lan)
                {
                    if (FlinkVisibilty || IsSupportFlink2)
                    {
                        result = FLink != (int)FlexLINKType.NONE;
                    }
                }
                else
                {
                    result = true;
                }
                if(!result)
                {
                    // Reading this getter has a side effect: whenever LAN is unavailable it clears
                    // UseLan, so a saved UseLan of true is dropped once a binding reads IsLan for
                    // such a model.
                    UseLan = false;
                }
                return result;
            }
        }

        public string TPTypeName
        {
            get
            {
                // Maps the touch panel type to its resource text; any other TpType value, or an
                // unresolved config, gives an empty string.
                if (hmiConfig != null)
                {
                    if (hmiConfig.TpType == TPType.Res)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Res}");
                    }
                    else if (hmiConfig.TpType == TPType.Cap)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Cap}");
                    }
                    else if (hmiConfig.TpType == TPType.NA)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.NA}");
                    }
                }
                return string.Empty;
            }
        }

        public int KeyCount
        {
            get
            {
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
                    if (hmiConfig == null)
                    {

                        throw new ArgumentNullException("hmiConfig");
                    }
                }
                
                    return hmiConfig.KeyCount;
            }
        }

        public string HasEthernet
        {
            get
            {
                // Returns an empty string while hmiConfig is null, and otherwise a localized Yes
                // or No text.
                if (hmiConfig == null)
                {
                    return string.Empty;
                }
                if (!hmiConfig.HasEthernet)
                {
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                }
                else
                {
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}");
                }
            }
        }

        public string EthernetCount
        {
            get
            {
                if (hmiConfig != null)
                {
                    int count;
                    // The catalogue holds the count as a string; a parsable value is shown plus
                    // one, so "1" becomes "2", while an empty or non-numeric value falls back to
                    // the Yes/No text of HasEthernet.
                    if (!string.IsNullOrEmpty(hmiConfig.EthernetCount) && int.TryParse(hmiConfig.EthernetCount, out count))
                    {
                        return (count + 1).ToString();
                    }

                    return HasEthernet;
                }
                return string.Empty;
            }
        }

        public string USBHostCount
        {
            get
            {
                if (hmiConfig != null)
                {
                    // Zero hosts shows the localized "No" text instead of "0"; an unresolved
                    // config gives an empty string.
                    if (hmiConfig.USBHostCount == 0)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                    }
                    else
                    {
                        return hmiConfig.USBHostCount.ToString();
                    }
                }
                return string.Empty;
            }
        }

        public string HasSDCard
        {
            get
            {
                if (hmiConfig == null)
                {
                    return string.Empty;
                }
                if (!hmiConfig.HasSDCard)
                {
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                }
                else
                {
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Yes}");
                }
            }
        }

        public string PortCOM1
        {
            get
            {
                // Reads hmiConfig directly with no lookup, so it expects the config to have been
                // resolved already; the first port named COM1 is described by GetPortString, and
                // the None text is shown when the model has no such port.
                foreach (var port in hmiConfig.Ports)
                {
                    if (port.DeviceName == "COM1")
                    {
                        return GetPortString(port);
                    }
                }

                return StringParser.Parse("${res:HMI_HMISettings_None}");
            }
        }

        public string PortCOM2
        {
            get
            {
                // Same search as PortCOM1 for the port named COM2.
                foreach (var port in hmiConfig.Ports)
                {
                    if (port.DeviceName == "COM2")
                    {
                        return GetPortString(port);
                    }
                }

                return StringParser.Parse("${res:HMI_HMISettings_None}");
            }
        }

        public string PortCOM3
        {
            get
            {

                // Same search as PortCOM1 for the port named COM3.
                foreach (var port in hmiConfig.Ports)
                {
                    if (port.DeviceName == "COM3")
                    {
                        return GetPortString(port);
                    }
                }

                return StringParser.Parse("${res:HMI_HMISettings_None}");
            }
        }

        public string PortCOM4
        {
            get
            {

                // Same search as PortCOM1 for the port named COM4.
                foreach (var port in hmiConfig.Ports)
                {
                    if (port.DeviceName == "COM4")
                    {
                        return GetPortString(port);
                    }
                }


                return StringParser.Parse("${res:HMI_HMISettings_None}");
            }
        }

        public string ExtendPortCount
        {
            get
            {
                if (hmiConfig != null)
                {
                    // Zero extension ports shows the localized "No" text; an unresolved config
                    // gives an empty string.
                    if (hmiConfig.ExtendPortCount == 0)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                    }
                    else
                    {
                        return hmiConfig.ExtendPortCount.ToString();
                    }
                }
                    return string.Empty;
            }
        }

        public bool FlinkVisibilty
        {
            get
            {
                // IDs 1020 and 1021 always count as FlexLINK models without consulting the
                // catalogue; every other ID uses the cached entry's IsSupportFlink flag, which
                // requires hmiConfig to be resolved.
                if (ID == 1020 || ID == 1021)
                {
                    return true;
                }
                if(hmiConfig.IsSupportFlink)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsSupportFlink2
        {
            get
            {
                // Unlike the other lazy lookups, an ID without a catalogue entry gives false here
                // instead of throwing, which lets LoadFromDto and SaveTo call it for unknown
                // models.
                if (hmiConfig == null)
                {
                    hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == this.ID);
                    if (hmiConfig == null)
                    {
                        return false;
                    }

                }
                return hmiConfig.IsSupportFlink2;
            }
        }

        public int DriverLimit
        {
            get
            {
                // The default limit is 16 for the "FBox-lite" series and 64 otherwise; a
                // NetPLCDeviceLimit app setting that parses as an integer replaces it, so "32"
                // yields 32. Reading SeriesName throws when the ID has no catalogue entry.
                int limit = SeriesName.Equals("FBox-lite") ? 16 : 64;
                var custom = System.Configuration.ConfigurationManager.AppSettings["NetPLCDeviceLimit"];
                int count = 0;
                if (!string.IsNullOrEmpty(custom) && int.TryParse(custom, out count))
                {
                    limit = count;
                }
                return limit;
            }
        }

        /// <summary>
        /// Plain field outside CSLA's managed properties, so it is neither saved by SaveTo nor
        /// restored by undo; LoadFromDto recomputes it, and the setter raises its own change
        /// notification.
        /// </summary>
        int drivers;
        public int Drivers
        {
            get { return drivers; }
            set
            {
                drivers = value;
                OnPropertyChanged("Drivers");
            }
        }

        public bool IsOverDriverLimit
        {
            get
            {
                // Reaching the limit already counts as over: with 64 drivers and a limit of 64
                // this returns true.
                return Drivers >= DriverLimit;
            }
        }

        /// <summary>
        /// Stores a FlexLINKType value as an int; NONE and UART hide the GPRS options, while GPRS,
        /// W_CDMA and HSDPA switch IsGprs on for FlexLINK models.
        /// </summary>
        public static readonly PropertyInfo<int> FLinkProperty = RegisterProperty<int>(c => c.FLink);

        /// <summary>
        /// 是否使用FLINK
        /// </summary>
        public int FLink
        {
            get { return GetProperty(FLinkProperty); }
            set { SetProperty(FLinkProperty, value); }
        }

       

        /// <summary>
        /// PC-PLC/HMI链接
        /// </summary>
        public static readonly PropertyInfo<LocalConnectionInfo> LocalConnectionInfoProperty = RegisterProperty<LocalConnectionInfo>(c => c.LocalConnectionInfo, RelationshipTypes.Child);
        /// <summary>
        /// Registered as a child relationship, so CSLA tracks its state with the parent and reports
        /// its property changes through OnChildChanged.
        /// </summary>
        public LocalConnectionInfo LocalConnectionInfo
        {
            get { return GetProperty(LocalConnectionInfoProperty); }
            set { SetProperty(LocalConnectionInfoProperty, value); }
        }

        /// <summary>
        /// The explicit interface members expose the child objects through IHMIProjectModel without
        /// changing the public typed properties.
        /// </summary>
        ILocalConnectionModel IHMIProjectModel.Local { get { return LocalConnectionInfo; } }

        public static readonly PropertyInfo<EthernetConnectionInfo> EthernetConnectionInfoProperty = RegisterProperty<EthernetConnectionInfo>(c => c.EthernetConnectionInfo, RelationshipTypes.Child);
        public EthernetConnectionInfo EthernetConnectionInfo
        {
            get { return GetProperty(EthernetConnectionInfoProperty); }
            set { SetProperty(EthernetConnectionInfoProperty, value); }
        }

        public static readonly PropertyInfo<ServiceInfo> ServiceInfoProperty = RegisterProperty<ServiceInfo>(c => c.ServiceInfo, RelationshipTypes.Child);
        public ServiceInfo ServiceInfo
        {
            get { return GetProperty(ServiceInfoProperty); }
            set { SetProperty(ServiceInfoProperty, value); }
        }

        public static readonly PropertyInfo<FlexLINKInfo> FlexLINKInfoProperty = RegisterProperty<FlexLINKInfo>(c => c.FlexLINKInfo, RelationshipTypes.Child);
        /// <summary>
        /// FlexLINK
        /// </summary>
        public FlexLINKInfo FlexLINKInfo
        {
            get { return GetProperty(FlexLINKInfoProperty); }
            private set { SetProperty(FlexLINKInfoProperty, value); }
        }

        public static readonly PropertyInfo<PrinterInfo> PrinterInfoProperty = RegisterProperty<PrinterInfo>(c => c.PrinterInfo, RelationshipTypes.Child);
        /// <summary>
        /// 打印机
        /// </summary>
        public PrinterInfo PrinterInfo
        {
            get { return GetProperty(PrinterInfoProperty); }
            private set { SetProperty(PrinterInfoProperty, value); }
        }

        /// <summary>
        /// Turning FTP on or off reruns the FtpPassword rules through the Dependency rule and
        /// re-raises IsValid and IsSelfValid.
        /// </summary>
        public static readonly PropertyInfo<bool> IsFtpProperty = RegisterProperty<bool>(c => c.IsFtp);
        public bool IsFtp
        {
            get { return GetProperty(IsFtpProperty); }
            set { SetProperty(IsFtpProperty, value); }
        }

        public static readonly PropertyInfo<string> FtpPasswordProperty = RegisterProperty<string>(c => c.FtpPassword);
        /// <summary>
        /// Limited to 16 characters by a MaxLength rule and otherwise checked by
        /// CheckStringValidRule together with IsFtp.
        /// </summary>
        public string FtpPassword
        {
            get { return GetProperty(FtpPasswordProperty); }
            set { SetProperty(FtpPasswordProperty, value); }
        }

        public static readonly PropertyInfo<KeyboardInfo> KeyboardInfoProperty = RegisterProperty<KeyboardInfo>(c => c.KeyboardInfo, RelationshipTypes.Child);
        public KeyboardInfo KeyboardInfo
        {
            get { return GetProperty(KeyboardInfoProperty); }
            private set { SetProperty(KeyboardInfoProperty, value); }
        }


        IEthernetConnectionModel IHMIProjectModel.EthernetConnectionInfo { get { return EthernetConnectionInfo; } }

        IServiceModel IHMIProjectModel.ServiceInfo { get { return ServiceInfo; } }

        public static readonly PropertyInfo<bool> UseLanProperty = RegisterProperty<bool>(c => c.UseLan);

        /// <summary>
        /// Can be cleared as a side effect of reading IsLan; stored in the DTO since version 5.
        /// </summary>
        public bool UseLan
        {
            get { return GetProperty(UseLanProperty); }
            set { SetProperty(UseLanProperty, value); }
        }

        /// <summary>
        /// Private so that instances come from the CSLA data portal through CreateAsChild or a
        /// fetch, never from direct construction.
        /// </summary>
        private HMIProjectInfo()
        {

        }

        /// <summary>
        /// Creates a new object.
        /// </summary>
        public static HMIProjectInfo CreateAsChild()
        {
            // The data portal calls Child_Create on the new instance, which builds the full set of
            // child objects.
            return DataPortal.CreateChild<HMIProjectInfo>();
        }

        protected override void Child_Create()
        {
            // Property checks are bypassed while the fresh defaults are assigned, so no rules or
            // authorization checks run against a half-built object.
            using (BypassPropertyChecks)
            {
                DeviceId = Guid.NewGuid();
                LocalConnectionInfo = LocalConnectionInfo.CreateAsChild();
                EthernetConnectionInfo = EthernetConnectionInfo.CreateAsChild();
                ServiceInfo = ServiceInfo.CreateAsChild();
                FlexLINKInfo = FlexLINKInfo.CreateAsChild();
                PrinterInfo = PrinterInfo.CreateAsChild();
                KeyboardInfo = KeyboardInfo.CreateAsChild();
            }

            // The base call comes after the children exist, so the base creation logic sees a
            // complete object.
            base.Child_Create();
        }

        private string GetPortString(PortConfig port)
        {
            String str = string.Empty;
            // Joins the names of the port's communication types with backslashes and turns
            // underscores into hyphens, so types named X_Y and Z produce "X-Y\Z"; a port with no
            // types gives an empty string.
            if (port.CommunicationTypes.Count > 0)
            {
                foreach (CommunicationType type in port.CommunicationTypes)
                {
                    str = str + Enum.GetName(typeof(CommunicationType), type);
                    str = str + @"\";
                }
                // Drops the trailing backslash added after the last name; the Count guard keeps
                // this from running on an empty string.
                str = str.Substring(0, str.Length - 1);
                str = str.Replace("_", "-");
            }
            return str;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Cascades property changes before the base raises the original event: an ID change
            // resets model defaults, and the derived notifications raised here re-enter this
            // override but match no branch except when their own names appear below.
            if (propertyName == IDProperty.Name)
            {
                IdValueChanged();
            }

            if (propertyName == AdjustedColorProperty.Name)
            {
                OnPropertyChanged("ColorBits");
            }

            if (propertyName == FtpPasswordProperty.Name || propertyName == IsFtpProperty.Name || propertyName == PrinterInfoProperty.Name)
            {
                // FTP and printer changes can change validity, so bindings to IsValid and
                // IsSelfValid are notified explicitly.
                OnPropertyChanged("IsValid");
                OnPropertyChanged("IsSelfValid");
            }

            if (propertyName == FLinkProperty.Name)
            {
                OnPropertyChanged("GprsVisibilty");
                OnPropertyChanged("IsLan");
                // For FlexLINK models the link type drives IsGprs: GPRS, W_CDMA or HSDPA sets it
                // to true, any other link sets it to false; for other models IsGprs is left alone.
                if (FlinkVisibilty)
                {
                    if (FLink == (int)FlexLINKType.GPRS || FLink == (int)FlexLINKType.W_CDMA
                        || FLink == (int)FlexLINKType.HSDPA)
                    {
                        IsGprs = true;
                    }
                    else
                    {
                        IsGprs = false;
                    }
                }
            }

            // An IP change forwarded from the child is copied into each Ethernet service entry
            // whose IP differs, keeping those entries on the device's own address; nothing happens
            // while ServiceInfo or its list is null.
            if (propertyName == "IP")
            {
                if (ServiceInfo?.EthernetServiceInfos != null)
                {
                    foreach (var ethernet in ServiceInfo.EthernetServiceInfos)
                    {
                        if (ethernet.IP != IP)
                        {
                            ethernet.IP = IP;
                        }
                    }
                }
            }

            // Raised last, so listeners receive the derived notifications above before the
            // notification for the property that changed.
            base.OnPropertyChanged(propertyName);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only changes inside LocalConnectionInfo are forwarded; changes in the other children
            // reach only the base handling.
            if (ReferenceEquals(e.ChildObject, LocalConnectionInfo))
            {
                LocalConnectionInfoChanged(e.PropertyChangedArgs.PropertyName);
            }
            base.OnChildChanged(e);
        }

        private void LocalConnectionInfoChanged(string propertyName)
        {
            // Re-raises the child's property name on this object so bindings to the read-through
            // properties refresh; only IP, GateWay, SubnetMask, Port, DNS1, DNS2 and DisplayType
            // are forwarded, and other names such as IP2 or Ethernet2Checked are ignored.
            if (propertyName == "IP")
            {
                OnPropertyChanged("IP");
                return;
            }

            if (propertyName == "GateWay")
            {
                OnPropertyChanged("GateWay");
                return;
            }

            if (propertyName == "SubnetMask")
            {
                OnPropertyChanged("SubnetMask");
                return;
            }

            if (propertyName == "Port")
            {
                OnPropertyChanged("Port");
                return;
            }

            if (propertyName == "DNS1")
            {
                OnPropertyChanged("DNS1");
                return;
            }

            if (propertyName == "DNS2")
            {
                OnPropertyChanged("DNS2");
                return;
            }

            if (propertyName == "DisplayType")
            {
                OnPropertyChanged("DisplayType");
                return;
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Rule on ID that refreshes the cached catalogue entry whenever ID rules run, so
            // lookups that only check for null do not keep a config from a previous model.
            Lambda lambda = new Lambda(IDProperty, ctx =>
            {
                ((HMIProjectInfo)ctx.Target).EnsureHmiConfig();
            });

            BusinessRules.AddRule(lambda);


            //FtpPassword
            BusinessRules.AddRule(new Dependency(IsFtpProperty, FtpPasswordProperty));
            // Caps the password at 16 characters, with the length placed into the localized
            // message.
            BusinessRules.AddRule(new MaxLength(FtpPasswordProperty, 16, StringParser.Parse("${res:ValidStringMaxLength}").FormatWith(16)));
            BusinessRules.AddRule(new CheckStringValidRule(FtpPasswordProperty, IsFtpProperty, false, true, false));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // The password counts as effective only while FTP is enabled; every other property
            // uses the base decision.
            if (ReferenceEquals(property, FtpPasswordProperty))
            {
                return IsFtp;
            }
            return base.IsPropertyEffective(property);
        }

        private void EnsureHmiConfig()
        {
            // Looks the entry up again when none is cached or the cached one belongs to another
            // ID; it leaves null when the ID has no catalogue entry, and callers must handle that.
            if(hmiConfig == null || hmiConfig.ID != ID)
            {
                hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == ID);
            }
        }

        private void IdValueChanged()
        {
            // Called when ID changes; an ID without a catalogue entry leaves every setting
            // untouched.
            EnsureHmiConfig();
            if (HMIConfig == null)
            {
                return;
            }
            
            Name = HMIConfig.Name;
            SubType = HMIConfig.SubType;
            // Adjustable models start at the catalogue's default colour and fixed ones at their
            // native depth; ID 3008 never gets GPRS even when the catalogue offers it.
            AdjustedColor = ColorAdjustable ? hmiConfig.DefaultColor : hmiConfig.ColorBits;
            //GPS4.0预留了模块，但目前只当做3.5，所以不能勾选
            IsGprs = (HMIConfig.ID != 3008) && hmiConfig.Gprs;
            // FLink is set after IsGprs, so for FlexLINK models the FLink change handler overrides
            // IsGprs again: W_CDMA makes it true and NONE makes it false.
            if (PIDUtils.HMI63Series.Contains(HMIConfig.ID) || PIDUtils.HMI73Series.Contains(HMIConfig.ID))
            {
                FLink = (int)FlexLINKType.W_CDMA;
            }
            else
            {
                FLink = (int)FlexLINKType.NONE;
            }
            CloudServiceOnlineType = CloudServiceOnlineType.BasicOnline;

            // These display properties are not CSLA-managed and raise nothing themselves, so every
            // one that depends on the model is notified here.
            OnPropertyChanged("LCDSize");
            OnPropertyChanged("DisplaySize");
            OnPropertyChanged("USB");
            OnPropertyChanged("Video");
            OnPropertyChanged("ColorBits");
            OnPropertyChanged("ColorBitsName");
            OnPropertyChanged("TPTypeName");
            OnPropertyChanged("KeyCount");
            OnPropertyChanged("HasEthernet");
            OnPropertyChanged("USBHostCount");
            OnPropertyChanged("HasSDCard");
            OnPropertyChanged("PortCOM1");
            OnPropertyChanged("PortCOM2");
            OnPropertyChanged("PortCOM3");
            OnPropertyChanged("PortCOM4");
            OnPropertyChanged("ExtendPortCount");
            OnPropertyChanged("ColorAdjustable");
            OnPropertyChanged("IsLan");
            OnPropertyChanged("Flink");

            // Removes local ports whose PortID matches no port of the new model; decrementing i
            // after Remove rechecks the slot the next port shifted into, so with ports A, B, C and
            // B unsupported, C is still checked.
            for (int i = 0; i < LocalConnectionInfo.Ports.Count; i++)
            {
                PortInfo port = LocalConnectionInfo.Ports[i];
                if (hmiConfig.Ports.All(p => p.ID != port.PortID))
                {
                    LocalConnectionInfo.Ports.Remove(port);
                    --i;
                }
            }
        }

        /// <summary>
        /// A panel rotated clockwise or counterclockwise swaps width and height, so an 800 by 480
        /// panel reports X as 480 and Y as 800; both methods throw if LocalConnectionInfo is null
        /// or the ID has no catalogue entry.
        /// </summary>
        public int GetActualDisplayX()
        {
            if (DisplayType == DisplayType.Clockwise || DisplayType == DisplayType.Counterclockwise)
            {
                return DisplaySize.Y;
            }
            else
            {
                return DisplaySize.X;
            }
        }

        public int GetActualDisplayY()
        {
            if (DisplayType == DisplayType.Clockwise || DisplayType == DisplayType.Counterclockwise)
            {
                return DisplaySize.X;
            }
            else
            {
                return DisplaySize.Y;
            }
        }

        private void LoadFromDto(HMIProjectInfoDto hMIProjectInfoDto)
        {
            // Upgrades the DTO in place, one version step after another, before copying it into
            // this object; the caller's DTO instance is changed, and a null DTO throws
            // ArgumentNullException.
            if (hMIProjectInfoDto == null)
            {
                throw new ArgumentNullException("hMIProjectInfoDto");
            }
            IHmiConfiguration  hmiConfiguration= Hmi.Services.HmiServices.DeviceConfigurationService.HmiProvider.GetConfigs().FirstOrDefault(t=>t.Id== hMIProjectInfoDto.ID);
            //Dto协议2-8
            if(hMIProjectInfoDto.Version<8)
            {
                // Files older than version 8 store four old model IDs, which are replaced by their
                // current IDs before the configuration is looked up again.
                switch (hMIProjectInfoDto.ID)
                {
                    case 95:
                        hMIProjectInfoDto.ID = 1004;
                        break;
                    case 105:
                        hMIProjectInfoDto.ID = 1005;
                        break;
                    case 111:
                        hMIProjectInfoDto.ID = 1051;
                        break;
                    case 112:
                        hMIProjectInfoDto.ID = 1050;
                        break;
                    default:
                        break;
                }

                hmiConfiguration =  Hmi.Services.HmiServices.DeviceConfigurationService.HmiProvider.GetConfigs().FirstOrDefault(t => t.Id == hMIProjectInfoDto.ID);
            }
            //Dto协议1
            if (hMIProjectInfoDto.Version < 1)
            {
                // Version 0 files with ID 1000 are moved to 1005; the version is raised to 1, but
                // the later steps, all testing for versions below 2 to 7, still apply.
                if (hMIProjectInfoDto.ID == 1000)
                {
                    hMIProjectInfoDto.ID = 1005;
                    hmiConfiguration = Hmi.Services.HmiServices.DeviceConfigurationService.HmiProvider.GetConfigs().FirstOrDefault(t => t.Id == hMIProjectInfoDto.ID);
                }
                hMIProjectInfoDto.Version = 1;
            }
            //Dto协议2
            if (hMIProjectInfoDto.Version < 2&& hmiConfiguration!=null)
            {
                // Before version 2 the colour depth is set to 16 and GPRS to the model's
                // capability; this step is skipped when the model is unknown to the provider.
                hMIProjectInfoDto.AdjustedColor = 16;
                hMIProjectInfoDto.IsGprs = hmiConfiguration.Gprs;
       
            }
            // Files older than version 3 have no FTP settings, so FTP is disabled and a fixed
            // default password is filled in.
            if(hMIProjectInfoDto.Version<3)
            {
                hMIProjectInfoDto.IsFtp = false;
                hMIProjectInfoDto.FtpPassword = "888888";
            }
            //Dto协议6
            if(hMIProjectInfoDto.Version<6 && hmiConfiguration != null)
            {
                hMIProjectInfoDto.SubType = hmiConfiguration.SubType;
            }

            // Files older than version 7 have no link setting and start with no FlexLINK.
            if(hMIProjectInfoDto.Version < 7)
            {
                hMIProjectInfoDto.FLink = (int)FlexLINKType.NONE;
            }

            // Values are copied with property checks bypassed so the loaded data goes in without
            // per-property rule checks; Child_Fetch runs the password rules afterwards.
            using (BypassPropertyChecks)
            {

                DeviceId = hMIProjectInfoDto.DeviceId;
                ID = hMIProjectInfoDto.ID;
                // The provider's current model name takes priority over the name stored in the
                // file.
                Name =  hmiConfiguration!=null?hmiConfiguration.Name: hMIProjectInfoDto.Name;
                AdjustedColor = hMIProjectInfoDto.AdjustedColor;
                // A child section that is null in the file keeps whatever child object this
                // instance already holds.
                if (hMIProjectInfoDto.LocalConnectionInfo != null)
                {
                    LocalConnectionInfo = LocalConnectionInfo.FetchAsChild(hMIProjectInfoDto.LocalConnectionInfo);
                }

                if (hMIProjectInfoDto.EthernetConnectionInfo != null)
                {
                    EthernetConnectionInfo = EthernetConnectionInfo.FetchAsChild(hMIProjectInfoDto.EthernetConnectionInfo);
                }

                if (hMIProjectInfoDto.ServiceInfo != null)
                {
                    ServiceInfo = ServiceInfo.FetchAsChild(hMIProjectInfoDto.ServiceInfo);
                }

                if (hMIProjectInfoDto.FlexLINKInfo != null)
                {
                    FlexLINKInfo = FlexLINKInfo.FetchAsChild(hMIProjectInfoDto.FlexLINKInfo);
                }

                if (hMIProjectInfoDto.PrinterInfo != null)
                {
                    PrinterInfo = PrinterInfo.FetchAsChild(hMIProjectInfoDto.PrinterInfo);
                }

                //Dto协议3
                IsFtp = hMIProjectInfoDto.IsFtp;
                // The FTP settings are always copied, since every file has them once the version 3
                // step has filled in defaults.
                FtpPassword = hMIProjectInfoDto.FtpPassword;

                //Dto协议4
                if (hMIProjectInfoDto.Version<4)
                {
                    // Files older than version 4 have no keyboard section, so an empty one is
                    // fetched and filled from the first configured keyboard with its type set to
                    // None; First throws when no keyboard configs exist.
                    hMIProjectInfoDto.KeyboardInfo = new KeyboardInfoDto();
                    KeyboardInfo = KeyboardInfo.FetchAsChild(hMIProjectInfoDto.KeyboardInfo);
                    KeyboardConfig keyboardConfig = KeyboardConfigManager.KeyboardConfigs.First();
                    KeyboardInfo.KeyboardID = keyboardConfig.ID;
                    KeyboardInfo.KeyboardName = keyboardConfig.Name;
                    KeyboardInfo.KeyboardType = KeyboardType.None;
                    KeyboardInfo.WorkMode = keyboardConfig.WorkMode;
                    KeyboardInfo.Baud = keyboardConfig.Baud;
                    KeyboardInfo.DataBits = keyboardConfig.DataBits;
                    KeyboardInfo.StopBits = keyboardConfig.StopBits;
                    KeyboardInfo.Parity = keyboardConfig.ParityType;
                    KeyboardInfo.PortType = keyboardConfig.PortType;
                }
                else
                {
                    KeyboardInfo = KeyboardInfo.FetchAsChild(hMIProjectInfoDto.KeyboardInfo);
                }

                //Dto协议5
                if (hMIProjectInfoDto.Version < 5)
                {
                    // Files older than version 5 never used LAN.
                    hMIProjectInfoDto.UseLan = false;
                }

                SubType = hMIProjectInfoDto.SubType;

                UseLan = hMIProjectInfoDto.UseLan;

                // The driver count sums network PLCs, used local ports and Ethernet services, so
                // these three children must all be non-null here.
                Drivers = EthernetConnectionInfo.InternetPLCInfos.Count + LocalConnectionInfo.UsedPortInfos.Count() + ServiceInfo.EthernetServiceInfos.Count;

                // For FlexLINK2 models GPRS is always on and the link follows the cloud type:
                // FBoxCooperate gives UART, BasicOnline W_CDMA, AdvancedOnline HSDPA and NoOnline
                // TD_SCDMA, with the stored FLink kept for any other value; SaveTo writes the same
                // mapping.
                if (IsSupportFlink2)
                {
                    CloudServiceOnlineType = hMIProjectInfoDto.CloudServiceOnlineType.FromDto();
                    IsGprs = true;
                    switch (hMIProjectInfoDto.CloudServiceOnlineType)
                    {
                        case CloudServiceOnlineTypeDto.FBoxCooperate:
                            FLink = (int)FlexLINKType.UART;
                            break;
                        case CloudServiceOnlineTypeDto.BasicOnline:
                            FLink = (int)FlexLINKType.W_CDMA;
                            break;
                        case CloudServiceOnlineTypeDto.AdvancedOnline:
                            FLink = (int)FlexLINKType.HSDPA;
                            break;
                        case CloudServiceOnlineTypeDto.NoOnline:
                            FLink = (int)FlexLINKType.TD_SCDMA;

                            break;
                        default:
                            FLink = hMIProjectInfoDto.FLink;
                            break;
                    }
                }
                else
                {
                    IsGprs = hMIProjectInfoDto.IsGprs;
                    FLink = hMIProjectInfoDto.FLink;
                }
            }
        }

        protected override void Child_Fetch(string fileName)
        {
            // The base fetch runs first, then the DTO file is read and applied.
            base.Child_Fetch(fileName);

            var hmiProjectInfo = DataContractSerializerHelper.LoadDto<HMIProjectInfoDto>(fileName);
            LoadFromDto(hmiProjectInfo);

            // The load bypassed property checks, so the password rules are run here to set the
            // broken-rule state of the loaded value.
            BusinessRules.CheckRules(FtpPasswordProperty);
        }

        protected override void Save(string fileName)
        {
            // Writes the file, records a performance entry and then queues an AdjustPreProcess
            // build item.
            var hmiprojectinfodto = SaveTo();
            DataContractSerializerHelper.SaveDto(hmiprojectinfodto, fileName);
            PerfLog.AddPerfLog("Save HMIProjectInfo", LogType.PerfLog);
            BuildQueueService.AddBuildItem(BuildItemType.AdjustPreProcess);
        }

        private HMIProjectInfoDto SaveTo()
        {
            // Builds a fresh DTO from the current state; child sections are written only for
            // children that are not null.
            var dto = new HMIProjectInfoDto();
            //Dto协议1-5
            dto.DeviceId = DeviceId;
            dto.ID = ID;
            dto.Name = Name;
            dto.AdjustedColor = AdjustedColor;
            dto.SubType = SubType;
            if (LocalConnectionInfo != null)
            {
                if (dto.LocalConnectionInfo == null)
                {
                    dto.LocalConnectionInfo = new LocalConnectionInfoDto();
                }
                LocalConnectionInfo.Save(dto.LocalConnectionInfo);
            }

            if (EthernetConnectionInfo != null)
            {
                if (dto.EthernetConnectionInfo == null)
                {
                    dto.EthernetConnectionInfo = new EthernetConnectionInfoDto();
                }
                EthernetConnectionInfo.Save(dto.EthernetConnectionInfo);
            }

            if (ServiceInfo != null)
            {
                if (dto.ServiceInfo == null)
                {
                    dto.ServiceInfo = new ServiceInfoDto();
                }
                ServiceInfo.Save(dto.ServiceInfo);
            }

            if (FlexLINKInfo != null)
            {
                if (dto.FlexLINKInfo == null)
                {
                    dto.FlexLINKInfo = new FlexLINKInfoDto();
                }
                FlexLINKInfo.Save(dto.FlexLINKInfo);
            }

            if (PrinterInfo != null)
            {
                if (dto.PrinterInfo == null)
                {
                    dto.PrinterInfo = new PrinterInfoDto();
                }
                PrinterInfo.Save(dto.PrinterInfo);
            }

            // Always saved as version 8, the highest version LoadFromDto upgrades from, so files
            // written here skip every migration step on reload.
            dto.Version = 8;

            //Dto协议3
            dto.IsFtp = IsFtp;
            dto.FtpPassword = FtpPassword;

            //Dto协议4
            if (KeyboardInfo != null)
            {
                if(dto.KeyboardInfo == null)
                {
                    dto.KeyboardInfo = new KeyboardInfoDto();
                }
                KeyboardInfo.Save(dto.KeyboardInfo);
            }

            //Dto协议5
            dto.UseLan = UseLan;

            // The cloud type is saved only for FlexLINK2 models, together with GPRS on and the
            // FLink that LoadFromDto maps back to the same cloud type; other models store IsGprs
            // and FLink as they are.
            if (IsSupportFlink2)
            {
                dto.CloudServiceOnlineType = CloudServiceOnlineType.ToDto();
                dto.IsGprs = true;
                switch (CloudServiceOnlineType)
                {
                    case CloudServiceOnlineType.BasicOnline:
                        dto.FLink = (int)FlexLINKType.W_CDMA;
                        break;
                    case CloudServiceOnlineType.NoOnline:
                        dto.FLink = (int)FlexLINKType.TD_SCDMA;

                        break;
                    case CloudServiceOnlineType.FBoxCooperate:
                        dto.FLink = (int)FlexLINKType.UART;
                        break;
                    case CloudServiceOnlineType.AdvancedOnline:
                        dto.FLink = (int)FlexLINKType.HSDPA;
                        break;
                    default:
                        dto.FLink = FLink;
                        break;
                }
            }
            else
            {
                dto.IsGprs = IsGprs;
                dto.FLink = FLink;
            }
            return dto;
        }
    }
}
