/*
 * Holds the criteria of an address search form as CSLA-managed properties with validation rules,
 * and turns either those criteria or a single existing address into option objects for searching
 * or replacing. Instances come only through Create, which hands the device service to DataPortal.
 * The rules check the lower and upper bound addresses against the chosen device, address type and
 * word-as-bit flag. Dependency rules and the "Register" hook re-check the bounds and ByRange
 * whenever those inputs change. ToOptions copies the form state, while the two translation methods
 * ignore it and build options from an IWritableAddress, taking services from the current project.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI.Address;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
	/// <summary>
	/// 地址查找/替换/确认/重置 Model。
	/// </summary>
	[Serializable]
	public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
	{
		/// <summary>
		/// 是否按范围查找
		/// </summary>
		public static readonly PropertyInfo<bool> ByRangeProperty = RegisterProperty<bool>(c => c.ByRange);
		/// <summary>
		/// 按范围查找时的下界地址
		/// </summary>
		public static readonly PropertyInfo<uint> MainAddressOfLowerProperty = RegisterProperty<uint>(c => c.MainAddressOfLower);
		/// <summary>
		/// 按范围查找时的下界子地址
		/// </summary>
		public static readonly PropertyInfo<uint> SubAddressOfLowerProperty = RegisterProperty<uint>(c => c.SubAddressOfLower);
		/// <summary>
		/// 按范围查找时的上界地址
		/// </summary>
		public static readonly PropertyInfo<uint> MainAddressOfUpperProperty = RegisterProperty<uint>(c => c.MainAddressOfUpper);
		/// <summary>
		/// 按范围查找时的上界子地址
		/// </summary>
		public static readonly PropertyInfo<uint> SubAddressOfUpperProperty = RegisterProperty<uint>(c => c.SubAddressOfUpper);

		/// <summary>
		/// 创建地址查找/替换/确认/重置 Model。
		/// </summary>
		/// <param name="deviceService"><see cref="FenviDor.Hmi.Device.IReadonlyDeviceService"/></param>
		/// <returns><see cref="AddressSearchModel"/></returns>
		[NotNull]
		public static AddressSearchModel Create([NotNull] IReadonlyDeviceService deviceService)
		{
			// The null check runs before DataPortal is reached, so a missing service fails here
			// with the parameter name rather than somewhere inside the create path.
			if (deviceService == null)
			{
				throw new ArgumentNullException("deviceService");
			}
			// The device service is passed to DataPortal as the create criteria, and the instance
			// is built there rather than with new.
			return DataPortal.Create<AddressSearchModel>(deviceService);
		}

		/// <summary>
		/// The private constructor means outside code must go through Create.
		/// </summary>
		AddressSearchModel()
		{
		}

		/// <summary>
		/// 是否按范围查找
		/// </summary>
		public bool ByRange
		{
			// The getters and setters go through the CSLA field manager, so SetProperty raises
			// change notification and runs the rules registered below for that property.
			get { return this.GetProperty(ByRangeProperty); }
			set { this.SetProperty(ByRangeProperty, value); }
		}

		/// <summary>
		/// 按范围查找时的下界地址
		/// </summary>
		public uint MainAddressOfLower
		{
			get { return this.GetProperty(MainAddressOfLowerProperty); }
			set { this.SetProperty(MainAddressOfLowerProperty, value); }
		}

		/// <summary>
		/// 按范围查找时的下界子地址
		/// </summary>
		public uint SubAddressOfLower
		{
			get { return this.GetProperty(SubAddressOfLowerProperty); }
			set { this.SetProperty(SubAddressOfLowerProperty, value); }
		}

		/// <summary>
		/// 按范围查找时的上界地址
		/// </summary>
		public uint MainAddressOfUpper
		{
			get { return this.GetProperty(MainAddressOfUpperProperty); }
			set { this.SetProperty(MainAddressOfUpperProperty, value); }
		}

		/// <summary>
		/// 按范围查找时的上界子地址
		/// </summary>
		public uint SubAddressOfUpper
		{
			get { return this.GetProperty(SubAddressOfUpperProperty); }
			set { this.SetProperty(SubAddressOfUpperProperty, value); }
		}

		#region Overrides
		#region Private Methods
		/// <summary>
		/// Adds the business rules.
		/// </summary>
		protected override void AddBusinessRules()
		{
			// The lower-bound main address is validated against the device chosen in
			// DeviceIdProperty, and the two null arguments are passed as they stand.
			this.BusinessRules.AddRule(new MainAddressRule(MainAddressOfLowerProperty, DeviceIdProperty, null, null));
			// A sub address is valid only with respect to the address type and the word-as-bit
			// flag, so both are given to the rule as inputs.
			this.BusinessRules.AddRule(new SubAddressRule(SubAddressOfLowerProperty, AddressTypeProperty, UseWordRegisterAsBitProperty));
			// For main address of upper
			this.BusinessRules.AddRule(new ChainedPropertyRule(MainAddressOfUpperProperty, new MainAddressRule(MainAddressOfUpperProperty, DeviceIdProperty, null, null)));
			// Each upper-bound rule, including the one for SubAddressOfUpper, is keyed on
			// its own property through ChainedPropertyRule.
			this.BusinessRules.AddRule(new ChainedPropertyRule(SubAddressOfUpperProperty, new SubAddressRule(SubAddressOfUpperProperty, AddressTypeProperty, UseWordRegisterAsBitProperty)));
			this.BusinessRules.AddRule(new AddressRangeValidationRule());
			// For relations
			this.BusinessRules.AddRule(new Dependency(AddressTypeProperty, SubAddressOfLowerProperty, SubAddressOfUpperProperty, ByRangeProperty));
			// The same holds for the word-as-bit flag, which changes what a sub address may hold.
			this.BusinessRules.AddRule(new Dependency(UseWordRegisterAsBitProperty, SubAddressOfLowerProperty, SubAddressOfUpperProperty, ByRangeProperty));
			// Each bound change also re-checks ByRange, so that any rule attached to ByRange sees
			// the new bound values rather than stale ones.
			this.BusinessRules.AddRule(new Dependency(MainAddressOfUpperProperty, ByRangeProperty));
			this.BusinessRules.AddRule(new Dependency(MainAddressOfLowerProperty, ByRangeProperty));
			this.BusinessRules.AddRule(new Dependency(SubAddressOfLowerProperty, ByRangeProperty));
			this.BusinessRules.AddRule(new Dependency(SubAddressOfUpperProperty, ByRangeProperty));
			// The base rules are registered after this class's own rules.
			base.AddBusinessRules();
		}

		/// <summary>      
		/// Called by <see cref="E:Csla.Core.BindableBase.PropertyChanged"/>, and <see cref="M:Csla.Core.BindableBase.NotifyPropertyChanged(System.String)"/> after a property has changed.      
		/// </summary>      
		/// <param name="propertyName">Name of the property.</param>
		protected override void OnPropertyChanged(string propertyName)
		{
			// "Register" is matched by its string name. A register change can alter which
			// addresses are valid, so all four bounds and ByRange are re-checked before base
			// notification runs.
			if (propertyName == "Register")
			{
				this.CheckRuleAndNotify(MainAddressOfLowerProperty);
				this.CheckRuleAndNotify(SubAddressOfLowerProperty);
				this.CheckRuleAndNotify(MainAddressOfUpperProperty);
				this.CheckRuleAndNotify(SubAddressOfUpperProperty);
				this.CheckRuleAndNotify(ByRangeProperty);
			}
			// The base call runs for every property name, so ordinary notification is kept for all
			// of them.
			base.OnPropertyChanged(propertyName);
		}
		#endregion
		#endregion

		/// <summary>
		/// 将状态前置到选项中。
		/// </summary>
		/// <param name="searchRange"><see cref="SearchRange"/></param>
		/// <param name="selected">已选中的组件</param>
		[NotNull]
		public AddressSearchOptions ToOptions(SearchRange searchRange, Dictionary<string, string> selected)
		{
			AddressSearchOptions options = new AddressSearchOptions();
			// The shared fields are filled from the base model first. The range fields and TagName
			// are assigned after this, so their values win over anything the base call set for the
			// same fields.
			this.SaveToOptions(options);
			options.ByRange = this.ByRange;
			options.MainAddressOfLower = this.MainAddressOfLower;
			options.MainAddressOfUpper = this.MainAddressOfUpper;
			options.SubAddressOfLower = this.SubAddressOfLower;
			options.SubAddressOfUpper = this.SubAddressOfUpper;
			options.TagName = this.TagName;
			options.SearchRange = searchRange;
			// The dictionary is stored by reference, so later changes the caller makes to it are
			// visible through the options.
			options.SelectedComponent = selected;
			return options;
		}

		/// <summary>
		/// 根据地址模型生成查找选项
		/// </summary>
		[NotNull]
		public AddressSearchOptions ToOptionsFindAddressTranslation(IWritableAddress writableAddress)
		{
			var options = new AddressSearchOptions();
			// Only writableAddress is read here; none of the form's own properties feed into the
			// result.
			options.AddressType = writableAddress.AddressType;
			options.DeviceId = writableAddress.DeviceId;
			// The stored RegisterId is split into a real id and a width type and then recombined
			// into a RegisterIdentity.
			var realRegisterId = AddressHelper.GetRealRegisterId( writableAddress.RegisterId );
			var addressWidthType = AddressHelper.GetAddressWidthType( writableAddress.RegisterId );
			options.RegisterId = new RegisterIdentity( realRegisterId, addressWidthType );
			options.FormulaRegisterId = writableAddress.FormulaRegisterId;
			options.UseWordRegisterAsBit = writableAddress.UseByteReference;

			// ByRegister is forced on, so the search matches on the register as well as on the
			// address.
			options.ByRegister = true;
			options.ByStation = writableAddress.UseStationReference;
			options.StationNo = writableAddress.StationNo;
			options.SubAddressIndex = writableAddress.SubAddressIndex;
			options.BySpeed = writableAddress.SpeedIsVisible;
			options.Speed = writableAddress.Speed;
			// The services are taken from the current project at call time, not from the device
			// service the model was created with.
			options.DeviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
			options.DeviceTagService = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService;
			options.VariableTagService = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;
			options.NewSubAddressIndexType = writableAddress.NewSubAddressIndexType;

			options.TagName = writableAddress.TagName;
			// Setting the lower and upper bounds to the same address gives a range that covers
			// exactly one address. For example, main 100 and sub 3 yields the range 100.3 to
			// 100.3.
			options.ByRange = true;

			options.MainAddressOfLower = writableAddress.MainAddress;
			options.SubAddressOfLower = writableAddress.SubAddress;
			options.MainAddressOfUpper = writableAddress.MainAddress;
			options.SubAddressOfUpper = writableAddress.SubAddress;

			options.AddressLabelService = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
			// The search range is always the current window, whatever range the caller is using.
			options.SearchRange = SearchRange.CurrentWindow;

			return options;
		}

		/// <summary>
		/// 根据地址模型生成替换选项
		/// </summary>
		[NotNull]
		public AddressReplaceOptions ToOptionsReplaceTranslationTranslation( IWritableAddress writableAddress, string sourceTag )
		{
			AddressReplaceOptions options = new AddressReplaceOptions();

			// As with the find method, the options are built only from writableAddress and the
			// current project's services.
			options.AddressType = writableAddress.AddressType;
			options.DeviceId = writableAddress.DeviceId;

			var realRegisterId = AddressHelper.GetRealRegisterId( writableAddress.RegisterId );
			var registerIdType = AddressHelper.GetAddressWidthType( writableAddress.RegisterId );
			options.RegisterId = new RegisterIdentity( realRegisterId, registerIdType );
			options.FormulaRegisterId = writableAddress.FormulaRegisterId;
			options.UseWordRegisterAsBit = writableAddress.UseByteReference;
			options.ByRegister = true;
			// Here ByStation is derived from StationNo rather than from UseStationReference:
			// station 0 gives false, and any positive number, such as 2, gives true.
			options.ByStation = false;
			if ( writableAddress.StationNo > 0 )
			{
				options.ByStation = true;
			}
			options.StationNo = writableAddress.StationNo;
			options.SubAddressIndex = writableAddress.SubAddressIndex;
			options.BySpeed = writableAddress.SpeedIsVisible;
			options.Speed = writableAddress.Speed;
			options.DeviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
			options.DeviceTagService = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService;
			options.VariableTagService = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;
			options.NewSubAddressIndexType = writableAddress.NewSubAddressIndexType;

			options.TagName = writableAddress.TagName;
			options.MainAddress = writableAddress.MainAddress;
			options.SubAddress = writableAddress.SubAddress;

			// Offsetting is off, and the base offset is set to the address itself, so a replace
			// without an offset starts from the original main and sub address.
			options.ByOffset = false;

			options.BaseOffsetMainAddress = writableAddress.MainAddress;
			options.BaseOffsetSubAddress = writableAddress.SubAddress;
			// The source tag is passed through unchanged for the replace operation.
			options.SourceTag = sourceTag;

			var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
			var SourceTagService = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
			var deviceId = deviceService.GetPLCIdByDeviceId( options.DeviceId.Value );
			var isVariableTagDevice = deviceId.HasValue && SourceTagService.IsVariableTagDevice( deviceId.Value );

			// BatchModification is always set to 1 by this method.
			options.BatchModification = 1;
			return options;
		}
	}
}
