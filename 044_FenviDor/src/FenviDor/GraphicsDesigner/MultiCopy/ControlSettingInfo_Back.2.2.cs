/*
 * Implements a CSLA business object for editing a control setting's flags, addresses, macros,
 * audio and operation message, with validation through property rules. Attaching to or detaching
 * from a project context reruns the audio and macro rules. Changes inside child objects come back
 * as parent property-change notifications and as targeted rule rechecks. Each checked property
 * gets a Lambda rule that delegates to the shared RuleHandlers instance, and Dependency rules make
 * the toggle flags recheck the values they govern. PropertyHasChanged pushes EnableType and
 * IsRecordOperation into their child objects. InitializeReferenceRelations declares which flags
 * gate each tracked reference.
 */
namespace FenviDor.GraphicsDesigner.MultiCopy
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;

    using Torvoto;
    using FenviDor.Components;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Components.Parts.ControlSetting;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;

    /// <summary>
    /// 控制设置信息。
    /// <para>当前仅用于图元信息的编辑。</para>
    /// </summary>
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        #region Basic Operations
        #region OnReferenced
        /// <summary>
        /// After the shared reference setup, reruns the rules of the audio and both macro
        /// properties so their broken-rule state is recomputed against the newly attached project
        /// context.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            this.OnReferenced_Common(projectContext);

            this.CheckRules(AudioToPlayProperty);
            this.CheckRules(TriggerMacroAfterProperty);
            this.CheckRules(TriggerMacroBeforeProperty);
        }
        #endregion OnReferenced

        #region OnUnReferenced
        /// <summary>
        /// Mirrors OnReferenced: the same three properties are rechecked after detaching, so their
        /// results stop reflecting the released project.
        /// </summary>
        protected override void OnUnReferenced()
        {
            this.OnUnReferenced_Common();
            this.CheckRules(AudioToPlayProperty);
            this.CheckRules(TriggerMacroAfterProperty);
            this.CheckRules(TriggerMacroBeforeProperty);
        }
        #endregion OnUnReferenced

        #region Create Methods
        #region Child
        /// <summary>
        /// Creates the object as a child through the CSLA data portal; the explicit array makes the
        /// graphics sequence arrive as the single create argument.
        /// </summary>
        internal static ControlSettingInfo_Back CreateFromGraphics(IEnumerable<IGraphic> graphics)
        {
            return DataPortal.CreateChild<ControlSettingInfo_Back>(new object[] { graphics });
        }
        #endregion
        #endregion Create Methods

        #region OnChildChanged
        /// <summary>
        /// Turns edits inside child objects into change notifications for the owning parent
        /// property, so bindings on the parent refresh. Address children are matched by reference,
        /// while title and visibility children are matched by type.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (e.ChildObject == this.OperationMsg)
            {
                this.FirePropertyChanged(OperationMsgProperty);
            }

            // A change in any TitleSettingContentInfo child is reported as an OperationMsg change.
            if (e.ChildObject is TitleSettingContentInfo)
            {
                this.FirePropertyChanged(OperationMsgProperty);
            }

            // A visibility child change is reported as an EnableType change, which follows the
            // EnableType and VisibilityInfo link noted above AddBusinessRules.
            if (e.ChildObject is GraphicsVisibilityInfo)
            {
                this.FirePropertyChanged(EnableTypeProperty);
            }

            // These tests are independent ifs rather than else-ifs, so one event raises every
            // notification whose test matches.
            if (e.ChildObject == this.BeforeBitAddress)
            {
                this.FirePropertyChanged(BeforeBitAddressProperty);
            }

            if (e.ChildObject == this.BeforeWordAddress)
            {
                this.FirePropertyChanged(BeforeWordAddressProperty);
            }

            if (e.ChildObject == this.AfterBitAddress)
            {
                this.FirePropertyChanged(AfterBitAddressProperty);
            }

            if (e.ChildObject == this.AfterWordAddress)
            {
                this.FirePropertyChanged(AfterWordAddressProperty);
            }
        }
        #endregion
        #endregion Basic Operations

        #region Business Logic
        #region Helpers

        #region AddReferenceDependencyProperties
        /// <summary>
        /// Subscribes rule rechecks to property changes inside VisibilityInfo and the four address
        /// children. Those children must be non-null when this runs, and each call adds another
        /// subscription, so a second call makes every change recheck twice.
        /// </summary>
        private void AttachAddressHandlers()
        {
            this.VisibilityInfo.PropertyChanged += this.OnVisibilityInfoChanged;
            this.BeforeBitAddress.PropertyChanged += this.OnBeforeBitAddressChanged;
            this.BeforeWordAddress.PropertyChanged += this.OnBeforeWordAddressChanged;
            this.AfterBitAddress.PropertyChanged += this.OnAfterBitAddressChanged;
            this.AfterWordAddress.PropertyChanged += this.OnAfterWordAddressChanged;
        }

        /// <summary>
        /// Each handler ignores its sender and arguments and reruns only the rules of the matching
        /// parent property.
        /// </summary>
        void OnBeforeBitAddressChanged(object sender, PropertyChangedEventArgs e)
        {
            this.CheckRules(BeforeBitAddressProperty);
        }
        void OnBeforeWordAddressChanged(object sender, PropertyChangedEventArgs e)
        {
            this.CheckRules(BeforeWordAddressProperty);
        }
        void OnAfterBitAddressChanged(object sender, PropertyChangedEventArgs e)
        {
            this.CheckRules(AfterBitAddressProperty);
        }
        void OnAfterWordAddressChanged(object sender, PropertyChangedEventArgs e)
        {
            this.CheckRules(AfterWordAddressProperty);
        }
        void OnVisibilityInfoChanged(object sender, PropertyChangedEventArgs e)
        {
            this.CheckRules(VisibilityInfoProperty);
        }
        #endregion
        /// <summary>
        /// Raises a change notification that names no specific property, which bindings treat as
        /// every property having changed.
        /// </summary>
        public void Refresh()
        {
            this.OnUnknownPropertyChanged();
        }
  
        /// <summary>
        /// Public wrappers that let outside callers trigger the protected BusinessRules checks,
        /// either for all properties or for one.
        /// </summary>
        public void CheckRules()
        {
            this.BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            this.BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// Goes through PropertyHasChanged rather than CheckRules, so KeyId is also marked dirty
        /// and a change notification is raised along with the rule check.
        /// </summary>
        public void CheckKeyIdRule()
        {
            this.PropertyHasChanged(KeyIdProperty);
        }
            
        // 联动:   EnableType与VisibilityInfo.IsValid
        #region AddBusinessRules
        protected override void AddBusinessRules()
        {
            // Base rules are registered first, then one Lambda rule for each validated property.
            base.AddBusinessRules();

            this.AddBeforeBitAddressRule();
            this.AddBeforeWordAddressRule();
            this.AddAfterBitAddressRule();
            this.AddAfterWordAddressRule();
            this.AddKeyIdRule();
            this.AddAudioToPlayRule();
            this.AddTriggerMacroRules();
            this.AddOperationMsgRule();

            // Each CSLA Dependency reruns the second property's rules whenever the first changes.
            // For example, toggling PlaySound rechecks AudioToPlay, so its result follows the new
            // flag.
            this.BusinessRules.AddRule(new CommonRules.Dependency(IsTriggerMacroBeforeProperty, TriggerMacroBeforeProperty));
            this.BusinessRules.AddRule(new CommonRules.Dependency(IsTriggerMacroAfterProperty, TriggerMacroAfterProperty));
            this.BusinessRules.AddRule(new CommonRules.Dependency(IsRecordOperationProperty, OperationMsgProperty));
            this.BusinessRules.AddRule(new CommonRules.Dependency(PlaySoundProperty, AudioToPlayProperty));
            this.BusinessRules.AddRule(new CommonRules.Dependency(IsUseKeyboardProperty, KeyIdProperty));

            // Changing IsEnabled reruns the rules of all eight listed properties at once, because
            // each of them is gated by that flag.
            this.BusinessRules.AddRule(new CommonRules.Dependency(IsEnabledProperty, 
                BeforeBitAddressProperty, BeforeWordAddressProperty,
                AfterBitAddressProperty, AfterWordAddressProperty,
                AudioToPlayProperty, 
                TriggerMacroAfterProperty, TriggerMacroBeforeProperty,
                OperationMsgProperty));

            // EnableType is validated by its own handler and has no Dependency entry; visibility
            // changes reach it through OnChildChanged instead.
            Lambda rule = new Lambda(EnableTypeProperty, RuleHandlers.Instance.CheckEnableType);
            this.BusinessRules.AddRule(rule);
        }
        #endregion AddBusinessRules

        #region Add Rules for Properties
        /// <summary>
        /// Each Add method pairs one property with a handler from the RuleHandlers singleton.
        /// BusinessRules keeps the rule object and runs it whenever that property's rules are
        /// checked.
        /// </summary>
        private void AddAudioToPlayRule()
        {
            Lambda rule = new Lambda(AudioToPlayProperty, RuleHandlers.Instance.CheckAudioToPlay);
            this.BusinessRules.AddRule(rule);
        }

        private void AddOperationMsgRule()
        {
            Lambda rule = new Lambda(OperationMsgProperty, RuleHandlers.Instance.CheckOperationMsg);
            this.BusinessRules.AddRule(rule);
        }

        private void AddTriggerMacroRules()
        {
            Lambda rule = new Lambda(TriggerMacroBeforeProperty, RuleHandlers.Instance.CheckTriggerMacroBefore);
            this.BusinessRules.AddRule(rule);

            rule = new Lambda(TriggerMacroAfterProperty, RuleHandlers.Instance.CheckTriggerMacroAfter);
            this.BusinessRules.AddRule(rule);
        }

        private void AddBeforeBitAddressRule()
        {
            // BeforeBitAddress uses the general CheckAddressNotEmpty handler, while the other
            // three addresses each have a dedicated handler.
            Lambda rule = new Lambda(BeforeBitAddressProperty, RuleHandlers.Instance.CheckAddressNotEmpty);
            this.BusinessRules.AddRule(rule);
        }

        private void AddBeforeWordAddressRule()
        {
            Lambda rule = new Lambda(BeforeWordAddressProperty, RuleHandlers.Instance.CheckBeforeWordAddress);
            this.BusinessRules.AddRule(rule);
        }

        private void AddAfterBitAddressRule()
        {
            Lambda rule = new Lambda(AfterBitAddressProperty, RuleHandlers.Instance.CheckAfterBitAddress);
            this.BusinessRules.AddRule(rule);
        }

        private void AddAfterWordAddressRule()
        {
            Lambda rule = new Lambda(AfterWordAddressProperty, RuleHandlers.Instance.CheckAfterWordAddress);
            this.BusinessRules.AddRule(rule);
        }

        private void AddKeyIdRule()
        {
            Lambda rule = new Lambda(KeyIdProperty, RuleHandlers.Instance.CheckKeyId);
            this.BusinessRules.AddRule(rule);
        }
        #endregion Add Rules for Properties

        #region PropertyHasChanged
        /// <summary>
        /// The base call runs first, so rules, dirty state and notification are updated before the
        /// children are synced. For example, setting EnableType to VisibilityEnable sets
        /// VisibilityInfo.IsEnabled to true, and any other value sets it to false.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            if (property == EnableTypeProperty)
            {
                this.VisibilityInfo.IsEnabled = this.EnableType == ControlSettingsEnableType.VisibilityEnable;
            }
            else if (property == IsRecordOperationProperty)
            {
                // Hands the new IsRecordOperation value to OperationMsg's text-library id check so
                // that the child's rule result follows the flag.
                this.OperationMsg.CheckTextLibIdRule(this.IsRecordOperation);
            }
        }
        #endregion
        
        #region InitializeReferencePropertyRelations
        /// <summary>
        /// Each entry lists a reference-holding property, the properties that govern it, and its
        /// reference type. BeforeBitAddress, for instance, is governed by IsNoticeBitAddressBefore
        /// and IsEnabled and is typed as an address. VisibilityInfo is the only entry registered
        /// with a null reference type.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(VisibilityInfoProperty, new IPropertyInfo[] { EnableTypeProperty, IsEnabledProperty }, null));//EnableType改变时需要改变VisibilityInfo.IsValid
            referenceRelations.Add(new ReferenceRelationInfo(BeforeBitAddressProperty, new IPropertyInfo[] { IsNoticeBitAddressBeforeProperty, IsEnabledProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AfterBitAddressProperty, new IPropertyInfo[] { IsNoticeBitAddressAfterProperty, IsEnabledProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(BeforeWordAddressProperty, new IPropertyInfo[] { IsNoticeWordAddressBeforeProperty, IsEnabledProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AfterWordAddressProperty, new IPropertyInfo[] { IsNoticeWordAddressAfterProperty, IsEnabledProperty }, ReferenceTypes.Address));
            // The macro and audio entries pair each library reference with its own toggle plus
            // IsEnabled, matching the Dependency rules registered in AddBusinessRules.
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroBeforeProperty, new IPropertyInfo[] { IsTriggerMacroBeforeProperty, IsEnabledProperty }, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroAfterProperty, new IPropertyInfo[] { IsTriggerMacroAfterProperty, IsEnabledProperty }, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(AudioToPlayProperty, new IPropertyInfo[] { PlaySoundProperty, IsEnabledProperty }, ReferenceTypes.AudioLib));
        }
        #endregion
        #endregion
        #endregion Business Logic
    }
}
