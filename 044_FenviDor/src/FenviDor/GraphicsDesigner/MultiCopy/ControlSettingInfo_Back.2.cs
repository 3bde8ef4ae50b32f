/*
 * Keeps the rule state of a multi-copy control-setting model in step with its switches, its child
 * objects and the project that references it. AddBusinessRules registers one validator delegate
 * per guarded property, plus Dependency rules so that flipping a switch such as IsEnabled,
 * PlaySound or IsUseKeyboard reruns the rules of the properties it guards. PropertyHasChanged
 * pushes EnableType and IsRecordOperation down into VisibilityInfo and OperationMsg.
 * OnChildChanged and the PropertyChanged handlers carry edits made inside those children back up
 * as the owning property's change or rule check. OnReferenced and OnUnReferenced recheck the
 * reference-bearing rules when the parent entity gains or loses references, and
 * InitializeReferenceRelations declares which properties hold such references and which switches
 * gate them.
 */
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Reference;
using FenviDor.Components;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Models.HMI;
using FenviDor.Models;
using FenviDor.Model;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Project;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        /// <summary>
        /// 该方法在父级实体被引用时执行。
        /// </summary>
		/// <param name="projectContext"> 当前所在的项目实体。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // VisibilityInfo is told about the project first. Afterwards, only the macro rules
            // whose switch is on are rechecked, and the audio rule is rechecked here only while
            // PlaySound is set.
            VisibilityInfo.OnReferenced(projectContext);
            if(IsTriggerMacroBefore)
            {
                BusinessRules.CheckRules(TriggerMacroBeforeProperty);
            }
            if(IsTriggerMacroAfter)
            {
                BusinessRules.CheckRules(TriggerMacroAfterProperty);
            }
            if(PlaySound)
            {
                BusinessRules.CheckRules(AudioToPlayProperty);
            }
        }

        /// <summary>
        /// 该方法在父级实体未被任何实体引用时执行。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnUnReferenced()
        {
            // Only while the keyboard switch is on, a change notification for IsUseKeyboard is
            // raised so listeners re-read it even though its value has not changed; no rule is
            // checked for it here.
            if(IsUseKeyboard)
            {
                OnPropertyChanged(IsUseKeyboardProperty);
            }
            // The macro rules are rechecked after-then-before here, the reverse of OnReferenced;
            // each call covers only its own property, so the order does not change the result.
            if(IsTriggerMacroAfter)
            {
                BusinessRules.CheckRules(TriggerMacroAfterProperty);
            }
            if(IsTriggerMacroBefore)
            {
                BusinessRules.CheckRules(TriggerMacroBeforeProperty);
            }
            // Unlike OnReferenced, the audio rule is rechecked whether or not PlaySound is set.
            BusinessRules.CheckRules(AudioToPlayProperty);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ControlSettingInfo_Back CreateFromGraphics(IEnumerable<IGraphic> graphics)
        {
            // Builds the object through CSLA's child-create path on the data portal, passing the
            // graphics collection as the single argument.
            return DataPortal.CreateChild<ControlSettingInfo_Back>(graphics);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base call comes first so CSLA's own child-change handling runs before the mapped
            // notifications below.
            base.OnChildChanged(e);
            // The tests are separate ifs, not else-ifs, so a child matching several of them raises
            // several notifications; the OperationMsg and address children are matched by
            // reference, while the title and visibility children are matched by type.
            if(e.ChildObject == OperationMsg)
            {
                OnPropertyChanged(OperationMsgProperty);
            }
            // Any TitleSettingContentInfo child is reported as a change of OperationMsg rather
            // than of a property of its own.
            if(e.ChildObject is TitleSettingContentInfo)
            {
                OnPropertyChanged(OperationMsgProperty);
            }
            // A change inside a visibility child surfaces as an EnableType change, the reverse
            // direction of PropertyHasChanged, which writes EnableType into
            // VisibilityInfo.IsVisible.
            if(e.ChildObject is GraphicsVisibilityInfo)
            {
                OnPropertyChanged(EnableTypeProperty);
            }
            if(e.ChildObject == BeforeBitAddress)
            {
                OnPropertyChanged(BeforeBitAddressProperty);
            }
            if(e.ChildObject == BeforeWordAddress)
            {
                OnPropertyChanged(BeforeWordAddressProperty);
            }
            if(e.ChildObject == AfterBitAddress)
            {
                OnPropertyChanged(AfterBitAddressProperty);
            }
            if(e.ChildObject == AfterWordAddress)
            {
                OnPropertyChanged(AfterWordAddressProperty);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SubscribePropertyChanges()
        {
            // Each handler attached here reruns only the rules of the property that owns that
            // child, whatever property of the child changed; all five children must be non-null
            // when this runs, or the subscription throws.
            VisibilityInfo.PropertyChanged += OnVisibilityInfoChanged;
            BeforeBitAddress.PropertyChanged += OnBeforeBitAddressChanged;
            BeforeWordAddress.PropertyChanged += OnBeforeWordAddressChanged;
            AfterBitAddress.PropertyChanged += OnAfterBitAddressChanged;
            AfterWordAddress.PropertyChanged += OnAfterWordAddressChanged;
        }

        /// <summary>
        /// 在后置地址属性发生变化时应用对应的规则检查。
        /// </summary>
        /// <param name="sender"> 事件的发送者。 </param>
        /// <param name="e"> 事件参数。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnAfterWordAddressChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {    
            // Whatever property of the child changed, only the rules on AfterWordAddressProperty
            // are rerun, with no other properties touched.
            BusinessRules.CheckRules(AfterWordAddressProperty);
        }

        /// <summary>
        /// 在后置地址属性发生变化时应用对应的规则检查。
        /// </summary>
        /// <param name="sender"> 事件的发送者。 </param>
        /// <param name="e"> 事件参数。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnAfterBitAddressChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {    
            BusinessRules.CheckRules(AfterBitAddressProperty);
        }

        /// <summary>
        /// 在前置地址属性发生变化时应用对应的规则检查。
        /// </summary>
        /// <param name="sender"> 事件的发送者。 </param>
        /// <param name="e"> 事件参数。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnBeforeWordAddressChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {    
            BusinessRules.CheckRules(BeforeWordAddressProperty);
        }

		/// <summary>
        /// 在前置地址属性发生变化时应用对应的规则检查。
        /// </summary>
        /// <param name="sender"> 事件的发送者。 </param>
        /// <param name="e"> 事件参数。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnBeforeBitAddressChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {    
            BusinessRules.CheckRules(BeforeBitAddressProperty);
        }

        /// <summary>
        /// 在图形可见性属性发生变化时应用对应的规则检查。
        /// </summary>
        /// <param name="sender"> 事件的发送者。 </param>
        /// <param name="e"> 事件参数。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnVisibilityInfoChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the rules on VisibilityInfoProperty are rerun here, whichever property inside
            // the visibility child raised the event.
            BusinessRules.CheckRules(VisibilityInfoProperty);
        }
        
        /// <summary>
        /// 刷新该实体对象。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Refresh()
        {
            // Signals bound views that every property may have changed, without running any rule.
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// 应用所有规则检查。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CheckRules()
        {
            // Reruns every rule registered in AddBusinessRules, unlike the overload below, which
            // is limited to one property and the properties that depend on it.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 应用指定的属性相关的规则检查。
        /// </summary>
        /// <param name="property"> 属性标识。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CheckRules(IPropertyInfo property)
        {
            // Runs the rules on the given property and, through the Dependency rules, those of the
            // properties it drives; for example, passing IsEnabledProperty also reruns the rules
            // of the eight properties listed in its Dependency.
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// 应用属性<see cref="ControlSettingInfo_Back.KeyIdProperty"/>上注册的规则检查。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CheckKeyIdRule()
        {
            BusinessRules.CheckRules(KeyIdProperty);
        }

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void AddBusinessRules()
        {
            // The base rules come first, then each helper attaches one delegate from the shared
            // ControlSettingRuleValidator instance to its property.
            base.AddBusinessRules();
            AddBeforeBitAddressRule();
            AddBeforeWordAddressRule();
            AddAfterBitAddressRule();
            AddAfterWordAddressRule();
            AddKeyIdRule();
            AddAudioToPlayRule();
            AddTriggerMacroRules();
            AddOperationMsgRule();
            // A Dependency makes a rule check on the first property also check the second, so
            // turning the before-macro switch on or off revalidates the chosen before macro.
            BusinessRules.AddRule(new Dependency(IsTriggerMacroBeforeProperty, TriggerMacroBeforeProperty));
            BusinessRules.AddRule(new Dependency(IsTriggerMacroAfterProperty, TriggerMacroAfterProperty));
            BusinessRules.AddRule(new Dependency(IsRecordOperationProperty, OperationMsgProperty));
            BusinessRules.AddRule(new Dependency(PlaySoundProperty, AudioToPlayProperty));
            BusinessRules.AddRule(new Dependency(IsUseKeyboardProperty, KeyIdProperty));
            // IsEnabled drives eight properties: the four addresses, the audio, both macros and
            // the operation message. Toggling it therefore revalidates all of them in one step.
            BusinessRules.AddRule(new Dependency(IsEnabledProperty, BeforeBitAddressProperty, BeforeWordAddressProperty, AfterBitAddressProperty, AfterWordAddressProperty, AudioToPlayProperty, TriggerMacroAfterProperty, TriggerMacroBeforeProperty, OperationMsgProperty));
            // EnableType is validated by the enable-condition delegate; it has no Dependency of
            // its own, so it is rechecked when EnableType itself changes.
            Lambda rule = new Lambda(EnableTypeProperty, ControlSettingRuleValidator.Instance.ValidateEnableCondition);
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 任一属性发生变化时将触发此方法执行。
        /// </summary>
        /// <param name="property"> 属性标识。 </param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base call runs first, and only then are the children synchronised below.
            base.PropertyHasChanged(property);
            if(property == EnableTypeProperty)
            {
                // IsVisible is true only when EnableType equals
                // ControlSettingsEnableType.Visibility; every other value writes false, so
                // switching away from Visibility hides the child.
                VisibilityInfo.IsVisible = EnableType == ControlSettingsEnableType.Visibility;
            }
            if(property == IsRecordOperationProperty)
            {
                // OperationMsg.IsEnabled mirrors the IsRecordOperation switch directly: true
                // enables it and false disables it.
                OperationMsg.IsEnabled = IsRecordOperation;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddAudioToPlayRule()
        {
            // The audio delegate reruns whenever PlaySound or IsEnabled changes, through the
            // Dependencies in AddBusinessRules.
            Lambda rule = new Lambda(AudioToPlayProperty, ControlSettingRuleValidator.Instance.ValidateAudioToPlay);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddOperationMsgRule()
        {
            // The operation message delegate also reruns on IsRecordOperation or IsEnabled
            // changes, and OnChildChanged raises OperationMsg changes from its title children.
            Lambda rule = new Lambda(OperationMsgProperty, ControlSettingRuleValidator.Instance.ValidateOperationMsg);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTriggerMacroRules()
        {
            // Each macro property gets its own delegate, before and after, so an error on one does
            // not mark the other.
            Lambda rule = new Lambda(TriggerMacroBeforeProperty, ControlSettingRuleValidator.Instance.ValidateTriggerMacroBefore);
            BusinessRules.AddRule(rule);
            rule = new Lambda(TriggerMacroAfterProperty, ControlSettingRuleValidator.Instance.ValidateTriggerMacroAfter);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddBeforeBitAddressRule()
        {
            // Each of the four address properties is bound to a different method of the validator:
            // ValidateAddress here, then CheckAddresses, CheckWordAddresses and
            // CheckAfterAddresses in the helpers below.
            Lambda rule = new Lambda(BeforeBitAddressProperty, ControlSettingRuleValidator.Instance.ValidateAddress);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddBeforeWordAddressRule()
        {
            Lambda rule = new Lambda(BeforeWordAddressProperty, ControlSettingRuleValidator.Instance.CheckAddresses);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddAfterBitAddressRule()
        {
            // AfterBitAddress is bound to CheckWordAddresses, as written, not to a bit-specific
            // method.
            Lambda rule = new Lambda(AfterBitAddressProperty, ControlSettingRuleValidator.Instance.CheckWordAddresses);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddAfterWordAddressRule()
        {
            Lambda rule = new Lambda(AfterWordAddressProperty, ControlSettingRuleValidator.Instance.CheckAfterAddresses);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddKeyIdRule()
        {
            // KeyId is validated by CheckKeyboardAndMacro, and the IsUseKeyboard Dependency reruns
            // this delegate when the switch changes.
            Lambda rule = new Lambda(KeyIdProperty, ControlSettingRuleValidator.Instance.CheckKeyboardAndMacro);
            BusinessRules.AddRule(rule);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Base relations are added first, then one entry for each referencing property of this
            // class, eight in all.
            base.InitializeReferenceRelations(referenceRelations);
            // The visibility entry is gated by EnableType and IsEnabled and, unlike the entries
            // below, passes no ReferenceTypes category.
            referenceRelations.Add(new ReferenceRelationInfo(VisibilityInfoProperty, new IPropertyInfo[]{EnableTypeProperty,IsEnabledProperty}));
            // Each address entry pairs the address with its own notice switch and IsEnabled, under
            // the Address category.
            referenceRelations.Add(new ReferenceRelationInfo(BeforeBitAddressProperty, new PropertyInfo<bool>[]{IsNoticeBitAddressBeforeProperty,IsEnabledProperty},ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AfterBitAddressProperty, new PropertyInfo<bool>[]{IsNoticeBitAddressAfterProperty,IsEnabledProperty},ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(BeforeWordAddressProperty, new PropertyInfo<bool>[]{IsNoticeWordAddressBeforeProperty,IsEnabledProperty},ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AfterWordAddressProperty, new PropertyInfo<bool>[]{IsNoticeWordAddressAfterProperty,IsEnabledProperty},ReferenceTypes.Address));
            // The macro and audio entries follow the same pattern, pairing each with its own
            // switch and IsEnabled, under the MacroLib and AudioLib categories respectively.
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroBeforeProperty, new PropertyInfo<bool>[]{IsTriggerMacroBeforeProperty,IsEnabledProperty},ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroAfterProperty, new PropertyInfo<bool>[]{IsTriggerMacroAfterProperty,IsEnabledProperty},ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(AudioToPlayProperty, new PropertyInfo<bool>[]{PlaySoundProperty,IsEnabledProperty},ReferenceTypes.AudioLib));
        }
    }
}
