/*
 * Holds one editable raw device address as a CSLA business object. Load copies an AddressRawData
 * record into the registered properties with rule checks bypassed, resolves the device and
 * register objects from the supplied device service, fills the tag array range and then runs
 * CheckRules once. After loading, a direct edit of DeviceId, UseStationAddress, RegisterId,
 * FormulaRegisterId or NewSubAddressIndexType fires rules that reset dependent fields, such as
 * station number, station address, register instance and index address, mostly through rule output
 * values. Device and Register live in private fields, so the LoadProperty and ReadProperty
 * overrides route those two properties there. Load must run before any edit, because the rules
 * read DeviceService and AddressLabelService, and only Load assigns them.
 */
using System;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.Address;
using FenviDor.Hmi.Components.Parts.Indicator;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// Implements IHasRegister by handing out the cached Register, and IAddressRawData through
    /// explicit members that expose the two child NewAddressInfo objects as INewAddress.
    /// </summary>
    public class AddressRawInfo : DataModelBase<AddressRawInfo, AddressRawData>, IHasRegister, IAddressRawData
    {
        #region Property Define

        public static readonly PropertyInfo<DataType> DataTypeProperty =
            RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        /// Declared with PrivateField so the value lives in _device rather than in the field
        /// manager; the getter, the setter and the LoadProperty/ReadProperty overrides all go
        /// through that field.
        /// </summary>
        public static readonly PropertyInfo<IDevice> DeviceProperty =
            RegisterProperty<IDevice>(c => c.Device, RelationshipTypes.PrivateField);

        /// <summary>
        /// Backed by _register in the same way as DeviceProperty; it holds the register object
        /// produced by GetRegister, not a register identity.
        /// </summary>
        public static readonly PropertyInfo<IRegister> RegisterInstanceProperty =
            RegisterProperty<IRegister>(c => c.Register, RelationshipTypes.PrivateField);

        //设备类型
        public static readonly PropertyInfo<AddressType> AddressTypeProperty =
            RegisterProperty<AddressType>(c => c.AddressType);

        /// <summary>
        /// Load treats both null and Guid.Empty as no device and leaves Device null;
        /// DeviceIdValidateRule reports a null id as an error.
        /// </summary>
        public static readonly PropertyInfo<Guid?> DeviceIdProperty =
            RegisterProperty<Guid?>(c => c.DeviceId);

        public static readonly PropertyInfo<int> StationNoProperty =
            RegisterProperty<int>(c => c.StationNo);

        /// <summary>
        /// StationAddress is read from the record only when UseStationAddress is true, and the
        /// station rules set StationNo to 0 whenever a station address is in use.
        /// </summary>
        public static readonly PropertyInfo<bool> UseStationAddressProperty =
            RegisterProperty<bool>(c => c.UseStationAddress);

        public static readonly PropertyInfo<NewAddressInfo> StationAddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.StationAddress, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> UseWordRegisterAsBitProperty =
            RegisterProperty<bool>(c => c.UseWordRegisterAsBit);

        /// <summary>
        /// RegisterId serves ordinary devices and FormulaRegisterId serves recipe devices;
        /// GetRegister picks one by DeviceType, and a direct DeviceId change clears both.
        /// </summary>
        public static readonly PropertyInfo<RegisterIdentity?> RegisterIdProperty =
            RegisterProperty<RegisterIdentity?>(c => c.RegisterId);

        public static readonly PropertyInfo<FormulaRegisterKey?> FormulaRegisterIdProperty =
            RegisterProperty<FormulaRegisterKey?>(c => c.FormulaRegisterId);

        public static readonly PropertyInfo<uint> SubAddressIndexProperty =
            RegisterProperty<uint>(c => c.SubAddressIndex);

        public static readonly PropertyInfo<uint> MainAddressProperty =
            RegisterProperty<uint>(c => c.MainAddress);

        public static readonly PropertyInfo<uint> SubAddressProperty =
            RegisterProperty<uint>(c => c.SubAddress);

        /// <summary>
        /// 用于表达标签数组时的标签名
        /// </summary>
        public static readonly PropertyInfo<string> TagNameProperty =
            RegisterProperty<string>(c => c.TagName);

        /// <summary>
        /// TagIndexStart and TagIndexEnd are filled only by SetTagIndexRange for array tags and
        /// otherwise stay at 0; MainAddressRule is handed both properties.
        /// </summary>
        public static readonly PropertyInfo<int> TagIndexStartProperty =
            RegisterProperty<int>(c => c.TagIndexStart);

        public static readonly PropertyInfo<int> TagIndexEndProperty =
            RegisterProperty<int>(c => c.TagIndexEnd);

        /// <summary>
        /// 主索引的类型
        /// </summary>
        public static readonly PropertyInfo<NumberType> NewSubAddressIndexTypeProperty =
            RegisterProperty<NumberType>(c => c.NewSubAddressIndexType);

        /// <summary>
        /// 主索引
        /// 如果是标签,就是标签名称: Table[1].B1，如果是数值，就是 100005，16进制的10005
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> NewSubAddressIndexProperty =
            RegisterProperty<NewAddressInfo>(c => c.NewSubAddressIndex, RelationshipTypes.Child);

        /// <summary>
        /// 地址长度
        /// </summary>
        public static readonly PropertyInfo<int> LengthProperty =
            RegisterProperty<int>(c => c.Length);


        public static readonly PropertyInfo<bool> IsFilterReadOnlyProperty = RegisterProperty<bool>(c => c.IsFilterReadOnly);

        #endregion

        /// <summary>
        /// Used only to create the NewAddressInfo children for the station address and the index
        /// address.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Backing fields for the two PrivateField properties; they start at the registered default
        /// values.
        /// </summary>
        private IDevice _device = DeviceProperty.DefaultValue;
        private IRegister _register = RegisterInstanceProperty.DefaultValue;

        public AddressRawInfo([NotNull] IDependencyResolver resolver) : base()
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }


        /// <summary>
        /// Returns this so the call can be chained after the resolver builds the object; a null
        /// argument throws before any property is touched.
        /// </summary>
        [NotNull]
        public AddressRawInfo Load(
            [NotNull] AddressRawData data,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // BypassPropertyChecks keeps the setters from running rules during the copy, so
            // DeviceIdRule and the other resetting rules cannot wipe the fields that are being
            // loaded.
            using (BypassPropertyChecks)
            {
                AddressType = data.AddressType;
                DeviceId = data.DeviceId;
                StationNo = data.StationNo;
                UseStationAddress = data.UseStationAddress;
                // When the record does not use a station address, StationAddress keeps its default
                // and any stored station address is ignored.
                if (data.UseStationAddress)
                {
                    if (data.StationAddress != null)
                        StationAddress = _resolver.Resolve<NewAddressInfo>()
                            .Load(data.StationAddress, deviceService, addressLabelService, DataTypeCase.Mu);
                }
                UseWordRegisterAsBit = data.UseWordRegisterAsBit;
                // A null id in the record leaves the property at its default instead of assigning
                // null.
                if (data.RegisterId != null) RegisterId = data.RegisterId.Value;
                if (data.FormulaRegisterId != null) FormulaRegisterId = data.FormulaRegisterId;

                SubAddressIndex = data.SubAddressIndex;
                MainAddress = data.MainAddress;
                SubAddress = data.SubAddress;

                // Needs DeviceId assigned above; a null or empty id skips the lookup, so Device is
                // null and GetRegister then returns null.
                Device = DeviceId.HasValue && DeviceId.Value != Guid.Empty ? DeviceService.Devices.TryGetValue(DeviceId.Value) : null;

                // GetRegister reads Device, RegisterId and FormulaRegisterId, so this call must
                // come after all three are assigned.
                Register = GetRegister();

                TagName = data.TagName;
                NewSubAddressIndexType = data.NewSubAddressIndexType;
                // The index address is only materialised for the Variable type; a constant index
                // is carried by SubAddressIndex and NewSubAddressIndex stays unset.
                if (data.NewSubAddressIndexType == NumberType.Variable)
                {
                    if (data.NewSubAddressIndex != null)
                        NewSubAddressIndex = _resolver.Resolve<NewAddressInfo>()
                            .Load(data.NewSubAddressIndex, deviceService, addressLabelService, DataTypeCase.Mu);
                }

                Length = data.Length;
                IsFilterReadOnly = data.IsFilterReadOnly;

                DataType = data.DataType;
            }

            /* We need first init the private fields, then, when we need to adjust the state of these fields,
               the objects of the fields will be exist */
            SetTagIndexRange();


            // CheckRules runs only rules that allow it. DeviceIdRule, RegisterIdRule,
            // UseStationAddressRule and NewSubAddressIndexTypeRule set CanRunInCheckRules to
            // false, so loading validates without resetting the loaded values. It follows
            // SetTagIndexRange so that MainAddressRule runs against the tag range.
            BusinessRules.CheckRules();



            return this;
        }

        /// <summary>
        /// Copies an array tag's index range into TagIndexStart and TagIndexEnd, using the current
        /// project's services rather than the service passed to Load. Any failed condition (no
        /// device id, device not in the project, no PLC id, blank TagName, a device without
        /// variable tags, or a tag that is not an array) leaves both values unchanged. Example: an
        /// array tag with Start 1 and End 10 gives TagIndexStart 1 and TagIndexEnd 10.
        /// </summary>
        private void SetTagIndexRange()
        {
            if (DeviceId.HasValue)
            {
                if (HmiServices.ProjectService.CurrentProject.Services.DeviceService.Exists(DeviceId.Value))
                {
                    var plcId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(DeviceId.Value);

                    if (plcId != null && !string.IsNullOrWhiteSpace(TagName) &&
                       HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
                    {
                        var tagData = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.GetVariableTagByName(TagName, DeviceId.Value);

                        if (tagData != null && tagData.IsArray)
                        {
                            TagIndexStart = tagData.Start;
                            TagIndexEnd = tagData.End;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// The resetting rules use Priority 1, so they run after the default-priority validation
        /// rules declared on the same property.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new DeviceIdValidateRule());
            BusinessRules.AddRule(new DeviceIdRule());
            BusinessRules.AddRule(new UseStationAddressRule());
            // RegisterIdRule is registered twice, once per identity property, because the register
            // instance comes from either id depending on the device type.
            BusinessRules.AddRule(new RegisterIdRule(RegisterIdProperty));
            BusinessRules.AddRule(new RegisterIdValidateRule());
            BusinessRules.AddRule(new RegisterIdRule(FormulaRegisterIdProperty));
            BusinessRules.AddRule(new FormulaRegisterIdValidateRule());
            BusinessRules.AddRule(new SubAddressIndexRule(SubAddressIndexProperty, NewSubAddressIndexTypeProperty));

            BusinessRules.AddRule(new MainAddressRule(MainAddressProperty, DeviceIdProperty, TagIndexStartProperty, TagIndexEndProperty));
            BusinessRules.AddRule(new SubAddressRule(SubAddressProperty, AddressTypeProperty, UseWordRegisterAsBitProperty));
            BusinessRules.AddRule(new TagNameRule(
                                      TagNameProperty,
                                      new IPropertyInfo[]
                                      {
                                          DeviceIdProperty,
                                          AddressTypeProperty
                                      }));

            BusinessRules.AddRule(new NewSubAddressIndexTypeRule());

            this.CustomRule();

        }

        /// <summary>
        /// Adds a TagName rule that replaces a name the tag library does not list exactly with the
        /// full name of the first listed entry. It acts only when DeviceId is set and the device
        /// passes the tag manager's check, and it queries the V2 manager when that manager reports
        /// a new tag driver. Example: TagName "Tank" with returned entries "Tank.Level" and
        /// "Tank.Temp" becomes "Tank.Level"; an exact match, an empty name or an empty result
        /// leaves the name as it is.
        /// </summary>
        private void CustomRule()
        {
            Lambda lambda = new Lambda(
                TagNameProperty,
                t =>
                {
                    var target = (AddressRawInfo)t.Target;


                    if (!target.DeviceId.HasValue || !VariableTagManager.Instance.IsInovanceCodesysTag(target.DeviceId.Value))
                        return;

                    if (!string.IsNullOrEmpty(target.TagName))
                    {
                        var selected = VariableTagManagerV2.Instance.IsNewVariableTagDriver(target.DeviceId.Value)
                            ? VariableTagManagerV2.Instance.GetVariableTagListByTagName(target.TagName, target.DeviceId,
                                target.AddressType)
                            : VariableTagManager.Instance.GetVariableTagListByTagName(target.TagName, target.DeviceId,
                                target.AddressType);
                        if (selected != null && selected.Count > 0)
                        {
                            var find = selected.FirstOrDefault(p => p.FullName == target.TagName);
                            if (find == null)
                            {
                                target.TagName = selected.First().FullName;
                            }
                        }
                    }
                });
            this.BusinessRules.AddRule(lambda);
        }


        #region 规则

        /// <summary>
        ///     切换主索引类型，在标签和数字之间进行切换
        /// </summary>
        private class NewSubAddressIndexTypeRule : PropertyRule
        {
            /// <summary>
            /// Runs only when NewSubAddressIndexType itself is changed and never from CheckRules,
            /// so loading a Constant index clears nothing; NewSubAddressIndex is marked affected so
            /// that its rules and change notice follow.
            /// </summary>
            public NewSubAddressIndexTypeRule() : base(NewSubAddressIndexTypeProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                Priority = 1;
                AffectedProperties.Add(NewSubAddressIndexProperty);
            }

            /// <summary>
            /// Constant clears the index address after caching it. Variable restores the cached
            /// address or, when none is cached, builds a word address with DataTypeCase.Main from
            /// the device service.
            /// </summary>
            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                if (target.NewSubAddressIndexType == NumberType.Constant)
                {
                    // The index address is kept in a field before it is cleared, so switching back
                    // to Variable restores the same object instead of building a new default one.
                    target._preNewSubAddressIndex = target.NewSubAddressIndex; //保留之前的主索引，如果再次切换为值，则直接返回该值
                    target.AddOutValueAndSyncData(context, NewSubAddressIndexProperty, null);
                }
                else
                {
                    // The cache is only overwritten on a switch to Constant. A later switch back
                    // to Variable reuses whatever was cached at that point, or builds a new
                    // address when the cached value was null.
                    var newValue = target._preNewSubAddressIndex ??
                                   target._resolver.Resolve<NewAddressInfo>()
                                       .Load(
                                           AddressData.CreateWord(
                                               target.DeviceService,
                                               DataType.Word,
                                               true),
                                           target.DeviceService,
                                           target.AddressLabelService,
                                           DataTypeCase.Main);

                    target.AddOutValueAndSyncData(context, NewSubAddressIndexProperty, newValue);
                }
            }

            private static void ResetStation(RuleContext context, IDevice device, AddressRawInfo info)
            {
                var hasDefaultStation = device as IHasDefaultStation;
                if (hasDefaultStation != null)
                {
                    if (!hasDefaultStation.IsVariableStation)
                    {
                        info.AddOutValueAndSyncData(context, StationNoProperty, hasDefaultStation.StationId);
                        info.AddOutValueAndSyncData(context, UseStationAddressProperty, false);
                        info.AddOutValueAndSyncData(context, StationAddressProperty, null);
                    }
                    else
                    {
                        info.AddOutValueAndSyncData(context, StationNoProperty, 0);
                        info.AddOutValueAndSyncData(context, UseStationAddressProperty, true);
                        info.AddOutValueAndSyncData(context, StationAddressProperty,
                            info._resolver.Resolve<NewAddressInfo>()
                                .Load(
                                    AddressData.CreateWord(
                                        info.DeviceService,
                                        DataType.Word,
                                        true),
                                    info.DeviceService,
                                    info.AddressLabelService,
                                    DataTypeCase.Mu));
                    }
                }
                else
                {
                    info.AddOutValueAndSyncData(context, StationNoProperty, 0);
                    info.AddOutValueAndSyncData(context, UseStationAddressProperty, false);
                    info.AddOutValueAndSyncData(context, StationAddressProperty, null);
                }
            }
        }

        /// <summary>
        /// Runs in CheckRules at default priority, so a missing or unknown device is reported both
        /// on load and on every DeviceId change.
        /// </summary>
        private class DeviceIdValidateRule : PropertyRule
        {
            public DeviceIdValidateRule() : base(DeviceIdProperty) { }

            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                if (target.DeviceId == null)
                {
                    context.AddErrorResult(AddressChecker.GetDeviceCanNotEmptyMessage());
                    return;
                }

                if (!target.DeviceService.Devices.Contains(target.DeviceId.Value))
                {
                    context.AddErrorResult(AddressChecker.GetDeviceNotExistsMessage());
                }
            }
        }

        private class DeviceIdRule : PropertyRule
        {
            /// <summary>
            /// Runs only on a direct DeviceId change. Priority 1 places it after
            /// DeviceIdValidateRule, and under CSLA's default short-circuiting it is skipped once
            /// that rule has broken, which keeps the DeviceId.Value read in Execute from meeting a
            /// null id.
            /// </summary>
            public DeviceIdRule() : base(DeviceIdProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                Priority = 1;
                // Lists every field that depends on the chosen device, so that their rules and
                // change notices follow the reset.
                AffectedProperties.AddRange(new IPropertyInfo[]
                {
                    DeviceProperty,
                    StationNoProperty,
                    UseStationAddressProperty,
                    StationAddressProperty,
                    RegisterIdProperty,
                    FormulaRegisterIdProperty,
                    RegisterInstanceProperty,
                    SubAddressIndexProperty,
                    MainAddressProperty,
                    SubAddressProperty,
                    UseWordRegisterAsBitProperty
                });
            }

            /// <summary>
            /// Resets the address for the newly chosen device. Station fields come from the
            /// device's defaults, both register ids and the register instance are cleared, and
            /// Device is set to the looked-up device.
            /// </summary>
            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                var device = target.DeviceService.Devices.GetValue(target.DeviceId.Value);
                ResetStation(context, device, target);
                target.AddOutValueAndSyncData(context, RegisterIdProperty, null);
                target.AddOutValueAndSyncData(context, FormulaRegisterIdProperty, null);
                // Device and Register go through context.AddOutValue, which CSLA applies with
                // LoadProperty, so the override stores them in _device and _register.
                context.AddOutValue(RegisterInstanceProperty, null);
                context.AddOutValue(DeviceProperty, device);
                var plcId = target.DeviceService.GetPLCIdByDeviceId(target.DeviceId.Value);

				IHmiProject hmiProject = HmiServices.ProjectService.CurrentProject;
                // For tag-library devices the word-as-bit flag is forced off; the write happens
                // only when a project is open and the flag is currently true.
                if (plcId != null && hmiProject != null &&
                    hmiProject.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value) &&
                    target.UseWordRegisterAsBit)
                    target.AddOutValueAndSyncData(context, UseWordRegisterAsBitProperty, false);
            }

            /// <summary>
            /// Picks station settings from the device. A fixed default station gives its StationId
            /// and no station address. A variable station gives StationNo 0 and a station address
            /// converted from the device's VariableStation. A device without IHasDefaultStation, or
            /// any Tag device, gives StationNo 0 and no station address. Example: a fixed station
            /// with StationId 2 gives StationNo 2 and UseStationAddress false.
            /// </summary>
            private static void ResetStation(RuleContext context, IDevice device, AddressRawInfo info)
            {
                var hasDefaultStation = device as IHasDefaultStation;
                if (hasDefaultStation != null && device.DeviceType != DeviceType.Tag)
                {
                    if (!hasDefaultStation.IsVariableStation)
                    {
                        info.AddOutValueAndSyncData(context, StationNoProperty, hasDefaultStation.StationId);
                        info.AddOutValueAndSyncData(context, UseStationAddressProperty, false);
                        info.AddOutValueAndSyncData(context, StationAddressProperty, null);
                    }
                    else
                    {
                        info.AddOutValueAndSyncData(context, StationNoProperty, 0);
                        info.AddOutValueAndSyncData(context, UseStationAddressProperty, true);
                        // StationAddress is assigned through its setter here, whereas the other
                        // two branches write it as a rule output value.
                        info.StationAddress = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(hasDefaultStation.VariableStation,
                            info.DeviceService,
                            info.AddressLabelService);
                    }
                }
                else
                {
                    info.AddOutValueAndSyncData(context, StationNoProperty, 0);
                    info.AddOutValueAndSyncData(context, UseStationAddressProperty, false);
                    info.AddOutValueAndSyncData(context, StationAddressProperty, null);
                }
            }
        }

        private class UseStationAddressRule : PropertyRule
        {
            /// <summary>
            /// Runs only on a direct UseStationAddress change, at default priority, and rewrites
            /// StationNo and StationAddress to match the new flag.
            /// </summary>
            public UseStationAddressRule() : base(UseStationAddressProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(StationNoProperty);
                AffectedProperties.Add(StationAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                var device = target.Device;
                // Nothing changes until a device is resolved. A device without
                // IHasDefaultStation is treated as a fixed station whose default is 0.
                if (device == null) return;

                var hasDefaultStation = device as IHasDefaultStation;
                // Turning the station address on zeroes StationNo. The address comes from the
                // device's VariableStation when the device has one; otherwise it is a new word
                // address with DataTypeCase.Mu.
                if (target.UseStationAddress)
                {
                    target.AddOutValueAndSyncData(context, StationNoProperty, 0);
                    if (hasDefaultStation != null && hasDefaultStation.IsVariableStation)
                    {
                        target.StationAddress = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(hasDefaultStation.VariableStation, target.DeviceService, target.AddressLabelService);
                    }
                    else
                    {
                        target.AddOutValueAndSyncData(
                            context,
                            StationAddressProperty,
                            target._resolver.Resolve<NewAddressInfo>().Load(
                                AddressData.CreateWord(
                                    target.DeviceService,
                                    DataType.Word,
                                    true),
                                target.DeviceService,
                                target.AddressLabelService,
                                DataTypeCase.Mu));
                    }
                }
                else
                {
                    // Turning it off restores the default station number: a fixed station with
                    // StationId 5 gives 5, while a variable station or a device without defaults
                    // gives 0.
                    target.AddOutValueAndSyncData(context, StationNoProperty, hasDefaultStation == null || hasDefaultStation.IsVariableStation ? 0 : hasDefaultStation.StationId);
                    target.AddOutValueAndSyncData(context, StationAddressProperty, null);
                }
            }
        }

        /// <summary>
        /// Validates FormulaRegisterId only for recipe devices. Other devices produce no result,
        /// and so does a missing device, which DeviceIdValidateRule reports instead.
        /// </summary>
        private class FormulaRegisterIdValidateRule : PropertyRule
        {
            public FormulaRegisterIdValidateRule() : base(FormulaRegisterIdProperty) { }

            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                var device = target.Device;
                if (device == null) return;
                if (device.DeviceType != DeviceType.Recipe)
                {
                    // nothing
                    return;
                }

                if (target.FormulaRegisterId == null)
                {
                    context.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                    return;
                }

                // GetRegister makes the same IRecipeDevice cast for recipe devices.
                if (!((IRecipeDevice)device).GetConfiguration().RegisterExists(target.FormulaRegisterId.Value))
                {
                    context.AddErrorResult(AddressChecker.GetFormulaNotExistsMessage());
                }
            }
        }

        /// <summary>
        /// Mirrors FormulaRegisterIdValidateRule: it checks RegisterId for every non-recipe device
        /// and stays silent for recipe devices and for a missing device.
        /// </summary>
        private class RegisterIdValidateRule : PropertyRule
        {
            public RegisterIdValidateRule() : base(RegisterIdProperty) { }

            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                var device = target.Device;
                if (device == null) return;
                if (device.DeviceType == DeviceType.Recipe)
                {
                    // nothing
                    return;
                }
                if (target.RegisterId == null)
                {
                    context.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                    return;
                }

                // A non-recipe device whose configuration lacks IHasRegisters throws here instead
                // of adding a broken rule, so validation itself fails for such a device.
                var deviceConfiguration = device.GetConfiguration() as IHasRegisters;
                if (deviceConfiguration == null)
                    throw new InvalidOperationException("Current device do not have registers.");

                if (!deviceConfiguration.RegisterExists(target.RegisterId.Value.Id, target.RegisterId.Value.AddressWidthType))
                {
                    context.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                }
            }
        }
        private class RegisterIdRule : PropertyRule
        {
            /// <summary>
            /// Shared by RegisterId and FormulaRegisterId. On a direct change it recomputes the
            /// register instance with GetRegister, which uses whichever id matches the device type,
            /// and the address properties are marked affected so that they recheck against the new
            /// register.
            /// </summary>
            public RegisterIdRule(IPropertyInfo primaryPropertyInfo) : base(primaryPropertyInfo)
            {
                Priority = 1;
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.AddRange(new IPropertyInfo[] { RegisterInstanceProperty, SubAddressIndexProperty, MainAddressProperty, SubAddressProperty });
            }

            protected override void Execute(RuleContext context)
            {
                var target = (AddressRawInfo)context.Target;
                var register = target.GetRegister();
                // Written as an output value, so it lands in _register through the LoadProperty
                // override.
                context.AddOutValue(RegisterInstanceProperty, register);
            }

            private static uint GetSubAddressIndex(IRegister register)
            {
                return (!register.HasSubAddr) ? 0u : register.SubIndexMin;
            }
        }

        #endregion

        #region Implements of IAddressRawData

        /// <summary>
        /// Exposes the child NewAddressInfo through the interface type; a null station address
        /// stays null.
        /// </summary>
        INewAddress IAddressRawData.StationAddress { get { return StationAddress; } }

        INewAddress IAddressRawData.NewSubAddressIndex { get { return NewSubAddressIndex; } }

        #endregion

        /// <summary>
        /// Resolves the register object for the current selection. No device gives null. A recipe
        /// device looks up FormulaRegisterId in its recipe configuration. Any other device needs
        /// RegisterId: the Id is mapped through AddressHelper.GetRealRegisterId and passed with its
        /// width type to the IHasRegisters configuration. A missing id returns null, while a
        /// configuration without IHasRegisters throws InvalidOperationException.
        /// </summary>
        private IRegister GetRegister()
        {
            if (Device == null) return null;
            if (Device.DeviceType == DeviceType.Recipe)
            {
                var match = (IRecipeDevice)Device;
                return FormulaRegisterId == null ? null : match.GetConfiguration().TryGetRegister(FormulaRegisterId.Value);
            }
            if (RegisterId == null)
                return null;

            var deviceConfiguration = Device.GetConfiguration() as IHasRegisters;
            if (deviceConfiguration == null)
                throw new InvalidOperationException("Current device do not have registers.");

            return deviceConfiguration.GetRegister(AddressHelper.GetRealRegisterId(RegisterId.Value.Id), RegisterId.Value.AddressWidthType);
        }

        /// <summary>
        /// Returns the Register cached by Load or by RegisterIdRule instead of resolving it again,
        /// so it reflects the last rule run.
        /// </summary>
        IRegister IHasRegister.GetRegister()
        {
            return Register;
        }

        /// <summary>
        /// CSLA writes rule output values and direct loads through LoadProperty. The two
        /// private-field properties are caught here and stored in their fields, since the field
        /// manager holds no value for them; a value of the wrong type becomes null through the as
        /// cast.
        /// </summary>
        protected override void LoadProperty(IPropertyInfo propertyInfo, object newValue)
        {
            if (propertyInfo == DeviceProperty)
            {
                _device = newValue as IDevice;
                return;
            }
            if (propertyInfo == RegisterInstanceProperty)
            {
                _register = newValue as IRegister;
                return;
            }
            base.LoadProperty(propertyInfo, newValue);
        }

        /// <summary>
        /// Counterpart of the LoadProperty override for the same two properties, so CSLA's own
        /// reads see the fields.
        /// </summary>
        protected override object ReadProperty(IPropertyInfo propertyInfo)
        {
            if (propertyInfo == DeviceProperty) return _device;
            if (propertyInfo == RegisterInstanceProperty) return _register;
            return base.ReadProperty(propertyInfo);
        }



        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// Set only by Load. The rules dereference it, so no property may change with rules active
        /// before Load has run.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Null until Load or DeviceIdRule resolves a device; the private setter keeps code outside
        /// this class from assigning it.
        /// </summary>
        [CanBeNull]
        public IDevice Device
        {
            get { return GetProperty(DeviceProperty, _device); }
            private set { SetProperty(DeviceProperty, ref _device, value); }
        }

        [CanBeNull]
        public IRegister Register
        {
            get { return GetProperty(RegisterInstanceProperty, _register); }
            private set { SetProperty(RegisterInstanceProperty, ref _register, value); }
        }
        /// <summary>
        /// 地址类型
        /// </summary>
        public AddressType AddressType
        {
            get { return GetProperty(AddressTypeProperty); }
            private set { SetProperty(AddressTypeProperty, value); }
        }

        public Guid? DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            set { SetProperty(DeviceIdProperty, value); }
        }



        /// <summary>
        /// 站地址
        /// </summary>
        public int StationNo
        {
            get { return GetProperty(StationNoProperty); }
            set { SetProperty(StationNoProperty, value); }
        }

        /// <summary>
        /// 是否使用站地址
        /// </summary>
        public bool UseStationAddress
        {
            get { return GetProperty(UseStationAddressProperty); }
            set { SetProperty(UseStationAddressProperty, value); }
        }

        [CanBeNull]
        public NewAddressInfo StationAddress
        {
            get { return GetProperty(StationAddressProperty); }
            set { SetProperty(StationAddressProperty, value); }
        }

        /// <summary>
        /// 是否将字作为位使用
        /// </summary>
        public bool UseWordRegisterAsBit
        {
            get { return GetProperty(UseWordRegisterAsBitProperty); }
            set { SetProperty(UseWordRegisterAsBitProperty, value); }
        }

        public RegisterIdentity? RegisterId
        {
            get { return GetProperty(RegisterIdProperty); }
            set { SetProperty(RegisterIdProperty, value); }
        }

        public FormulaRegisterKey? FormulaRegisterId
        {
            get { return GetProperty(FormulaRegisterIdProperty); }
            set { SetProperty(FormulaRegisterIdProperty, value); }
        }

        /// <summary>
        ///     子索引
        /// </summary>
        public uint SubAddressIndex
        {
            get { return GetProperty(SubAddressIndexProperty); }
            set { SetProperty(SubAddressIndexProperty, value); }
        }

        /// <summary>
        /// 主地址
        /// </summary>
        public uint MainAddress
        {
            get { return GetProperty(MainAddressProperty); }
            set { SetProperty(MainAddressProperty, value); }
        }

        /// <summary>
        /// 子地址
        /// 如果使用位地址并且地址大于3ff,那么该子地址会变为该大于3ff的值（如400）与正数第八位的乘积
        /// 其他情况为正数第八位
        /// 使用位地址并且地址大于3ff表示累积地址
        /// </summary>
        public uint SubAddress
        {
            get { return GetProperty(SubAddressProperty); }
            set { SetProperty(SubAddressProperty, value); }
        }

        public string TagName
        {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        public int TagIndexStart
        {
            get { return GetProperty(TagIndexStartProperty); }
            set { SetProperty(TagIndexStartProperty, value); }
        }

        public int TagIndexEnd
        {
            get { return GetProperty(TagIndexEndProperty); }
            set { SetProperty(TagIndexEndProperty, value); }
        }

        /// <summary>
        /// 主索引的类型用于切换主索引为TAG时是
        /// </summary>
        public NumberType NewSubAddressIndexType
        {
            get { return GetProperty(NewSubAddressIndexTypeProperty); }
            set { SetProperty(NewSubAddressIndexTypeProperty, value); }
        }

        /// <summary>
        /// 主索引
        /// 如果是标签,就是标签名称: Table[1].B1，如果是数值，就是 100005，16进制的10005
        /// </summary>
        public NewAddressInfo NewSubAddressIndex
        {
            get { return GetProperty(NewSubAddressIndexProperty); }
            set { SetProperty(NewSubAddressIndexProperty, value); }
        }


        /// <summary>
        /// 地址长度，对于非两个字Double模式，相同类型地址该值相等
        /// 1ff,u2,1，那么，下一个地址是1ff,u2,2和 1ff,u2,1 中的第16位是同一个地址
        /// </summary>
        public int Length
        {
            get { return GetProperty(LengthProperty); }
            set { SetProperty(LengthProperty, value); }
        }

        /// <summary>
        /// Holds the index address that NewSubAddressIndexTypeRule cached on the last switch to
        /// Constant; it is null until that first happens.
        /// </summary>
        private NewAddressInfo _preNewSubAddressIndex;


        public bool IsFilterReadOnly
        {
            get { return GetProperty(IsFilterReadOnlyProperty); }
            set { SetProperty(IsFilterReadOnlyProperty, value); }
        }
    }
}
