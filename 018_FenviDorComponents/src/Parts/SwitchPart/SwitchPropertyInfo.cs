/*
 * Holds a switch's settings (function enabled flag, child action list, tab order and map key with
 * their own enabled flags) as a CSLA child object loaded from and saved to a
 * SwitchPropertyInfoDto. Instances come from CreateAsChild or FetchAsChild, and every creation
 * path, including deserialization, ends in Init, which hooks the action list's CollectionChanged
 * event. A rule on SwitchFunctionIsEnabled checks this switch together with the parent
 * SwitchInfo's indicator, and a flag shared with CheckBothDisabledRules stops the two objects
 * re-checking each other endlessly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Serializable so the object survives the deserialization path that OnDeserialized handles.
    /// </summary>
    [Serializable]
    public class SwitchPropertyInfo: XmlModelBase<SwitchPropertyInfo>, FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.ISwitchPropertyModel
    {
        #region SwitchFunctionIsEnabled

        public static readonly PropertyInfo<bool> SwitchFunctionIsEnabledProperty = RegisterProperty<bool>(c => c.SwitchFunctionIsEnabled);

        public bool SwitchFunctionIsEnabled
        {
            get { return GetProperty(SwitchFunctionIsEnabledProperty); }
            set { SetProperty(SwitchFunctionIsEnabledProperty, value); }
        }

        #endregion

        #region ActionList

        /// <summary>
        /// Registered as a child relationship, so the list is managed by CSLA as part of this
        /// object's graph.
        /// </summary>
        public static readonly PropertyInfo<SwitchActionList> ActionListProperty = RegisterProperty<SwitchActionList>(
            c => c.ActionList,
            RelationshipTypes.Child);

        public SwitchActionList ActionList
        {
            get { return GetProperty(ActionListProperty); }
            set { SetProperty(ActionListProperty, value); }
        }

        #endregion

        #region TabOrder

        public static readonly PropertyInfo<bool> TabOrderIsEnabledProperty = RegisterProperty<bool>(c => c.TabOrderIsEnabled);

        public bool TabOrderIsEnabled
        {
            get { return GetProperty(TabOrderIsEnabledProperty); }
            set { SetProperty(TabOrderIsEnabledProperty, value); }
        }

        public static readonly PropertyInfo<int> TabOrderProperty = RegisterProperty<int>(c => c.TabOrder);

        public int TabOrder
        {
            get { return GetProperty(TabOrderProperty); }
            set { SetProperty(TabOrderProperty, value); }
        }

        #endregion

        #region MapKey

        public static readonly PropertyInfo<bool> MapkeyIsEnabledProperty = RegisterProperty<bool>(c => c.MapkeyIsEnabled);

        public bool MapkeyIsEnabled
        {
            get { return GetProperty(MapkeyIsEnabledProperty); }
            set { SetProperty(MapkeyIsEnabledProperty, value); }
        }

        public static readonly PropertyInfo<int> MapkeyProperty = RegisterProperty<int>(c => c.Mapkey);

        public int Mapkey
        {
            get { return GetProperty(MapkeyProperty); }
            set { SetProperty(MapkeyProperty, value); }
        }

        #endregion

        #region ActionList Json support
        /// <summary>
        /// Exposes the action list through the model interface as a plain enumerable of item
        /// models.
        /// </summary>
        IEnumerable<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.ISwitchActionListItemBaseModel> FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.ISwitchPropertyModel.ActionList { get { return ActionList; } }

        #endregion

        /// <summary>
        /// Private so that instances come only through the data portal factory methods.
        /// </summary>
        private SwitchPropertyInfo()
        {
            /* require use of factory methods */
        }

        public static SwitchPropertyInfo CreateAsChild()
        {
            return DataPortal.CreateChild<SwitchPropertyInfo>();
        }

        /// <summary>
        /// Defaults are set under BypassPropertyChecks so no rules fire mid-initialisation: a new
        /// switch starts enabled, with an empty action list and tab order 1.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                SwitchFunctionIsEnabled = true;
                ActionList = SwitchActionList.CreateAsChild();
                TabOrder = 1;
                Init();
            }
            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// Re-hooks the CollectionChanged handler on the deserialized list, since Init is the only
        /// place it is attached.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        private void Init()
        {
            ActionList.CollectionChanged+=ActionList_CollectionChanged;
        }

        /// <summary>
        /// Adding or removing items does not replace the list, so the Dependency rule alone would
        /// miss it; this re-runs the enable rule on every collection change.
        /// </summary>
        void ActionList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            BusinessRules.CheckRules(SwitchFunctionIsEnabledProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Attaches OnRule as a lambda rule to SwitchFunctionIsEnabled.
            var rule = new Lambda(SwitchFunctionIsEnabledProperty, OnRule);
            BusinessRules.AddRule(rule);

            // Replacing ActionList re-runs the rules of SwitchFunctionIsEnabled, because an empty
            // list counts as a disabled switch in OnRule.
            BusinessRules.AddRule(new Dependency(ActionListProperty,
                SwitchFunctionIsEnabledProperty));
        }

        /// <summary>
        /// Only acts when the parent is a SwitchInfo with an indicator; otherwise the rule passes
        /// without results.
        /// </summary>
        private static void OnRule(RuleContext c)
        {
            var me = ((SwitchPropertyInfo) c.Target);
            var switchInfo = me.Parent as SwitchInfo;
            if(switchInfo!=null)
            {
                var indicatorInfo = switchInfo.IndicatorProperty;
                if (indicatorInfo != null)
                {
                    // 确保，如果 indicator 也设置为禁用的话，
                    // 当前的 Switch 必须保持启用，
                    // switch 和 indicator 至少得启用一个!
                    if (!me._isCheckingBothDisabledRules)
                    {
                        // The flag is set before asking the indicator to re-check, so if that call
                        // returns into this object's CheckBothDisabledRules it exits at once;
                        // finally clears it even if the check throws.
                        try
                        {
                            me._isCheckingBothDisabledRules = true;
                            indicatorInfo.CheckBothDisabledRules();
                        }
                        finally
                        {
                            me._isCheckingBothDisabledRules = false;
                        }
                    }

                    // Example: an empty action list with the function enabled counts as disabled;
                    // if the indicator's UseIndicator is also false, an error is attached to
                    // SwitchFunctionIsEnabled.
                    if (me.ActionList.IsNullOrEmpty() || !me.SwitchFunctionIsEnabled)
                    {
                        if (!indicatorInfo.UseIndicator)
                            c.AddErrorResult(SwitchFunctionIsEnabledProperty,
                                StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.SwitchFunctionOrIndicatorMustNotBeDisabledBoth}"));
                    }
                }
            }
        }

        /// <summary>
        /// True only while OnRule is inside the indicator's cross-check.
        /// </summary>
        bool _isCheckingBothDisabledRules = false;

        /// <summary>
        /// Entry point for the indicator to re-run this switch's rule; skipped during this object's
        /// own cross-check to prevent mutual recursion.
        /// </summary>
        public void CheckBothDisabledRules()
        {
            if (_isCheckingBothDisabledRules)
                return;
            CheckRulesAndNotifyChanged(SwitchFunctionIsEnabledProperty);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // Only a change to SwitchFunctionIsEnabled triggers UpdateReferences; other properties
            // just get the base handling.
            if (property == SwitchFunctionIsEnabledProperty)
                UpdateReferences();
        }

        /// <summary>
        /// The action list counts as effective only while the switch function is enabled; all other
        /// properties defer to the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ActionListProperty)
                return SwitchFunctionIsEnabled;

            return base.IsPropertyEffective(property);
        }

        public static SwitchPropertyInfo FetchAsChild(SwitchPropertyInfoDto switchPropertyInfoDto)
        {
            return DataPortal.FetchChild<SwitchPropertyInfo>(switchPropertyInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(SwitchPropertyInfoDto switchPropertyInfoDto)
        {
            // A null transfer object is rejected before any property is touched.
            if(switchPropertyInfoDto==null)
                throw new ArgumentNullException("switchPropertyInfoDto");

            // Fields are copied without rule checks; OnFetched afterwards hooks the list events.
            using (BypassPropertyChecks)
            {
                SwitchFunctionIsEnabled = switchPropertyInfoDto.SwitchFunctionIsEnabled;
                // When the transfer object has no action list, an empty list is created.
                if (switchPropertyInfoDto.ActionList != null)
                    ActionList = SwitchActionList.FetchAsChild(switchPropertyInfoDto.ActionList);
                else
                    ActionList = SwitchActionList.CreateAsChild();
                TabOrderIsEnabled = switchPropertyInfoDto.TabOrderIsEnabled;
                TabOrder = switchPropertyInfoDto.TabOrder;
                MapkeyIsEnabled = switchPropertyInfoDto.MapkeyIsEnabled;
                Mapkey = switchPropertyInfoDto.Mapkey;
            }
            OnFetched();
        }

        /// <summary>
        /// Copies every setting back into the given transfer object; if ActionList is null the
        /// transfer object's list is left as it was.
        /// </summary>
        public void Save(SwitchPropertyInfoDto switchPropertyInfoDto)
        {
            if (switchPropertyInfoDto == null)
                throw new ArgumentNullException("switchPropertyInfoDto");

            switchPropertyInfoDto.SwitchFunctionIsEnabled = SwitchFunctionIsEnabled;
            if (ActionList != null)
            {
                // A missing target list is created with capacity for the current item count before
                // the items are written into it.
                if(switchPropertyInfoDto.ActionList==null)
                    switchPropertyInfoDto.ActionList = new List<SwitchActionListItemBaseDto>(ActionList.Count);
                ActionList.Save(switchPropertyInfoDto.ActionList);
            }
            switchPropertyInfoDto.TabOrderIsEnabled=TabOrderIsEnabled;
            switchPropertyInfoDto.TabOrder = TabOrder;
            switchPropertyInfoDto.MapkeyIsEnabled=MapkeyIsEnabled;
            switchPropertyInfoDto.Mapkey = Mapkey;
        }

        public System.Guid UniqueId { get; private set; }

        public string GraphicName { get; private set; }

        public GraphicType GraphicType { get; private set; }

        public string Comment { get; set; }

        public int ComponentId { get; private set; }
    }
}
