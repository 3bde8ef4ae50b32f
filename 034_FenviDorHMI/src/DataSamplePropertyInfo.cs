/*
 * Holds the editable settings of one data-sample definition in an HMI project as a CSLA child
 * business object: sampling mode (fixed cycle or trigger), PLC addresses for start, trigger, pause
 * and clear, window scoping and history-saving options. CreateAsChild builds a new instance with
 * defaults through Child_Create, and FetchAsChild loads one from a DataSamplePropertyInfoDto
 * through Child_Fetch after upgrading older DTO versions. Save writes the state back into a DTO
 * and stamps it version 4. Validation rules, IsPropertyEffective and the reference relations all
 * key off the same toggles and mode, so an address only matters when its flag or mode enables it.
 * Child change events re-run rules and raise notifications so bound views and address references
 * stay current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// Serializable lets the object graph, including its CSLA-managed child objects, be copied by
    /// serialization.
    /// </summary>
    [Serializable]
    public class DataSamplePropertyInfo : XmlModelBase<DataSamplePropertyInfo>, ILocationDescriptor,
        INotifyPropertyChanged, IDataSamplePropertyModel
    {
        /// <summary>
        /// Set by CreateAsChild and FetchAsChild when the local device's HMI config has Limfun set, and read by Save
        /// to force IsSaveAsCsv off. Being static, it applies to every instance in the process, until
        /// the next CreateAsChild or FetchAsChild call re-evaluates it.
        /// </summary>
        private static bool isSaveAsCsvDisabled;

        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        public AddressInfo StartingAddress
        {
            get { return GetProperty(StartingAddressInfoProperty); }
            private set { SetProperty(StartingAddressInfoProperty, value); }
        }

        /// <summary>
        /// Display text for the cycle or trigger source, computed on each read and never stored.
        /// </summary>
        public string CycleOrTriggerAddress
        {
            get
            {
                // Cycle mode turns the cycle count into a number followed by "S". The factor is
                // 0.1 for Millisecond and 1 otherwise. For example, cycle 5 with Millisecond gives
                // 5 * 0.1 = 0.5 and "0.5S", and cycle 3 with Second gives "3S".
                if (DataSampleMode == DataSampleMode.Cycle)
                {
                    var unitRate = this.DataSampleUnit == DataSampleUnit.Millisecond ? 0.1 : 1;
                    var repeatTime = this.DataSampleCycle * unitRate;
                    return repeatTime + "S";
                }
                // In trigger mode any condition other than Bit falls to the word address, so only
                // a Bit condition shows the bit address.
                if (TriggerConditionInfo.Condition != FenviDor.Hmi.Address.AddressType.Bit)
                    return WordSmartAddress.Abbreviation;
                return BitSmartAddress.Abbreviation;
            }
        }

        public AddressInfo WordSmartAddress
        {
            get { return GetProperty(WordSmartAddressProperty); }
            private set { SetProperty(WordSmartAddressProperty, value); }
        }

        public AddressInfo BitSmartAddress
        {
            get { return GetProperty(BitSmartAddressProperty); }
            private set { SetProperty(BitSmartAddressProperty, value); }
        }

        public bool IsPauseControl
        {
            get { return GetProperty(IsPauseControlProperty); }
            set { SetProperty(IsPauseControlProperty, value); }
        }

        public bool IsClearControl
        {
            get { return GetProperty(IsClearControlProperty); }
            set { SetProperty(IsClearControlProperty, value); }
        }

        public AddressInfo PauseAddress
        {
            get { return GetProperty(PauseAddressProperty); }
            private set { SetProperty(PauseAddressProperty, value); }
        }

        public AddressInfo ClearAddress
        {
            get { return GetProperty(ClearAddressProperty); }
            private set { SetProperty(ClearAddressProperty, value); }
        }

        public bool IsValidOnOpenWindow
        {
            get { return GetProperty(IsValidOnOpenWindowProperty); }
            set { SetProperty(IsValidOnOpenWindowProperty, value); }
        }

        public Guid EffectiveWindowsId
        {
            get { return GetProperty(EffectiveWindowsIdProperty); }
            set { SetProperty(EffectiveWindowsIdProperty, value); }
        }

        public DataSampleMode DataSampleMode
        {
            get { return GetProperty(DataSampleModeProperty); }
            set { SetProperty(DataSampleModeProperty, value); }
        }

        /// <summary>
        /// Localized label for the current mode. Any mode other than Cycle gets the trigger text.
        /// </summary>
        public string DataSampleModeString
        {
            get
            {
                if (DataSampleMode == DataSampleMode.Cycle)
                    return StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSamplePropertyInfo_Cycle}");
                return StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSamplePropertyInfo_Trigger}");
            }
        }

        public uint DataSampleCycle
        {
            get { return GetProperty(DataSampleCycleProperty); }
            set { SetProperty(DataSampleCycleProperty, value); }
        }

        public DataSampleUnit DataSampleUnit
        {
            get { return GetProperty(DataSampleUnitProperty); }
            set { SetProperty(DataSampleUnitProperty, value); }
        }

        public TriggerConditionInfo TriggerConditionInfo
        {
            get { return GetProperty(TriggerConditionInfoProperty); }
            private set { SetProperty(TriggerConditionInfoProperty, value); }
        }

        public HistoryDataSaveInfo HistoryDataSaveInfo
        {
            get { return GetProperty(HistoryDataSaveInfoProperty); }
            private set { SetProperty(HistoryDataSaveInfoProperty, value); }
        }

        public CustomizeHeaderInfo CSVVHeaderFormatInfos
        {
            get { return GetProperty(CSVConnectionInfoProperty); }
            set { SetProperty(CSVConnectionInfoProperty, value); }
        }

        /// <summary>
        /// Paired with StartingAddress: IsPropertyEffective treats the starting address as
        /// meaningful only while this is true, and changing it publishes a channel-collection
        /// message from OnPropertyChanged.
        /// </summary>
        public bool UseSerialAddress
        {
            get { return GetProperty(UseSerialAddressProperty); }
            set { SetProperty(UseSerialAddressProperty, value); }
        }

        public bool IsForceBuild
        {
            get { return GetProperty(IsForceBuildProperty); }
            set { SetProperty(IsForceBuildProperty, value); }
        }

        /// <summary>
        /// Private so instances come only from the CreateAsChild and FetchAsChild factories, which
        /// go through the CSLA data portal.
        /// </summary>
        private DataSamplePropertyInfo()
        {
        }

        /// <summary>
        /// Reads the current project to refresh the static CSV flag before the data portal builds
        /// the child. The flag stays in effect for later Save calls on any instance.
        /// </summary>
        public static DataSamplePropertyInfo CreateAsChild()
        {
            var hmiProject = Hmi.Services.HmiServices.ProjectService.CurrentProject;
            isSaveAsCsvDisabled = false;
            if (AlertAndEventSet.IsLocalDeviceLimfun(hmiProject)) isSaveAsCsvDisabled = true;

            return DataPortal.CreateChild<DataSamplePropertyInfo>();
        }

        /// <summary>
        /// BypassPropertyChecks lets the defaults be assigned without running business rules or
        /// raising change events for each one. Creating every child here means a new instance never
        /// has a null address, trigger or history object.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                DataSampleMode = DataSampleMode.Cycle;
                StartingAddress = AddressInfo.CreateAsChild();
                // The starting address is word-typed, while pause, clear and the bit smart address
                // are bit-typed; the word smart address is word-typed.
                StartingAddress.AddressType = Hmi.Address.AddressType.Word;
                PauseAddress = AddressInfo.CreateAsChild();
                PauseAddress.AddressType = AddressType.Bit;
                ClearAddress = AddressInfo.CreateAsChild();
                ClearAddress.AddressType = AddressType.Bit;

                BitSmartAddress = AddressInfo.CreateAsChild();
                BitSmartAddress.AddressType = AddressType.Bit;

                WordSmartAddress = AddressInfo.CreateAsChild();
                WordSmartAddress.AddressType = AddressType.Word;

                // New history settings default to the SAMPLE subfolder, bit-typed clean and
                // warning registers, and automatic deletion with a limit of 7.
                HistoryDataSaveInfo = HistoryDataSaveInfo.CreateAsChild();
                HistoryDataSaveInfo.SubDirectoryName = "SAMPLE";
                HistoryDataSaveInfo.CleanRegister.AddressType = AddressType.Bit;
                HistoryDataSaveInfo.WarningRegister.AddressType = AddressType.Bit;
                HistoryDataSaveInfo.IsAutoDelete = true;
                HistoryDataSaveInfo.MaxLimit = 7;
                // A new sample defaults to cycle mode with a period of 1 second, which
                // CycleOrTriggerAddress renders as "1S".
                DataSampleCycle = 1;
                DataSampleUnit = DataSampleUnit.Second;
                TriggerConditionInfo = Models.HMI.TriggerConditionInfo.CreateAsChild();
                UseSerialAddress = true;
                // Resolves the local device from the IoC container. When none is found, the
                // starting address keeps whatever device id it had.
                var info = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                if (info != null)
                {
                    // Assigns the local device only when no device is set yet, so an id already
                    // present is not overwritten.
                    if (StartingAddress.DeviceId == Guid.Empty)
                        StartingAddress.DeviceId = info.DeviceId;
                }

                CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();
            }

            // Called after the bypass block closes, so the base logic sees every default already
            // in place.
            base.Child_Create();
        }

        /// <summary>
        /// Registers one rule group per validated area. Each helper adds its own rules to
        /// BusinessRules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddDescriptionRule();
            AddEffectiveWindowsIdValidation();
            AddPauseAddressInfoValidation();
            AddClearAddressValidation();
            AddSmartAddressValidation();
        }

        private void AddDescriptionRule()
        {
            // Fails when the description is null, empty or only whitespace.
            var lambda = new Lambda(DescriptionProperty, t =>
            {
                var dataSamplePropertyInfo = t.Target as DataSamplePropertyInfo;
                if (string.IsNullOrWhiteSpace(dataSamplePropertyInfo.Description))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.DescriptionWarning}"));
                }
            });
            BusinessRules.AddRule(lambda);
        }

        private void AddPauseAddressInfoValidation()
        {
            // The body is empty on purpose. The rule exists only to list PauseAddressProperty as
            // affected by IsPauseControl, so turning the toggle on or off also touches the
            // address's validation state.
            var pauseToggleRule = new Lambda(IsPauseControlProperty, t => { });

            pauseToggleRule.AffectedProperties.Add(PauseAddressProperty);

            // Reports a missing pause address only while pause control is on. With the toggle off,
            // an empty address is accepted.
            var pauseAddressRule = new Lambda(PauseAddressProperty, t =>
            {
                var dataSamplePropertyInfo = t.Target as DataSamplePropertyInfo;
                if (dataSamplePropertyInfo.IsPauseControl
                    && string.IsNullOrEmpty(dataSamplePropertyInfo.PauseAddress.Abbreviation))
                {
                    string message = StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");
                    t.AddErrorResult(message);
                }
            });


            BusinessRules.AddRule(pauseToggleRule);
            BusinessRules.AddRule(pauseAddressRule);
        }

        private void AddClearAddressValidation()
        {
            // Same pattern as the pause toggle: an empty rule whose only job is to mark
            // ClearAddressProperty as affected whenever IsClearControl changes.
            var clearToggleRule = new Lambda(IsClearControlProperty, t => { });

            clearToggleRule.AffectedProperties.Add(ClearAddressProperty);

            // Requires a clear address abbreviation only while IsClearControl is true.
            var clearAddressRule = new Lambda(ClearAddressProperty, t =>
            {
                var dataSamplePropertyInfo = t.Target as DataSamplePropertyInfo;
                if (dataSamplePropertyInfo.IsClearControl
                    && string.IsNullOrEmpty(dataSamplePropertyInfo.ClearAddress.Abbreviation))
                {
                    string message = StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");
                    t.AddErrorResult(message);
                }
            });


            BusinessRules.AddRule(clearToggleRule);
            BusinessRules.AddRule(clearAddressRule);
        }

        private void AddSmartAddressValidation()
        {
            // The CSLA Dependency rule re-runs the rules of both smart-address properties whenever
            // DataSampleMode changes. Switching to Trigger therefore surfaces a missing address
            // right away.
            var dependency = new Dependency(DataSampleModeProperty, WordSmartAddressProperty, BitSmartAddressProperty);
            var wordlambda = new Lambda(WordSmartAddressProperty, t =>
            {
                var dataSamplePropertyInfo = t.Target as DataSamplePropertyInfo;
                var triggerConditionInfo = dataSamplePropertyInfo.TriggerConditionInfo;
                var wordSmartAddress = dataSamplePropertyInfo.WordSmartAddress;
                // The word address is required only when all of these hold: trigger mode, a word
                // condition, an existing address object, and an empty abbreviation. A null trigger
                // condition or a null address yields no error.
                if (triggerConditionInfo != null && triggerConditionInfo.Condition == AddressType.Word
                    && dataSamplePropertyInfo.DataSampleMode == DataSampleMode.Trigger && wordSmartAddress != null
                    && string.IsNullOrEmpty(wordSmartAddress.Abbreviation))
                {
                    string message = StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");
                    t.AddErrorResult(message);
                }
            });

            var bitlambda = new Lambda(BitSmartAddressProperty, t =>
            {
                var dataSamplePropertyInfo = t.Target as DataSamplePropertyInfo;
                var triggerConditionInfo = dataSamplePropertyInfo.TriggerConditionInfo;
                var bitSmartAddress = dataSamplePropertyInfo.BitSmartAddress;
                // Mirror of the word rule for bit conditions. Only one of the two smart-address
                // rules can fail at a time, because the condition is either Word or Bit.
                if (triggerConditionInfo != null && triggerConditionInfo.Condition == AddressType.Bit
                    && dataSamplePropertyInfo.DataSampleMode == DataSampleMode.Trigger && bitSmartAddress != null
                    && string.IsNullOrEmpty(bitSmartAddress.Abbreviation))
                {
                    string message = StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");
                    t.AddErrorResult(message);
                }
            });


            BusinessRules.AddRule(dependency);
            BusinessRules.AddRule(wordlambda);
            BusinessRules.AddRule(bitlambda);
        }

        private void AddEffectiveWindowsIdValidation()
        {
            // An empty rule that marks EffectiveWindowsIdProperty as affected by
            // IsValidOnOpenWindow, so toggling the option re-evaluates the window check.
            var windowToggleRule = new Lambda(IsValidOnOpenWindowProperty, t => { });

            windowToggleRule.AffectedProperties.Add(EffectiveWindowsIdProperty);

            var effectiveWindowsRule = new Lambda(EffectiveWindowsIdProperty, t =>
            {
                string windowGuidEmpty = DataSamplePropertyChecker.WindowGuidEmpty;
                // The rule throws if it is attached to any other target type.
                if (!(t.Target is DataSamplePropertyInfo info)) throw new ArgumentNullException(nameof(info));
                // An object that is not referenced in the project is never flagged. OnReferenced
                // and OnUnReferenced re-run this rule when that status changes.
                if (!info.IsReferenced) return;
                if (info.IsValidOnOpenWindow)
                {
                    // An empty Guid is one error. A non-empty id is checked against the project's
                    // window manager only when a project context exists, so without a context any
                    // non-empty id passes.
                    if (info.EffectiveWindowsId == Guid.Empty) t.AddErrorResult(windowGuidEmpty);
                    else if (info.ProjectContext != null &&
                             !info.ProjectContext.Services.WindowService.WindowManager.Exists(info.EffectiveWindowsId))
                    {
                        t.AddErrorResult(DataSamplePropertyChecker.WindowGuidNotExist);
                    }
                }
            });

            BusinessRules.AddRule(windowToggleRule);
            BusinessRules.AddRule(effectiveWindowsRule);
        }

        #region Add子数据检查规则

        /// <summary>
        /// Subscribes the child-change handler. Calls should be paired with RemoveChildRuleCheck:
        /// each extra Add adds one more subscription, and the handler then runs once per
        /// subscription.
        /// </summary>
        public void AddChildRuleCheck()
        {
            ChildChanged += DataSamplePropertyInfo_ChildChanged;
        }

        public void RemoveChildRuleCheck()
        {
            ChildChanged -= DataSamplePropertyInfo_ChildChanged;
        }

        /// <summary>
        /// Any change inside an AddressInfo or TriggerConditionInfo child re-runs every rule on
        /// this object and raises a change event with no property name, so bound views refresh all
        /// their values.
        /// </summary>
        private void DataSamplePropertyInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject is AddressInfo)
            {
                BusinessRules.CheckRules();
                OnUnknownPropertyChanged();
            }

            if (e.ChildObject is TriggerConditionInfo)
            {
                BusinessRules.CheckRules();
                OnUnknownPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Always active, unlike the optional handler above. Identity comparison maps the changed
        /// child back to the registered property that holds it, so only that property's rules run
        /// and only its change is raised.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (e.ChildObject == PauseAddress)
            {
                CheckRulesAndNotifyChanged(PauseAddressProperty);
            }
            else if (e.ChildObject == ClearAddress)
            {
                CheckRulesAndNotifyChanged(ClearAddressProperty);
            }
            else if (e.ChildObject == WordSmartAddress)
            {
                CheckRulesAndNotifyChanged(WordSmartAddressProperty);
            }
            else if (e.ChildObject == StartingAddress)
            {
                CheckRulesAndNotifyChanged(StartingAddressInfoProperty);
            }

            // A change to the trigger condition's Condition property flips which smart address is
            // effective (see IsPropertyEffective). Both address references are therefore updated.
            if (e.ChildObject != null && e.ChildObject == TriggerConditionInfo && e.PropertyChangedArgs != null &&
                e.PropertyChangedArgs.PropertyName == TriggerConditionInfo.ConditionProperty.Name)
            {
                UpdateReference(BitSmartAddressProperty);
                UpdateReference(WordSmartAddressProperty);
            }
        }

        /// <summary>
        /// PauseAddressMessage and ClearAddressMessage are computed from two properties each, so a
        /// change to either one also raises the computed property's name for bound views.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == PauseAddressProperty.Name || propertyName == IsPauseControlProperty.Name)
                OnPropertyChanged("PauseAddressMessage");
            else if (propertyName == ClearAddressProperty.Name || propertyName == IsClearControlProperty.Name)
                OnPropertyChanged("ClearAddressMessage");
            else if (propertyName == UseSerialAddressProperty.Name)
            {
                // The channel message is published only when this object sits under a
                // DataSampleInfo, and it carries that parent's Id. With any other parent, or none,
                // nothing is published.
                if (!(Parent is DataSampleInfo dataSampleInfo)) return;
                var message =
                    new Hmi.Models.Components.Parts.SamplingChannel.DataSampleChannelCollectionChangedMessage
                    {
                        DataSampleId = dataSampleInfo.Id
                    };
                FenviDor.Services.Fs.EventAggregator.Publish(message);
            }
        }

        /// <summary>
        /// Shows the pause address abbreviation only while pause control is on, and an empty string
        /// otherwise.
        /// </summary>
        public string PauseAddressMessage
        {
            get
            {
                if (IsPauseControl) return PauseAddress.Abbreviation;
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows the clear address abbreviation only while clear control is on, and an empty string
        /// otherwise.
        /// </summary>
        public string ClearAddressMessage
        {
            get
            {
                if (IsClearControl) return ClearAddress.Abbreviation;
                return string.Empty;
            }
        }

        /// <summary>
        /// The window rule skips unreferenced objects, so becoming referenced has to re-run it to
        /// show or clear its errors.
        /// </summary>
        protected override void OnReferenced(Hmi.Project.IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(EffectiveWindowsIdProperty);
        }

        /// <summary>
        /// Re-runs the window rule so that errors raised while the object was referenced go away
        /// once it is not.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(EffectiveWindowsIdProperty);
        }

        /// <summary>
        /// Each entry pairs a referencing property with the property or properties that switch it
        /// on, using the same conditions as IsPropertyEffective. For example, the bit smart address
        /// depends on both DataSampleMode and TriggerConditionInfo.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(PauseAddressProperty, IsPauseControlProperty,
                Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ClearAddressProperty, IsClearControlProperty,
                Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(BitSmartAddressProperty,
                new List<IPropertyInfo> {DataSampleModeProperty, TriggerConditionInfoProperty},
                Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordSmartAddressProperty,
                new List<IPropertyInfo> {DataSampleModeProperty, TriggerConditionInfoProperty},
                Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(StartingAddressInfoProperty, UseSerialAddressProperty,
                Hmi.Reference.ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(EffectiveWindowsIdProperty, IsValidOnOpenWindowProperty,
                Hmi.Reference.ReferenceTypes.HMIWindow));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerConditionInfoProperty, DataSampleModeProperty));
        }

        /// <summary>
        /// Reports whether a property's value is in use under the current settings. For example, in
        /// Cycle mode TriggerConditionInfo and both smart addresses are not effective. In Trigger
        /// mode with a Bit condition, only the bit smart address is. Properties not listed here
        /// fall back to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (PauseAddressProperty == property) return IsPauseControl;
            else if (ClearAddressProperty == property) return IsClearControl;
            else if (BitSmartAddressProperty == property)
                return DataSampleMode == DataSampleMode.Trigger &&
                       TriggerConditionInfo.Condition == AddressType.Bit;
            else if (WordSmartAddressProperty == property)
                return DataSampleMode == DataSampleMode.Trigger &&
                       TriggerConditionInfo.Condition == AddressType.Word;

            else if (property == TriggerConditionInfoProperty)
                return DataSampleMode == DataSampleMode.Trigger;
            else if (property == EffectiveWindowsIdProperty)
                return IsValidOnOpenWindow;
            else if (property == StartingAddressInfoProperty) return UseSerialAddress;

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// The location text shown for this object is a localized resource looked up by key.
        /// </summary>
        string ILocationDescriptor.Location => StringParser.Parse(@"${res:一般属性}");

        /// <summary>
        /// The explicit interface members expose the concrete AddressInfo, trigger and history
        /// children through the interface types that IDataSamplePropertyModel consumers expect.
        /// </summary>
        IWritableAddress IDataSamplePropertyModel.StartingAddress => StartingAddress;

        IWritableAddress IDataSamplePropertyModel.WordSmartAddress => WordSmartAddress;

        IWritableAddress IDataSamplePropertyModel.BitSmartAddress => BitSmartAddress;

        IWritableAddress IDataSamplePropertyModel.PauseAddress => PauseAddress;

        IWritableAddress IDataSamplePropertyModel.ClearAddress => ClearAddress;

        Hmi.TriggerConditions.ITriggerConditionModel IDataSamplePropertyModel.TriggerConditionInfo => TriggerConditionInfo;

        Hmi.IHistoryDataSaveModel IDataSamplePropertyModel.HistoryDataSaveInfo => HistoryDataSaveInfo;

        #region 属性声明

        public static readonly PropertyInfo<string> DescriptionProperty =
            RegisterProperty<string>(p => p.Description);

        /// <summary>
        /// Child relationship types let CSLA treat these objects as children, so changes inside
        /// them bubble up to OnChildChanged and the ChildChanged event.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StartingAddressInfoProperty =
            RegisterProperty<AddressInfo>(p => p.StartingAddress,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<AddressInfo> WordSmartAddressProperty =
            RegisterProperty<AddressInfo>(c => c.WordSmartAddress,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<AddressInfo> BitSmartAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitSmartAddress,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> IsPauseControlProperty = RegisterProperty<bool>(p => p.IsPauseControl);

        public static readonly PropertyInfo<bool> IsClearControlProperty = RegisterProperty<bool>(p => p.IsClearControl);

        public static readonly PropertyInfo<AddressInfo> PauseAddressProperty =
            RegisterProperty<AddressInfo>(p => p.PauseAddress, RelationshipTypes.Child);

        public static readonly PropertyInfo<AddressInfo> ClearAddressProperty =
            RegisterProperty<AddressInfo>(p => p.ClearAddress, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> IsValidOnOpenWindowProperty =
            RegisterProperty<bool>(c => c.IsValidOnOpenWindow);

        public static readonly PropertyInfo<Guid> EffectiveWindowsIdProperty =
            RegisterProperty<Guid>(c => c.EffectiveWindowsId);

        public static readonly PropertyInfo<DataSampleMode> DataSampleModeProperty =
            RegisterProperty<DataSampleMode>(p => p.DataSampleMode);

        public static readonly PropertyInfo<uint> DataSampleCycleProperty = RegisterProperty<uint>(p => p.DataSampleCycle);

        public static readonly PropertyInfo<DataSampleUnit> DataSampleUnitProperty =
            RegisterProperty<DataSampleUnit>(p => p.DataSampleUnit);

        public static readonly PropertyInfo<TriggerConditionInfo> TriggerConditionInfoProperty =
            RegisterProperty<TriggerConditionInfo>(p => p.TriggerConditionInfo,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<HistoryDataSaveInfo> HistoryDataSaveInfoProperty =
            RegisterProperty<HistoryDataSaveInfo>(p => p.HistoryDataSaveInfo,
                RelationshipTypes.Child);

        /// <summary>
        /// Backs the CSVVHeaderFormatInfos property despite its field name.
        /// </summary>
        public static readonly PropertyInfo<CustomizeHeaderInfo> CSVConnectionInfoProperty =
            RegisterProperty<CustomizeHeaderInfo>(c => c.CSVVHeaderFormatInfos,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> UseSerialAddressProperty =
            RegisterProperty<bool>(p => p.UseSerialAddress);


        public static readonly PropertyInfo<bool> IsForceBuildProperty = RegisterProperty<bool>(p => p.IsForceBuild);

        #endregion

        #region FetchService

        /// <summary>
        /// Loads an instance from a DTO through the data portal, which calls Child_Fetch.
        /// </summary>
        public static DataSamplePropertyInfo FetchAsChild(DataSamplePropertyInfoDto dataSamplePropertyInfoDto)
        {
            // Re-evaluated as in CreateAsChild, so a flag left by an earlier project does not carry over.
            isSaveAsCsvDisabled = AlertAndEventSet.IsLocalDeviceLimfun(Hmi.Services.HmiServices.ProjectService.CurrentProject);
            return DataPortal.FetchChild<DataSamplePropertyInfo>(dataSamplePropertyInfoDto);
        }

        [Obfuscation(Exclude=true)]
        [UsedImplicitly]
        private void Child_Fetch(DataSamplePropertyInfoDto dataSamplePropertyInfoDto)
        {
            // The version checks rewrite fields on the caller's DTO in place before anything is
            // copied. A DTO written by Save carries version 4 and skips every migration.
            if (dataSamplePropertyInfoDto == null) throw new ArgumentNullException(nameof(dataSamplePropertyInfoDto));
            if (dataSamplePropertyInfoDto.Version < 1)
            {
                // DTOs older than version 1 have no stored value here, so they are treated as
                // using the serial address.
                dataSamplePropertyInfoDto.UseSerialAddress = true;
            }

            if (dataSamplePropertyInfoDto.Version < 2)
            {
                //version2以及之前的模块创建时默认被勾选，因此为了兼容之前的数据，这边加一个处理
                dataSamplePropertyInfoDto.IsForceBuild = false;
            }

            //数据存放超过7天，老是不自动删除
            if (dataSamplePropertyInfoDto.Version < 4 &&
                dataSamplePropertyInfoDto.HistoryDataSaveInfo != null &&
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.HistoryDataSaveLimitType ==
                HistoryDataSaveLimitTypeDto.Days)
            {
                // A Days limit from before version 4 is converted to an Items limit of 7 with
                // automatic deletion on. Any other limit type is left as stored.
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.HistoryDataSaveLimitType =
                    HistoryDataSaveLimitTypeDto.Items;
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.MaxLimit = 7;
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.IsAutoDelete = true;
            }

            using (BypassPropertyChecks)
            {
                Description = dataSamplePropertyInfoDto.Description;
                // A missing starting address is replaced with a new word-typed one, so
                // StartingAddress is never null after a fetch.
                if (dataSamplePropertyInfoDto.StartingAddress != null)
                    StartingAddress = AddressInfo.FetchAsChild(dataSamplePropertyInfoDto.StartingAddress);
                else
                {
                    StartingAddress = AddressInfo.CreateAsChild();
                    StartingAddress.AddressType = Hmi.Address.AddressType.Word;
                }

                // The smart, pause and clear addresses, and the trigger and history objects below,
                // are assigned only when the DTO has them; otherwise they stay unset. Save skips
                // any of them that are null.
                if (dataSamplePropertyInfoDto.WordSmartAddress != null)
                    WordSmartAddress = AddressInfo.FetchAsChild(dataSamplePropertyInfoDto.WordSmartAddress);
                if (dataSamplePropertyInfoDto.BitSmartAddress != null)
                    BitSmartAddress = AddressInfo.FetchAsChild(dataSamplePropertyInfoDto.BitSmartAddress);

                IsPauseControl = dataSamplePropertyInfoDto.IsPauseControl;
                IsClearControl = dataSamplePropertyInfoDto.IsClearControl;

                if (dataSamplePropertyInfoDto.PauseAddress != null)
                    PauseAddress = AddressInfo.FetchAsChild(dataSamplePropertyInfoDto.PauseAddress);
                if (dataSamplePropertyInfoDto.ClearAddress != null)
                    ClearAddress = AddressInfo.FetchAsChild(dataSamplePropertyInfoDto.ClearAddress);

                IsValidOnOpenWindow = dataSamplePropertyInfoDto.IsValidOnOpenWindow;
                EffectiveWindowsId = dataSamplePropertyInfoDto.EffectiveWindowsId;

                // The mode and unit enums are converted from their DTO forms with FromDto, the
                // counterpart of ToDto in Save.
                DataSampleMode = dataSamplePropertyInfoDto.DataSampleMode.FromDto();
                DataSampleCycle = dataSamplePropertyInfoDto.DataSampleCycle;
                DataSampleUnit = dataSamplePropertyInfoDto.DataSampleUnit.FromDto();
                if (dataSamplePropertyInfoDto.TriggerConditionInfo != null)
                    TriggerConditionInfo =
                        Models.HMI.TriggerConditionInfo.FetchAsChild(dataSamplePropertyInfoDto.TriggerConditionInfo);

                if (dataSamplePropertyInfoDto.HistoryDataSaveInfo != null)
                {
                    HistoryDataSaveInfo =
                        HistoryDataSaveInfo.FetchAsChild(dataSamplePropertyInfoDto.HistoryDataSaveInfo);
                }

                UseSerialAddress = dataSamplePropertyInfoDto.UseSerialAddress;
                IsForceBuild = dataSamplePropertyInfoDto.IsForceBuild;
                // The header info is fetched without a null check, unlike the other children.
                CSVVHeaderFormatInfos = CustomizeHeaderInfo.FetchAsChild(dataSamplePropertyInfoDto.CSVVHeaderFormatInfos);
            }
        }

        #endregion

        #region 保存方法

        /// <summary>
        /// Fills the caller's DTO field by field. For each child object it reuses the existing
        /// child DTO or creates one when missing. A child that is null here leaves the DTO's
        /// existing value for that field as it was.
        /// </summary>
        public void Save(DataSamplePropertyInfoDto dataSamplePropertyInfoDto)
        {
            if (dataSamplePropertyInfoDto == null) throw new ArgumentNullException(nameof(dataSamplePropertyInfoDto));

            dataSamplePropertyInfoDto.Description = Description;
            if (StartingAddress != null)
            {
                if (dataSamplePropertyInfoDto.StartingAddress == null)
                    dataSamplePropertyInfoDto.StartingAddress = new AddressInfoDto();
                StartingAddress.Save(dataSamplePropertyInfoDto.StartingAddress);
            }

            if (WordSmartAddress != null)
            {
                if (dataSamplePropertyInfoDto.WordSmartAddress == null)
                    dataSamplePropertyInfoDto.WordSmartAddress = new AddressInfoDto();
                WordSmartAddress.Save(dataSamplePropertyInfoDto.WordSmartAddress);
            }

            if (BitSmartAddress != null)
            {
                if (dataSamplePropertyInfoDto.BitSmartAddress == null)
                    dataSamplePropertyInfoDto.BitSmartAddress = new AddressInfoDto();
                BitSmartAddress.Save(dataSamplePropertyInfoDto.BitSmartAddress);
            }

            dataSamplePropertyInfoDto.IsPauseControl = IsPauseControl;
            dataSamplePropertyInfoDto.IsClearControl = IsClearControl;

            if (PauseAddress != null)
            {
                if (dataSamplePropertyInfoDto.PauseAddress == null)
                    dataSamplePropertyInfoDto.PauseAddress = new AddressInfoDto();
                PauseAddress.Save(dataSamplePropertyInfoDto.PauseAddress);
            }

            if (ClearAddress != null)
            {
                if (dataSamplePropertyInfoDto.ClearAddress == null)
                    dataSamplePropertyInfoDto.ClearAddress = new AddressInfoDto();
                ClearAddress.Save(dataSamplePropertyInfoDto.ClearAddress);
            }

            dataSamplePropertyInfoDto.IsValidOnOpenWindow = IsValidOnOpenWindow;
            dataSamplePropertyInfoDto.EffectiveWindowsId = EffectiveWindowsId;

            dataSamplePropertyInfoDto.DataSampleMode = DataSampleMode.ToDto();
            dataSamplePropertyInfoDto.DataSampleCycle = DataSampleCycle;
            dataSamplePropertyInfoDto.DataSampleUnit = DataSampleUnit.ToDto();
            if (TriggerConditionInfo != null)
            {
                if (dataSamplePropertyInfoDto.TriggerConditionInfo == null)
                    dataSamplePropertyInfoDto.TriggerConditionInfo = new TriggerConditionInfoDto();
                TriggerConditionInfo.Save(dataSamplePropertyInfoDto.TriggerConditionInfo);
            }

            if (HistoryDataSaveInfo != null)
            {
                if (dataSamplePropertyInfoDto.HistoryDataSaveInfo == null)
                    dataSamplePropertyInfoDto.HistoryDataSaveInfo = new HistoryDataSaveInfoDto();
                HistoryDataSaveInfo.Save(dataSamplePropertyInfoDto.HistoryDataSaveInfo);
                // Applied after HistoryDataSaveInfo.Save so the forced false value is not
                // overwritten by the child's own IsSaveAsCsv.
                if (isSaveAsCsvDisabled)
                    dataSamplePropertyInfoDto.HistoryDataSaveInfo.IsSaveAsCsv = false;
            }

            dataSamplePropertyInfoDto.UseSerialAddress = UseSerialAddress;
            dataSamplePropertyInfoDto.IsForceBuild = IsForceBuild;
            // Stamping version 4 marks the DTO as current, so Child_Fetch applies none of its
            // upgrade steps to it later.
            dataSamplePropertyInfoDto.Version = 4;

            if (CSVVHeaderFormatInfos != null)
            {
                if (dataSamplePropertyInfoDto.CSVVHeaderFormatInfos == null)
                    dataSamplePropertyInfoDto.CSVVHeaderFormatInfos = new CustomizeHeaderInfoDto();
                CSVVHeaderFormatInfos.Save(dataSamplePropertyInfoDto.CSVVHeaderFormatInfos);
            }
        }

        #endregion
    }
}
