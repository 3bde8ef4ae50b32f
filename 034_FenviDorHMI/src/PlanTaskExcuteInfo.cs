/*
 * CSLA child business object that holds what a plan task executes. It can write a bit value to a
 * bit address, write a setting value to a word address, sound a buzzer for a set time, play an
 * audio item, run a macro and open a popup window, and each of these has its own on/off flag. The
 * three child objects (BitAddress, ByteAddress, SettingValue) are built in Child_Create or loaded
 * from a DTO in Child_Fetch, and Save writes everything back to a DTO. Each flag is tied to its
 * dependent property three ways: by a Dependency rule, by IsPropertyEffective and by a reference
 * relation. The audio, macro and window checks only report errors while the object is referenced
 * into a project, so they are rerun whenever that state changes.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Globalization;
    using System.Reflection;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Configurations.PlanTask;
    using FenviDor.Hmi.Data;
    using FenviDor.Hmi.Models.Configurations.PlanTask;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Hmi.Window;
    using FenviDor.Locating;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Project;
    using FenviDor.Reference;

    using ICSharpCode.Core;

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;

    [Serializable]
    public class PlanTaskExcuteInfo : XmlModelBase<PlanTaskExcuteInfo>, ILocationDescriptor,
                                      IPlanTaskExcuteModel
    {
        #region propertyInfos

        public static readonly PropertyInfo<bool> ExcuteOnPowerOnProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.ExecuteOnPowerOn);

        /// <summary>
        ///     作用等于指令字中的上电都执行
        /// </summary>
        public bool ExecuteOnPowerOn
        {
            get { return GetProperty(ExcuteOnPowerOnProperty); }
            set { SetProperty(ExcuteOnPowerOnProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSetBitProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.IsSetBit);

        public bool IsSetBit
        {
            get { return GetProperty(IsSetBitProperty); }
            set { SetProperty(IsSetBitProperty, value); }
        }

        public static readonly PropertyInfo<bool> BitValueProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.BitValue);

        public bool BitValue
        {
            get { return GetProperty(BitValueProperty); }
            set { SetProperty(BitValueProperty, value); }
        }

        /// <summary>
        /// Registering the property as a Child relationship makes CSLA count this AddressInfo in
        /// the parent's dirty and valid state. It also forwards the address's own property changes
        /// to OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressProperty =
            RegisterProperty<AddressInfo>((PlanTaskExcuteInfo c) => c.BitAddress, RelationshipTypes.Child);

        public AddressInfo BitAddress
        {
            get { return GetProperty(BitAddressProperty); }
            // The setter is private, so the child object is only replaced in Child_Create and
            // Child_Fetch. Other code edits the AddressInfo it already holds.
            private set { SetProperty(BitAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSetByteProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.IsSetByte);

        public bool IsSetByte
        {
            get { return GetProperty(IsSetByteProperty); }
            set { SetProperty(IsSetByteProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ByteAddressProperty =
            RegisterProperty<AddressInfo>((PlanTaskExcuteInfo c) => c.ByteAddress, RelationshipTypes.Child);

        public AddressInfo ByteAddress
        {
            get { return GetProperty(ByteAddressProperty); }
            private set { SetProperty(ByteAddressProperty, value); }
        }

        public static readonly PropertyInfo<DataInfo> SettingValueProperty =
            RegisterProperty<DataInfo>((PlanTaskExcuteInfo c) => c.SettingValue, RelationshipTypes.Child);

        public DataInfo SettingValue
        {
            get { return GetProperty(SettingValueProperty); }
            private set { SetProperty(SettingValueProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseBuzzerProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.IsUseBuzzer);

        /// <summary>
        /// 是否使用蜂鸣器
        /// </summary>
        public bool IsUseBuzzer
        {
            get { return GetProperty(IsUseBuzzerProperty); }
            set { SetProperty(IsUseBuzzerProperty, value); }
        }

        /// <summary>
        /// The buzzer duration is stored as raw text. BuzzerTime below offers a numeric view of it.
        /// </summary>
        public static readonly PropertyInfo<string> BuzzerTimeDataProperty =
            RegisterProperty<string>((PlanTaskExcuteInfo c) => c.BuzzerTimeData);

        /// <summary>
        /// 蜂鸣器持续时间
        /// </summary>
        public string BuzzerTimeData
        {
            get { return GetProperty(BuzzerTimeDataProperty); }
            set { SetProperty(BuzzerTimeDataProperty, value); }
        }

        /// <summary>
        /// 蜂鸣器持续时间
        /// </summary>
        public double BuzzerTime
        {
            // Parses with the invariant culture, so the value reads the same whatever the UI
            // culture is. Null, empty or unparsable text (for example "abc") throws inside Parse
            // and is returned as Double.NaN instead.
            get
            {
                try
                {
                    return Double.Parse(BuzzerTimeData, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return Double.NaN;
                }
            }
            // Writes with the invariant culture so the getter can read the value back. For
            // example, 1.5 is stored as "1.5" even under a culture that uses a comma as the
            // decimal separator.
            set { BuzzerTimeData = value.ToString(CultureInfo.InvariantCulture); }
        }

        public static readonly PropertyInfo<bool> IsUseAudioProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.IsUseAudio);

        public bool IsUseAudio
        {
            get { return GetProperty(IsUseAudioProperty); }
            set { SetProperty(IsUseAudioProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AudioIDProperty =
            RegisterProperty<Guid>((PlanTaskExcuteInfo c) => c.AudioID);

        public Guid AudioID
        {
            get { return GetProperty(AudioIDProperty); }
            set { SetProperty(AudioIDProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseMacroProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.IsUseMacro);

        /// <summary>
        /// 是否使用宏指令
        /// </summary>
        public bool IsUseMacro
        {
            get { return GetProperty(IsUseMacroProperty); }
            set { SetProperty(IsUseMacroProperty, value); }
        }

        public static readonly PropertyInfo<Guid> MacroIDProperty =
            RegisterProperty<Guid>((PlanTaskExcuteInfo c) => c.MacroID);

        /// <summary>
        /// 宏指令的Id
        /// </summary>
        public Guid MacroID
        {
            get { return GetProperty(MacroIDProperty); }
            set { SetProperty(MacroIDProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUsePopWindowProperty =
            RegisterProperty<bool>((PlanTaskExcuteInfo c) => c.IsUsePopWindow);

        /// <summary>
        /// 是否使用弹出窗口功能
        /// </summary>
        public bool IsUsePopWindow
        {
            get { return GetProperty(IsUsePopWindowProperty); }
            set { SetProperty(IsUsePopWindowProperty, value); }
        }

        public static readonly PropertyInfo<Guid> WindowIdProperty =
            RegisterProperty<Guid>((PlanTaskExcuteInfo c) => c.WindowId);

        /// <summary>
        /// 窗口Id
        /// </summary>
        public Guid WindowId
        {
            get { return GetProperty(WindowIdProperty); }
            set { SetProperty(WindowIdProperty, value); }
        }

        #endregion

        /// <summary>
        /// Edits made inside the two address children arrive here rather than as property changes
        /// on this object. The rules for the matching property are therefore rerun by hand,
        /// including the empty-abbreviation check. Changes caused by an undo are skipped.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (ReferenceEquals(e.ChildObject, BitAddress) && !IsUndoChanging)
            {
                CheckRulesAndNotifyChanged(BitAddressProperty);
            }

            else if (ReferenceEquals(e.ChildObject, ByteAddress) && !IsUndoChanging)
            {
                CheckRulesAndNotifyChanged(ByteAddressProperty);
                // 设值字节地址改变
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.DataTypeProperty.Name)
                {
                    // 暂时允许可以修改类型
                    SettingValue.Variable.DataTypeIsEnabled = true;
                    // SettingValue's data type is kept locked (DataTypeIsEnabled is false) from
                    // creation. The lock is lifted only for this copy and then restored, so the
                    // data type always follows the byte address.
                    SettingValue.Variable.DataType = ByteAddress.DataType;
                    SettingValue.Variable.DataTypeIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// This runs for every property change on this object.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsSetByteProperty.Name)
            {
                // Turning byte setting on or off enables or disables the setting value to match.
                SettingValue.Enable = IsSetByte;
            }

            // After any other property changes, IsValid is announced as changed too, so bindings
            // to it refresh. The name check stops the nested call from raising IsValid again and
            // again.
            if (propertyName != "IsValid")
                OnPropertyChanged("IsValid");
        }

        /// <summary>
        /// Child rules read BitAddress.Abbreviation and ByteAddress.Abbreviation, and CSLA's base
        /// Child_Create runs the object's rules. So the three children must exist before
        /// base.Child_Create is called, or those rules would fail on null. BypassPropertyChecks
        /// keeps the assignments from starting rule checks early.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = AddressType.Bit;

                ByteAddress = AddressInfo.CreateAsChild();
                ByteAddress.AddressType = AddressType.Word;

                SettingValue = DataInfo.CreateAsChild();
                SettingValue.Variable.AddressType = AddressType.Word;
                SettingValue.Variable.DataTypeIsEnabled = false;
            }
            base.Child_Create();
        }

        /// <summary>
        /// Every feature adds the same pair of rules. A Dependency rule reruns the dependent
        /// property's rules when its flag changes, and a Lambda rule on the dependent property does
        /// the check itself.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddAudioValidation();

            AddBitAddressValidation();

            AddByteAddressValidation();

            AddMacroValidation();

            AddWindowValidation();
        }

        /// <summary>
        /// 添加音频的验证
        /// </summary>
        void AddAudioValidation()
        {
            BusinessRules.AddRule(new Dependency(IsUseAudioProperty, AudioIDProperty));
            // The rule checks in this order. An unreferenced object or one with audio switched off
            // gets no error. An empty Guid gets the "cannot be null" error. Otherwise the
            // project's AudioService is asked whether that audio item exists, and if it does not,
            // the error is attached to AudioIDProperty.
            var rule = new Lambda(AudioIDProperty, t =>
                {
                    var info = t.Target as PlanTaskExcuteInfo;
                    if (info == null)
                        throw new ArgumentNullException(nameof(info));
                    if (!info.IsReferenced)
                        return;
                    if (!info.IsUseAudio)
                        return;
                    if (info.AudioID == Guid.Empty)
                    {
                        t.AddErrorResult(PlanTaskDetailsChecker.AudioCannotBeNull);
                        return;
                    }
                    if (!info.ProjectContext.Services.AudioService.Exists(info.AudioID))
                    {
                        t.AddErrorResult(AudioIDProperty, PlanTaskDetailsChecker.AudioNotExsit);
                    }
                }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 设值位地址验证
        /// </summary>
        void AddBitAddressValidation()
        {
            BusinessRules.AddRule(new Dependency(IsSetBitProperty, BitAddressProperty));
            // This rule does not check IsReferenced, so a missing bit address is reported even
            // outside a project. The error is raised only when bit setting is on and the address
            // abbreviation is null or empty. The direct cast throws if the rule is ever run on
            // another type.
            var rule = new Lambda(BitAddressProperty, t =>
                {
                    var info = (PlanTaskExcuteInfo)t.Target;
                    if (info.IsSetBit && string.IsNullOrEmpty(info.BitAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_BitAddressError}"));
                    }
                }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 设值字地址验证
        /// </summary>
        void AddByteAddressValidation()
        {
            BusinessRules.AddRule(new Dependency(IsSetByteProperty, ByteAddressProperty));
            // Same pattern as the bit address rule. The error appears only when byte setting is on
            // and the byte address has no abbreviation.
            var rule = new Lambda(ByteAddressProperty, t =>
                {
                    var info = (PlanTaskExcuteInfo)t.Target;
                    if (info.IsSetByte && string.IsNullOrEmpty(info.ByteAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_ByteAddressError}"));
                    }
                }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 宏定义验证
        /// </summary>
        void AddMacroValidation()
        {
            BusinessRules.AddRule(new Dependency(IsUseMacroProperty, MacroIDProperty));
            // Follows the same order as the audio rule: it skips the checks when unreferenced or
            // switched off, rejects Guid.Empty, and then checks that the macro exists through the
            // project's MacroService.
            var rule = new Lambda(MacroIDProperty, t =>
                {
                    var info = t.Target as PlanTaskExcuteInfo;
                    if (info == null)
                        throw new ArgumentNullException(nameof(info));
                    if (!info.IsReferenced)
                        return;
                    if (!info.IsUseMacro)
                        return;
                    if (info.MacroID == Guid.Empty)
                    {
                        t.AddErrorResult(PlanTaskDetailsChecker.MacroCannotBeNull);
                        return;
                    }
                    if (!info.ProjectContext.Services.MacroService.Exists(info.MacroID))
                    {
                        t.AddErrorResult(PlanTaskDetailsChecker.MacroNotExsit);
                    }
                }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 添加窗口验证规则
        /// </summary>
        void AddWindowValidation()
        {
            BusinessRules.AddRule(new Dependency(IsUsePopWindowProperty, WindowIdProperty));
            // Same order again. The existence check goes through WindowService.WindowManager, so
            // an empty or unknown window Id is only reported while the object is referenced and
            // the popup is turned on.
            var rule = new Lambda(WindowIdProperty, t =>
                {
                    var info = t.Target as PlanTaskExcuteInfo;
                    if (info == null)
                        throw new ArgumentNullException(nameof(info));
                    if (!info.IsReferenced)
                        return;
                    if (!info.IsUsePopWindow)
                        return;
                    if (info.WindowId == Guid.Empty)
                    {
                        var validateResult = PlanTaskDetailsChecker.WindowCannotBeNull;
                        t.AddErrorResult(validateResult);
                        return;
                    }
                    if (!info.ProjectContext.Services.WindowService.WindowManager.Exists(info.WindowId))
                    {
                        t.AddErrorResult(PlanTaskDetailsChecker.WindowNotExsit);
                    }
                }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// The constructor is private, so instances come only from CreateAsChild or FetchAsChild
        /// through the CSLA data portal.
        /// </summary>
        private PlanTaskExcuteInfo()
        {
        }

        /// <summary>
        /// Raises a change notice for an unnamed property, which tells bindings to re-read every
        /// property of this object.
        /// </summary>
        public void Refresh()

        {
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// The data portal runs Child_Create, which builds the default children and then runs the
        /// rules.
        /// </summary>
        public static PlanTaskExcuteInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PlanTaskExcuteInfo>();
        }

        /// <summary>
        /// Called when [referenced] [the project context].
        /// </summary>
        /// <param name="projectContext">The project context.</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // The audio, macro and window rules do nothing unless IsReferenced is true, and they
            // need ProjectContext services. They are rerun here, after the base handling, so
            // existence errors show up once the object belongs to a project.
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(AudioIDProperty);
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(WindowIdProperty);
        }

        /// <summary>
        /// Called when [un referenced].
        /// </summary>
        protected override void OnUnReferenced()
        {
            // Rerunning the same three rules after leaving a project clears the existence errors,
            // because the rules then return early.
            base.OnUnReferenced();
            BusinessRules.CheckRules(AudioIDProperty);
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(WindowIdProperty);
        }

        /// <summary>
        /// Initializes the reference relations.
        /// </summary>
        /// <param name="referenceRelations">The reference relations.</param>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            // Adds five relations. Each one pairs a referencing property with the flag that turns
            // it on: both addresses are references of type Address, the macro is MacroLib, the
            // audio is AudioLib and the window is HMIWindow. These are the same five pairs that
            // IsPropertyEffective handles.
            base.InitializeReferenceRelations(referenceRelations);
            // bit address
            referenceRelations.Add(
                new ReferenceRelationInfo(BitAddressProperty, new[] { IsSetBitProperty },
                                          FenviDor.Hmi.Reference.ReferenceTypes.Address));

            // byte address
            referenceRelations.Add(
                new ReferenceRelationInfo(ByteAddressProperty, new[] { IsSetByteProperty },
                                          FenviDor.Hmi.Reference.ReferenceTypes.Address));

            // macro id
            referenceRelations.Add(
                new ReferenceRelationInfo(MacroIDProperty, new[] { IsUseMacroProperty },
                                          FenviDor.Hmi.Reference.ReferenceTypes.MacroLib));

            // audio id
            referenceRelations.Add(
                new ReferenceRelationInfo(AudioIDProperty, new[] { IsUseAudioProperty },
                                          FenviDor.Hmi.Reference.ReferenceTypes.AudioLib));

            // window id
            referenceRelations.Add(
                new ReferenceRelationInfo(WindowIdProperty, new[] { IsUsePopWindowProperty },
                                          FenviDor.Hmi.Reference.ReferenceTypes.HMIWindow));
        }

        /// <summary>
        /// A dependent property counts only while its flag is on. For example, MacroID with
        /// IsUseMacro false returns false no matter what Guid it holds. All other properties are
        /// passed to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (ReferenceEquals(property, BitAddressProperty))
                return IsSetBit;
            if (ReferenceEquals(property, ByteAddressProperty))
                return IsSetByte;
            if (ReferenceEquals(property, MacroIDProperty))
                return IsUseMacro;
            if (ReferenceEquals(property, AudioIDProperty))
                return IsUseAudio;
            if (ReferenceEquals(property, WindowIdProperty))
                return IsUsePopWindow;
            return base.IsPropertyEffective(property);
        }

        #region Implementation of ILocationDescriptor

        /// <summary>
        /// The location label is a resource string resolved through StringParser on each read.
        /// </summary>
        string ILocationDescriptor.Location => StringParser.Parse("${res:执行内容}");

        #endregion

        #region Implementation of IPlanTaskExcuteModel

        /// <summary>
        /// Explicit interface members expose the concrete child objects through the interface types
        /// without copying them.
        /// </summary>
        IWritableAddress IPlanTaskExcuteModel.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress IPlanTaskExcuteModel.ByteAddress
        {
            get { return ByteAddress; }
        }

        IDataModel IPlanTaskExcuteModel.SettingValue
        {
            get { return SettingValue; }
        }

        #endregion


        /// <summary>
        /// The data portal passes the DTO to Child_Fetch.
        /// </summary>
        public static PlanTaskExcuteInfo FetchAsChild(PlanTaskExcuteInfoDto planTaskExcuteInfoDto)
        {
            return DataPortal.FetchChild<PlanTaskExcuteInfo>(planTaskExcuteInfoDto);
        }

        /// <summary>
        /// The data portal finds and calls Child_Fetch by reflection, so it has no callers in code.
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        void Child_Fetch(PlanTaskExcuteInfoDto planTaskExcuteInfoDto)
        {
            // Null DTO is rejected; nested DTO parts that are null get the same defaults as
            // Child_Create.
            if (planTaskExcuteInfoDto == null)
            {
                throw new ArgumentNullException(nameof(planTaskExcuteInfoDto));
            }
            // Bypassing property checks keeps each assignment from running rules while the object
            // is only partly loaded.
            using (BypassPropertyChecks)
            {
                ExecuteOnPowerOn = planTaskExcuteInfoDto.ExecuteOnPowerOn;

                IsSetBit = planTaskExcuteInfoDto.IsSetBit;

                BitValue = planTaskExcuteInfoDto.BitValue;

                if (planTaskExcuteInfoDto.BitAddress != null)
                {
                    BitAddress = AddressInfo.FetchAsChild(planTaskExcuteInfoDto.BitAddress);
                }
                else
                {
                    BitAddress = AddressInfo.CreateAsChild();
                    BitAddress.AddressType = AddressType.Bit;
                }

                IsSetByte = planTaskExcuteInfoDto.IsSetByte;

                if (planTaskExcuteInfoDto.ByteAddress != null)
                {
                    ByteAddress = AddressInfo.FetchAsChild(planTaskExcuteInfoDto.ByteAddress);
                }
                else
                {
                    ByteAddress = AddressInfo.CreateAsChild();
                    ByteAddress.AddressType = AddressType.Word;
                }

                if (planTaskExcuteInfoDto.SettingValue != null)
                {
                    SettingValue = DataInfo.FetchAsChild(planTaskExcuteInfoDto.SettingValue);
                }
                else
                {
                    SettingValue = DataInfo.CreateAsChild();
                    SettingValue.Variable.AddressType = AddressType.Word;
                    SettingValue.Variable.DataTypeIsEnabled = false;
                }

                IsUseBuzzer = planTaskExcuteInfoDto.IsUseBuzzer;

                // The buzzer time is copied as raw text without checking it. Text that does not
                // parse shows up later as NaN through BuzzerTime.
                BuzzerTimeData = planTaskExcuteInfoDto.BuzzerTimeData;

                IsUseAudio = planTaskExcuteInfoDto.IsUseAudio;

                AudioID = planTaskExcuteInfoDto.AudioID;

                IsUseMacro = planTaskExcuteInfoDto.IsUseMacro;

                MacroID = planTaskExcuteInfoDto.MacroID;

                IsUsePopWindow = planTaskExcuteInfoDto.IsUsePopWindow;

                WindowId = planTaskExcuteInfoDto.WindowId;
            }
        }

        /// <summary>
        /// Fills the caller's DTO so that Child_Fetch can later rebuild the same state from it. Any
        /// nested DTO that already exists is reused and the child saves into it; one is created
        /// only when it is missing. A null DTO is rejected.
        /// </summary>
        public void Save(PlanTaskExcuteInfoDto planTaskExcuteInfoDto)
        {
            if (planTaskExcuteInfoDto == null)
            {
                throw new ArgumentNullException(nameof(planTaskExcuteInfoDto));
            }

            planTaskExcuteInfoDto.ExecuteOnPowerOn = ExecuteOnPowerOn;

            planTaskExcuteInfoDto.IsSetBit = IsSetBit;

            planTaskExcuteInfoDto.BitValue = BitValue;

            // A null child is skipped, so whatever nested DTO is already there keeps its old
            // contents.
            if (BitAddress != null)
            {
                if (planTaskExcuteInfoDto.BitAddress == null)
                {
                    planTaskExcuteInfoDto.BitAddress = new AddressInfoDto();
                }
                BitAddress.Save(planTaskExcuteInfoDto.BitAddress);
            }

            planTaskExcuteInfoDto.IsSetByte = IsSetByte;

            if (ByteAddress != null)
            {
                if (planTaskExcuteInfoDto.ByteAddress == null)
                {
                    planTaskExcuteInfoDto.ByteAddress = new AddressInfoDto();
                }
                ByteAddress.Save(planTaskExcuteInfoDto.ByteAddress);
            }

            if (SettingValue != null)
            {
                if (planTaskExcuteInfoDto.SettingValue == null)
                {
                    planTaskExcuteInfoDto.SettingValue = new DataInfoDto();
                }
                SettingValue.Save(planTaskExcuteInfoDto.SettingValue);
            }

            planTaskExcuteInfoDto.IsUseBuzzer = IsUseBuzzer;

            planTaskExcuteInfoDto.BuzzerTimeData = BuzzerTimeData;

            planTaskExcuteInfoDto.IsUseAudio = IsUseAudio;

            planTaskExcuteInfoDto.AudioID = AudioID;

            planTaskExcuteInfoDto.IsUseMacro = IsUseMacro;

            planTaskExcuteInfoDto.MacroID = MacroID;

            planTaskExcuteInfoDto.IsUsePopWindow = IsUsePopWindow;

            planTaskExcuteInfoDto.WindowId = WindowId;
        }
    }
}
