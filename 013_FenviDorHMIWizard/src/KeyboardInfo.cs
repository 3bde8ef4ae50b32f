/*
 * Holds the HMI project's keyboard settings as a CSLA child object. These cover whether a keyboard
 * is used, which catalog keyboard it is, its serial parameters and six key values. Picking a
 * catalog entry by ID copies that entry's name, serial settings, driver, port type and default key
 * mapping onto the object, and a new object is filled the same way. Business rules flag key values
 * repeated among the six keys, and a COM port already named by a COM or printer device of the
 * current project. While referenced, the object listens to the project's device service and
 * re-raises change on the port and key properties so those rules rerun; loading and saving go
 * through KeyboardInfoDto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using IPropertyInfo = Csla.Core.IPropertyInfo;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// Keyboard settings model. Instances come only from CreateAsChild or FetchAsChild because the
    /// constructor is private, and the catalog behind KeyboardConfigs must hold at least one entry
    /// for creation to succeed.
    /// </summary>
    [Serializable]
    public class KeyboardInfo : XmlModelBase<KeyboardInfo>, ILocationDescriptor
    {
        #region Fields
        /// <summary>
        /// 是否启用键盘。
        /// </summary>
        public static readonly PropertyInfo<Boolean> IsUseKeyBoardProperty = RegisterProperty<Boolean>(c => c.IsUseKeyBoard);
        /// <summary>
        /// 键盘类型。
        /// </summary>
        public static readonly PropertyInfo<KeyboardType> KeyboardTypeProperty = RegisterProperty<KeyboardType>(c => c.KeyboardType);
        /// <summary>
        /// 键盘ID。
        /// </summary>
        public static readonly PropertyInfo<Int32> KeyboardIDProperty = RegisterProperty<Int32>(c => c.KeyboardID);
        /// <summary>
        /// 键盘名称。
        /// </summary>
        public static readonly PropertyInfo<String> KeyboardNameProperty = RegisterProperty<String>(c => c.KeyboardName);
        /// <summary>
        /// 键盘驱动。
        /// </summary>
        public static readonly PropertyInfo<String> DriverNameProperty = RegisterProperty<String>(c => c.DriverName);
        /// <summary>
        ///  串口
        /// </summary>
        public static readonly PropertyInfo<String> ComPortProperty = RegisterProperty<String>(c => c.ComPort);
        /// <summary>
        /// 传输类型。
        /// </summary>
        public static readonly PropertyInfo<CommunicationType> WorkModeProperty = RegisterProperty<CommunicationType>(c => c.WorkMode);
        /// <summary>
        /// 波特率。
        /// </summary>
        public static readonly PropertyInfo<Int32> BaudProperty = RegisterProperty<Int32>(c => c.Baud);
        /// <summary>
        /// 数据位
        /// </summary>
        public static readonly PropertyInfo<Int32> DataBitsProperty = RegisterProperty<Int32>(c => c.DataBits);
        /// <summary>
        /// 停止位。
        /// </summary>
        public static readonly PropertyInfo<Int32> StopBitsProperty = RegisterProperty<Int32>(c => c.StopBits);
        /// <summary>
        /// 校验法。
        /// </summary>
        public static readonly PropertyInfo<ParityType> ParityProperty = RegisterProperty<ParityType>(c => c.Parity);
        /// <summary>
        /// 第一按键键值。
        /// </summary>
        public static readonly PropertyInfo<Int32> FirKeySettingProperty = RegisterProperty<Int32>(c => c.FirKeySetting);
        /// <summary>
        /// 第二按键键值。
        /// </summary>
        public static readonly PropertyInfo<Int32> SecKeySettingProperty = RegisterProperty<Int32>(c => c.SecKeySetting);
        /// <summary>
        /// 第三按键键值。
        /// </summary>
        public static readonly PropertyInfo<Int32> ThirKeySettingProperty = RegisterProperty<Int32>(c => c.ThirKeySetting);
        /// <summary>
        /// 第四按键键值。
        /// </summary>
        public static readonly PropertyInfo<Int32> FouKeySettingProperty = RegisterProperty<Int32>(c => c.FouKeySetting);
        /// <summary>
        /// 第五按键键值。
        /// </summary>
        public static readonly PropertyInfo<Int32> FifKeySettingProperty = RegisterProperty<Int32>(c => c.FifKeySetting);
        /// <summary>
        /// 第六按键键值。
        /// </summary>
        public static readonly PropertyInfo<Int32> SixKeySettingProperty = RegisterProperty<Int32>(c => c.SixKeySetting);
        /// <summary>
        /// 是否使用映射方式
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseMappingProperty = RegisterProperty<bool>(c => c.IsUseMapping);

        /// <summary>
        /// 端口类型
        /// </summary>
        public static readonly PropertyInfo<KeyboardPortType> PortTypeProperty =
            RegisterProperty<KeyboardPortType>(c => c.PortType);

        #endregion
        #region Properties

        /// <summary>
        /// Master switch for the keyboard. When false, ComPort and the six key settings are
        /// reported as not effective, and their duplicate and port-conflict rules add no errors.
        /// </summary>
        public bool IsUseKeyBoard
        {
            get { return GetProperty(IsUseKeyBoardProperty); }
            set { SetProperty(IsUseKeyBoardProperty, value); }
        }

        /// <summary>
        /// 键盘类型。
        /// </summary>
        public KeyboardType KeyboardType
        {
            get { return GetProperty(KeyboardTypeProperty); }
            set { SetProperty(KeyboardTypeProperty, value); }
        }
        /// <summary>
        /// 键盘ID。
        /// </summary>
        public Int32 KeyboardID
        {
            get { return GetProperty(KeyboardIDProperty); }
            set { SetProperty(KeyboardIDProperty, value); }
        }
        /// <summary>
        /// 键盘名称。
        /// </summary>
        public String KeyboardName
        {
            get { return GetProperty(KeyboardNameProperty); }
            set { SetProperty(KeyboardNameProperty, value); }
        }
        /// <summary>
        /// 键盘驱动。
        /// </summary>
        public String DriverName
        {
            get { return GetProperty(DriverNameProperty); }
            set { SetProperty(DriverNameProperty, value); }
        }
        /// <summary>
        ///  串口
        /// </summary>
        public String ComPort
        {
            get { return GetProperty(ComPortProperty); }
            set { SetProperty(ComPortProperty, value); }
        }
        /// <summary>
        /// 传输类型。
        /// </summary>
        public CommunicationType WorkMode
        {
            get { return GetProperty(WorkModeProperty); }
            set { SetProperty(WorkModeProperty, value); }
        }
        /// <summary>
        /// 波特率。
        /// </summary>
        public Int32 Baud
        {
            get { return GetProperty(BaudProperty); }
            set { SetProperty(BaudProperty, value); }
        }
        /// <summary>
        /// 数据位
        /// </summary>
        public Int32 DataBits
        {
            get { return GetProperty(DataBitsProperty); }
            set { SetProperty(DataBitsProperty, value); }
        }
        /// <summary>
        /// 停止位。
        /// </summary>
        public Int32 StopBits
        {
            get { return GetProperty(StopBitsProperty); }
            set { SetProperty(StopBitsProperty, value); }
        }
        /// <summary>
        /// 校验法。
        /// </summary>
        public ParityType Parity
        {
            get { return GetProperty(ParityProperty); }
            set { SetProperty(ParityProperty, value); }
        }

        /// <summary>
        /// 第一按键键值。
        /// </summary>
        public Int32 FirKeySetting
        {
            get { return GetProperty(FirKeySettingProperty); }
            set { SetProperty(FirKeySettingProperty, value); }
        }

        /// <summary>
        /// 第二按键键值。
        /// </summary>
        public Int32 SecKeySetting
        {
            get { return GetProperty(SecKeySettingProperty); }
            set { SetProperty(SecKeySettingProperty, value); }
        }

        /// <summary>
        /// 第三按键键值。
        /// </summary>
        public Int32 ThirKeySetting
        {
            get { return GetProperty(ThirKeySettingProperty); }
            set { SetProperty(ThirKeySettingProperty, value); }
        }

        /// <summary>
        /// 第四按键键值。
        /// </summary>
        public Int32 FouKeySetting
        {
            get { return GetProperty(FouKeySettingProperty); }
            set { SetProperty(FouKeySettingProperty, value); }
        }

        /// <summary>
        /// 第五按键键值。
        /// </summary>
        public Int32 FifKeySetting
        {
            get { return GetProperty(FifKeySettingProperty); }
            set { SetProperty(FifKeySettingProperty, value); }
        }

        /// <summary>
        /// 第六按键键值。
        /// </summary>
        public Int32 SixKeySetting
        {
            get { return GetProperty(SixKeySettingProperty); }
            set { SetProperty(SixKeySettingProperty, value); }
        }

        /// <summary>
        /// Carried through fetch and save only. No rule or default fill in this class reads or sets
        /// it, so a newly created object keeps the type's default value.
        /// </summary>
        public bool IsUseMapping
        {
            get { return GetProperty(IsUseMappingProperty); }
            set { SetProperty(IsUseMappingProperty, value); }
        }

        /// <summary>
        /// A value of zero makes the ComPort rule return without checking devices. A change here
        /// reruns the ComPort rule through the dependency added in AddBusinessRules.
        /// </summary>
        public KeyboardPortType PortType
        {
            get { return GetProperty(PortTypeProperty); }
            set { SetProperty(PortTypeProperty, value); }
        }

        /// <summary>
        /// Read from KeyboardConfigManager on each access, so the lookups in PropertyHasChanged and
        /// Child_Create see the manager's current list rather than a copy held by this object.
        /// </summary>
        public IEnumerable<KeyboardConfig> KeyboardConfigs
        {
            get { return KeyboardConfigManager.KeyboardConfigs; }
        }

        /// <summary>
        /// Each of the seven listed properties is effective only while the keyboard is used, and
        /// every other property falls through to the base decision. Example: with IsUseKeyBoard
        /// false, ComPort returns false while Baud is decided by the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ComPortProperty)
            {
                return IsUseKeyBoard;
            }
            if (property == FirKeySettingProperty)
            {
                return IsUseKeyBoard;
            }
            if (property == SecKeySettingProperty)
            {
                return IsUseKeyBoard;
            }
            if (property == ThirKeySettingProperty)
            {
                return IsUseKeyBoard;
            }
            if (property == FouKeySettingProperty)
            {
                return IsUseKeyBoard;
            }
            if (property == FifKeySettingProperty)
            {
                return IsUseKeyBoard;
            }
            if (property == SixKeySettingProperty)
            {
                return IsUseKeyBoard;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion
        /// <summary>
        /// 属性变更时
        /// </summary>
        /// <param name="property">变更属性描述。</param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Choosing another keyboard ID reloads every catalog-derived field from the matching
            // entry. First throws if no entry has that ID, so KeyboardID must be one the catalog
            // holds. Setting the copied properties re-enters this method for each of them, but
            // only the KeyboardID branch copies, so there is no loop.
            if (property == KeyboardIDProperty)
            {
                // Example: setting ID 3 finds the catalog entry whose ID is 3 and copies its name,
                // baud, data bits, stop bits, parity, driver and port type.
                var defaultConfig = KeyboardConfigs.First(t => t.ID == KeyboardID);
                KeyboardName = defaultConfig.Name;
                WorkMode = defaultConfig.WorkMode;
                Baud = defaultConfig.Baud;
                DataBits = defaultConfig.DataBits;
                StopBits = defaultConfig.StopBits;
                Parity = defaultConfig.ParityType;
                DriverName = defaultConfig.DriverName;
                PortType = defaultConfig.PortType;
                // Replaces all six key values, so any keys the user had set are overwritten
                // whenever the keyboard ID changes.
                SetDefaultKeyMapping(defaultConfig);
            }
            // Base handling runs last, after the dependent fields have been refreshed from the
            // catalog entry.
            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// 已被引用时触发
        /// </summary>
        /// <param name="projectContext">当前项目上下文。</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // Rechecks the port rule and the key rules on reference, since the project and device
            // list that the port rule reads can differ from when the values were last set.
            BusinessRules.CheckRules(ComPortProperty);
            CheckKeyMappingRules();
            // These two subscriptions are removed in OnUnReferenced against whatever
            // CurrentProject is at that time. Removal only detaches them if that is still the same
            // project object.
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.LocalDeviceChanged += DeviceService_LocalDeviceChanged;
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.ObservableDevices.CollectionChanged += Devices_CollectionChanged;
            base.OnReferenced(projectContext);
        }

        /// <summary>
        /// Runs the duplicate-key rule of each of the six keys in turn.
        /// </summary>
        private void CheckKeyMappingRules()
        {
            BusinessRules.CheckRules(FirKeySettingProperty);
            BusinessRules.CheckRules(SecKeySettingProperty);
            BusinessRules.CheckRules(ThirKeySettingProperty);
            BusinessRules.CheckRules(FouKeySettingProperty);
            BusinessRules.CheckRules(FifKeySettingProperty);
            BusinessRules.CheckRules(SixKeySettingProperty);
        }

        /// <summary>
        /// Any add, remove or reset in the project's device collection can take or free a COM port,
        /// so the port and key properties are rechecked.
        /// </summary>
        private void Devices_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyProperties();
        }

        /// <summary>
        /// Passes the port and the six keys through this class's PropertyHasChanged and on to the
        /// base handling. None of these is KeyboardID, so no catalog values are reloaded.
        /// </summary>
        private void NotifyProperties()
        {
            this.PropertyHasChanged(ComPortProperty);
            this.PropertyHasChanged(FirKeySettingProperty);
            this.PropertyHasChanged(SecKeySettingProperty);
            this.PropertyHasChanged(ThirKeySettingProperty);
            this.PropertyHasChanged(FouKeySettingProperty);
            this.PropertyHasChanged(FifKeySettingProperty);
            this.PropertyHasChanged(SixKeySettingProperty);
        }

        /// <summary>
        /// A change of local device can alter which devices and ports apply, so it reruns the same
        /// notifications as a collection change.
        /// </summary>
        private void DeviceService_LocalDeviceChanged(object sender, LocalDeviceChangedEventArgs e)
        {
            NotifyProperties();
        }

        /// <summary>
        /// Rechecks the port rule before detaching from the device service, so its result reflects
        /// the project state at the moment of unreferencing.
        /// </summary>
        protected override void OnUnReferenced()
        {
            this.BusinessRules.CheckRules(ComPortProperty);
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.LocalDeviceChanged -= DeviceService_LocalDeviceChanged;
            HmiServices.ProjectService.CurrentProject.Services.DeviceService.ObservableDevices.CollectionChanged -= Devices_CollectionChanged;
            base.OnUnReferenced();
        }

        /// <summary>
        /// Dependency rules make a change to the first property rerun the rules of the rest.
        /// Toggling IsUseKeyBoard rechecks the port and every key, each key rechecks the other
        /// five, and PortType rechecks ComPort. Example: first and second keys both 5 carry errors;
        /// setting the second to 6 reruns its own rule and the first key's rule, clearing both.
        /// </summary>
        protected override void AddBusinessRules()
        {
            BusinessRules.AddRule(new Dependency(IsUseKeyBoardProperty, ComPortProperty, FirKeySettingProperty, SecKeySettingProperty, ThirKeySettingProperty, FouKeySettingProperty, FifKeySettingProperty, SixKeySettingProperty));
            BusinessRules.AddRule(new Dependency(FirKeySettingProperty, SecKeySettingProperty, ThirKeySettingProperty, FouKeySettingProperty, FifKeySettingProperty, SixKeySettingProperty));
            BusinessRules.AddRule(new Dependency(SecKeySettingProperty, FirKeySettingProperty, ThirKeySettingProperty, FouKeySettingProperty, FifKeySettingProperty, SixKeySettingProperty));
            BusinessRules.AddRule(new Dependency(ThirKeySettingProperty, SecKeySettingProperty, FirKeySettingProperty, FouKeySettingProperty, FifKeySettingProperty, SixKeySettingProperty));
            BusinessRules.AddRule(new Dependency(FouKeySettingProperty, SecKeySettingProperty, ThirKeySettingProperty, FirKeySettingProperty, FifKeySettingProperty, SixKeySettingProperty));
            BusinessRules.AddRule(new Dependency(FifKeySettingProperty, SecKeySettingProperty, ThirKeySettingProperty, FouKeySettingProperty, FirKeySettingProperty, SixKeySettingProperty));
            BusinessRules.AddRule(new Dependency(SixKeySettingProperty, SecKeySettingProperty, ThirKeySettingProperty, FouKeySettingProperty, FifKeySettingProperty, FirKeySettingProperty));
            BusinessRules.AddRule(new Dependency(PortTypeProperty, ComPortProperty));
            // The Lambda rules below only add error results and never change property values.
            AddComPortRule();
            AddFirKeySettingRule();
            AddSecKeySettingRule();
            AddThirKeySettingRule();
            AddFouKeySettingRule();
            AddFifKeySettingRule();
            AddSixKeySettingRule();
            base.AddBusinessRules();
        }

        /// <summary>
        /// Rule for the sixth key. Zero counts as unassigned and is never a duplicate, and with the
        /// keyboard off no error is added. Otherwise it errors when the value equals any of the
        /// other five keys.
        /// </summary>
        private void AddSixKeySettingRule()
        {
            var rule = new Lambda(SixKeySettingProperty, t =>
            {
                var keyboardInfo = (KeyboardInfo)t.Target;
                if (keyboardInfo.SixKeySetting == 0)
                {
                    return;
                }
                if (keyboardInfo.IsUseKeyBoard)
                {
                    // Example: keys one to six set to 4, 0, 0, 0, 0, 4 give this key and the first
                    // key an error. The zeros compare equal to each other, but each zero key
                    // returns early in its own rule.
                    if (keyboardInfo.SixKeySetting == keyboardInfo.FirKeySetting || keyboardInfo.SixKeySetting == keyboardInfo.SecKeySetting || keyboardInfo.SixKeySetting == keyboardInfo.ThirKeySetting || keyboardInfo.SixKeySetting == keyboardInfo.FouKeySetting || keyboardInfo.SixKeySetting == keyboardInfo.FifKeySetting)
                    {
                        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:KeyMappingError}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same check for the fifth key against the other five. The six rules differ only in which
        /// key is compared, so a change to one must be repeated in all.
        /// </summary>
        private void AddFifKeySettingRule()
        {
            var rule = new Lambda(FifKeySettingProperty, t =>
            {
                var keyboardInfo = (KeyboardInfo)t.Target;
                if (keyboardInfo.FifKeySetting == 0)
                {
                    return;
                }
                if (keyboardInfo.IsUseKeyBoard)
                {
                    if (keyboardInfo.FifKeySetting == keyboardInfo.FirKeySetting || keyboardInfo.FifKeySetting == keyboardInfo.SecKeySetting || keyboardInfo.FifKeySetting == keyboardInfo.ThirKeySetting || keyboardInfo.FifKeySetting == keyboardInfo.FouKeySetting || keyboardInfo.FifKeySetting == keyboardInfo.SixKeySetting)
                    {
                        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:KeyMappingError}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same duplicate check for the fourth key against the other five.
        /// </summary>
        private void AddFouKeySettingRule()
        {
            var rule = new Lambda(FouKeySettingProperty, t =>
            {
                var keyboardInfo = (KeyboardInfo)t.Target;
                if (keyboardInfo.FouKeySetting == 0)
                {
                    return;
                }
                if (keyboardInfo.IsUseKeyBoard)
                {
                    if (keyboardInfo.FouKeySetting == keyboardInfo.FirKeySetting || keyboardInfo.FouKeySetting == keyboardInfo.SecKeySetting || keyboardInfo.FouKeySetting == keyboardInfo.ThirKeySetting || keyboardInfo.FouKeySetting == keyboardInfo.FifKeySetting || keyboardInfo.FouKeySetting == keyboardInfo.SixKeySetting)
                    {
                        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:KeyMappingError}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same duplicate check for the third key against the other five.
        /// </summary>
        private void AddThirKeySettingRule()
        {
            var rule = new Lambda(ThirKeySettingProperty, t =>
            {
                var keyboardInfo = (KeyboardInfo)t.Target;
                if (keyboardInfo.ThirKeySetting == 0)
                {
                    return;
                }
                if (keyboardInfo.IsUseKeyBoard)
                {
                    if (keyboardInfo.ThirKeySetting == keyboardInfo.FirKeySetting || keyboardInfo.ThirKeySetting == keyboardInfo.SecKeySetting || keyboardInfo.ThirKeySetting == keyboardInfo.FouKeySetting || keyboardInfo.ThirKeySetting == keyboardInfo.FifKeySetting || keyboardInfo.ThirKeySetting == keyboardInfo.SixKeySetting)
                    {
                        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:KeyMappingError}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same duplicate check for the second key against the other five.
        /// </summary>
        private void AddSecKeySettingRule()
        {
            var rule = new Lambda(SecKeySettingProperty, t =>
            {
                var keyboardInfo = (KeyboardInfo)t.Target;
                if (keyboardInfo.SecKeySetting == 0)
                {
                    return;
                }
                if (keyboardInfo.IsUseKeyBoard)
                {
                    if (keyboardInfo.SecKeySetting == keyboardInfo.FirKeySetting || keyboardInfo.SecKeySetting == keyboardInfo.ThirKeySetting || keyboardInfo.SecKeySetting == keyboardInfo.FouKeySetting || keyboardInfo.SecKeySetting == keyboardInfo.FifKeySetting || keyboardInfo.SecKeySetting == keyboardInfo.SixKeySetting)
                    {
                        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:KeyMappingError}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same duplicate check for the first key. Its failure text is the parsed KeyMappingError
        /// resource, which all six rules share.
        /// </summary>
        private void AddFirKeySettingRule()
        {
            var rule = new Lambda(FirKeySettingProperty, t =>
            {
                var keyboardInfo = (KeyboardInfo)t.Target;
                if (keyboardInfo.FirKeySetting == 0)
                {
                    return;
                }

                if (keyboardInfo.IsUseKeyBoard)
                {
                    if (keyboardInfo.FirKeySetting == keyboardInfo.SecKeySetting || keyboardInfo.FirKeySetting == keyboardInfo.ThirKeySetting || keyboardInfo.FirKeySetting == keyboardInfo.FouKeySetting || keyboardInfo.FirKeySetting == keyboardInfo.FifKeySetting || keyboardInfo.FirKeySetting == keyboardInfo.SixKeySetting)
                    {
                        t.AddErrorResult(Services.Fs.StringParser.Parse("${res:KeyMappingError}"));
                    }
                }
            });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Rule for ComPort that reports a port already named by a device of the current project.
        /// It is skipped when PortType is zero or no project is open, and errors are raised only
        /// while the keyboard is used.
        /// </summary>
        private void AddComPortRule()
        {
            var rule = new Lambda(ComPortProperty, t =>
            {
                var info = (KeyboardInfo)t.Target;
                if (info.PortType == 0)
                {
                    return;
                }
                if (HmiServices.ProjectService.CurrentProject == null)
                {
                    return;
                }

                // The device service is read from the current project each time the rule runs, so
                // it always checks the project open at that moment.
                var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;

                // Matching tests whether the port text occurs within each device name, filtered by
                // device type. The first query covers COM devices and the second covers printers.
                var isComPortUsed = deviceService.ObservableDevices.Any(device => device.DeviceType == DeviceType.COM && device.Name.Contains(info.ComPort));
                var isComPortInPrinter = deviceService.ObservableDevices.Any(printer => printer.DeviceType == DeviceType.Printer && printer.Name.Contains(info.ComPort));
                // A COM-device clash is reported first and returns, so at most one of the two
                // errors is added per check, even when a printer also names the port.
                if (isComPortUsed&&info.IsUseKeyBoard)
                {
                    t.AddErrorResult(Services.Fs.StringParser.Parse("${res:PrinterServiceComUnused}").FormatWith(info.ComPort));
                    return;
                }
                // Printer clash error, formatted with the port name in the same way as the COM
                // error.
                if (info.IsUseKeyBoard & isComPortInPrinter)
                {
                    t.AddErrorResult(Services.Fs.StringParser.Parse("${res:EnsurePrinterComPortUnused}").FormatWith(info.ComPort));
                }
            });

            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// Private so creation goes through the DataPortal factory methods below.
        /// </summary>
        private KeyboardInfo()
        {
        }

        /// <summary>
        /// The data portal builds the object and runs Child_Create on it.
        /// </summary>
        public static KeyboardInfo CreateAsChild()
        {
            return DataPortal.CreateChild<KeyboardInfo>();
        }


        /// <summary>
        /// Fills a new object from the first catalog entry, with COM1 as the port; First throws on
        /// an empty catalog. The fields copied here match those the KeyboardID branch of
        /// PropertyHasChanged copies, so both lists must change together. IsUseKeyBoard and
        /// IsUseMapping are not set and keep their defaults.
        /// </summary>
        protected override void Child_Create()
        {
            // The defaults are assigned under BypassPropertyChecks, so the whole set loads without
            // a rule check after each assignment.
            using (BypassPropertyChecks)
            {
                var defaultConfig = KeyboardConfigs.First();
                // COM1 is the fixed starting port because the catalog entry supplies no port name.
                ComPort = "COM1";
                KeyboardType = KeyboardType.KeyBoard;
                KeyboardID = defaultConfig.ID;
                KeyboardName = defaultConfig.Name;
                WorkMode = defaultConfig.WorkMode;
                Baud = defaultConfig.Baud;
                DataBits = defaultConfig.DataBits;
                StopBits = defaultConfig.StopBits;
                Parity = defaultConfig.ParityType;
                DriverName = defaultConfig.DriverName;
                PortType = defaultConfig.PortType;
                SetDefaultKeyMapping(defaultConfig);
            }
            base.Child_Create();
        }

        /// <summary>
        /// Builds the six key values from the keyboard's mapping list. Each mapped Id is kept only
        /// if the same Id appears in the key list, and zero is used otherwise. The mapping list
        /// needs at least six entries, with indexes 0 to 5 feeding the first to sixth key. Example:
        /// if mappingKeys[2].Id is 13 and no key has Id 13, ThirKeySetting becomes 0.
        /// </summary>
        private void SetDefaultKeyMapping(KeyboardConfig defaultKeyboard)
        {
            var mappingKeys = defaultKeyboard.GetMappingConfigSettings();
            var asciiKeys = defaultKeyboard.GetKeyConfigSettings();
            FirKeySetting = IsKeyExist(mappingKeys[0].Id, asciiKeys) ? mappingKeys[0].Id : 0;
            SecKeySetting = IsKeyExist(mappingKeys[1].Id, asciiKeys) ? mappingKeys[1].Id : 0;
            ThirKeySetting = IsKeyExist(mappingKeys[2].Id, asciiKeys) ? mappingKeys[2].Id : 0;
            FouKeySetting = IsKeyExist(mappingKeys[3].Id, asciiKeys) ? mappingKeys[3].Id : 0;
            FifKeySetting = IsKeyExist(mappingKeys[4].Id, asciiKeys) ? mappingKeys[4].Id : 0;
            SixKeySetting = IsKeyExist(mappingKeys[5].Id, asciiKeys) ? mappingKeys[5].Id : 0;

        }

        /// <summary>
        /// Linear search by Id. An empty list yields false, which makes every key zero.
        /// </summary>
        private bool IsKeyExist(int id, IList<KeyInfo> keyInfos)
        {
            return keyInfos.Any(p => p.Id == id);
        }


        /// <summary>
        /// The data portal passes the DTO on to Child_Fetch.
        /// </summary>
        public static KeyboardInfo FetchAsChild([NotNull] KeyboardInfoDto keyboardInfoDto)
        {
            return DataPortal.FetchChild<KeyboardInfo>(keyboardInfoDto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull] KeyboardInfoDto keyboardInfoDto)
        {
            // Checked before the bypass block because every later line reads the DTO.
            if (keyboardInfoDto == null) throw new ArgumentNullException("keyboardInfoDto");
            using (BypassPropertyChecks)
            {
                // DTOs below version 1 with the keyboard disabled get only a keyboard ID. That is
                // the first catalog entry with no port type, or -1 when none exists, and the
                // method returns without copying other fields, which keep their defaults. A
                // version-0 DTO with the keyboard enabled falls through to the full copy.
                if (keyboardInfoDto.Version < 1)
                {
                    if (!keyboardInfoDto.IsUseKeyBoard)
                    {
                        // Looks up KeyboardConfigManager directly, the same source KeyboardConfigs
                        // reads.
                        var defaultConfig = KeyboardConfigManager.KeyboardConfigs.FirstOrDefault(p => p.PortType == KeyboardPortType.None);
                        if (defaultConfig != null)
                        {
                            KeyboardID = defaultConfig.ID;
                        }
                        else
                        {
                            // -1 is stored when no catalog entry has port type None.
                            KeyboardID = -1;
                        }
                        return;
                    }
                }
                // Full copy of every stored field. Enum fields are converted with FromDto, paired
                // with the ToDto calls in Save.
                IsUseKeyBoard = keyboardInfoDto.IsUseKeyBoard;
                // KeyboardID is copied as stored, and the name, serial settings and driver also
                // come from the DTO rather than from the catalog entry.
                KeyboardID = keyboardInfoDto.KeyboardID;
                KeyboardType = keyboardInfoDto.KeyboardType.FromDto();
                KeyboardName = keyboardInfoDto.KeyboardName;
                DriverName = keyboardInfoDto.DriverName;
                ComPort = keyboardInfoDto.ComPort;
                WorkMode = keyboardInfoDto.WorkMode.FromDto();
                Baud = keyboardInfoDto.Baud;
                DataBits = keyboardInfoDto.DataBits;
                StopBits = keyboardInfoDto.StopBits;
                Parity = keyboardInfoDto.Parity.FromDto();
                // Key values are loaded exactly as saved, with no duplicate check at this point;
                // OnReferenced rechecks them later.
                FirKeySetting = keyboardInfoDto.FirKeySetting;
                SecKeySetting = keyboardInfoDto.SecKeySetting;
                ThirKeySetting = keyboardInfoDto.ThirKeySetting;
                FouKeySetting = keyboardInfoDto.FouKeySetting;
                FifKeySetting = keyboardInfoDto.FifKeySetting;
                SixKeySetting = keyboardInfoDto.SixKeySetting;
                PortType = keyboardInfoDto.PortType.FromDto();
                IsUseMapping = keyboardInfoDto.IsUseMapping;
            }
        }

        /// <summary>
        /// 保存数据表现层对象。
        /// </summary>
        /// <param name="keyboardInfoDto">数据表现层传输对象。</param>
        public void Save([NotNull] KeyboardInfoDto keyboardInfoDto)
        {
            // Writes every property onto the caller's DTO, the reverse of the full-copy path in
            // Child_Fetch.
            if (keyboardInfoDto == null) throw new ArgumentNullException("keyboardInfoDto");

            keyboardInfoDto.IsUseKeyBoard = IsUseKeyBoard;
            keyboardInfoDto.KeyboardType = KeyboardType.ToDto();
            keyboardInfoDto.KeyboardID = KeyboardID;
            keyboardInfoDto.KeyboardName = KeyboardName;
            keyboardInfoDto.DriverName = DriverName;
            keyboardInfoDto.ComPort = ComPort;
            keyboardInfoDto.WorkMode = WorkMode.ToDto();
            keyboardInfoDto.Baud = Baud;
            keyboardInfoDto.DataBits = DataBits;
            keyboardInfoDto.StopBits = StopBits;
            keyboardInfoDto.Parity = Parity.ToDto();
            keyboardInfoDto.FirKeySetting = FirKeySetting;
            keyboardInfoDto.SecKeySetting = SecKeySetting;
            keyboardInfoDto.ThirKeySetting = ThirKeySetting;
            keyboardInfoDto.FouKeySetting = FouKeySetting;
            keyboardInfoDto.FifKeySetting = FifKeySetting;
            keyboardInfoDto.SixKeySetting = SixKeySetting;
            keyboardInfoDto.PortType = PortType.ToDto();
            keyboardInfoDto.IsUseMapping = IsUseMapping;
            // Stamping version 1 makes later fetches of this DTO skip the legacy branch and take
            // the full copy, even when the keyboard is disabled.
            keyboardInfoDto.Version = 1;
        }

        #region ILocationDescriptor Members
        /// <summary>
        /// Location text for ILocationDescriptor. It is always the parsed keyboard-name resource,
        /// the same for every instance and independent of the selected keyboard.
        /// </summary>
        public String Location
        {
            get
            {
                return Services.Fs.StringParser.Parse("${res:FenviDor.Project.KeyboardName}");//资源
            }
        }
        #endregion
    }
}
