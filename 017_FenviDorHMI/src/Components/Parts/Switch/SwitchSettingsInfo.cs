/*
 * Holds a component's editable switch settings: whether a switch is used and, if so, its list of
 * actions, built on CSLA properties and business rules. Load copies stored data into the
 * properties with property checks bypassed, then runs the rules once. Changing UseSwitch runs
 * UseSwitchRule, which sets ActionList to null or to a list rebuilt from the actions cached in
 * _preActions. As a result, switching off and on again keeps the earlier actions. ActionListRule
 * reports an error whenever the switch is used but has no actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Core.Extensions;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction;
using FenviDor.Hmi.Components.Parts.Switch.RecipeTransferSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction;
using FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Model;

// ReSharper disable once CheckNamespace
namespace FenviDor.Hmi.Components.Parts.Switch
{

    /// <inheritdoc />
    public class SwitchSettingsInfo : DataModelBase<SwitchSettingsInfo, SwitchSettingsData>
    {

        /// <summary>
        /// Used by Load and by UseSwitchRule to resolve new SwitchActionInfoList instances.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// 缓存上次动作
        /// </summary>
        private List<ISwitchActionBase> _preActions;

        /// <summary>
        /// 设备服务。
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        /// <summary>
        /// 变量标签服务。
        /// </summary>
        public IAddressLabelService AddressLabelService { get; private set; }

        public SwitchSettingsInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public static readonly PropertyInfo<bool> UseSwitchProperty = RegisterProperty<bool>(c => c.UseSwitch);

        /// <summary>
        /// 使用开关？
        /// </summary>
        public bool UseSwitch
        {
            get { return GetProperty(UseSwitchProperty); }
            set { SetProperty(UseSwitchProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the action list is managed as a CSLA child of
        /// this object.
        /// </summary>
        public static readonly PropertyInfo<SwitchActionInfoList> ActionListProperty = RegisterProperty<SwitchActionInfoList>(c => c.ActionList, RelationshipTypes.Child);

        /// <summary>
        /// 可为null
        /// </summary>
        [CanBeNull]
        public SwitchActionInfoList ActionList
        {
            get { return GetProperty(ActionListProperty); }
            set { SetProperty(ActionListProperty, value); }
        }



        /// <summary>
        /// Both services are stored before the list is loaded because UseSwitchRule reads them
        /// later to load the list it builds when the switch is turned on.
        /// </summary>
        public SwitchSettingsInfo Load([NotNull]SwitchSettingsData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                UseSwitch = data.UseSwitch;
                // When the switch is off or the data has no list, ActionList is left unset and
                // _preActions stays null, so a later switch-on starts from an empty list.
                if (data.UseSwitch && data.ActionList != null)
                {
                    ActionList = _resolver.Resolve<SwitchActionInfoList>().Load(data.ActionList, deviceService, addressLabelService);
                    // Copies the loaded actions into a separate List, so the cache is not the same
                    // object as ActionList.
                    _preActions = ActionList?.ToList();
                }
            }
            // Runs after the bypass scope ends, so a used switch with a null or empty list gets
            // the ActionListRule error right after loading.
            CheckRule();
            return this;
        }
        /// <summary>
        /// Runs the object's business rules; UseSwitchRule opts out of this path, and
        /// ActionListRule takes part.
        /// </summary>
        public void CheckRule()
        {
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new UseSwitchRule());
            BusinessRules.AddRule(new ActionListRule());
        }

        private class UseSwitchRule : PropertyRule
        {
            public UseSwitchRule() : base(UseSwitchProperty)
            {
                // Runs only when UseSwitch changes, never through CheckRules, so Load's CheckRule
                // call leaves the loaded ActionList alone. Listing ActionList as affected makes
                // ActionListRule re-check the new value.
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
                AffectedProperties.Add(ActionListProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var info = (SwitchSettingsInfo)context.Target;
                // Example: with three actions, setting UseSwitch to false caches those three and
                // sets ActionList to null. Setting it back to true loads an empty list and adds
                // the same three action objects again.
                if (info.UseSwitch)
                {
                    // The empty data list gives a new list with no items, built with the services
                    // that Load stored.
                    var value = info._resolver.Resolve<SwitchActionInfoList>().Load(new SwitchActionDataList(), info.DeviceService, info.AddressLabelService);
                    if (info._preActions != null)
                    {
                        foreach (var action in info._preActions)
                        {
                            value.Add(action);
                        }
                    }
                    info.AddOutValueAndSyncData(context, ActionListProperty, value);
                }
                else
                {
                    info._preActions = info.ActionList?.ToList();
                    info.AddOutValueAndSyncData(context, ActionListProperty, null);
                }
            }
        }

        private class ActionListRule : PropertyRule
        {
            public ActionListRule() : base(ActionListProperty)
            {
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = true;
            }

            protected override void Execute(RuleContext context)
            {
                var info = (SwitchSettingsInfo)context.Target;
                if (info.UseSwitch)
                {
                    var actionList = info.ActionList;
                    // The null-conditional Any yields null for a missing list, so both a null and
                    // an empty list fail this test and add the error.
                    if (actionList?.Any() != true)
                    {
                        // The error text is read from the Switch_ActionsCannotBeNull resource
                        // through StringParser.
                        context.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:Switch_ActionsCannotBeNull}"));
                    }
                }
            }
        }

    }

}
