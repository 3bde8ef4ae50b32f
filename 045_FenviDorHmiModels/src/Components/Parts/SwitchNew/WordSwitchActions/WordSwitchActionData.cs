/*
 * Holds one word-switch action setting as a CSLA business object, together with a provider that
 * walks the addresses inside it. WordSwitchActionData is built from a WordSwitchActionDto and
 * written back by SaveTo. Both directions carry the register-trigger settings only when the
 * execution condition is RegisterTrigger. WordSwitchActionAddressProvider reads the same model
 * through IWordSwitchActionData. Both GetAddresses and FindAddressesCore yield in one fixed order:
 * the main address first, then the addresses of the single usage sub-setting chosen by FuncType,
 * then any trigger-condition addresses.
 */
#region namespace import declaration

using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
	/// <summary>
	/// 数据模型，双字切换设置-功能码设置
	/// </summary>
	[Serializable]
	public sealed class WordSwitchActionData : SwitchActionBaseData<WordSwitchActionData>, IWordSwitchActionData
	{
		/// <summary>
		/// 执行条件
		/// </summary>
		public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
			RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

		/// <summary>
		/// Controls whether RegisterTriggerSettings is read from or written to the DTO; only
		/// RegisterTrigger carries them.
		/// </summary>
		public override SwitchExecutionConditionType ExecutionCondition
		{
			get { return GetProperty(ExecutionConditionProperty); }
			set { SetProperty(ExecutionConditionProperty, value); }
		}

		/// <summary>
		/// 功能码类型
		/// </summary>
		public static readonly PropertyInfo<SwitchActionType> ActionProperty =
			RegisterProperty<SwitchActionType>(c => c.Action);

		public override SwitchActionType Action
		{
			get { return GetProperty(ActionProperty); }
			set { SetProperty(ActionProperty, value); }
		}

		/// <summary>
		/// 功能函数类型
		/// </summary>
		public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
			RegisterProperty<SwitchFunctionType>(c => c.Function);

		public override SwitchFunctionType Function
		{
			get { return GetProperty(FunctionProperty); }
			set { SetProperty(FunctionProperty, value); }
		}

		/// <summary>
		/// 功能码设置-功能设置
		/// </summary>
		public static readonly PropertyInfo<WordSwitchActionUsageData> UsageProperty =
			RegisterProperty<WordSwitchActionUsageData>(c => c.Usage, RelationshipTypes.Child);

		/// <summary>
		/// Child object whose FuncType decides which one of its sub-settings the address provider
		/// visits.
		/// </summary>
		[NotNull]
		public WordSwitchActionUsageData Usage
		{
			get { return GetProperty(UsageProperty); }
			set { SetProperty(UsageProperty, value); }
		}

		IWordSwitchActionUsageData IWordSwitchActionData.Usage
		{
			get { return Usage; }
		}

		/// <summary>
		/// 功能码设置-地址设置
		/// </summary>
		public static readonly PropertyInfo<AddressData> AddressProperty =
			RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

		/// <summary>
		/// Registered as a NewAddress reference relation in InitializeReferenceRelations, so
		/// reference tracking covers it.
		/// </summary>
		[NotNull]
		public AddressData Address
		{
			get { return GetProperty(AddressProperty); }
			set { SetProperty(AddressProperty, value); }
		}

		INewAddress IWordSwitchActionData.Address
		{
			get { return Address; }
		}

		/// <summary>
		/// 功能码设置-使能
		/// </summary>
		public static readonly PropertyInfo<SwitchTriggerConditionData> RegisterTriggerSettingsProperty =
			RegisterProperty<SwitchTriggerConditionData>(c => c.RegisterTriggerSettings, RelationshipTypes.Child);

		[NotNull]
		public SwitchTriggerConditionData RegisterTriggerSettings
		{
			get { return GetProperty(RegisterTriggerSettingsProperty); }
			set { SetProperty(RegisterTriggerSettingsProperty, value); }
		}

		/// <summary>
		/// Exposes the trigger settings through the interface; the address provider tests this
		/// value for null, not ExecutionCondition, before visiting trigger addresses.
		/// </summary>
		public ISwitchTriggerConditionData SwitchTriggerConditionData
		{
			get { return RegisterTriggerSettings; }
		}

		public WordSwitchActionData()
		{
		}

		/// <summary>
		/// Copies each DTO field through FromDto or a child constructor. Trigger settings are built
		/// only when the DTO has them and its condition is RegisterTrigger; otherwise this
		/// constructor leaves the property unset, so settings stored under another condition are
		/// dropped.
		/// </summary>
		public WordSwitchActionData(WordSwitchActionDto dto)
		{
			Action = dto.Action.FromDto();
			Function = dto.Function.FromDto();
			Usage = new WordSwitchActionUsageData(dto.Usage);
			Address = new AddressData(dto.Address);
			ExecutionCondition = dto.ExecutionCondition.FromDto();
			if (dto.RegisterTriggerSettings != null && dto.ExecutionCondition == SwitchExecutionConditionTypeDto.RegisterTrigger)
			{
				RegisterTriggerSettings =
					new SwitchTriggerConditionData(dto.RegisterTriggerSettings);
			}
		}

		public WordSwitchActionDto SaveTo()
		{
			var dto = new WordSwitchActionDto()
			{
				Action = Action.ToDto(),
				Function = Function.ToDto(),
				Usage = Usage.SaveTo(),
				Address = Address.SaveTo(),
				ExecutionCondition = ExecutionCondition.ToDto()
			};
			// Mirrors the constructor: for any condition other than RegisterTrigger,
			// dto.RegisterTriggerSettings stays unset even if the model holds settings.
			if (RegisterTriggerSettings != null && ExecutionCondition == SwitchExecutionConditionType.RegisterTrigger)
			{
				dto.RegisterTriggerSettings = RegisterTriggerSettings.SaveTo();
			}
			return dto;
		}

		protected override void InitializeReferenceRelations(
			IList<ReferenceRelationInfo> referenceRelations)
		{
			// The base call keeps the relations the base class registers; Address is then added so
			// it is tracked as a NewAddress reference.
			base.InitializeReferenceRelations(referenceRelations);
			referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
		}
	}

	/// <summary>
	/// 双字切换设置-功能码设置的地址提供器
	/// </summary>
	public class WordSwitchActionAddressProvider : AddressProvider
	{
		/// <summary>
		/// Held by reference and read afresh on each call, so results follow later changes to the
		/// model.
		/// </summary>
		private readonly IWordSwitchActionData _model;

		public WordSwitchActionAddressProvider([NotNull] IWordSwitchActionData model)
		{
			// Rejects null at construction, so the iterators below can read _model without checks.
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		/// <summary>
		/// Lazy iterator: the model is read only as enumeration proceeds, not when the method is
		/// called.
		/// </summary>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			yield return new NewAddressToWriteableAddressAdapter(_model.Address);

			var usage = _model.Usage;
			// Only one usage sub-setting is visited: Add and Subtract use AutoCaculate, Constant
			// and ASCII use ConstSet, Logic uses LogicCaculate, Increase and Decrease use
			// ManualCaculate. Any other FuncType adds no usage addresses.
			switch (usage.FuncType)
			{
				case SwitchWordFuncType.Add:
				case SwitchWordFuncType.Subtract:
					foreach (var address in new AutoCaculateOperationAddressProvider(usage.AutoCaculate,
						usage.FuncType).GetAddresses())
					{
						yield return address;
					}
					break;
				case SwitchWordFuncType.Constant:
				case SwitchWordFuncType.ASCII:
					foreach (var address in new ConstSetOperationAddressProvider(usage.ConstSet).GetAddresses())
					{
						yield return address;
					}
					break;
				case SwitchWordFuncType.Logic:
					foreach (var address in
						new LogicCaculateOperationAddressProvider(usage.LogicCaculate).GetAddresses())
					{
						yield return address;
					}
					break;
				case SwitchWordFuncType.Increase:
				case SwitchWordFuncType.Decrease:
					foreach (var address in new ManualCaculateOperationAddressProvider(usage.ManualCaculate, usage.FuncType).GetAddresses())
					{
						yield return address;
					}
					break;
			}

			// Trigger addresses are added whenever the settings object exists, whatever the
			// ExecutionCondition is.
			if (_model.SwitchTriggerConditionData != null)
			{
				foreach (var address in new SwitchRegisterTriggerAddressProvider(
						_model.SwitchTriggerConditionData).GetAddresses())
				{
					yield return address;
				}
			}
		}

		protected override IEnumerable<AddressSearchResult> FindAddressesCore(
			Location parentLocation,
			Func<IAddress, bool> filter)
		{
			// Each part is searched under parentLocation extended by its own table key, so a
			// result records which part of the setting it came from; the main address uses
			// SwitchSettingsLocationTable.Address.
			foreach (var r in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.Address),
				parentLocation.AppendNew(SwitchSettingsLocationTable.Address),
					filter))
			{
				yield return r;
			}

			var usage = _model.Usage;
			// The FuncType dispatch is the same as in GetAddresses, and each branch appends its
			// matching SwitchSettingsLocationTable key before searching.
			switch (usage.FuncType)
			{
				case SwitchWordFuncType.Add:
				case SwitchWordFuncType.Subtract:
					foreach (var address in new AutoCaculateOperationAddressProvider(usage.AutoCaculate,
						usage.FuncType)
						.FindAddresses(parentLocation.AppendNew(SwitchSettingsLocationTable.AutoCaculate),
							filter))
					{
						yield return address;
					}
					break;
				case SwitchWordFuncType.Constant:
				case SwitchWordFuncType.ASCII:
					foreach (var address in new ConstSetOperationAddressProvider(usage.ConstSet).FindAddresses(
						parentLocation.AppendNew(SwitchSettingsLocationTable.ConstSet), filter))
					{
						yield return address;
					}
					break;
				case SwitchWordFuncType.Logic:
					foreach (var address in
						new LogicCaculateOperationAddressProvider(usage.LogicCaculate)
						.FindAddresses(parentLocation.AppendNew(SwitchSettingsLocationTable.LogicCaculate),
							filter))
					{
						yield return address;
					}
					break;
				case SwitchWordFuncType.Increase:
				case SwitchWordFuncType.Decrease:
					foreach (var address in
						new ManualCaculateOperationAddressProvider(usage.ManualCaculate, usage.FuncType)
							.FindAddresses(parentLocation.AppendNew(SwitchSettingsLocationTable.ManualCaculate),
								filter))
					{
						yield return address;
					}
					break;
			}

			if (_model.SwitchTriggerConditionData != null)
			{
				// Trigger results sit under SwitchRegisterTriggerTable.RegisterTrigger rather than
				// a SwitchSettingsLocationTable key.
				foreach (var r in new SwitchRegisterTriggerAddressProvider(_model.SwitchTriggerConditionData)
					.FindAddresses(parentLocation.AppendNew(SwitchRegisterTriggerTable.RegisterTrigger), filter))
				{
					yield return r;
				}
			}
		}

		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
			AddressReplaceOptions options)
		{
			// WordSwitchActionLocationManager resolves the locating context to one writable
			// address within this model. options.Replace is then called on that address with null
			// as its second argument, and its result is returned as the replacement.
			var locationAddress =
				new WordSwitchActionLocationManager(_model).GetData<IWritableAddress>(locatingContext);
			return options.Replace(locationAddress, null);
		}
	}
}
