/*
 * Holds the settings for a single-selector part's normal mode as a CSLA child business object:
 * display flags, tab order, date format, the kind of data source, and five child AddressInfo
 * objects (read, write, authorized read/write, write control and data source). Child_Create fills
 * in defaults for a new part. Child_Fetch loads from a SingleSelectorNormalInfoDto, upgrading
 * older dto versions first, and Save writes back into a dto stamped Version 2. OnChildChanged
 * keeps the read and write data types matched and re-runs rules when a watched child changes.
 * DataSourceRootType and the two enable flags decide which addresses are effective and referenced,
 * and the business rules check SampleId, RecipeId and the write-control address against that same
 * state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Model;
using FenviDor.Reference;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	/// <summary>
	/// Serializable CSLA child model that also implements ISingleSelectorNormalModel; each address
	/// property has an explicit interface twin that hands out the same AddressInfo instance typed
	/// as IWritableAddress.
	/// </summary>
	[Serializable]
	public class SingleSelectorNormalInfo : XmlModelBase<SingleSelectorNormalInfo>, ISingleSelectorNormalModel
	{
		#region Properties

        /// <summary>
        /// 是否启用直接输入
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnterAddressProperty = RegisterProperty<bool>(c => c.IsEnterAddress);
        /// <summary>
        /// 是否启用直接输入
        /// </summary>
        public bool IsEnterAddress
        {
            // When true, the RecipeId rule returns without an error even for a RecipeGroupName
            // source. Child_Create sets it false, and fetch and save copy it as is.
            get { return GetProperty(IsEnterAddressProperty); }
            set { SetProperty(IsEnterAddressProperty, value); }
        }

        /// <summary>
        /// 配方Id
        /// </summary>
		public static readonly PropertyInfo<Guid> RecipeIdProperty = RegisterProperty<Guid>(c => c.RecipeId);
        /// <summary>
        /// 配方Id
        /// </summary>
        public Guid RecipeId
        {
            // Child_Create assigns a fresh Guid, so a new part passes the Guid.Empty check in the
            // recipe rule. It still gets an error when a ProjectContext exists and FormulaService
            // does not know that id.
            get { return GetProperty(RecipeIdProperty); }
            set { SetProperty(RecipeIdProperty, value); }
        }

        /// <summary>
        /// 联合主键名称
        /// </summary>
		public static readonly PropertyInfo<string> UnionKeyProperty = RegisterProperty<string>(c => c.UnionKey);
        /// <summary>
        /// 联合主键名称
        /// </summary>
        public string UnionKey
        {
            // Set to an empty string on create and copied unchanged to and from the dto; no rule
            // in this class reads it.
            get { return GetProperty(UnionKeyProperty); }
            set { SetProperty(UnionKeyProperty, value); }
        }

        /// <summary>
        /// 是否能够使用Tab
        /// </summary>
        public static readonly PropertyInfo<bool> TabOrderIsEnabledProperty = RegisterProperty<bool>(c => c.TabOrderIsEnabled);
        /// <summary>
        /// 是否能够使用Tab
        /// </summary>
        public bool TabOrderIsEnabled
        {
            get { return GetProperty(TabOrderIsEnabledProperty); }
            set { SetProperty(TabOrderIsEnabledProperty, value); }
        }

        /// <summary>
        /// Tab Order
        /// </summary>
        public static readonly PropertyInfo<int> TabOrderProperty = RegisterProperty<int>(c => c.TabOrder);
        /// <summary>
        /// Tab Order
        /// </summary>
        public int TabOrder
        {
            // Defaults to 1 on create; no range check is applied here.
            get { return GetProperty(TabOrderProperty); }
            set { SetProperty(TabOrderProperty, value); }
        }

        /// <summary>
        /// 刷新变量的类型
        /// </summary>
		public static readonly PropertyInfo<StateAttribType> StateAttribTypeProperty = RegisterProperty<StateAttribType>(c => c.StateAttribType);
        /// <summary>
        /// 刷新变量的类型
        /// </summary>
        public StateAttribType StateAttribType
        {
            // Converted through StateAttribTypeExtension.FromDto on fetch and ToDto on save.
            get { return GetProperty(StateAttribTypeProperty); }
            set { SetProperty(StateAttribTypeProperty, value); }
        }

	    /// <summary>
        /// 是否使用滚动条控件
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseScrollBarProperty = RegisterProperty<bool>(c => c.IsUseScrollBar);
        /// <summary>
        /// 是否使用滚动条控件
        /// </summary>
        public bool IsUseScrollBar
        {
            get
            {
                // Defaults to true on create.
                return GetProperty(IsUseScrollBarProperty);
            }
            set
            {
                SetProperty(IsUseScrollBarProperty, value);
            }
        }

        /// <summary>
        /// 滚动条控件宽度
        /// </summary>
        public static readonly PropertyInfo<Int32> ScrollBarWidthProperty = RegisterProperty<Int32>(c => c.ScrollBarWidth);
        /// <summary>
        /// 滚动条控件宽度
        /// </summary>
        public int ScrollBarWidth
        {
            get
            {
                // Defaults to 20 on create; the value is stored without bounds checking.
                return GetProperty(ScrollBarWidthProperty);
            }
            set
            {
                SetProperty(ScrollBarWidthProperty, value);
            }
        }

        /// <summary>
        /// 使能   触摸手势支持  
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseTouchGestureProperty = RegisterProperty<bool>(c => c.IsUseTouchGesture);
        /// <summary>
        /// 使能   触摸手势支持  
        /// </summary>
        public bool IsUseTouchGesture
        {
            get
            {
                // Defaults to true on create.
                return GetProperty(IsUseTouchGestureProperty);
            }
            set
            {
                SetProperty(IsUseTouchGestureProperty, value);
            }
        }

        /// <summary>
        /// 数据源类型
        /// </summary>
        public static readonly PropertyInfo<DataSourceRootType> DataSourceRootTypeProperty =
            RegisterProperty<DataSourceRootType>(c => c.DataSourceRootType);
        /// <summary>
        /// 数据源类型
        /// </summary>
        public DataSourceRootType DataSourceRootType
        {
            // Central switch of the class: it decides IsPropertyEffective for the read, write,
            // authorized and data-source addresses, and Dependency rules re-run the SampleId and
            // RecipeId rules whenever it changes.
            get { return GetProperty(DataSourceRootTypeProperty); }
            set { SetProperty(DataSourceRootTypeProperty, value); }
        }

        /// <summary>
        /// 是否使用不同的读地址和写地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsReadAndWriteAddressDifferentProperty = RegisterProperty<bool>(c => c.IsReadAndWriteAddressDifferent);
        /// <summary>
        /// 是否使用不同的读地址和写地址
        /// </summary>
        public bool IsReadAndWriteAddressDifferent
        {
            // Only gates whether WriteAddress is effective and referenced; OnChildChanged keeps
            // the read and write data types aligned whatever this flag is.
            get { return GetProperty(IsReadAndWriteAddressDifferentProperty); }
            set { SetProperty(IsReadAndWriteAddressDifferentProperty, value); }
        }

        /// <summary>
        /// 是否启用写控制开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsWriteControlEnableProperty = RegisterProperty<bool>(c => c.IsWriteControlEnable);
        /// <summary>
        /// 是否启用写控制开关
        /// </summary>
        public bool IsWriteControlEnable
        {
            // A Dependency rule ties this flag to WriteControlAddressProperty, so toggling it
            // re-runs the write-control address check.
            get { return GetProperty(IsWriteControlEnableProperty); }
            set { SetProperty(IsWriteControlEnableProperty, value); }
        }

        /// <summary>
        /// 写控制地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WriteControlAddressProperty = RegisterProperty<AddressInfo>(c => c.WriteControlAddress, RelationshipTypes.Child);
        /// <summary>
        /// 写控制地址
        /// </summary>
        public AddressInfo WriteControlAddress
        {
            // The setter is private: only create and fetch replace the child, and callers edit the
            // existing AddressInfo in place, which reaches OnChildChanged.
            get { return GetProperty(WriteControlAddressProperty); }
            private set { SetProperty(WriteControlAddressProperty, value); }
        }
        /// <summary>
        /// The interface exposes the very same child instance, so edits made through
        /// IWritableAddress land on this object's child.
        /// </summary>
        IWritableAddress ISingleSelectorNormalModel.WriteControlAddress => this.WriteControlAddress;

        /// <summary>
        /// 读地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);
        /// <summary>
        /// 读地址
        /// </summary>
        public AddressInfo ReadAddress
        {
            // Created as a Word address by Child_Create; after a fetch it stays unassigned if the
            // dto had none.
            get { return GetProperty(ReadAddressProperty); }
            private set { SetProperty(ReadAddressProperty, value); }
        }
        IWritableAddress ISingleSelectorNormalModel.ReadAddress => this.ReadAddress;
        
        /// <summary>
        /// 写地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WriteAddressProperty = RegisterProperty<AddressInfo>(c => c.WriteAddress, RelationshipTypes.Child);
        /// <summary>
        /// 写地址
        /// </summary>
        public AddressInfo WriteAddress
        {
            get { return GetProperty(WriteAddressProperty); }
            private set { SetProperty(WriteAddressProperty, value); }
        }
        /// <summary>
        /// Same instance as WriteAddress, viewed through the interface.
        /// </summary>
        IWritableAddress ISingleSelectorNormalModel.WriteAddress => this.WriteAddress;

        /// <summary>
        /// 读写授权地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AuthorizedReadWriteAddressProperty = RegisterProperty<AddressInfo>(c => c.AuthorizedReadWriteAddress, RelationshipTypes.Child);
        /// <summary>
        /// 读写授权地址
        /// </summary>
        public AddressInfo AuthorizedReadWriteAddress
        {
            // Created as a Word address with its address-reference option hidden; it is effective
            // only for an AuthorizedAddress source.
            get { return GetProperty(AuthorizedReadWriteAddressProperty); }
            private set { SetProperty(AuthorizedReadWriteAddressProperty, value); }
        }
        IWritableAddress ISingleSelectorNormalModel.AuthorizedReadWriteAddress => this.AuthorizedReadWriteAddress;

        /// <summary>
        /// 数据源SampleId
        /// </summary>
        public static readonly PropertyInfo<Guid?> SampleIdProperty = RegisterProperty<Guid?>(c => c.SampleId);
        /// <summary>
        /// 数据源SampleId
        /// </summary>
        public Guid? SampleId
        {
            // Nullable; the SampleId rule treats both null and Guid.Empty as no selection. A dto
            // older than Version 2 has it reset to Guid.Empty before copying.
            get { return GetProperty(SampleIdProperty); }
            set { SetProperty(SampleIdProperty, value); }
        }

        /// <summary>
        ///时间格式
        /// </summary>
        public static readonly PropertyInfo<DateFormat> DateFormatProperty = RegisterProperty<DateFormat>(c => c.DateFormat);
        /// <summary>
        ///时间格式
        /// </summary>
        public DateFormat DateFormat
        {
            // Defaults to YYMMDD on create; it uses the FromDto and ToDto extensions for
            // conversion.
            get { return GetProperty(DateFormatProperty); }
            set { SetProperty(DateFormatProperty, value); }
        }

        /// <summary>
        /// 分割符
        /// </summary>
        public static readonly PropertyInfo<DateSeparator> DateSeparatorProperty = RegisterProperty<DateSeparator>(c => c.DateSeparator);
        /// <summary>
        /// 分割符
        /// </summary>
        public DateSeparator DateSeparator
        {
            // Not set by Child_Create, so a new part keeps the enum's default value until edited.
            get { return GetProperty(DateSeparatorProperty); }
            set { SetProperty(DateSeparatorProperty, value); }
        }


        /// <summary>
        ///是否四位显示年 
        /// </summary>
        public static readonly PropertyInfo<bool> DisplayFourDigitYearProperty = RegisterProperty<bool>(c => c.DisplayFourDigitYear);
        /// <summary>
        /// 是否四位显示年
        /// </summary>
        public bool DisplayFourDigitYear
        {
            get { return GetProperty(DisplayFourDigitYearProperty); }
            set { SetProperty(DisplayFourDigitYearProperty, value); }
        }

        /// <summary>
        /// 数据源地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> DataSourceAddressProperty = RegisterProperty<AddressInfo>(c => c.DataSourceAddress, RelationshipTypes.Child);
        /// <summary>
        /// 数据源地址
        /// </summary>
        public AddressInfo DataSourceAddress
        {
            // Unlike the other addresses, this setter is public; Child_Create and Child_Fetch both
            // make sure it is never left null.
            get { return this.GetProperty(DataSourceAddressProperty); }
            set { this.SetProperty(DataSourceAddressProperty, value); }
        }

        IWritableAddress ISingleSelectorNormalModel.DataSourceAddress => this.DataSourceAddress;
        #endregion

		#region Factory Methods

        /// <summary>
        /// 创建默认的方法
        /// </summary>
        public static SingleSelectorNormalInfo CreateAsChild()
		{
		    // The CSLA data portal builds the instance and calls Child_Create to apply the
		    // defaults below.
		    return Csla.DataPortal.CreateChild<SingleSelectorNormalInfo>();
        }

		[UsedImplicitly]
		protected override void Child_Create()
		{
			// BypassPropertyChecks lets the defaults be assigned without running rules or raising
			// change notifications for each setter.
			using (BypassPropertyChecks)
			{
				IsUseScrollBar = true;
				ScrollBarWidth = 20;
				IsUseTouchGesture = true;
				// Read, write and authorized addresses start as Word addresses; the write-control
				// address is a Bit address, matching its use as an on/off switch.
				ReadAddress = AddressInfo.CreateAsChild();
				ReadAddress.AddressType = AddressType.Word;
				WriteAddress = AddressInfo.CreateAsChild();
				WriteAddress.AddressType = AddressType.Word;
				AuthorizedReadWriteAddress = AddressInfo.CreateAsChild();
				AuthorizedReadWriteAddress.AddressType = AddressType.Word;
				WriteControlAddress = AddressInfo.CreateAsChild();
				WriteControlAddress.AddressType = AddressType.Bit;
				//这个是读写授权地址，与 内部按钮地址节约，只需要选择设备即可
				AuthorizedReadWriteAddress.UseAddressReferenceIsVisible = false;
                TabOrder = 1;
                RecipeId = Guid.NewGuid();
                UnionKey = "";
                DateFormat = DateFormat.YYMMDD;

                // The data-source address is a Word address with a Dword data-type case and the
                // recipe-device choice hidden; OnChildChanged and Child_Fetch enforce the same
                // hidden flag again later.
                DataSourceAddress = AddressInfo.CreateAsChild();
                DataSourceAddress.ShowRecipeDevice = false;
                DataSourceAddress.AddressType = AddressType.Word;
                DataSourceAddress.DataTypeCase = DataTypeCase.Dword;
                DataSourceAddress.ShowRecipeDevice = false;
                // Resolves the device manager from the IoC container. A newly created address with
                // an empty DeviceId is bound to the local device when one exists; with no local
                // device, DeviceId stays as created.
                var localDevice = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                if (localDevice != null && DataSourceAddress.DeviceId == Guid.Empty)
                {
                    DataSourceAddress.DeviceId = localDevice.DeviceId;//获取本地设备id
                    DataSourceAddress.ShowRecipeDevice = false;
                }
                IsEnterAddress = false;
			}
			base.Child_Create();
		}

        /// <summary>
        /// The base handler runs first, and then each branch reacts only to the child that raised
        /// the event.
        /// </summary>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Example: editing ReadAddress.DataType copies that type onto WriteAddress. The next
            // branch does the reverse for write-side edits, so the pair ends with the type of
            // whichever side was edited.
            if (e.ChildObject == this.ReadAddress)
            {
                this.WriteAddress.DataType = this.ReadAddress.DataType;
            }
            if (e.ChildObject == this.WriteAddress)
            {
               this.ReadAddress.DataType = this.WriteAddress.DataType;
            }
            // A property's rules do not re-run by themselves when something inside the child
            // changes, so this call makes the Abbreviation check in AddWriteControlAddressRule see
            // the edit.
            if (e.ChildObject == this.WriteControlAddress)
            {
                this.CheckRule(WriteControlAddressProperty);
            }

            // Any edit to the data-source address hides the recipe-device choice again, then
            // re-runs its rules and raises a change notification for the property.
            if (e.ChildObject == DataSourceAddress)
            {
                DataSourceAddress.ShowRecipeDevice = false;
                this.CheckRulesAndNotifyChanged(DataSourceAddressProperty);
            }
        }

		/// <summary>
		/// Pairs each address with the property that governs it: ReadAddress and
		/// AuthorizedReadWriteAddress with DataSourceRootType, WriteAddress with both the
		/// different-address flag and DataSourceRootType, and WriteControlAddress with its enable
		/// flag. DataSourceAddress gets no entry here.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
		    base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, DataSourceRootTypeProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(WriteAddressProperty, IsReadAndWriteAddressDifferentProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(WriteAddressProperty, DataSourceRootTypeProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WriteControlAddressProperty, IsWriteControlEnableProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AuthorizedReadWriteAddressProperty, DataSourceRootTypeProperty, ReferenceTypes.Address));
		}

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Read address is used for Write, DeviceList, HistoryRecord and PLCArray sources. For
            // example, DataSourceRootType.RecipeGroupName makes it ineffective and DataSourceAddress
            // effective instead.
            if (ReadAddressProperty == property)
            {
                // True only for VariableAddress, AliasAddress, SamplingHistory and
                // DynamicVariableAddress sources; any other root type makes the read address
                // ineffective.
                return DataSourceRootType == DataSourceRootType.VariableAddress ||
                       DataSourceRootType == DataSourceRootType.AliasAddress ||
                       DataSourceRootType == DataSourceRootType.SamplingHistory ||
                       DataSourceRootType == DataSourceRootType.DynamicVariableAddress;
            }
            if (WriteAddressProperty == property)
            {
                // Needs both the flag and one of three source kinds. Example: the flag true with a
                // SamplingHistory source gives false, because SamplingHistory is not in this list
                // even though it is in the read list.
                return IsReadAndWriteAddressDifferent &&
                       (DataSourceRootType == DataSourceRootType.VariableAddress ||
                        DataSourceRootType == DataSourceRootType.AliasAddress ||
                        DataSourceRootType == DataSourceRootType.DynamicVariableAddress);
            }
            if (AuthorizedReadWriteAddressProperty == property)
            {
                // The authorized read/write address counts only for an AuthorizedAddress source.
                return DataSourceRootType == DataSourceRootType.AuthorizedAddress;
            }
            
            if (DataSourceAddressProperty == property)
            {
                // The data-source address counts only for a RecipeGroupName source, the same case
                // the RecipeId rule checks.
                return DataSourceRootType == DataSourceRootType.RecipeGroupName;
            }
            // Any property not handled above is decided by the base class.
            return base.IsPropertyEffective(property);
        }
        #endregion


        #region Data Access

        /// <summary>
        /// 从dto获取子对象
        /// </summary>
        public static SingleSelectorNormalInfo FetchAsChild(SingleSelectorNormalInfoDto singleSelectorNormalInfoDto)
        {
            // The dto is passed in an object array; the data portal matches it to the private
            // Child_Fetch overload.
            return DataPortal.FetchChild<SingleSelectorNormalInfo>(new object[] {singleSelectorNormalInfoDto});
        }

		/// <summary>
		/// 从dto读取数据
		/// </summary>
		/// <param name="singleSelectorNormalInfoDto">hmi的dto</param>
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(SingleSelectorNormalInfoDto singleSelectorNormalInfoDto)
		{
			// A null dto is rejected before any upgrade step touches it.
			if (singleSelectorNormalInfoDto == null)
			{
				throw new ArgumentNullException("singleSelectorNormalInfoDto");
			}
            // These upgrades change the caller's dto itself. Example: a Version 0 dto gets a new
            // Word authorized address, replacing whatever it held, and its SampleId reset to
            // Guid.Empty; a Version 1 dto gets only the SampleId reset.
            if (singleSelectorNormalInfoDto.Version < 1)
            {
                singleSelectorNormalInfoDto.AuthorizedReadWriteAddress = AddressInfoDto.GetWordAddress();
                //这个是读写授权地址，与 内部按钮地址节约，只需要选择设备即可
                singleSelectorNormalInfoDto.AuthorizedReadWriteAddress.UseAddressReferenceIsVisible = false;
            }
            if (singleSelectorNormalInfoDto.Version < 2)
            {
                singleSelectorNormalInfoDto.SampleId = Guid.Empty;
            }
			// Property checks are bypassed during loading, so no rule runs until something
			// triggers one later.
			using (BypassPropertyChecks)
			{
                
                TabOrderIsEnabled = singleSelectorNormalInfoDto.TabOrderIsEnabled;
                TabOrder = singleSelectorNormalInfoDto.TabOrder;
                // Enum values from the dto go through their FromDto extensions rather than being
                // cast.
                StateAttribType = StateAttribTypeExtension.FromDto(singleSelectorNormalInfoDto.StateAttribType);
	            IsUseScrollBar = singleSelectorNormalInfoDto.IsUseScrollBar;
	            ScrollBarWidth = singleSelectorNormalInfoDto.ScrollBarWidth;
                IsUseTouchGesture = singleSelectorNormalInfoDto.IsUseTouchGesture;
                DataSourceRootType = DataSourceRootTypeExtension.FromDto(singleSelectorNormalInfoDto.DataSourceRootType);
				IsReadAndWriteAddressDifferent = singleSelectorNormalInfoDto.IsReadAndWriteAddressDifferent;
				IsWriteControlEnable = singleSelectorNormalInfoDto.IsWriteControlEnable;

                // A null address in the dto leaves that property unassigned; Save later skips null
                // addresses instead of writing empty ones.
                if (singleSelectorNormalInfoDto.ReadAddress != null)
                {
                    ReadAddress = AddressInfo.FetchAsChild(singleSelectorNormalInfoDto.ReadAddress);
                }
                if (singleSelectorNormalInfoDto.WriteAddress != null)
                {
                    WriteAddress = AddressInfo.FetchAsChild(singleSelectorNormalInfoDto.WriteAddress);
                }
                if (singleSelectorNormalInfoDto.AuthorizedReadWriteAddress != null)
                {
                    AuthorizedReadWriteAddress = AddressInfo.FetchAsChild(singleSelectorNormalInfoDto.AuthorizedReadWriteAddress);
                }
                if (singleSelectorNormalInfoDto.WriteControlAddress != null)
                {
                    WriteControlAddress = AddressInfo.FetchAsChild(singleSelectorNormalInfoDto.WriteControlAddress);
                }
                // Unlike the other three addresses, the write-control address is always present
                // after fetch, created as a Bit address when the dto had none.
                if (this.WriteControlAddress == null)
                {
                    this.WriteControlAddress = AddressInfo.CreateAsChild();
                    this.WriteControlAddress.AddressType = AddressType.Bit;
                }

                // Copied after the version upgrade, so a pre-Version-2 dto always yields
                // Guid.Empty here.
                SampleId = singleSelectorNormalInfoDto.SampleId;

                DateFormat = singleSelectorNormalInfoDto.DateFormat.FromDto();
                DateSeparator = singleSelectorNormalInfoDto.DateSeparator.FromDto();
                DisplayFourDigitYear = singleSelectorNormalInfoDto.DisplayFourDigitYear;
                RecipeId = singleSelectorNormalInfoDto.RecipeId;
                UnionKey = singleSelectorNormalInfoDto.UnionKey;

                // Whether loaded or newly made, the data-source address ends with a Dword
                // data-type case and the recipe-device choice hidden; only a newly made one gets
                // the Word address type set here.
                if (singleSelectorNormalInfoDto.DataSourceAddress != null)
                {
                    this.DataSourceAddress = AddressInfo.FetchAsChild(singleSelectorNormalInfoDto.DataSourceAddress);
                    DataSourceAddress.ShowRecipeDevice = false;
                    DataSourceAddress.DataTypeCase = DataTypeCase.Dword;
                }
                else
                {
                    DataSourceAddress = AddressInfo.CreateAsChild();
                    DataSourceAddress.AddressType = AddressType.Word;
                    DataSourceAddress.ShowRecipeDevice = false;
                    DataSourceAddress.DataTypeCase = DataTypeCase.Dword;
                }
                // Loaded last, but since checks are bypassed its order has no effect on the recipe
                // rule.
                IsEnterAddress = singleSelectorNormalInfoDto.IsEnterAddress;
			}
		}

		/// <summary>
		/// Writes into a dto the caller provides; nested address dtos already present are reused
		/// and filled, and missing ones are created first.
		/// </summary>
		public void Save(SingleSelectorNormalInfoDto singleSelectorNormalInfoDto)
		{
			// A null dto is rejected with ArgumentNullException, just as in Child_Fetch.
			if (singleSelectorNormalInfoDto == null)
			{
				throw new ArgumentNullException("singleSelectorNormalInfoDto");
			}
			singleSelectorNormalInfoDto.TabOrderIsEnabled = TabOrderIsEnabled;
			singleSelectorNormalInfoDto.TabOrder = TabOrder;
			singleSelectorNormalInfoDto.StateAttribType = StateAttribType.ToDto();
            singleSelectorNormalInfoDto.IsUseScrollBar = IsUseScrollBar;
            singleSelectorNormalInfoDto.ScrollBarWidth = ScrollBarWidth;
            singleSelectorNormalInfoDto.IsUseTouchGesture = IsUseTouchGesture;
			singleSelectorNormalInfoDto.DataSourceRootType = DataSourceRootType.ToDto();
			singleSelectorNormalInfoDto.IsReadAndWriteAddressDifferent = IsReadAndWriteAddressDifferent;
			singleSelectorNormalInfoDto.IsWriteControlEnable = IsWriteControlEnable;

            // Each address is saved only if present, so one left null by fetch keeps whatever the
            // dto already held for it.
            if (this.ReadAddress != null)
            {
                if (singleSelectorNormalInfoDto.ReadAddress == null)
                {
                    singleSelectorNormalInfoDto.ReadAddress = new AddressInfoDto();
                }
                ReadAddress.Save(singleSelectorNormalInfoDto.ReadAddress);
            }
            if (this.WriteAddress != null)
            {
                if (singleSelectorNormalInfoDto.WriteAddress == null)
                {
                    singleSelectorNormalInfoDto.WriteAddress = new AddressInfoDto();
                }
                WriteAddress.Save(singleSelectorNormalInfoDto.WriteAddress);
            }
            if (this.AuthorizedReadWriteAddress != null)
            {
                if (singleSelectorNormalInfoDto.AuthorizedReadWriteAddress == null)
                {
                    singleSelectorNormalInfoDto.AuthorizedReadWriteAddress = new AddressInfoDto();
                }
                AuthorizedReadWriteAddress.Save(singleSelectorNormalInfoDto.AuthorizedReadWriteAddress);
            }
            if (this.WriteControlAddress != null)
            {
                if (singleSelectorNormalInfoDto.WriteControlAddress == null)
                {
                    singleSelectorNormalInfoDto.WriteControlAddress = new AddressInfoDto();
                }
                WriteControlAddress.Save(singleSelectorNormalInfoDto.WriteControlAddress);
            }

            singleSelectorNormalInfoDto.SampleId = SampleId;
            singleSelectorNormalInfoDto.DateFormat = DateFormat.ToDto();
            // Calls the extension through its full name instead of the instance syntax used for
            // DateFormat.
            singleSelectorNormalInfoDto.DateSeparator = FenviDor.GraphicsDesigner.Presentation.Shapes.DateSeparatorExtension.ToDto(DateSeparator);
            singleSelectorNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;
            singleSelectorNormalInfoDto.RecipeId = this.RecipeId;
            singleSelectorNormalInfoDto.UnionKey = this.UnionKey;

            // Stamping Version 2 means a later Child_Fetch of this dto skips both upgrade steps
            // and keeps the saved SampleId and authorized address.
            singleSelectorNormalInfoDto.Version = 2;//保存老代码的新版本

            // The data-source address is saved the same way as the other addresses, reusing or
            // creating its nested dto.
            if (this.DataSourceAddress != null)
            {
                if (singleSelectorNormalInfoDto.DataSourceAddress == null)
                {
                    singleSelectorNormalInfoDto.DataSourceAddress = new AddressInfoDto();
                }
                DataSourceAddress.Save(singleSelectorNormalInfoDto.DataSourceAddress);
            }
            singleSelectorNormalInfoDto.IsEnterAddress = IsEnterAddress;
        }

        #endregion

        #region 业务规则
		/// <summary>
		/// Public entry point that runs the rules of a single property; OnChildChanged uses it for
		/// the write-control address.
		/// </summary>
		public void CheckRule(IPropertyInfo property)
		{
			this.BusinessRules.CheckRules(property);
		}

        /// <summary>
        /// Base rules are added first, then the SampleId, write-control and recipe rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Changing DataSourceRootType re-runs the SampleId rules, so switching to or away from
            // SamplingHistory adds or clears its errors.
            this.BusinessRules.AddRule(new Dependency(DataSourceRootTypeProperty, SampleIdProperty));
            this.BusinessRules.AddRule(new Lambda(SampleIdProperty, t =>{
                var info = t.Target as SingleSelectorNormalInfo;
                if (info == null)
                    throw new ArgumentNullException("info");
                // The rule applies only to a SamplingHistory source; for every other source it
                // adds nothing.
                if (info.DataSourceRootType != DataSourceRootType.SamplingHistory)
                    return;
                // A null or empty SampleId gives the "select at least one data source" error, and
                // no existence lookup is made.
                if(info.SampleId==null || info.SampleId==Guid.Empty)
                {
                    t.AddErrorResult(TrendChartChannelChecker.AtLeastOneDataSourceSelected());
                    return;
                }
                // The existence check needs a ProjectContext; without one, any non-empty SampleId
                // passes.
                if (info.ProjectContext != null)
                {
                    var dataSampleService = info.ProjectContext.Services.DataSampleService;
                    if (!dataSampleService.Exists((Guid)info.SampleId))
                    {
                        t.AddErrorResult(TrendChartChannelChecker.DataSourceNotExist());
                    }
                }
            }));
            // Both helper registrations run every time the business rules are built.
            AddWriteControlAddressRule();
            AddFormulaRulesAddressRule();
        }

        /// <summary>
        /// 增加写控制地址的校验规则
        /// </summary>
        public void AddWriteControlAddressRule()
        {
            // Toggling IsWriteControlEnable re-runs the write-control address rule below.
            this.BusinessRules.AddRule(new Dependency(
                IsWriteControlEnableProperty, 
                WriteControlAddressProperty));
            this.BusinessRules.AddRule(new Lambda(WriteControlAddressProperty, t =>
            {
                var normalInfo = t.Target as SingleSelectorNormalInfo;
                // Checked only while write control is enabled; a missing address or an empty
                // Abbreviation adds the message resolved by StringParser from the resource key.
                if (normalInfo.IsWriteControlEnable)
                {
                    if (normalInfo.WriteControlAddress==null || 
                        string.IsNullOrEmpty(normalInfo.WriteControlAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
                    }
                }
            }));
        }
        /// <summary>
        /// 增加配方地址验证规则
        /// </summary>
        private void AddFormulaRulesAddressRule()
        {
            // Changing DataSourceRootType re-runs the RecipeId rule, like the SampleId dependency
            // above.
            this.BusinessRules.AddRule(new Dependency(DataSourceRootTypeProperty, RecipeIdProperty));
            this.BusinessRules.AddRule(new Lambda(RecipeIdProperty, t =>
            {
                var info = t.Target as SingleSelectorNormalInfo;
                if (info == null)
                    throw new ArgumentNullException("info");
                // The rule applies only to a RecipeGroupName source, and direct address input
                // skips it entirely.
                if (info.DataSourceRootType != DataSourceRootType.RecipeGroupName)
                    return;
                if (info.IsEnterAddress)
                {
                    return;
                }
                // An empty RecipeId and an id unknown to FormulaService both produce the same
                // "select recipe source" message.
                if (info.RecipeId==Guid.Empty)
                {
                    t.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectRecipeSource}"));
                    return;
                }
                // Without a ProjectContext, any non-empty RecipeId passes.
                if (info.ProjectContext != null)
                {
                    var formulaService = info.ProjectContext.Services.FormulaService;
                    if (!formulaService.Exists(info.RecipeId))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectRecipeSource}"));
                    }
                }
            }));
        }
        #endregion
    }
}
