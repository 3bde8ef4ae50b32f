/*
 * Models which kinds of condition are in force: user level, user permission and logic control.
 * Each kind is an on/off flag paired with a lazily loaded child condition object. Load copies the
 * flags from EffectiveConditionData and resolves and loads a child only for the flags that are on.
 * After that, flipping a flag runs its rule: switching it off parks the child in a private field
 * and clears the property, and switching it on restores the parked child or builds an empty one.
 * Flag changes are passed up to the parent ConditionControlInfo, and the logic-control child is
 * re-validated so that it holds at least one item.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.LogicControlCondition;
using FenviDor.Hmi.Components.Common.UserLevelSelector;
using FenviDor.Hmi.Components.Common.UserPermissionSelector;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Model;
using FenviDor.Services.Fs;
using System;
using System.Linq;

namespace FenviDor.Hmi.Components.Common.ConditionControl
{
	public class EffectiveConditionInfo:DataModelBase<EffectiveConditionInfo,EffectiveConditionData>
	{
		private readonly IDependencyResolver _resolver;
		/// <summary>
		/// These hold the child removed when its flag was last switched off, so switching the flag
		/// on again restores the earlier settings instead of a blank condition.
		/// </summary>
		private UserLevelConditionInfo _preUserLevelCondition;
		private UserPermissionConditionInfo _preUserPermissionCondition;
		private LogicControlConditionInfo _preLogicControlCondition;

		public EffectiveConditionInfo([NotNull] IDependencyResolver resolver)
		{
			_resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
		}

		public static readonly PropertyInfo<bool> IsUserLevelProperty = RegisterProperty<bool>(c => c.IsUserLevel);
		public bool IsUserLevel
		{
			get => GetProperty(IsUserLevelProperty);
			set => SetProperty(IsUserLevelProperty, value);
		}

		/// <summary>
		/// Null whenever IsUserLevel is false, both after Load and after the flag's rule has run.
		/// </summary>
		public static readonly PropertyInfo<UserLevelConditionInfo> UserLevelConditionProperty = RegisterProperty<UserLevelConditionInfo>(c => c.UserLevelCondition, RelationshipTypes.LazyLoad);
		[CanBeNull]
		public UserLevelConditionInfo UserLevelCondition
		{
			get => GetProperty(UserLevelConditionProperty);
			set => SetProperty(UserLevelConditionProperty, value);
		}

		public static readonly PropertyInfo<bool> IsUserPermissionProperty = RegisterProperty<bool>(c => c.IsUserPermission);
		public bool IsUserPermission
		{
			get => GetProperty(IsUserPermissionProperty);
			set => SetProperty(IsUserPermissionProperty, value);
		}

		public static readonly PropertyInfo<UserPermissionConditionInfo> UserPermissionConditionProperty = RegisterProperty<UserPermissionConditionInfo>(c => c.UserPermissionCondition, RelationshipTypes.LazyLoad);
		[CanBeNull]
		public UserPermissionConditionInfo UserPermissionCondition
		{
			get => GetProperty(UserPermissionConditionProperty);
			set => SetProperty(UserPermissionConditionProperty, value);
		}

		public static readonly PropertyInfo<bool> IsLogicControlProperty = RegisterProperty<bool>(c => c.IsLogicControl);
		public bool IsLogicControl
		{
			get => GetProperty(IsLogicControlProperty);
			set => SetProperty(IsLogicControlProperty, value);
		}

		public static readonly PropertyInfo<LogicControlConditionInfo> LogicControlConditionProperty = RegisterProperty<LogicControlConditionInfo>(c => c.LogicControlCondition, RelationshipTypes.LazyLoad);
		[CanBeNull]
		public LogicControlConditionInfo LogicControlCondition
		{
			get => GetProperty(LogicControlConditionProperty);
			set => SetProperty(LogicControlConditionProperty, value);
		}

		public IDeviceService DeviceService { get; private set; }
		public IAddressLabelService AddressLabelService { get; private set; }

		public EffectiveConditionInfo Load([NotNull] EffectiveConditionData data, [NotNull] IDeviceService deviceService,
			[NotNull] IAddressLabelService addressLabelService)
		{
			
			Data = data ?? throw new ArgumentNullException(nameof(data));
			// The services are stored without null checks; IsLogicControlRule later passes them to
			// any new logic-control child it builds.
			DeviceService = deviceService;
			AddressLabelService = addressLabelService;
			// Rules are bypassed here, so the flag rules do not fire while loading. The flags are
			// assigned first because the if statements below read them back through the
			// properties.
			using (BypassPropertyChecks)
			{
				IsUserLevel = data.IsUserLevel;
				IsUserPermission = data.IsUserPermission;
				IsLogicControl = data.IsLogicControl;
				if (IsUserLevel)
				{
					UserLevelCondition = _resolver.Resolve<UserLevelConditionInfo>().Load(data.UserLevelCondition);
				}

				if (IsUserPermission)
				{
					UserPermissionCondition = _resolver.Resolve<UserPermissionConditionInfo>().Load(data.UserPermissionCondition);
				}
				
				if (IsLogicControl)
				{
					LogicControlCondition = _resolver.Resolve<LogicControlConditionInfo>().Load(data.LogicControlCondition, deviceService, addressLabelService);
				}
			}

			return this;
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			BusinessRules.AddRule(new IsUserLevelRule());
			BusinessRules.AddRule(new IsUserPermissionRule());
			BusinessRules.AddRule(new IsLogicControlRule());
			BusinessRules.AddRule(new LogicControlConditionChangedRule());
		}

		private class IsUserLevelRule : PropertyRule
		{
			public IsUserLevelRule() : base(IsUserLevelProperty)
			{
				// With both switches off, the rule runs only when IsUserLevel itself is set. It
				// does not run during a bulk rule check or as a side effect of another property,
				// so the child is swapped only by a real flag change.
				CanRunAsAffectedProperty = false;
				CanRunInCheckRules = false;
				AffectedProperties.Add(UserLevelConditionProperty);
			}

			protected override void Execute(RuleContext context)
			{
				var info = (EffectiveConditionInfo) context.Target;
				// Example: take a child whose MinLevel is 3. Setting IsUserLevel to false parks
				// that child and clears the property; setting it to true later restores the same
				// child, not a new one with MinLevel null.
				if (!info.IsUserLevel)
				{
					info._preUserLevelCondition = info.UserLevelCondition;
					info.AddOutValueAndSyncData(context, UserLevelConditionProperty, null);
				}
				else
				{
					// A fresh child is built only when nothing was parked, and it starts with
					// MinLevel null.
					info.AddOutValueAndSyncData(context, UserLevelConditionProperty,
						info._preUserLevelCondition ?? info._resolver.Resolve<UserLevelConditionInfo>().Load(new UserLevelConditionData(new UserLevelConditionDto
						{
							MinLevel = null
						})));
				}
			}
		}
		private class IsUserPermissionRule : PropertyRule
		{
			public IsUserPermissionRule() : base(IsUserPermissionProperty)
			{
				CanRunAsAffectedProperty = false;
				CanRunInCheckRules = false;
				AffectedProperties.Add(UserPermissionConditionProperty);
			}

			protected override void Execute(RuleContext context)
			{
				var info = (EffectiveConditionInfo)context.Target;
				// This follows the same park-and-clear pattern as IsUserLevelRule, applied to the
				// permission child; a new child starts with PermissionId null.
				if (!info.IsUserPermission)
				{
					info._preUserPermissionCondition = info.UserPermissionCondition;
					info.AddOutValueAndSyncData(context, UserPermissionConditionProperty, null);
				}
				else
				{
					info.AddOutValueAndSyncData(context, UserPermissionConditionProperty,
						info._preUserPermissionCondition ?? info._resolver.Resolve<UserPermissionConditionInfo>().Load(new UserPermissionConditionData(new UserPermissionConditionDto()
						{
							PermissionId = null
						})));
				}
			}
		}

		private class IsLogicControlRule : PropertyRule
		{
			public IsLogicControlRule() : base(IsLogicControlProperty)
			{
				CanRunAsAffectedProperty = false;
				CanRunInCheckRules = false;
				AffectedProperties.Add(LogicControlConditionProperty);
			}

			protected override void Execute(RuleContext context)
			{
				var info = (EffectiveConditionInfo)context.Target;
				if (!info.IsLogicControl)
				{
					info._preLogicControlCondition = info.LogicControlCondition;
					info.AddOutValueAndSyncData(context, LogicControlConditionProperty, null);
				}
				else
				{
					// A new logic-control child starts with an empty item list, so
					// LogicControlConditionChangedRule reports it as having no conditions when
					// that rule runs.
					info.AddOutValueAndSyncData(context, LogicControlConditionProperty,
						info._preLogicControlCondition ?? info._resolver.Resolve<LogicControlConditionInfo>().Load(new LogicControlConditionData(new LogicControlConditionDto()
						{
							LogicConditionItems = new System.Collections.Generic.List<LogicConditionItemDto>()
						}), info.DeviceService, info.AddressLabelService));
				}
			}
		}


		private class LogicControlConditionChangedRule:PropertyRule
		{
			public LogicControlConditionChangedRule():base(LogicControlConditionProperty)
			{
				CanRunAsAffectedProperty = false;
				CanRunInCheckRules = false;
			}
			protected override void Execute(RuleContext context)
			{
				var info = (EffectiveConditionInfo) context.Target;
				// The error is added only when the flag is on, a child exists and the child has no
				// items. A cleared (null) child or a switched-off flag produces no error.
				if(info.IsLogicControl && info.LogicControlCondition!=null && !info.LogicControlCondition.LogicConditionItems.Any())
				{
					context.AddErrorResult(StringParser.Parse("${res:ConditionControl_AtLeastOneCondition}"));
				}
			}
		}

		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			base.PropertyHasChanged(property);
			if (property == IsLogicControlProperty)
			{
				// Reporting a change on LogicControlConditionProperty re-runs its validation rule,
				// so the at-least-one-item error appears or disappears with the flag. The nested
				// call does not loop, because the property it passes is not
				// IsLogicControlProperty.
				PropertyHasChanged(LogicControlConditionProperty);
			}

			// Only the three flags notify the parent; changes inside a child are reported through
			// the explicit methods below.
			if(property == IsLogicControlProperty || property==IsUserLevelProperty   || property== IsUserPermissionProperty)
			{
				NotifyConditionChanged();
			}
		}

		/// <summary>
		/// For edits that change the logic-control child's items without replacing the child. It is
		/// skipped when the flag is off, because the rule could add no error then.
		/// </summary>
		public void NofityLogicControlConditionChanged()
		{
			if (IsLogicControl)
			{
				PropertyHasChanged(LogicControlConditionProperty);
			}
		}

		/// <summary>
		/// Does nothing when there is no parent or the parent is not a ConditionControlInfo.
		/// </summary>
		public void NotifyConditionChanged()
		{
			(Parent as ConditionControlInfo)?.NotifyEffectiveConditionChanged();
		}

		/// <summary>
		/// This runs whatever the flag's value; the rule itself still adds no error when
		/// IsLogicControl is false.
		/// </summary>
		public void CheckLogicControlConditionRule()
		{
			PropertyHasChanged(LogicControlConditionProperty);
		}
	}
}
