/*
 * A CSLA business object for a switch part's trigger condition, filled from a
 * SwitchTriggerConditionData by Load. Load copies the scalar settings, writes default addresses
 * and an empty logic condition into the data wherever they are null, wraps each in a child info
 * object made through the resolver, and then runs every rule once. Afterwards, edits to a child or
 * to UseDelay and TriggerCondition re-run the matching rules. Both addresses must be non-null, and
 * a Condition trigger needs at least one logic item. Load needs the resolver constructor, since
 * the parameterless one leaves _resolver unset.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Common.LogicControlCondition;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Components.Parts.TimerPart;

namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// 触发条件
	/// </summary>
	[Serializable]
	public class SwitchTriggerConditionInfo : DataModelBase<SwitchTriggerConditionInfo, SwitchTriggerConditionData>
	{
		/// <summary>
		/// Used only by Load to create the child info objects; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		private readonly IDependencyResolver _resolver;
		/// <summary>
		/// Assigned only by Load from its argument, together with AddressLabelService.
		/// </summary>
		public IDeviceService DeviceService { get; private set; }
		public IAddressLabelService AddressLabelService { get; private set; }

		#region Properties

		/// <summary>
		/// 触发条件
		/// </summary>
		public static readonly PropertyInfo<TriggerCondition> TriggerConditionProperty = RegisterProperty<TriggerCondition>(c => c.TriggerCondition);
		/// <summary>
		/// 触发条件
		/// </summary>
		public TriggerCondition TriggerCondition
		{
			get { return GetProperty(TriggerConditionProperty); }
			set { SetProperty(TriggerConditionProperty, value); }
		}

		/// <summary>
		/// 触发方式
		/// </summary>
		public static readonly PropertyInfo<TriggerMode> TriggerModeProperty = RegisterProperty<TriggerMode>(c => c.TriggerMode);
		/// <summary>
		/// 触发方式
		/// </summary>
		public TriggerMode TriggerMode
		{
			get { return GetProperty(TriggerModeProperty); }
			set { SetProperty(TriggerModeProperty, value); }
		}

		/// <summary>
		/// 自动复位
		/// </summary>
		public static readonly PropertyInfo<bool> AutoResetProperty = RegisterProperty<bool>(c => c.AutoReset);
		/// <summary>
		/// 自动复位
		/// </summary>
		public bool AutoReset
		{
			get { return GetProperty(AutoResetProperty); }
			set { SetProperty(AutoResetProperty, value); }
		}

		/// <summary>
		/// 触发位地址
		/// </summary>
		public static readonly PropertyInfo<NewAddressInfo> TriggerBitAddressProperty = RegisterProperty<NewAddressInfo>(c => c.TriggerBitAddress, RelationshipTypes.Child);
		/// <summary>
		/// 触发位地址
		/// </summary>
		public NewAddressInfo TriggerBitAddress
		{
			get { return GetProperty(TriggerBitAddressProperty); }
			set { SetProperty(TriggerBitAddressProperty, value); }
		}

		/// <summary>
		/// 触发值地址
		/// </summary>
		public static readonly PropertyInfo<NewAddressInfo> TriggerWordAddressProperty = RegisterProperty<NewAddressInfo>(c => c.TriggerWordAddress, RelationshipTypes.Child);
		/// <summary>
		/// 触发值地址
		/// </summary>
		public NewAddressInfo TriggerWordAddress
		{
			get { return GetProperty(TriggerWordAddressProperty); }
			set { SetProperty(TriggerWordAddressProperty, value); }
		}

		/// <summary>
		/// 逻辑控制条件
		/// </summary>
		public static readonly PropertyInfo<LogicControlConditionInfo> LogicControlConditionProperty = RegisterProperty<LogicControlConditionInfo>(c => c.LogicControlCondition, RelationshipTypes.Child);

		/// <summary>
		/// 逻辑控制条件
		/// </summary>
		[CanBeNull]
		public LogicControlConditionInfo LogicControlCondition
		{
			get
			{
				return GetProperty(LogicControlConditionProperty);
			}
			set { SetProperty(LogicControlConditionProperty, value); }
		}

		/// <summary>
		/// 延时
		/// </summary>
		public static readonly PropertyInfo<bool> UseDelayProperty = RegisterProperty<bool>(c => c.UseDelay);
		/// <summary>
		/// 延时
		/// </summary>
		public bool UseDelay
		{
			get { return this.GetProperty(UseDelayProperty); }
			set { this.SetProperty(UseDelayProperty, value); }
		}

		/// <summary>
		/// 延时时间
		/// </summary>
		public static readonly PropertyInfo<int> DelayTimeProperty = RegisterProperty<int>(c => c.DelayTime);
		/// <summary>
		/// 延时时间
		/// </summary>
		public int DelayTime
		{
			get { return this.GetProperty(DelayTimeProperty); }
			set { this.SetProperty(DelayTimeProperty, value); }
		}
		#endregion

		/// <summary>
		/// ctor
		/// </summary>
		public SwitchTriggerConditionInfo()
		{ 
		}

		/// <summary>
		/// ctor
		/// </summary>
		public SwitchTriggerConditionInfo([NotNull] IDependencyResolver resolver)
		{
			// Only this constructor sets the resolver, so an instance that will be loaded must be
			// built through it.
			_resolver = resolver ?? throw new ArgumentNullException("resolver");
		}

		/// <summary>
		/// Mutates the passed data: a missing bit address, word address or logic condition is
		/// created and stored back into it before being wrapped. The services and data are
		/// null-checked before any property is touched, and the method returns this so the call can
		/// be chained after Resolve.
		/// </summary>
		public SwitchTriggerConditionInfo Load([NotNull] SwitchTriggerConditionData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
		{
			DeviceService = deviceService ?? throw new ArgumentNullException("deviceService");
			AddressLabelService = addressLabelService ?? throw new ArgumentNullException("addressLabelService");
			Data = data ?? throw new ArgumentNullException("data");

			// Property values are assigned here without the usual per-property checks; all rules
			// run once at the end instead.
			using (BypassPropertyChecks)
			{
				TriggerCondition = data.TriggerCondition;
				TriggerMode = data.TriggerMode;
				AutoReset = data.AutoReset;

				// Writing the default back into data means the data and the TriggerBitAddress
				// child describe the same address object after loading.
				if (data.TriggerBitAddress == null)
				{
					data.TriggerBitAddress = AddressData.CreateBit(deviceService);
				}

				TriggerBitAddress = _resolver.Resolve<NewAddressInfo>().Load(data.TriggerBitAddress, deviceService, addressLabelService, DataTypeCase.ReadWrite);

				if (data.TriggerWordAddress == null)
				{
					// A missing trigger value address defaults to an Int16 word address.
					data.TriggerWordAddress = AddressData.CreateWord(deviceService, FenviDor.Hmi.DataType.Int16, true);
				}

				TriggerWordAddress = _resolver.Resolve<NewAddressInfo>().Load(data.TriggerWordAddress, deviceService, addressLabelService, DataTypeCase.ReadWrite);


				// The empty item list makes the logic-condition rule fail right after loading
				// whenever TriggerCondition is Condition.
				if (data.LogicControlCondition == null)
					data.LogicControlCondition = new LogicControlConditionData(new FenviDor.Components.Common.Condition.LogicControlConditionDto { LogicConditionItems = new System.Collections.Generic.List<FenviDor.Components.Common.Condition.LogicConditionItemDto>() });


				LogicControlCondition = _resolver.Resolve<LogicControlConditionInfo>().Load(data.LogicControlCondition, deviceService, addressLabelService);

				UseDelay = data.UseDelay;
				DelayTime = data.DelayTime;
			}

			// A freshly loaded object can start out invalid. For example, TriggerCondition
			// Condition with the default empty list produces the ConditionOne error here.
			BusinessRules.CheckRules();


			return this;
		}

		#region Methods

		/// <summary>
		/// Changes inside the two address children are re-raised as changes of the parent
		/// properties, so their rules and the Dependency rule run again. Any other child whose
		/// change names "Count" re-checks the logic-condition rule, which covers items being added
		/// or removed. The first branch that matches wins.
		/// </summary>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			if (e.ChildObject == TriggerBitAddress)
			{
				PropertyHasChanged(TriggerBitAddressProperty);
			}
			else if (e.ChildObject == TriggerWordAddress)
			{
				PropertyHasChanged(TriggerWordAddressProperty);
			}
				
			 else if (e.ChildObject != null && e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == "Count")
			{
				BusinessRules.CheckRules(LogicControlConditionProperty);
				PropertyHasChanged(LogicControlConditionProperty);
			}

			base.OnChildChanged(e);
		}

		/// <summary>
		/// Turning UseDelay off clears the delay. For example, UseDelay true with DelayTime 500,
		/// then set to false, leaves DelayTime 0. That assignment comes back here for
		/// DelayTimeProperty and falls through. The logic-condition rule reads TriggerCondition, so
		/// changing the condition re-checks it.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			if (property == UseDelayProperty)
			{
				if (UseDelay == false)
				{
					DelayTime = 0;
				}
			}

			else if (property == TriggerConditionProperty)
			{
				BusinessRules.CheckRules(LogicControlConditionProperty);
			}

			base.PropertyHasChanged(property);
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// When TriggerBitAddress is re-checked, the rules on TriggerWordAddress and
			// LogicControlCondition run as well.
			BusinessRules.AddRule(new Dependency(TriggerBitAddressProperty, TriggerWordAddressProperty, LogicControlConditionProperty));

			// The address may be empty but not null. Load always supplies one, so this fails only
			// after the property is later set to null.
			BusinessRules.AddRule(new Lambda(TriggerBitAddressProperty,
				ctx =>
				{
					var model = (SwitchTriggerConditionInfo)ctx.Target;

					if (model.TriggerBitAddress == null)
					{
						ctx.AddErrorResult(TriggerBitAddressProperty, StringParser.Parse("${res:PleaseEnterAValidAddressValue}"));
					}
				}));

			BusinessRules.AddRule(new Lambda(TriggerWordAddressProperty,
				ctx =>
				{
					var model = (SwitchTriggerConditionInfo)ctx.Target;
					if (model.TriggerWordAddress == null)
					{
						ctx.AddErrorResult(TriggerWordAddressProperty, StringParser.Parse("${res:PleaseEnterAValidAddressValue}"));
					}
				}));


			// The rule applies only when TriggerCondition is Condition. A null condition, a null
			// item list or zero items gives an error. For example, Condition with 0 items is
			// invalid, while any other trigger mode with 0 items passes.
			BusinessRules.AddRule(new Lambda(LogicControlConditionProperty, t =>
			{
				var m = (SwitchTriggerConditionInfo)t.Target;

				if (m.TriggerCondition == TriggerCondition.Condition)
				{
					if (m.LogicControlCondition == null || m.LogicControlCondition.LogicConditionItems == null || m.LogicControlCondition.LogicConditionItems.Count == 0)
					{
						t.AddErrorResult(LogicControlConditionProperty, StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.ConditionOne}"));
					}
				}
			}));


		}
		#endregion
	}
}
