using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Status;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Components.Status;
using FenviDor.Hmi;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    ///     表示图符属性的指示设置部分
    /// </summary>
    [Serializable]
    public class IndicatorPropertyInfo : XmlModelBase<IndicatorPropertyInfo>, IIndicatorPropertyModel
    {
        #region PropertyInfos

        /// <summary>
        ///     启用指示的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<bool> UseIndicatorProperty =
            RegisterProperty(c => c.UseIndicator);

        /// <summary>
        ///     显示方式的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<IndicatorDisplayType> DisplayTypeProperty =
            RegisterProperty(c => c.DisplayType);

        /// <summary>
        ///     寄存器类型的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<RegisterControlType> RegisterControlTypeProperty =
            RegisterProperty(c => c.RegisterControlType);

        /// <summary>
        ///     状态个数的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<int> StateCountProperty = RegisterProperty(c => c.StateCount);

        /// <summary>
        ///     位状态集合的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<StateInfoCollection> BitStateCollectionProperty =
            RegisterProperty(c => c.BitStateCollection, RelationshipTypes.Child);

        /// <summary>
        ///     字状态集合的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<StateInfoCollection> WordStateCollectionProperty =
            RegisterProperty(c => c.WordStateCollection, RelationshipTypes.Child);

        /// <summary>
        ///     多地址组合的状态集合的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<StateInfoCollection> MultiStateCollectionProperty =
            RegisterProperty(c => c.MultiStateCollection, RelationshipTypes.Child);

        /// <summary>
        ///     自动循环集合的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<StateInfoCollection> AutoLoopCollectionProperty =
            RegisterProperty(c => c.AutoLoopCollection, RelationshipTypes.Child);

        /// <summary>
        ///     位寄存器地址的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressProperty =
            RegisterProperty(c => c.BitAddress, RelationshipTypes.Child);

        /// <summary>
        ///     字寄存器地址的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WordAddressProperty =
            RegisterProperty(c => c.WordAddress, RelationshipTypes.Child);

        /// <summary>
        ///     多地址组合寄存器地址的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MultiCombineAddressProperty =
            RegisterProperty(c => c.MultiCombineAddress, RelationshipTypes.Child);

        /// <summary>
        ///     指示寄存器与切换寄存器相同的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty =
            RegisterProperty(c => c.IsSameAsSwitchAddress);

        /// <summary>
        ///     自动循环的时间间隔的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<int> AutoLoopRateProperty = RegisterProperty(c => c.AutoLoopRate);

        /// <summary>
        ///     字寄存器下位寄存器的最大个数PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<int> MaxBitOnWordRegisterModeProperty =
            RegisterProperty(c => c.MaxBitOnWordRegisterMode, RelationshipTypes.Child);

        /// <summary>
        ///     非法数据类型操作的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<InvalidInputActions> InvalidInputActionProperty =
            RegisterProperty(c => c.InvalidInputAction);

        /// <summary>
        ///     非法数据输入时是否通知的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<bool> NotifyInvalidInputProperty =
            RegisterProperty(c => c.NotifyInvalidInput);

        /// <summary>
        ///     输入非法数据时通知的地址的PropertyInfo
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> InvalidInputNotificationAddressProperty =
            RegisterProperty(c => c.InvalidInputNotificationAddress, RelationshipTypes.Child);

        #endregion

        #region Properties

        /// <summary>
        ///     获取或设置是否启用指示
        /// </summary>
        public bool UseIndicator
        {
            get { return GetProperty(UseIndicatorProperty); }
            set { SetProperty(UseIndicatorProperty, value); }
        }

        /// <summary>
        ///     获取或设置显示方式
        /// </summary>
        public IndicatorDisplayType DisplayType
        {
            get { return GetProperty(DisplayTypeProperty); }
            set { SetProperty(DisplayTypeProperty, value); }
        }

        /// <summary>
        ///     获取或设置寄存器类型
        /// </summary>
        public RegisterControlType RegisterControlType
        {
            get { return GetProperty(RegisterControlTypeProperty); }
            set { SetProperty(RegisterControlTypeProperty, value); }
        }

        /// <summary>
        ///     获取或设置状态个数
        /// </summary>
        public int StateCount
        {
            get { return GetProperty(StateCountProperty); }
            set { SetProperty(StateCountProperty, value); }
        }

        /// <summary>
        ///     获取或设置位状态集合
        /// </summary>
        public StateInfoCollection BitStateCollection
        {
            get { return GetProperty(BitStateCollectionProperty); }
            private set { SetProperty(BitStateCollectionProperty, value); }
        }

        /// <summary>
        ///     获取或设置字状态集合
        /// </summary>
        public StateInfoCollection WordStateCollection
        {
            get { return GetProperty(WordStateCollectionProperty); }
            private set { SetProperty(WordStateCollectionProperty, value); }
        }

        /// <summary>
        ///     获取或设置多地址组合的状态集合
        /// </summary>
        public StateInfoCollection MultiStateCollection
        {
            get { return GetProperty(MultiStateCollectionProperty); }
            private set { SetProperty(MultiStateCollectionProperty, value); }
        }

        /// <summary>
        ///     获取或设置自动循环的状态集合
        /// </summary>
        public StateInfoCollection AutoLoopCollection
        {
            get { return GetProperty(AutoLoopCollectionProperty); }
            private set { SetProperty(AutoLoopCollectionProperty, value); }
        }

        /// <summary>
        ///     获取或设置位寄存器地址
        /// </summary>
        public AddressInfo BitAddress
        {
            get { return GetProperty(BitAddressProperty); }
            private set { SetProperty(BitAddressProperty, value); }
        }

        /// <summary>
        ///     获取或设置字寄存器地址
        /// </summary>
        public AddressInfo WordAddress
        {
            get { return GetProperty(WordAddressProperty); }
            private set { SetProperty(WordAddressProperty, value); }
        }

        /// <summary>
        ///     获取或设置多地址组合寄存器地址
        /// </summary>
        public AddressInfo MultiCombineAddress
        {
            get { return GetProperty(MultiCombineAddressProperty); }
            private set { SetProperty(MultiCombineAddressProperty, value); }
        }

        /// <summary>
        ///     获取或设置指示寄存器是否与切换寄存器相同
        /// </summary>
        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }

        /// <summary>
        ///     获取或设置自动循环的时间间隔
        /// </summary>
        public int AutoLoopRate
        {
            get { return GetProperty(AutoLoopRateProperty); }
            set { SetProperty(AutoLoopRateProperty, value); }
        }

        /// <summary>
        ///     获取或设置字寄存器下位寄存器的最大个数
        /// </summary>
        public int MaxBitOnWordRegisterMode
        {
            get { return GetProperty(MaxBitOnWordRegisterModeProperty); }
            private set { SetProperty(MaxBitOnWordRegisterModeProperty, value); }
        }

        /// <summary>
        ///     获取或设置非法数据操作方式
        /// </summary>
        public InvalidInputActions InvalidInputAction
        {
            get { return GetProperty(InvalidInputActionProperty); }
            set { SetProperty(InvalidInputActionProperty, value); }
        }

        /// <summary>
        ///     获取或设置非法数据是否通知
        /// </summary>
        public bool NotifyInvalidInput
        {
            get { return GetProperty(NotifyInvalidInputProperty); }
            set { SetProperty(NotifyInvalidInputProperty, value); }
        }

        /// <summary>
        ///     获取或设置非法数据通知地址
        /// </summary>
        public AddressInfo InvalidInputNotificationAddress
        {
            get { return GetProperty(InvalidInputNotificationAddressProperty); }
            private set { SetProperty(InvalidInputNotificationAddressProperty, value); }
        }

        /// <summary>
        ///     返回一个指示当前部件状态的NotifyStatusChanged对象。
        /// </summary>
        [NotNull]
        public INotifyStatusChanged StatusNotifier
        {
            get
            {
                // Returns the behavior added in AttachBehaviors, an IndicatorStatusNotifier built
                // around this object, so it exists once behaviors have been attached.
                return GetBehavior<INotifyStatusChanged>();
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        ///     表示实体工厂使用的构造函数
        /// </summary>
        private IndicatorPropertyInfo()
        {
        }

        /// <summary>
        ///     创建一个IndicatorPropertyInfo对象
        /// </summary>
        public static IndicatorPropertyInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the object through the private constructor and then
            // runs Child_Create, so callers never see an instance without its child collections
            // and addresses.
            return DataPortal.CreateChild<IndicatorPropertyInfo>();
        }

        #endregion

        #region Data Access

        /// <summary>
        ///     重写Child_Create
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are written inside BypassPropertyChecks so that setting each property does
            // not fire the Lambda rules below while the other children are still null; those rules
            // read CurrentCollection and the addresses and would fail on a half-built object.
            using (BypassPropertyChecks)
            {
                UseIndicator = true;
                BitStateCollection = StateInfoCollection.CreateAsChild();
                WordStateCollection = StateInfoCollection.CreateAsChild();
                MultiStateCollection = StateInfoCollection.CreateAsChild();
                AutoLoopCollection = StateInfoCollection.CreateAsChild();
                BitAddress = AddressInfo.CreateAsChild();
                // Each address is typed to match the register kind it serves: the bit address is
                // Bit and the word address is Word.
                BitAddress.AddressType = AddressType.Bit;
                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = AddressType.Word;
                MultiCombineAddress = AddressInfo.CreateAsChild();
                MultiCombineAddress.AddressType = AddressType.Bit;
                // The multi-bit combination address is a Bit address flagged as combined bits,
                // starting with two combined bits.
                MultiCombineAddress.IsCombinedBits = true;
                MultiCombineAddress.CombinedBitsCount = 2;
                InvalidInputNotificationAddress = AddressInfo.CreateAsChild();
                // The invalid-input notification address is created only here and in Child_Fetch;
                // Init does not recreate it when it is null.
                InvalidInputNotificationAddress.AddressType = AddressType.Bit;
                AutoLoopRate = 1;
                // Init runs inside the outer bypass block too; its own nested bypass covers the
                // child set-up, and its later steps (UpdateChildrenCollection, state rule checks,
                // MarkClean, event subscriptions) then see the defaults written above.
                Init();
            }
            // The base creation logic is called after the bypass block ends, so it works on a
            // fully populated object.
            base.Child_Create();
        }

        /// <summary>
        ///     初始化完成后执行的指令
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            // Runs Init after a DTO load so objects read from storage get the same child set-up
            // and event subscriptions as newly created ones.
            Init();
        }

        /// <summary>
        ///     反序列化后执行
        /// </summary>
        /// <param name="context">流上下文</param>
        protected override void OnDeserialized(StreamingContext context)
        {
            // Init is reached only from Child_Create and OnFetched, so after deserialization the
            // four address change handlers are attached here instead, so the handlers keep
            // reacting to address edits on the copy.
            base.OnDeserialized(context);
            InvalidInputNotificationAddress.PropertyChanged +=InvalidInputNotificationAddress_PropertyChanged;
            BitAddress.PropertyChanged += BitAddress_PropertyChanged;
            WordAddress.PropertyChanged += WordAddress_PropertyChanged;
            MultiCombineAddress.PropertyChanged += MultiCombineAddress_PropertyChanged;
        }

        /// <summary>
        ///     初始化
        /// </summary>
        private void Init()
        {
            using (BypassPropertyChecks)
            {
                // Any collection the DTO left null is replaced by an empty child collection, so
                // CurrentCollection and the loops below never meet a null collection.
                if (BitStateCollection == null) BitStateCollection = StateInfoCollection.CreateAsChild();
                if (WordStateCollection == null) WordStateCollection = StateInfoCollection.CreateAsChild();
                if (MultiStateCollection == null) MultiStateCollection = StateInfoCollection.CreateAsChild();
                if (AutoLoopCollection == null) AutoLoopCollection = StateInfoCollection.CreateAsChild();
                // Missing addresses are rebuilt with the same types as in Child_Create and marked
                // clean at once, so a filled-in default does not make the loaded object look
                // edited.
                if (BitAddress == null)
                {
                    BitAddress = AddressInfo.CreateAsChild();
                    BitAddress.AddressType = AddressType.Bit;
                    BitAddress.MarkClean();
                }
                if (WordAddress == null)
                {
                    WordAddress = AddressInfo.CreateAsChild();
                    WordAddress.AddressType = AddressType.Word;
                    WordAddress.MarkClean();
                }
                if (MultiCombineAddress == null)
                {
                    MultiCombineAddress = AddressInfo.CreateAsChild();
                    MultiCombineAddress.AddressType = AddressType.Bit;
                    MultiCombineAddress.IsCombinedBits = true;
                    MultiCombineAddress.CombinedBitsCount = 2;
                    MultiCombineAddress.MarkClean();
                }

                // Word states take their data type from the word address (see
                // WordAddress_PropertyChanged), so the type picker on both range bounds is locked
                // here.
                foreach (var item in WordStateCollection)
                {
                    item.RangeConditionInfo.AValue.Variable.DataTypeIsEnabled = false;
                    item.RangeConditionInfo.BValue.Variable.DataTypeIsEnabled = false;
                }
                // Each multi-combination state's range bounds take the data type case of the
                // combined address: Binary gives Bit and Bcd gives Bcd; other combine types leave
                // the states unchanged. OnChildChanged and UpdateStateCollection apply the same
                // mapping.
                foreach (var item in MultiStateCollection)
                {
                    switch (MultiCombineAddress.MultiBitCombineDataType)
                    {
                        case MultiBitCombineDataType.Binary:
                            item.RangeConditionInfo.AValue.Variable.DataTypeCase = DataTypeCase.Bit;
                            item.RangeConditionInfo.BValue.Variable.DataTypeCase = DataTypeCase.Bit;
                            break;
                        case MultiBitCombineDataType.Bcd:
                            item.RangeConditionInfo.AValue.Variable.DataTypeCase = DataTypeCase.Bcd;
                            item.RangeConditionInfo.BValue.Variable.DataTypeCase = DataTypeCase.Bcd;
                            break;
                    }
                }
            }

            // Pushes UseIndicator and the register type into each state of the active collection
            // before its rules are checked, so the state rules see current settings.
            UpdateChildrenCollection();
            // CurrentCollection throws NotSupportedException when DisplayType is neither
            // RegisterMode nor AutoLoopMode, or RegisterControlType is outside the three known
            // kinds, so Init relies on both being one of the known values.
            foreach (var state in CurrentCollection)
            {
                state.CheckRules();
            }
            // Rule checks and the set-up above can change state objects; the bit, word and multi
            // states are marked clean afterwards so loading or creating leaves no pending edits.
            // AutoLoopCollection is not walked here.
            foreach (var item in BitStateCollection)
            {
                item.MarkClean();
            }
            foreach (var item in WordStateCollection)
            {
                item.MarkClean();
            }
            foreach (var item in MultiStateCollection)
            {
                item.MarkClean();
            }
            // Handlers are attached after all set-up so the changes made during Init do not
            // trigger rule rechecks; each call to Init adds one more subscription per address.
            InvalidInputNotificationAddress.PropertyChanged += InvalidInputNotificationAddress_PropertyChanged;
            BitAddress.PropertyChanged += BitAddress_PropertyChanged;
            WordAddress.PropertyChanged += WordAddress_PropertyChanged;
            MultiCombineAddress.PropertyChanged += MultiCombineAddress_PropertyChanged;
        }

        /// <summary>
        ///     标记无改动
        /// </summary>
        public new void MarkClean()
        {
            // Hides the base MarkClean with new, so only calls made through an
            // IndicatorPropertyInfo reference also clean the bit, word and multi states before the
            // object itself; calls through a base-type reference skip this loop.
            foreach (var item in BitStateCollection)
            {
                item.MarkClean();
            }
            foreach (var item in WordStateCollection)
            {
                item.MarkClean();
            }
            foreach (var item in MultiStateCollection)
            {
                item.MarkClean();
            }
            base.MarkClean();
        }

        /// <summary>
        ///     非法数据通知地址发生改变
        /// </summary>
        private void InvalidInputNotificationAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change inside the notification address reruns this object's rules for
            // that address and raises its change notice, so the
            // AddInvalidInputNotificationAddressRule result stays current.
            CheckRulesAndNotifyChanged(InvalidInputNotificationAddressProperty);
        }

        /// <summary>
        ///     多地址组合的地址发生改变
        /// </summary>
        private void MultiCombineAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(MultiCombineAddressProperty);
        }

        private void WordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a data type change of the word address is copied into the word states; other
            // address edits skip straight to the rule checks below.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                foreach (var item in WordStateCollection)
                {
                    // DataTypeIsEnabled is switched on just around each DataType write and
                    // switched off again, so the states end with the type picker locked, as Init
                    // leaves them, while still taking the address's new type on both bounds.
                    item.RangeConditionInfo.AValue.Variable.DataTypeIsEnabled = true;
                    item.RangeConditionInfo.AValue.Variable.DataType = WordAddress.DataType;
                    item.RangeConditionInfo.AValue.Variable.DataTypeIsEnabled = false;
                    item.RangeConditionInfo.BValue.Variable.DataTypeIsEnabled = true;
                    item.RangeConditionInfo.BValue.Variable.DataType = WordAddress.DataType;
                    item.RangeConditionInfo.BValue.Variable.DataTypeIsEnabled = false;
                }
            }
            // The word address and MaxBitOnWordRegisterMode rules are rechecked together because
            // the Dependency added in AddBusinessRules ties the second to the first, then a
            // WordAddress change is raised for bindings.
            BusinessRules.CheckRules(WordAddressProperty);
            BusinessRules.CheckRules(MaxBitOnWordRegisterModeProperty);
            OnPropertyChanged("WordAddress");
        }

        private void BitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BitAddressProperty);
            OnPropertyChanged("BitAddress");
        }
       
        private void SwitchAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("SwitchAddress");
        }
        #endregion

        #region Business Rules

        /// <summary>
        ///     添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // A Dependency reruns the rules of the listed properties whenever the first one's
            // rules run; here switching the indicator on or off revalidates the register type,
            // addresses, state count, collections and notification address, since each of their
            // rules reads UseIndicator.
            BusinessRules.AddRule(new Dependency(UseIndicatorProperty, RegisterControlTypeProperty, BitAddressProperty,
                    WordAddressProperty, StateCountProperty, MultiCombineAddressProperty, BitStateCollectionProperty,
                    WordStateCollectionProperty, MultiStateCollectionProperty, InvalidInputNotificationAddressProperty));
            BusinessRules.AddRule(new Dependency(DisplayTypeProperty, RegisterControlTypeProperty, BitAddressProperty,
                WordAddressProperty, StateCountProperty, MultiCombineAddressProperty, BitStateCollectionProperty,
                WordStateCollectionProperty, MultiStateCollectionProperty, InvalidInputNotificationAddressProperty));
            // Changing StateCount reruns the collection rules, and the StateCount Lambda added by
            // AddStateCountRule resizes the active collection.
            BusinessRules.AddRule(new Dependency(StateCountProperty,
                BitStateCollectionProperty, WordStateCollectionProperty, MultiStateCollectionProperty));
            // Changing the register type makes a different address and collection active, so all
            // of them, the state count and the notification address are rechecked.
            BusinessRules.AddRule(new Dependency(RegisterControlTypeProperty, StateCountProperty, BitAddressProperty,
                WordAddressProperty, MultiCombineAddressProperty, MaxBitOnWordRegisterModeProperty, InvalidInputNotificationAddressProperty));
            // Editing the word address rechecks MaxBitOnWordRegisterMode, and ticking
            // NotifyInvalidInput on the next line rechecks the notification address rule that
            // depends on it.
            BusinessRules.AddRule(new Dependency(WordAddressProperty, MaxBitOnWordRegisterModeProperty));
            BusinessRules.AddRule(new Dependency(NotifyInvalidInputProperty, InvalidInputNotificationAddressProperty));
            //IsSameAsSwitchAddress
            BusinessRules.AddRule(new Dependency(IsSameAsSwitchAddressProperty, BitAddressProperty, WordAddressProperty,
                MultiCombineAddressProperty));
            //RegisterControlType
            AddRegisterControlTypeRule();
            //StateCount
            AddStateCountRule();
            //BitAddress
            AddBitAddressRule();
            //WordAddress
            AddWordAddressRule();
            //MultiCombineAddress
            AddMultiCombineAddressRule();
            //SwitchAddress
            AddSwitchAddressRule();
            //NotifyInvalidInput
            AddInvalidInputNotificationAddressRule();
            AddUseIndicatorRule();
            
        }

        private void AddInvalidInputNotificationAddressRule()
        {
            // The notification address is required only when all five conditions hold: indicator
            // on, RegisterMode, a word or multi register, notification wanted, and the address
            // IsEmpty. For example a bit register never triggers this error even with notification
            // ticked.
            var rule = new Lambda(InvalidInputNotificationAddressProperty, c =>
            {
                var indicatorPropertyInfo = (IndicatorPropertyInfo)c.Target;
                // The same condition decides IsPropertyEffective for this address and the last
                // clause of IsValid, so the three places must change together.
                if (indicatorPropertyInfo.UseIndicator && indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode &&
                    indicatorPropertyInfo.RegisterControlType != RegisterControlType.BitRegister && indicatorPropertyInfo.NotifyInvalidInput &&
                    indicatorPropertyInfo.InvalidInputNotificationAddress.IsEmpty)
                {
                    c.AddErrorResult(InvalidInputNotificationAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Holds the register type seen by the address rules while the indicator was on; it is null
        /// until one of those rules has run with UseIndicator true. AddUseIndicatorRule restores it
        /// when the indicator is switched back on.
        /// </summary>
        public RegisterControlType? LastRegisterControlType { get; private set; }

        private void AddUseIndicatorRule()
        {
            // Rule on UseIndicator: checks with the parent switch that switching and indicating
            // are not both off, pushes the new setting into the active states and then picks the
            // register type to use.
            var rule = new Lambda(UseIndicatorProperty, c =>
            {
                var indicatorPropertyInfo = (IndicatorPropertyInfo)c.Target;
                var switchInfo = indicatorPropertyInfo.Parent as SwitchInfo;
                if (switchInfo != null)
                {
                    var prop = switchInfo.SwitchProperty;
                    if (prop != null)
                    {
                        // isCheckingBothDisabledRules marks that this rule is already asking the
                        // switch side to recheck; while it is set, this object's
                        // CheckBothDisabledRules returns at once, so a call back from the switch
                        // does not rerun this rule in a loop. The finally block clears it even if
                        // the switch check throws.
                        if (!indicatorPropertyInfo.isCheckingBothDisabledRules)
                        {
                            try
                            {
                                indicatorPropertyInfo.isCheckingBothDisabledRules = true;
                                prop.CheckBothDisabledRules();
                            }
                            finally
                            {
                                indicatorPropertyInfo.isCheckingBothDisabledRules = false;
                            }
                            
                        }


                        // With the indicator off, the part must still do something: if the switch
                        // has no actions or its switch function is disabled, an error is added.
                        // When the parent is not a SwitchInfo or has no SwitchProperty, no error
                        // is possible.
                        if (!indicatorPropertyInfo.UseIndicator)
                        {
                            if ((prop.ActionList.IsNullOrEmpty() || !prop.SwitchFunctionIsEnabled))
                            {
                                c.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.SwitchFunctionOrIndicatorMustNotBeDisabledBoth}"));
                                
                            }
                        }
                    }
                }
                // Runs before the register type is changed below, so the states get the new
                // UseIndicator value even when no register type change follows.
                indicatorPropertyInfo.UpdateChildrenCollection();
                // A disabled indicator is forced to BitRegister; on enabling, the type remembered
                // in LastRegisterControlType is put back. Example: word register, indicator
                // switched off, type becomes BitRegister; switched on again, WordRegister returns,
                // provided an address rule stored it earlier.
                if (!indicatorPropertyInfo.UseIndicator)
                {
                    indicatorPropertyInfo.RegisterControlType = RegisterControlType.BitRegister;
                }
                else
                {
                    if (indicatorPropertyInfo.LastRegisterControlType != null)
                    {
                        indicatorPropertyInfo.RegisterControlType = indicatorPropertyInfo.LastRegisterControlType.Value;
                    }
                }

            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        ///     添加位寄存器地址的规则
        /// </summary>
        private void AddBitAddressRule()
        {
            // Validates the bit address and also records the register type in
            // LastRegisterControlType whenever the indicator is on; the word and multi rules below
            // do the same.
            var rule = new Lambda(BitAddressProperty, t =>
            {
                var indicatorPropertyInfo = (IndicatorPropertyInfo)t.Target;
                if (indicatorPropertyInfo.UseIndicator)
                {
                    // Recorded before the checks, so every run of this rule with the indicator on
                    // refreshes the remembered type, even when this address is not the active one.
                    indicatorPropertyInfo.LastRegisterControlType = indicatorPropertyInfo.RegisterControlType;
                }
                //使能指示，单一指示，非切换寄存器相同
                if (indicatorPropertyInfo.UseIndicator && //明确的说，这一行控制的是是否检验规则
                    indicatorPropertyInfo.BitAddress != null &&
                    indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode &&
                    indicatorPropertyInfo.RegisterControlType == RegisterControlType.BitRegister &&
                    !indicatorPropertyInfo.IsSameAsSwitchAddress)
                {
                    // Validity is checked first, so an address that is both invalid and empty
                    // reports AddressNotCorrect; the empty message appears only for a valid
                    // address with no Abbreviation.
                    if (!indicatorPropertyInfo.BitAddress.IsValid)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    }
                    else if (String.IsNullOrEmpty(indicatorPropertyInfo.BitAddress.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
                // Runs whether or not the checks applied, so any change that reruns this rule also
                // refreshes UseIndicator and RegisterType on the active states.
                indicatorPropertyInfo.UpdateChildrenCollection();
            }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        ///     切换寄存器地址的验证规则
        /// </summary>
        private void AddSwitchAddressRule()
        {
            // When the indicator reuses the switch's own address, this rule validates that address
            // instead of the indicator's bit, word or multi address, which the other address rules
            // skip in this case.
            var rule = new Lambda(IsSameAsSwitchAddressProperty, t =>
            {
                var indicatorPropertyInfo = t.Target as IndicatorPropertyInfo;
                // SwitchAddress is null when IsSameAsSwitchAddress is off, the parent is not a
                // SwitchInfo, or the switch has no matching action, and then no error is added.
                if (indicatorPropertyInfo.UseIndicator && //明确的说，这一行控制的是是否检验规则
                    indicatorPropertyInfo.SwitchAddress != null &&
                    indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode &&
                    indicatorPropertyInfo.IsSameAsSwitchAddress)
                {
                    if (!indicatorPropertyInfo.SwitchAddress.IsValid)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    }
                    else if (indicatorPropertyInfo.SwitchAddress.IsEmpty)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmptyx}"));
                    }
                }
                // As in the address rules, the active states are refreshed on every run of this
                // rule.
                indicatorPropertyInfo.UpdateChildrenCollection();
            }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 更新每个状态的指示启用情况
        /// </summary>

        private void UpdateChildrenCollection()
        {
            // Copies UseIndicator and RegisterControlType into each state of the active
            // collection; states in the inactive collections are left as they are.
            var type = this;
            foreach (var item in type.CurrentCollection)
            {
                item.UseIndicator = type.UseIndicator;
                item.RegisterType = type.RegisterControlType;
                // States are told about address changes only while an active address exists;
                // CurrentAddress can be null, for example when IsSameAsSwitchAddress is on and the
                // switch has no matching action.
                if (type.CurrentAddress != null)
                {
                    item.NotifyAddressChanged();
                }
            }
        }

        /// <summary>
        ///     添加字寄存器地址的验证规则
        /// </summary>
        private void AddWordAddressRule()
        {
            // Same pattern as AddBitAddressRule, applied to the word address when the register
            // type is WordRegister.
            var rule = new Lambda(WordAddressProperty, t =>
            {
                var indicatorPropertyInfo = (IndicatorPropertyInfo)t.Target;
                if (indicatorPropertyInfo.UseIndicator)
                {
                    indicatorPropertyInfo.LastRegisterControlType = indicatorPropertyInfo.RegisterControlType;
                }
                //使能指示，单一指示，字类型，非切换寄存器相同
                if (indicatorPropertyInfo.UseIndicator && //明确的说，这一行控制的是是否检验规则
                    indicatorPropertyInfo.WordAddress != null &&
                    indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode &&
                    indicatorPropertyInfo.RegisterControlType == RegisterControlType.WordRegister &&
                    !indicatorPropertyInfo.IsSameAsSwitchAddress)
                {
                    if (!indicatorPropertyInfo.WordAddress.IsValid)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    }
                    else if (String.IsNullOrEmpty(indicatorPropertyInfo.WordAddress.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
                indicatorPropertyInfo.UpdateChildrenCollection();
            }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        ///     添加多地址组合寄存器地址的验证规则
        /// </summary>
        private void AddMultiCombineAddressRule()
        {
            // Same pattern as AddBitAddressRule, applied to the multi-bit combination address when
            // the register type is MultiBitCombine.
            var rule = new Lambda(MultiCombineAddressProperty, t =>
            {
                var indicatorPropertyInfo = (IndicatorPropertyInfo)t.Target;
                if (indicatorPropertyInfo.UseIndicator)
                {
                    indicatorPropertyInfo.LastRegisterControlType = indicatorPropertyInfo.RegisterControlType;
                }
                //使能指示，单一指示，多地址组合类型，非切换寄存器相同
                if (indicatorPropertyInfo.UseIndicator && //明确的说，这一行控制的是是否检验规则
                    indicatorPropertyInfo.MultiCombineAddress != null &&
                    indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode &&
                    indicatorPropertyInfo.RegisterControlType == RegisterControlType.MultiBitCombine &&
                    !indicatorPropertyInfo.IsSameAsSwitchAddress)
                {
                    if (!indicatorPropertyInfo.MultiCombineAddress.IsValid)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    }
                    else if (String.IsNullOrEmpty(indicatorPropertyInfo.MultiCombineAddress.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
                indicatorPropertyInfo.UpdateChildrenCollection();
            }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        ///     添加寄存器类型的验证规则
        /// </summary>
        private void AddRegisterControlTypeRule()
        {
            // Derives StateCount from the active collection whenever the register type rules run;
            // only RegisterMode is handled, so in AutoLoopMode StateCount is left alone.
            var rule = new Lambda(RegisterControlTypeProperty, t =>
            {
                var indicatorPropertyInfo = t.Target as IndicatorPropertyInfo;
                if (indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode)
                {
                    // The active collection is given the active address first, so its states refer
                    // to the address of the new register type before the count is worked out.
                    indicatorPropertyInfo.CurrentCollection.UpdateAddress(indicatorPropertyInfo.CurrentAddress);
                    // Word and multi collections end with an error state that StateCount does not
                    // count, so one is subtracted for them. Example: word collection {0,1,2,error}
                    // has Count 4, giving minCount 3.
                    var minCount = indicatorPropertyInfo.CurrentCollection.Count -
                                   (indicatorPropertyInfo.RegisterControlType == RegisterControlType.BitRegister ? 0 : 1);
                    // A bit register always has exactly two states, so any count other than 2 is
                    // replaced by 2. Example: a bit collection of 3 gives minCount 3, then 2.
                    if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.BitRegister &&
                        indicatorPropertyInfo.BitStateCollection != null)
                    {
                        if (indicatorPropertyInfo.CurrentCollection.Count != 2)
                        {
                            minCount = 2;
                        }
                        
                    }
                    else if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.WordRegister &&
                             indicatorPropertyInfo.WordStateCollection != null)
                    {
                        // Word collections with fewer than two entries get two normal states.
                        // Example: an empty collection gives 0 - 1 = -1, replaced by 2, and the
                        // StateCount rule then adds two states plus the error state.
                        if (indicatorPropertyInfo.CurrentCollection.Count < 2)
                        {
                            minCount = 2;
                        }
                    }
                    else if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.MultiBitCombine &&
                             indicatorPropertyInfo.MultiStateCollection != null)
                    {
                        // A multi collection with fewer than two entries falls back to one normal
                        // state. Example: Count 1 gives 1 - 1 = 0, replaced by 1.
                        if (indicatorPropertyInfo.CurrentCollection.Count < 2)
                        {
                            minCount = 1;
                        }
                    }
                    //minCount表示希望Collection里的个数。
                    //StateCount属性规定了最小值是1，所以这里的StateCount表达的含义是不含错误状态的个数。
                    //minCount可以表示失败状态的情况
                    //比如：1.Collection {0,1,2,失败}
                    //      StateCount =1
                    //2.Collection {0,1,失败}
                    //      StateCount =1
                    if (minCount < 1) minCount = 1; //Collection里起码也有一个正常状态
                    // Setting StateCount runs AddStateCountRule, which calls UpdateStateCollection
                    // and grows or shrinks the active collection to match.
                    indicatorPropertyInfo.StateCount = minCount;
                }
            }
                );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Resizes the active collection to StateCount normal states, keeping an error state at the
        /// end for word and multi registers, and renumbers that error state so its Id follows the
        /// normal states.
        /// </summary>
        private void UpdateStateCollection()
        {
            var indicatorPropertyInfo = this;
            if (indicatorPropertyInfo.CurrentCollection != null)
            {
                //添加未知的错误状态
                if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.WordRegister)
                {
                    // A word or multi collection without an error state gets one appended; the
                    // word one also has its data type picker locked, as Init does for word states.
                    if (
                        !WordStateCollection
                            .Any(x => x.IsErrorState))
                    {
                        var stateInfo = StateInfo.CreateAsChild();
                        stateInfo.RangeConditionInfo.AValue.Variable.DataTypeIsEnabled = false;
                        stateInfo.RangeConditionInfo.BValue.Variable.DataTypeIsEnabled = false;
                        stateInfo.IsErrorState = true;
                        WordStateCollection.Add(stateInfo);
                    }
                }
                if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.MultiBitCombine)
                {
                    if (
                        !MultiStateCollection
                            .Any(x => x.IsErrorState))
                    {
                        var stateInfo = StateInfo.CreateAsChild();
                        stateInfo.IsErrorState = true;
                        MultiStateCollection.Add(stateInfo);
                    }
                }

                // offset is the number of trailing entries that are not normal states: 0 for
                // AutoLoopMode and bit registers, 1 for the error state of word and multi
                // registers.
                var offset =
                    indicatorPropertyInfo.DisplayType == IndicatorDisplayType.AutoLoopMode ||
                    indicatorPropertyInfo.RegisterControlType == RegisterControlType.BitRegister
                        ? 0
                        : 1;
                // delta is how many normal states are too many (positive) or too few (negative).
                // Example: word collection {s0,s1,error}, Count 3, StateCount 4 gives 3 - 1 - 4 =
                // -2, so two states will be added.
                var delta = indicatorPropertyInfo.CurrentCollection.Count - offset - indicatorPropertyInfo.StateCount;
                if (indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode &&
                    indicatorPropertyInfo.RegisterControlType != RegisterControlType.BitRegister)
                {
                    // The trailing error state's Id is set to what the normal-state count will be
                    // after resizing. Example above: Id = 3 - 1 - (-2) = 4, matching s0 to s3
                    // before it.
                    indicatorPropertyInfo.CurrentCollection[indicatorPropertyInfo.CurrentCollection.Count - 1].Id =
                        indicatorPropertyInfo.CurrentCollection.Count - 1 - delta;
                }

                // Extra states are removed just before the error state. Example: Count 5,
                // StateCount 2 gives delta 2; index 3 is removed, then index 2, leaving
                // {s0,s1,error} with error Id 2.
                while (delta > 0)
                {
                    indicatorPropertyInfo.CurrentCollection.RemoveAt(indicatorPropertyInfo.CurrentCollection.Count -
                                                                     1 - offset);
                    delta--;
                }
                // Missing states are inserted one at a time just before the trailing entries, each
                // taking Id Count - offset. Example: from {s0,s1,error}, s2 goes to index 2 with
                // Id 2, then s3 to index 3 with Id 3.
                for (; delta < 0; delta++)
                {
                    var stateInfo = StateInfo.CreateAsChild(RegisterControlType);
                    if (RegisterControlType != RegisterControlType.BitRegister)
                    {
                        // Word and multi states take the active address's data type on both range
                        // bounds; bit states have no range type to set.
                        stateInfo.RangeConditionInfo.AValue.Variable.DataType = CurrentAddress.DataType;
                        stateInfo.RangeConditionInfo.BValue.Variable.DataType = CurrentAddress.DataType;
                    }
                    stateInfo.UseIndicator = indicatorPropertyInfo.UseIndicator;
                    stateInfo.Id =
                        indicatorPropertyInfo.CurrentCollection.Count -
                        offset;
                    if (indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode)
                    {
                        stateInfo.RegisterType = indicatorPropertyInfo.RegisterControlType;

                        // A new word state gets its data type locked and a first bound of Id with
                        // a less-or-equal comparator, so state 3 starts with the constant 3 as
                        // bound A.
                        if (stateInfo.RegisterType == RegisterControlType.WordRegister)
                        {
                            stateInfo.RangeConditionInfo.AValue.Variable.DataTypeIsEnabled = false;
                            stateInfo.RangeConditionInfo.BValue.Variable.DataTypeIsEnabled = false;
                            stateInfo.RangeConditionInfo.AValue.Constant=stateInfo.Id;
                            stateInfo.RangeConditionInfo.ComparatorA=ComparatorType.LessOrEqual;
                        }
                        // A new multi state uses a Range condition and the data type case matching
                        // the combined address, using the same Binary and Bcd mapping as Init.
                        if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.MultiBitCombine)
                        {
                            stateInfo.ConditionType=StateConditionType.Range;
                            switch (indicatorPropertyInfo.MultiCombineAddress.MultiBitCombineDataType)
                            {
                                case MultiBitCombineDataType.Binary:
                                    stateInfo.RangeConditionInfo.AValue.Variable.DataTypeCase = DataTypeCase.Bit;
                                    stateInfo.RangeConditionInfo.BValue.Variable.DataTypeCase = DataTypeCase.Bit;
                                    break;
                                case MultiBitCombineDataType.Bcd:
                                    stateInfo.RangeConditionInfo.AValue.Variable.DataTypeCase = DataTypeCase.Bcd;
                                    stateInfo.RangeConditionInfo.BValue.Variable.DataTypeCase = DataTypeCase.Bcd;
                                    break;
                            }
                        }
                    }
                    indicatorPropertyInfo.CurrentCollection.Insert(
                        indicatorPropertyInfo.CurrentCollection.Count -
                        offset, stateInfo);
                    stateInfo.NotifyAddressChanged();
                    // After each insert into a bit collection, if the first two states hold the
                    // same BitState, they are reset to false and true so the two states stay
                    // distinct.
                    if (indicatorPropertyInfo.RegisterControlType == RegisterControlType.BitRegister &&
                        indicatorPropertyInfo.BitStateCollection.Count > 1)
                    {
                        if (indicatorPropertyInfo.BitStateCollection[0].BitConditionInfo.BitState ==
                            indicatorPropertyInfo.BitStateCollection[1].BitConditionInfo.BitState)
                        {
                            indicatorPropertyInfo.BitStateCollection[0].BitConditionInfo.BitState = false;
                            indicatorPropertyInfo.BitStateCollection[1].BitConditionInfo.BitState = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     添加基于状态个数和指示方式的验证规则
        /// </summary>
        private void AddStateCountRule()
        {
            // Any change to StateCount resizes the active collection through
            // UpdateStateCollection.
            var rule = new Lambda(StateCountProperty, t => (t.Target as IndicatorPropertyInfo).UpdateStateCollection());
            // The three state collections are listed as affected, so the rule engine treats them
            // as changed by this rule and reports them along with StateCount.
            rule.AffectedProperties.AddRange(new[]
            {
                BitStateCollectionProperty,
                WordStateCollectionProperty,
                MultiStateCollectionProperty
            });

            BusinessRules.AddRule(rule);
        }
        #endregion

        #region Computed Properties

        /// <summary>
        ///     获取切换寄存器的地址
        /// </summary>
        public AddressInfo SwitchAddress
        {
            get
            {
                // Only meaningful when IsSameAsSwitchAddress is on and the parent is a SwitchInfo;
                // every other case yields null.
                if (IsSameAsSwitchAddress)
                {
                    var switchInfo = Parent as SwitchInfo;
                    if (switchInfo != null)
                    {
                        // A word register reuses the address of the first word action of the
                        // switch; with no such action the result is null.
                        if (RegisterControlType == RegisterControlType.WordRegister)
                        {
                            return
                                switchInfo.SwitchProperty.ActionList.OfType<SwitchWordFuncInfo>()
                                    .Select(x => x.Address)
                                    .FirstOrDefault();
                        }
                        // Bit and multi-bit registers both take the address of the first bit
                        // action of the switch.
                        return
                            switchInfo.SwitchProperty.ActionList.OfType<SwitchBitFuncInfo>()
                                .Select(x => x.Address)
                                .FirstOrDefault();
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///     获取当前寄存器地址
        /// </summary>
        public AddressInfo CurrentAddress
        {
            get
            {
                // Each register kind returns the switch's address when IsSameAsSwitchAddress is
                // on, otherwise its own address; an unknown kind yields null.
                switch (RegisterControlType)
                {
                    case RegisterControlType.BitRegister:
                        if (IsSameAsSwitchAddress)
                        { return SwitchAddress; }
                        return BitAddress;
                    case RegisterControlType.WordRegister:
                        if (IsSameAsSwitchAddress)
                        { return SwitchAddress; }
                        return WordAddress;
                    case RegisterControlType.MultiBitCombine:
                        if (IsSameAsSwitchAddress)
                        { return SwitchAddress; }
                        return MultiCombineAddress;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        ///     获取当前控制类型对应的状态集合
        /// </summary>
        public StateInfoCollection CurrentCollection
        {
            get
            {
                // In RegisterMode the collection follows the register type; AutoLoopMode always
                // uses AutoLoopCollection whatever the register type is.
                if (DisplayType == IndicatorDisplayType.RegisterMode)
                {
                    switch (RegisterControlType)
                    {
                        case RegisterControlType.BitRegister:
                            return BitStateCollection;
                        case RegisterControlType.WordRegister:
                            return WordStateCollection;
                        case RegisterControlType.MultiBitCombine:
                            return MultiStateCollection;
                        default:
                            throw new NotSupportedException();
                    }
                }
                if (DisplayType == IndicatorDisplayType.AutoLoopMode)
                {
                    return AutoLoopCollection;
                }
                // Any other display type throws, as does an unknown register type in RegisterMode;
                // callers such as Init, UpdateChildrenCollection and OnPropertyChanged do not
                // catch it.
                throw new NotSupportedException();
            }
        }
        #endregion

        /// <summary>
        ///     调用BusinessRules.CheckRules
        /// </summary>
        public void CheckRules()
        {
            // Reruns every rule of this object, so the derived StateCount, the collection sizes
            // and the address errors are all brought up to date.
            BusinessRules.CheckRules();
        }
 

        #region Reference
        /// <summary>
        /// Raises change notices for the computed properties that depend on the property that just
        /// changed, so bindings to CurrentAddress, CurrentCollection and SwitchAddress refresh.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == RegisterControlTypeProperty)
            {
                OnPropertyChanged("CurrentAddress");
                OnPropertyChanged("CurrentCollection");
            }
            else if (property == UseIndicatorProperty)
            {
                UpdateReferences(); //当“启用指示”修改的时候，更新相关引用。
            }
            else if (property == DisplayTypeProperty)
            {
                OnPropertyChanged("CurrentCollection");
            }
            else if (property == IsSameAsSwitchAddressProperty)
            {
                OnPropertyChanged("SwitchAddress");
            }
        }

        /// <summary>
        /// Tells the reference tracking which properties decide whether each address or state
        /// collection is in use; the addresses are registered as Address references and the
        /// collections with no reference type.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Only the bit address entry also lists IsSameAsSwitchAddressProperty among its
            // controlling properties.
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressProperty,
                new IPropertyInfo[]
                {
                    UseIndicatorProperty, DisplayTypeProperty, RegisterControlTypeProperty,
                    IsSameAsSwitchAddressProperty
                }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressProperty,
                new IPropertyInfo[]
                {
                    UseIndicatorProperty, DisplayTypeProperty,
                    RegisterControlTypeProperty
                }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(MultiCombineAddressProperty,
                new IPropertyInfo[]
                {
                    UseIndicatorProperty, DisplayTypeProperty,
                    RegisterControlTypeProperty
                }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(InvalidInputNotificationAddressProperty,
    new IPropertyInfo[]
                {
                    UseIndicatorProperty, DisplayTypeProperty,
                    RegisterControlTypeProperty, NotifyInvalidInputProperty
                }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(BitStateCollectionProperty,
                new IPropertyInfo[]
                    { UseIndicatorProperty, DisplayTypeProperty, RegisterControlTypeProperty }, null));
            referenceRelations.Add(new ReferenceRelationInfo(WordStateCollectionProperty,
                new IPropertyInfo[]
                    { UseIndicatorProperty, DisplayTypeProperty, RegisterControlTypeProperty }, null));
            referenceRelations.Add(new ReferenceRelationInfo(MultiStateCollectionProperty,
                new IPropertyInfo[]
                    { UseIndicatorProperty, DisplayTypeProperty, RegisterControlTypeProperty }, null));
        }

        /// <summary>
        ///     获取指定的属性是否有效
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Returns whether a property takes part in the current configuration, using the same
            // conditions as the matching validation rules; other properties defer to the base
            // class.
            if (property == BitAddressProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType == RegisterControlType.BitRegister && !IsSameAsSwitchAddress;
            } 
            if (property == WordAddressProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType == RegisterControlType.WordRegister && !IsSameAsSwitchAddress;
            }
            // The multi-bit combination address counts as in use without checking
            // IsSameAsSwitchAddress, unlike the bit and word addresses above.
            if (property == MultiCombineAddressProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType == RegisterControlType.MultiBitCombine;
            }
            // The notification address is in use only for word or multi registers in RegisterMode
            // with the indicator on and notification ticked.
            if (property == InvalidInputNotificationAddressProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType != RegisterControlType.BitRegister && NotifyInvalidInput;
            }
            if (property == BitStateCollectionProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType == RegisterControlType.BitRegister;
            }
            if (property == WordStateCollectionProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType == RegisterControlType.WordRegister;
            }
            if (property == MultiStateCollectionProperty)
            {
                return UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType == RegisterControlType.MultiBitCombine;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion

        /// <summary>
        /// Set only while AddUseIndicatorRule is asking the switch side to recheck; it stops
        /// CheckBothDisabledRules from running the UseIndicator rule again during that call.
        /// </summary>
        private bool isCheckingBothDisabledRules = false;

        /// <summary>
        /// Lets the switch side ask this object to recheck the both-disabled condition; the call
        /// does nothing while this object's own UseIndicator rule is already running that check.
        /// </summary>
        public void CheckBothDisabledRules()
        {
            if (isCheckingBothDisabledRules)
            {
                return;
            }
            CheckRulesAndNotifyChanged(UseIndicatorProperty);
        }

        /// <summary>
        /// 子状态发生改变时引发
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only a change of MultiBitCombineDataType on the combined address is handled; other
            // child changes just go through the base handling.
            base.OnChildChanged(e);
            if (e.ChildObject != null)
            {
                // Re-applies the data type case to every multi state so their range bounds follow
                // the new combine type; Binary maps to Bit and Bcd to Bcd, other values leave the
                // states unchanged.
                if (e.ChildObject == MultiCombineAddress  && e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName==AddressInfo.MultiBitCombineDataTypeProperty.Name)
                {
                    foreach (var item in MultiStateCollection)
                    {
                        switch (MultiCombineAddress.MultiBitCombineDataType)
                        {
                            case MultiBitCombineDataType.Binary:
                                item.RangeConditionInfo.AValue.Variable.DataTypeCase = DataTypeCase.Bit;
                                item.RangeConditionInfo.BValue.Variable.DataTypeCase = DataTypeCase.Bit;
                                break;
                            case MultiBitCombineDataType.Bcd:
                                item.RangeConditionInfo.AValue.Variable.DataTypeCase = DataTypeCase.Bcd;
                                item.RangeConditionInfo.BValue.Variable.DataTypeCase = DataTypeCase.Bcd;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取是否有效
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // If the base reports valid, true is returned at once; the checks below run only
                // when the base reports invalid, and can still return true when the indicator is
                // off.
                if (base.IsValid)
                    return base.IsValid;
                if (!this.UseIndicator)
                    return true;
                if (DisplayType == IndicatorDisplayType.RegisterMode)
                {
                    try
                    {
                        // In RegisterMode the object counts as valid when the active address and
                        // active collection are valid and, for word or multi registers with
                        // notification ticked, the notification address is valid too.
                        if (RegisterControlType == RegisterControlType.BitRegister &&
                            (!BitAddress.IsValid || !BitStateCollection.IsValid) ||
                            RegisterControlType == RegisterControlType.WordRegister &&
                            (!WordAddress.IsValid || !WordStateCollection.IsValid) ||
                            RegisterControlType == RegisterControlType.MultiBitCombine &&
                            (!MultiCombineAddress.IsValid || !MultiStateCollection.IsValid)||
                             this.UseIndicator && DisplayType == IndicatorDisplayType.RegisterMode &&
                       RegisterControlType != RegisterControlType.BitRegister && NotifyInvalidInput && !InvalidInputNotificationAddress.IsValid
                            )
                            return false;
                        return true;
                    }
                    catch
                    {
                        // If evaluating the children throws, the result falls back to
                        // base.IsValid, which was just found false.
                        return base.IsValid;
                    }
                }
                else
                {
                    // In AutoLoopMode no children are checked and the base result, false at this
                    // point, is returned.
                    return base.IsValid;
                }
            }
        }

        #region Interface Implementation
        /// <summary>
        /// Explicit interface members expose the addresses as IWritableAddress and the collections
        /// as IEnumerable of IStateModel, returning the same child objects as the public
        /// properties.
        /// </summary>
        IWritableAddress IIndicatorPropertyModel.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress IIndicatorPropertyModel.WordAddress
        {
            get { return WordAddress; }
        }

        IWritableAddress IIndicatorPropertyModel.MultiCombineAddress
        {
            get { return MultiCombineAddress; }
        }

        IWritableAddress IIndicatorPropertyModel.InvalidInputNotificationAddress
        {
            get { return InvalidInputNotificationAddress; }
        }

        IEnumerable<IStateModel>  IIndicatorPropertyModel.BitStateCollection
        {
            get { return BitStateCollection; }
        }

        IEnumerable<IStateModel>  IIndicatorPropertyModel.WordStateCollection 
        {
            get { return WordStateCollection; }
        }

        IEnumerable<IStateModel> IIndicatorPropertyModel.MultiStateCollection
        {
            get { return MultiStateCollection; }
        }
        #endregion

        /// <summary>
        /// Lets outside code report that the switch's address changed; the OnPropertyChanged
        /// override then rechecks the IsSameAsSwitchAddress rule and refreshes the active states.
        /// </summary>
        public void NotifyUpdateSwitchAddress()
        {
            OnPropertyChanged("SwitchAddress");
        }

        /// <summary>
        /// Hooks every change notice of this object, including those raised by name for computed
        /// properties such as SwitchAddress.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // These four changes can alter which address the states read from, so the
            // switch-address rule is rechecked and each state of the active collection is told its
            // address changed.
            if (propertyName == "SwitchAddress" || propertyName == UseIndicatorProperty.Name || propertyName == DisplayTypeProperty.Name || propertyName == RegisterControlTypeProperty.Name)
            {
                BusinessRules.CheckRules(IsSameAsSwitchAddressProperty);
                foreach (var it in CurrentCollection)
                {
                    it.NotifyAddressChanged();
                }
            }
        }
        #region EntityDto Methods

        /// <summary>
        /// DataPortal.FetchChild builds the object and passes the DTO on to Child_Fetch.
        /// </summary>
        public static IndicatorPropertyInfo FetchAsChild(IndicatorPropertyInfoDto indicatorPropertyInfoDto)
        {
            return DataPortal.FetchChild<IndicatorPropertyInfo>(indicatorPropertyInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(IndicatorPropertyInfoDto indicatorPropertyInfoDto)
        {
            // A null DTO is rejected before any field is touched.
            if (indicatorPropertyInfoDto == null) throw new ArgumentNullException("indicatorPropertyInfoDto");
            // DTOs written before Version 1 had states whose range data types might not follow the
            // address; for word and multi registers the address's data type is copied into every
            // state DTO before loading. Bit registers need no change.
            if (indicatorPropertyInfoDto.Version < 1 && indicatorPropertyInfoDto.RegisterControlType != RegisterControlTypeDto.BitRegister)
            {
                if (indicatorPropertyInfoDto.RegisterControlType == RegisterControlTypeDto.WordRegister)
                {
                    SyncAddressType(indicatorPropertyInfoDto.WordStateCollection, indicatorPropertyInfoDto.WordAddress.DataType);
                }
                else if (indicatorPropertyInfoDto.RegisterControlType == RegisterControlTypeDto.MultiBitCombine)
                {
                    SyncAddressType(indicatorPropertyInfoDto.MultiStateCollection, indicatorPropertyInfoDto.MultiCombineAddress.DataType);
                }
            }
             
            // Values are loaded with rule checks bypassed, so rules that read other properties do
            // not run against a half-loaded object; they run later through OnFetched and Init.
            using (BypassPropertyChecks)
            {
                UseIndicator = indicatorPropertyInfoDto.UseIndicator;
                DisplayType = indicatorPropertyInfoDto.DisplayType.FromDto();
                RegisterControlType = indicatorPropertyInfoDto.RegisterControlType.FromDto();
                StateCount = indicatorPropertyInfoDto.StateCount;
                // Collections and addresses missing from the DTO stay null here; Init fills in the
                // state collections and the bit, word and multi addresses, but not the
                // notification address.
                if (indicatorPropertyInfoDto.BitStateCollection != null)
                {
                    BitStateCollection = StateInfoCollection.FetchAsChild(indicatorPropertyInfoDto.BitStateCollection);
                }
                if (indicatorPropertyInfoDto.WordStateCollection != null)
                {
                    WordStateCollection = StateInfoCollection.FetchAsChild(indicatorPropertyInfoDto.WordStateCollection);
                }
                if (indicatorPropertyInfoDto.MultiStateCollection != null)
                {
                    MultiStateCollection = StateInfoCollection.FetchAsChild(indicatorPropertyInfoDto.MultiStateCollection);
                }
                if (indicatorPropertyInfoDto.AutoLoopCollection != null)
                {
                    AutoLoopCollection = StateInfoCollection.FetchAsChild(indicatorPropertyInfoDto.AutoLoopCollection);
                }
                if (indicatorPropertyInfoDto.BitAddress != null)
                {
                    BitAddress = AddressInfo.FetchAsChild(indicatorPropertyInfoDto.BitAddress);
                }
                if (indicatorPropertyInfoDto.WordAddress != null)
                {
                    WordAddress = AddressInfo.FetchAsChild(indicatorPropertyInfoDto.WordAddress);
                }
                if (indicatorPropertyInfoDto.MultiCombineAddress != null)
                {
                    MultiCombineAddress = AddressInfo.FetchAsChild(indicatorPropertyInfoDto.MultiCombineAddress);
                }
                IsSameAsSwitchAddress = indicatorPropertyInfoDto.IsSameAsSwitchAddress;
                AutoLoopRate = indicatorPropertyInfoDto.AutoLoopRate;
                MaxBitOnWordRegisterMode = indicatorPropertyInfoDto.MaxBitOnWordRegisterMode;
                InvalidInputAction = indicatorPropertyInfoDto.InvalidInputAction.FromDto();
                NotifyInvalidInput = indicatorPropertyInfoDto.NotifyInvalidInput;
                if (indicatorPropertyInfoDto.InvalidInputNotificationAddress != null)
                {
                    InvalidInputNotificationAddress = AddressInfo.FetchAsChild(indicatorPropertyInfoDto.InvalidInputNotificationAddress);
                }
            }
            // Runs Init through OnFetched, completing the same set-up as a new object.
            OnFetched();
        }

        /// <summary>
        /// Writes one data type onto both range bounds of each state DTO; used only by the Version
        /// check in Child_Fetch.
        /// </summary>
        private void SyncAddressType(IEnumerable<StateInfoDto> stateInfoDtos, DataTypeDto dataType)
        {
            foreach (var item in stateInfoDtos)
            {
                item.RangeConditionInfo.AValue.Variable.DataType = dataType;
                item.RangeConditionInfo.BValue.Variable.DataType = dataType;
            }
        }

        /// <summary>
        /// Copies this object into the given DTO, reusing any lists and address DTOs it already
        /// holds and creating them only when missing.
        /// </summary>
        public void Save(IndicatorPropertyInfoDto indicatorPropertyInfoDto)
        {
            if (indicatorPropertyInfoDto == null) throw new ArgumentNullException("indicatorPropertyInfoDto");
            indicatorPropertyInfoDto.UseIndicator = UseIndicator;
            indicatorPropertyInfoDto.DisplayType = DisplayType.ToDto();
            indicatorPropertyInfoDto.RegisterControlType = RegisterControlType.ToDto();
            indicatorPropertyInfoDto.StateCount = StateCount;
            // Only the collection of the current register type is saved, so the DTO's other two
            // collections keep whatever they held before, null for a fresh DTO.
            if (BitStateCollection != null && RegisterControlType == RegisterControlType.BitRegister)
            {
                if (indicatorPropertyInfoDto.BitStateCollection == null)
                {
                    indicatorPropertyInfoDto.BitStateCollection = new List<StateInfoDto>(BitStateCollection.Count);
                }
                BitStateCollection.Save(indicatorPropertyInfoDto.BitStateCollection);
            }
            if (WordStateCollection != null && RegisterControlType == RegisterControlType.WordRegister)
            {
                if (indicatorPropertyInfoDto.WordStateCollection == null)
                {
                    indicatorPropertyInfoDto.WordStateCollection = new List<StateInfoDto>(WordStateCollection.Count);
                }
                WordStateCollection.Save(indicatorPropertyInfoDto.WordStateCollection);
            }
            if (MultiStateCollection != null && RegisterControlType == RegisterControlType.MultiBitCombine)
            {
                if (indicatorPropertyInfoDto.MultiStateCollection == null)
                {
                    indicatorPropertyInfoDto.MultiStateCollection = new List<StateInfoDto>(MultiStateCollection.Count);
                }
                MultiStateCollection.Save(indicatorPropertyInfoDto.MultiStateCollection);
            }
            // AutoLoopCollection is saved whatever the display type or register type is.
            if (AutoLoopCollection != null)
            {
                if (indicatorPropertyInfoDto.AutoLoopCollection == null)
                {
                    indicatorPropertyInfoDto.AutoLoopCollection = new List<StateInfoDto>(AutoLoopCollection.Count);
                }
                AutoLoopCollection.Save(indicatorPropertyInfoDto.AutoLoopCollection);
            }
            if (BitAddress != null && RegisterControlType == RegisterControlType.BitRegister)
            {
                if (indicatorPropertyInfoDto.BitAddress == null)
                {
                    indicatorPropertyInfoDto.BitAddress = new AddressInfoDto();
                }
                BitAddress.Save(indicatorPropertyInfoDto.BitAddress);
            }
            if (WordAddress != null && RegisterControlType == RegisterControlType.WordRegister)
            {
                if (indicatorPropertyInfoDto.WordAddress == null)
                {
                    indicatorPropertyInfoDto.WordAddress = new AddressInfoDto();
                }
                WordAddress.Save(indicatorPropertyInfoDto.WordAddress);
            }
            if (MultiCombineAddress != null && RegisterControlType == RegisterControlType.MultiBitCombine)
            {
                if (indicatorPropertyInfoDto.MultiCombineAddress == null)
                {
                    indicatorPropertyInfoDto.MultiCombineAddress = new AddressInfoDto();
                }
                MultiCombineAddress.Save(indicatorPropertyInfoDto.MultiCombineAddress);
            }
            indicatorPropertyInfoDto.IsSameAsSwitchAddress = IsSameAsSwitchAddress;
            indicatorPropertyInfoDto.AutoLoopRate = AutoLoopRate;
            indicatorPropertyInfoDto.MaxBitOnWordRegisterMode = MaxBitOnWordRegisterMode;
            indicatorPropertyInfoDto.InvalidInputAction = InvalidInputAction.ToDto();
            indicatorPropertyInfoDto.NotifyInvalidInput = NotifyInvalidInput;
            // The notification address is saved whatever the register type is, unlike the bit,
            // word and multi addresses above.
            if (InvalidInputNotificationAddress != null)
            {
                if (indicatorPropertyInfoDto.InvalidInputNotificationAddress == null)
                {
                    indicatorPropertyInfoDto.InvalidInputNotificationAddress = new AddressInfoDto();
                }
                InvalidInputNotificationAddress.Save(indicatorPropertyInfoDto.InvalidInputNotificationAddress);
            }
            // Stamps Version 1 so that loading this DTO later skips the data type migration in
            // Child_Fetch.
            indicatorPropertyInfoDto.Version = 1;
        }

        #endregion


        #region Behavior
        /// <summary>
        /// Adds the status notifier behavior that StatusNotifier later reads back through
        /// GetBehavior.
        /// </summary>
        protected override void AttachBehaviors()
        {
            base.AttachBehaviors();
            AddBehavior(new IndicatorStatusNotifier(this));
        }
        #endregion
    }
}
