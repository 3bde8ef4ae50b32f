/*
 * Models one state of a switch or indicator part as a CSLA child object. It records which
 * condition selects the state (a single bit or a word range), what content shows and how it
 * blinks, and a ConditionStr display text that business rules rebuild from those settings. The
 * address the condition refers to is not stored here; it is resolved through the parent chain
 * (StateInfoCollection, then IndicatorPropertyInfo) whenever Address is read. Edits to
 * ConditionType, RegisterType, UseIndicator or either condition child re-run the ConditionStr
 * rule, and PropertyHasChanged keeps those derived edits from dirtying a clean object. Instances
 * come from CreateAsChild or FetchAsChild and are written back with Save.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class StateInfo : XmlModelBase<StateInfo>, IStateModel
    {
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty(c => c.Id);

        public int Id
        {
            get { return GetProperty(IdProperty); }
            // IdText is derived from Id, so its change is raised here as well as from
            // OnPropertyChanged(IPropertyInfo) below.
            set { SetProperty(IdProperty, value); OnPropertyChanged("IdText"); }
        }

        public static readonly PropertyInfo<StateConditionType> ConditionTypeProperty =
            RegisterProperty(c => c.ConditionType);

        /// <summary>
        /// Chooses which child condition is in use: Bit uses BitConditionInfo and Range uses
        /// RangeConditionInfo. The other child is kept, but IsPropertyEffective reports it as not
        /// effective.
        /// </summary>
        public StateConditionType ConditionType
        {
            get { return GetProperty(ConditionTypeProperty); }
            set { SetProperty(ConditionTypeProperty, value); }
        }

        public static readonly PropertyInfo<IndicatorBitConditionInfo> BitConditionInfoProperty = RegisterProperty(c => c.BitConditionInfo);

        /// <summary>
        /// Set only by Child_Create and Child_Fetch. After a fetch from a DTO without a bit
        /// condition it stays unset, and the ConditionStr rule then skips its bit branch.
        /// </summary>
        public IndicatorBitConditionInfo BitConditionInfo
        {
            get { return GetProperty(BitConditionInfoProperty); }
            private set { SetProperty(BitConditionInfoProperty, value); }
        }

        public static readonly PropertyInfo<WordConditionInfo> RangeConditionInfoProperty = RegisterProperty(c => c.RangeConditionInfo);

        /// <summary>
        /// Set only by Child_Create and Child_Fetch, and by the ConditionStr rule, which creates
        /// one when it is missing in Range mode.
        /// </summary>
        public WordConditionInfo RangeConditionInfo
        {
            get { return GetProperty(RangeConditionInfoProperty); }
            private set { SetProperty(RangeConditionInfoProperty, value); }
        }

        /// <summary>
        /// Cache of the address last returned by Address, excluded from serialization and undo.
        /// NotifyAddressChanged compares against it to decide whether to raise an Address change.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private AddressInfo _address; 

        /// <summary>
        /// Walks Parent to the owning StateInfoCollection and then to its parent
        /// IndicatorPropertyInfo, and returns that object's CurrentAddress. It returns null when
        /// the state is not in a collection or the collection has another kind of parent.
        /// </summary>
        private AddressInfo GetAddress()
        {
            var parent = Parent as StateInfoCollection;
            if (parent != null)
            {
                var indicatorPropertyInfo = parent.Parent as IndicatorPropertyInfo;
                if (indicatorPropertyInfo != null)
                    return indicatorPropertyInfo.CurrentAddress;
            }
            return null;
        }

        public AddressInfo Address
        {
            // Every read resolves the address again and refreshes the _address cache, so the value
            // follows the parent even without a notification.
            get { return _address = GetAddress(); }
        }
        /// <summary>
        /// Plain field rather than a managed property: Save does not write it, Child_Fetch does not
        /// load it, undo skips it, and setting it bypasses PropertyHasChanged. The setter's change
        /// notification is turned into a ConditionStr re-check by OnPropertyChanged(string).
        /// </summary>
        [NotUndoable]
        private bool _useIndicator;

        public bool UseIndicator
        {
            get
            {
                return _useIndicator;
            }
            set
            {
                _useIndicator = value;
                OnPropertyChanged("UseIndicator");
            }
        }

        public static readonly PropertyInfo<string> ContentProperty = RegisterProperty(c => c.Content);

        public string Content
        {
            get { return GetProperty(ContentProperty); }
            set { SetProperty(ContentProperty, value); }
        }

        public static readonly PropertyInfo<BlinkType> BlinkTypeProperty = RegisterProperty(c => c.BlinkType);

        public BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty(c => c.BlinkRate);

        /// <summary>
        /// Defaults to 5 for newly created states (see Child_Create).
        /// </summary>
        public int BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value); }
        }


        public static readonly PropertyInfo<string> ConditionStrProperty = RegisterProperty(c => c.ConditionStr);

        /// <summary>
        /// Display text for the condition, written by the rule added in AddConditionStrRule and by
        /// Child_Fetch, which loads the stored text as is.
        /// </summary>
        public string ConditionStr
        {
            get { return GetProperty(ConditionStrProperty); }
            private set { SetProperty(ConditionStrProperty, value); }
        }


        public static readonly PropertyInfo<bool> IsErrorStateProperty = RegisterProperty(c => c.IsErrorState);

        /// <summary>
        /// When set, the ConditionStr rule shows the Other resource text, IdText uses the
        /// invalid-state format, and neither condition child counts as effective.
        /// </summary>
        public bool IsErrorState
        {
            get { return GetProperty(IsErrorStateProperty); }
            set { SetProperty(IsErrorStateProperty, value); }
        }

        public static readonly PropertyInfo<RegisterControlType> RegisterTypeProperty = RegisterProperty(c => c.RegisterType);
        /// <summary>
        /// NoUse forces ConditionType to Bit through the rule in AddRegisterTypeRules.
        /// MultiBitCombine makes AddressShortcut show a fixed resource text.
        /// </summary>
        public RegisterControlType RegisterType
        {
            get
            {
                return GetProperty(RegisterTypeProperty);
            }
            set
            {
                SetProperty(RegisterTypeProperty, value);
            }
        }

        #region 构造方法
        /// <summary>
        /// Private so that instances are made only through DataPortal by the factory methods below.
        /// </summary>
        private StateInfo()
        { }

        public static StateInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StateInfo>();
        }

        /// <summary>
        /// DataPortal passes the register type on to Child_Create(RegisterControlType).
        /// </summary>
        public static StateInfo CreateAsChild(RegisterControlType registerControlType)
        {
            return DataPortal.CreateChild<StateInfo>(registerControlType);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        private void Child_Create(RegisterControlType registerControlType)
        {
            // Property checks are bypassed, so these assignments run no rules. Any register type
            // other than NoUse starts in Range mode; NoUse leaves ConditionType at its default.
            using (BypassPropertyChecks)
            {
                RegisterType = registerControlType;
                //无点图中，传入的indicatorPropertyInfo中addressinfo一定是老数据。如果非离散类型则切换到比较模式。
                if (RegisterType != RegisterControlType.NoUse)
                {
                    ConditionType = StateConditionType.Range;
                }
            }
            // The parameterless Child_Create runs afterwards to create the condition children, so
            // the mode chosen above is already set when it does.
            Child_Create();
        }
        protected override void Child_Create()
        {
            // Both condition children are created whatever the mode, so switching ConditionType
            // later finds an object ready to edit.
            using (BypassPropertyChecks)
            {
                BitConditionInfo = IndicatorBitConditionInfo.CreateAsChild();
                RangeConditionInfo = WordConditionInfo.CreateAsChild();
                BlinkRate = 5;
                // Hooks ChildChanged so that edits inside either condition child rebuild
                // ConditionStr.
                Init();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Fetched objects never pass through Child_Create, so the ChildChanged hook is added here
        /// instead; Child_Fetch calls this at its end.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            // The ChildChanged handler is attached again after deserialization so a deserialized
            // copy still rebuilds ConditionStr on child edits.
            base.OnDeserialized(context);
            ChildChanged -= StateInfo_ChildChanged; ;
            ChildChanged += StateInfo_ChildChanged; ;
        }

        private void Init()
        {
            // Removing before adding keeps exactly one subscription even when this runs more than
            // once on the same instance.
            ChildChanged -= StateInfo_ChildChanged; ;
            ChildChanged += StateInfo_ChildChanged; ;
        }

        private void StateInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Any change inside a child re-runs only the ConditionStr rule. For example, flipping
            // BitConditionInfo.BitState from false to true turns a trailing " OFF" into " ON".
            BusinessRules.CheckRules(ConditionStrProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // When ConditionType changes, the rules of both condition properties are checked
            // again.
            var dependencyRule = new Dependency(ConditionTypeProperty, BitConditionInfoProperty, RangeConditionInfoProperty);
            BusinessRules.AddRule(dependencyRule);
            //属性改变时重新检查
            var conditionTypeDependency = new Dependency(ConditionTypeProperty, ConditionStrProperty);
            BusinessRules.AddRule(conditionTypeDependency);
            var rangeConditionDependency = new Dependency(RangeConditionInfoProperty, ConditionStrProperty);
            BusinessRules.AddRule(rangeConditionDependency);
            //RegisterTypeRule改变时重新检查ConditionStr
            var registerTypeDependency = new Dependency(RegisterTypeProperty, ConditionStrProperty);
            BusinessRules.AddRule(registerTypeDependency);
            // ConditionStr has no input of its own; the rule added here derives it, and the
            // dependencies above decide when it re-runs.
            AddConditionStrRule();
            AddRegisterTypeRules();
        }

        private void AddRegisterTypeRules()
        {
            // A NoUse register can only drive a bit condition, so ConditionType is forced to Bit;
            // other register types leave the mode alone. ConditionType is listed as affected so
            // its change is reported together with the rule.
            var rule = new Lambda(RegisterTypeProperty, context =>
            {
                var target = (StateInfo)context.Target;
                if (target.RegisterType == RegisterControlType.NoUse &&
                    target.ConditionType != StateConditionType.Bit)
                {
                    target.ConditionType = StateConditionType.Bit;
                }
            });
            rule.AffectedProperties.Add(ConditionTypeProperty);
            BusinessRules.AddRule(rule);
        }

        private void CheckAddressRule()
        {
            // Lets the bit condition react to the new address, then tells bindings that
            // AddressShortcut, which is computed from Address, may now read differently.
            BitConditionInfo.NotifyAddressChanged();
            OnPropertyChanged("AddressShortcut");
        }

        public string AddressShortcut
        {
            get 
            {
                // Cases are checked in this order: MultiBitCombine gives a fixed resource text,
                // NoUse gives the address abbreviation, Bit mode joins the register name to
                // BitConditionInfo.RegIndex, and anything else gives the abbreviation. For
                // example, a register name D with RegIndex 3 reads D3.
                if (RegisterType == RegisterControlType.MultiBitCombine)
                {
                    return StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.MultiBitCombineValue}");
                }
                if (RegisterType == RegisterControlType.NoUse)
                {
                    return Address.NullSafely(c => c.Abbreviation);
                }
                if (ConditionType == StateConditionType.Bit)
                {
                    return Address.NullSafely(c => c.RegName + BitConditionInfo.RegIndex);
                }
                return Address.NullSafely(c => c.Abbreviation);

            }
        }

        public string IdText
        {
            get
            {
                // Error states show the Id through the InvalidStateIdText resource format; other
                // states show the plain number.
                return IsErrorState ? string.Format(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.StateInfo.InvalidStateIdText}"), Id) : Id.ToString();
            }
        }

        /// <summary>
        /// The explicit IStateModel member exposes the range condition as IWordConditionModel,
        /// while the class keeps the concrete WordConditionInfo type.
        /// </summary>
        IWordConditionModel IStateModel.RangeConditionInfo
        {
            get { return RangeConditionInfo; }
        }


        private void AddConditionStrRule()
        {
            // Builds ConditionStr in priority order: error state, then bit mode, then range mode.
            // If the mode is neither, or bit mode has no BitConditionInfo, the text keeps its
            // previous value.
            var rule = new Lambda(ConditionStrProperty,
                t =>
                {
                    var target = (StateInfo)t.Target;
                    if (target.IsErrorState)
                    {
                        target.ConditionStr = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.StateInfo.Other}");
                        return;
                    }
                    if (target.ConditionType == StateConditionType.Bit && target.BitConditionInfo != null)
                    {
                        // Without UseIndicator the address is left out, and the text is just " ON"
                        // or " OFF", leading space included.
                        if (!target.UseIndicator)
                        {
                            target.ConditionStr = target.BitConditionInfo.BitState ? " ON" : " OFF";
                            return;
                        }
                        
                        else if (target.RegisterType == RegisterControlType.BitString)
                        {
                            // Bit strings also name the bit: shortcut D100, Bit 2 and BitState
                            // true give "D100 Bit2 ON".
                            target.ConditionStr = target.AddressShortcut + " Bit" + target.BitConditionInfo.Bit + (target.BitConditionInfo.BitState ? " ON" : " OFF");
                            return;
                        }
                        // Other register types give shortcut plus state, for example "D100 OFF".
                        // No return follows, but the Range test below fails for a Bit condition.
                        target.ConditionStr = target.AddressShortcut + (target.BitConditionInfo.BitState ? " ON" : " OFF");
                    }
                    if (target.ConditionType == StateConditionType.Range)
                    {
                        // A fetched state may lack a range child, so one is created and checked
                        // before the text is built.
                        if (target.RangeConditionInfo == null)
                        {
                            target.RangeConditionInfo = WordConditionInfo.CreateAsChild();
                            target.RangeConditionInfo.CheckRules();
                        }
                        // For example, abbreviation D100 with ComparatorA GreaterOrEqual, constant
                        // 10 and no relationship gives "D100 >= 10".
                        target.ConditionStr = target.AddressShortcut + " " + target.GetRangeConditionStr(target.RangeConditionInfo);
                    }
                    return;
                });
            BusinessRules.AddRule(rule);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Records whether the object was clean before this change.
            var beforeDirty = IsSelfDirty;
            base.PropertyHasChanged(property);
            //对windows按钮控件，主要是RegisterType和ConditionStr产生修改。
            //以去除RegisterType的伴随修改带来的其他修改。
            if (beforeDirty == false)
            {
                // ConditionStr and RegisterType also change as side effects of rules and address
                // updates. On a clean object such a change is cleared again, children included, so
                // these properties alone never leave a clean state dirty. An object that was
                // already dirty is left as is.
                if (property == ConditionStrProperty || property == RegisterTypeProperty)
                    MarkClean();
            }
        }

        private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Attached to the current address by OnPropertyChanged(string). Any change on that
            // address refreshes the bit condition and AddressShortcut.
            CheckAddressRule();
        }

        public void CheckRules()
        {
            // Runs every rule of this object, which among other things rebuilds ConditionStr.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 根据RangeConditionInfo.AValue.Type的类型显示变量或者常量值
        /// </summary>
        /// <param name="RangeConditionInfo"></param>
        /// <returns></returns>
        private string GetRangeConditionStr(WordConditionInfo RangeConditionInfo)
        {
            // The format is "op A", extended to "op A rel op B" when RelationshipAB is not None.
            // Each operand prints the variable's abbreviation or the constant, and the caller adds
            // the space before it.
            string rangeConditionStr;
            if (RangeConditionInfo.AValue.Type == NumberType.Variable)
            {
                rangeConditionStr = GetOpeatorStr(RangeConditionInfo.ComparatorA) + " " + RangeConditionInfo.AValue.Variable.Abbreviation;
            }
            else
            {
                rangeConditionStr = GetOpeatorStr(RangeConditionInfo.ComparatorA) + " " + RangeConditionInfo.AValue.Constant;
            }
            // With a second bound, for example Greater 0 and Less 100, the text reads "> 0
            // <relationship name> < 100"; the relationship is written by its enum name.
            if (RangeConditionInfo.RelationshipAB != RelationshipType.None)
            {
                rangeConditionStr = rangeConditionStr + " " + RangeConditionInfo.RelationshipAB + " ";
                if (RangeConditionInfo.BValue.Type == NumberType.Variable)
                {
                    rangeConditionStr = rangeConditionStr + GetOpeatorStr(RangeConditionInfo.ComparatorB) + " " + RangeConditionInfo.BValue.Variable.Abbreviation;
                }
                else
                {
                    rangeConditionStr = rangeConditionStr + GetOpeatorStr(RangeConditionInfo.ComparatorB) + " " + RangeConditionInfo.BValue.Constant;
                }
            }
            return rangeConditionStr;
        }

        private string GetOpeatorStr(ComparatorType type)
        {
            // An unlisted comparator maps to an empty string, leaving just the space and the
            // operand.
            switch (type)
            {
                case ComparatorType.Equal:
                    return "==";
                case ComparatorType.Greater:
                    return ">";
                case ComparatorType.GreaterOrEqual:
                    return ">=";
                case ComparatorType.Less:
                    return "<";
                case ComparatorType.LessOrEqual:
                    return "<=";
                case ComparatorType.NotEqual:
                    return "!=";
                default:
                    return "";
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // UseIndicator is a plain field, so this is where its change reaches the ConditionStr
            // rule.
            if (propertyName == "UseIndicator")
            {
                BusinessRules.CheckRules(ConditionStrProperty);
            }
            // Raised by NotifyAddressChanged when the resolved address differs from the cache.
            // Each read of Address below resolves it again and updates _address.
            if (propertyName == "Address")
            {
                if (Address != null)
                {
                    // Removing first prevents a second handler when the same address object is
                    // announced again.
                    Address.PropertyChanged -= Address_PropertyChanged;
                    Address.PropertyChanged += Address_PropertyChanged;
                }
                CheckAddressRule();
            }
        }

        protected override void OnPropertyChanged(IPropertyInfo propertyInfo)
        {
            base.OnPropertyChanged(propertyInfo);
            // Managed-property changes arrive here, and an Id change is forwarded as an IdText
            // change.
            if (propertyInfo == IdProperty)
            {
                OnPropertyChanged("IdText");
            }
        }

        internal void MarkClean()
        {
            // Clears the dirty state of both condition children as well as this object;
            // PropertyHasChanged relies on this to return a clean state fully to clean.
            BitConditionInfo.MarkClean();
            RangeConditionInfo.MarkClean();
            base.MarkClean();
        }
        #endregion

        #region 引用计数

        protected override void InitializeReferenceRelations(IList<FenviDor.Reference.ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Records that the relevance of each condition child depends on ConditionType and
            // IsErrorState, matching IsPropertyEffective below.
            referenceRelations.Add(new FenviDor.Reference.ReferenceRelationInfo(BitConditionInfoProperty, new IPropertyInfo[]
                                                                                                            {
                                                                                                                ConditionTypeProperty
                                                                                                                ,IsErrorStateProperty
                                                                                                            }));
            referenceRelations.Add(new FenviDor.Reference.ReferenceRelationInfo(RangeConditionInfoProperty, new IPropertyInfo[]
                                                                                                            {
                                                                                                                ConditionTypeProperty
                                                                                                                ,IsErrorStateProperty
                                                                                                            }));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Only the child matching ConditionType counts, and neither counts in an error state.
            // For example, in Range mode with IsErrorState false, RangeConditionInfo is effective
            // and BitConditionInfo is not.
            if (property == BitConditionInfoProperty)
                return ConditionType == StateConditionType.Bit && !IsErrorState;

            if (property == RangeConditionInfoProperty)
                return ConditionType == StateConditionType.Range && !IsErrorState;

            return base.IsPropertyEffective(property);
        }

        #endregion

        /// <summary>
        /// 页面指示灯地址变化时，通知依赖的各属性重新计算状态.
        /// </summary>
        public void NotifyAddressChanged()
        {
            // The bit condition is always told. The Address change is raised only when the
            // resolved address differs from the one last read through Address; reading Address in
            // that handler then brings the cache up to date.
            BitConditionInfo.NotifyAddressChanged();
            if (GetAddress() != _address)
            {
                OnPropertyChanged("Address");
            }
            
        }

        #region Fetch Operation

        public static StateInfo FetchAsChild(StateInfoDto stateInfoDto)
        {
            // DataPortal passes the DTO on to Child_Fetch.
            return DataPortal.FetchChild<StateInfo>(stateInfoDto);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        private void Child_Fetch(StateInfoDto stateInfoDto)
        {
            if (stateInfoDto == null)
                throw new ArgumentNullException("stateInfoDto");

            // Property checks are bypassed, so loading runs no rules and ConditionStr stays
            // exactly as stored until a later change re-runs its rule.
            using (BypassPropertyChecks)
            {
                Id = stateInfoDto.Id;
                ConditionType = stateInfoDto.ConditionType.FromDto();
                // A missing child DTO leaves that condition child unset rather than creating an
                // empty one.
                if (stateInfoDto.BitConditionInfo != null)
                {
                    BitConditionInfo = IndicatorBitConditionInfo.FetchAsChild(stateInfoDto.BitConditionInfo);
                }
                if (stateInfoDto.RangeConditionInfo != null)
                {
                    RangeConditionInfo = FenviDor.Models.HMI.WordConditionInfo.FetchAsChild(stateInfoDto.RangeConditionInfo);
                }

                Content = stateInfoDto.Content;
                BlinkType = stateInfoDto.BlinkType.FromDto();
                BlinkRate = stateInfoDto.BlinkRate;
                ConditionStr = stateInfoDto.ConditionStr;
                IsErrorState = stateInfoDto.IsErrorState;
                RegisterType = stateInfoDto.RegisterType.FromDto();
            }

            // Hooks ChildChanged once every value is loaded.
            OnFetched();
        }

        #endregion

        #region Save Operation

        public void Save(StateInfoDto stateInfoDto)
        {
            if (stateInfoDto == null)
                throw new ArgumentNullException("stateInfoDto");

            // Every persisted value is written into the given DTO. Child DTOs already present are
            // reused and created only when absent, and a missing condition child leaves that slot
            // of the DTO as it was. UseIndicator and the address are not written.
            stateInfoDto.Id = Id;
            stateInfoDto.ConditionType = ConditionType.ToDto();
            if (BitConditionInfo != null)
            {
                if (stateInfoDto.BitConditionInfo == null)
                {
                    stateInfoDto.BitConditionInfo = new IndicatorBitConditionInfoDto();
                }
                BitConditionInfo.Save(stateInfoDto.BitConditionInfo);
            }
            if (RangeConditionInfo != null)
            {
                if (stateInfoDto.RangeConditionInfo == null)
                {
                    stateInfoDto.RangeConditionInfo = new WordConditionInfoDto();
                }
                RangeConditionInfo.Save(stateInfoDto.RangeConditionInfo);
            }
            stateInfoDto.Content = Content;
            stateInfoDto.BlinkType = BlinkType.ToDto();
            stateInfoDto.BlinkRate = BlinkRate;
            stateInfoDto.ConditionStr = ConditionStr;
            stateInfoDto.IsErrorState = IsErrorState;
            stateInfoDto.RegisterType = RegisterType.ToDto();
        }

        #endregion

    }
}
