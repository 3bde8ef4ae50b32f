/*
 * Holds the settings of a single-selector part as a CSLA child business object: layout, colours,
 * text source, the list of selector states and several PLC addresses. Instances come from
 * CreateAsChild with built-in defaults or from FetchAsChild, which loads a
 * SingleSelectorSettingInfoDto; Save writes the current values back into a DTO. The DTO carries a
 * version number: Child_Fetch fills in fields that lower versions lack, and Save always writes
 * version 4. Lambda and Dependency rules report address and text-library errors, and
 * IsPropertyEffective tells when each address or text id applies. Handlers on the child address
 * objects and OnChildChanged pass changes inside those children up to this object's own rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using Torvoto.Annotations;
using FenviDor.Components.Rules;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	/// <summary>
	/// Every property is a CSLA managed property registered in a static PropertyInfo field and
	/// accessed only through GetProperty and SetProperty, so rule checks, dirty tracking and change
	/// notification apply to each write outside BypassPropertyChecks.
	/// </summary>
	[Serializable]
	public class SingleSelectorSettingInfo : XmlModelBase<SingleSelectorSettingInfo>, ILanguageDependentSetting, INotifyPropertyChanged, ISingleSelectorSettingModel
	{
		/// <summary>
		/// The data source root type decides which address rules run: RefreshAddress is checked
		/// only for 工程数据库, and EnableControlAddress is skipped for 绑定字符文本 and MultiLanguagePLCTag.
		/// </summary>
		public static readonly PropertyInfo<DataSourceRootType> CurrentDataSourceRootTypeProperty = RegisterProperty<DataSourceRootType>(c => c.CurrentDataSourceRootType);
		public DataSourceRootType CurrentDataSourceRootType
		{
			get { return GetProperty(CurrentDataSourceRootTypeProperty); }
			set { SetProperty(CurrentDataSourceRootTypeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty(c => c.IsLanguageIndependent);
		public bool IsLanguageIndependent
		{
			get { return GetProperty(IsLanguageIndependentProperty); }
			set { SetProperty(IsLanguageIndependentProperty, value); }
		}

		/// <summary>
		/// Besides the layout, ItemCount sets how many words EnableControlAddress gets whenever
		/// that address's abbreviation changes.
		/// </summary>
		public static readonly PropertyInfo<int> ItemCountProperty = RegisterProperty(c => c.ItemCount);
		public int ItemCount
		{
			get { return GetProperty(ItemCountProperty); }
			set { SetProperty(ItemCountProperty, value); }
		}

		public static readonly PropertyInfo<int> RowLineSpaceProperty = RegisterProperty(c => c.RowLineSpace);
		public int RowLineSpace
		{
			get { return GetProperty(RowLineSpaceProperty); }
			set { SetProperty(RowLineSpaceProperty, value); }
		}

		public static readonly PropertyInfo<string> SelectedColorProperty = RegisterProperty(c => c.SelectedColor);
		public string SelectedColor
		{
			get { return GetProperty(SelectedColorProperty); }
			set { SetProperty(SelectedColorProperty, value); }
		}

		public static readonly PropertyInfo<string> BackColorProperty = RegisterProperty(c => c.BackColor);
		public string BackColor
		{
			get { return GetProperty(BackColorProperty); }
			set { SetProperty(BackColorProperty, value); }
		}

		public static readonly PropertyInfo<string> BorderColorProperty = RegisterProperty(c => c.BorderColor);
		public string BorderColor
		{
			get { return GetProperty(BorderColorProperty); }
			set { SetProperty(BorderColorProperty, value); }
		}

		public static readonly PropertyInfo<PopupType> PopupTypeProperty = RegisterProperty(c => c.PopupType);
		public PopupType PopupType
		{
			get { return GetProperty(PopupTypeProperty); }
			set { SetProperty(PopupTypeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUsedSelectionBoxProperty = RegisterProperty(c => c.IsUsedSelectionBox);
		public bool IsUsedSelectionBox
		{
			get { return GetProperty(IsUsedSelectionBoxProperty); }
			set { SetProperty(IsUsedSelectionBoxProperty, value); }
		}

		public static readonly PropertyInfo<SelectionBoxType> SelectionBoxTypeProperty = RegisterProperty(c => c.SelectionBoxType);
		public SelectionBoxType SelectionBoxType
		{
			get { return GetProperty(SelectionBoxTypeProperty); }
			set { SetProperty(SelectionBoxTypeProperty, value); }
		}

		public static readonly PropertyInfo<ArrangeDirectionType> ArrangeDirectionTypeProperty = RegisterProperty(c => c.ArrangeDirectionType);
		public ArrangeDirectionType ArrangeDirectionType
		{
			get { return GetProperty(ArrangeDirectionTypeProperty); }
			set { SetProperty(ArrangeDirectionTypeProperty, value); }
		}

		public static readonly PropertyInfo<int> ColumnLinesNumProperty = RegisterProperty(c => c.ColumnLinesNum);
		public int ColumnLinesNum
		{
			get { return GetProperty(ColumnLinesNumProperty); }
			set { SetProperty(ColumnLinesNumProperty, value); }
		}

		public static readonly PropertyInfo<int> ColumnLineSpaceProperty = RegisterProperty(c => c.ColumnLineSpace);
		public int ColumnLineSpace
		{
			get { return GetProperty(ColumnLineSpaceProperty); }
			set { SetProperty(ColumnLineSpaceProperty, value); }
		}

		public static readonly PropertyInfo<SingleSelectorTextSourceType> TextSourceUsingTypeProperty = RegisterProperty(c => c.TextSourceUsingType);
		public SingleSelectorTextSourceType TextSourceUsingType
		{
			get { return GetProperty(TextSourceUsingTypeProperty); }
			set { SetProperty(TextSourceUsingTypeProperty, value); }
		}

		public static readonly PropertyInfo<int> LanguageProperty = RegisterProperty(c => c.Language);
		public int Language
		{
			get { return GetProperty(LanguageProperty); }
			set { SetProperty(LanguageProperty, value); }
		}

		/// <summary>
		/// Guid.Empty means no text item is chosen; the text-library rule reports that as an error
		/// only when the text source is TextLib and the object is referenced.
		/// </summary>
		public static readonly PropertyInfo<Guid> TextLibIdProperty = RegisterProperty(c => c.TextLibId);
		public Guid TextLibId
		{
			get { return GetProperty(TextLibIdProperty); }
			set { SetProperty(TextLibIdProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsDecisionTagOverflowProperty = RegisterProperty(c => c.IsDecisionTagOverflow);
		public bool IsDecisionTagOverflow
		{
			get { return GetProperty(IsDecisionTagOverflowProperty); }
			set { SetProperty(IsDecisionTagOverflowProperty, value); }
		}

		/// <summary>
		/// Registered as a child relationship, so CSLA tracks the collection's dirty and valid
		/// state along with this object's.
		/// </summary>
		public static readonly PropertyInfo<SingleSelectorStateInfoCollection> SingleSelectorStateInfosProperty = RegisterProperty(c => c.SingleSelectorStateInfos, RelationshipTypes.Child);
		public SingleSelectorStateInfoCollection SingleSelectorStateInfos
		{
			get { return GetProperty(SingleSelectorStateInfosProperty); }
			set { SetProperty(SingleSelectorStateInfosProperty, value); }
		}
		/// <summary>
		/// The interface exposes the collection only as an enumerable of state models, so callers
		/// that use the interface cannot replace it.
		/// </summary>
		IEnumerable<ISingleSelectorStateModel> ISingleSelectorSettingModel.SingleSelectorStateInfos
		{
			get { return SingleSelectorStateInfos; }
		}

		public static readonly PropertyInfo<SingleSelectorIllegalInputType> SingleSelectorIllegalInputTypeProperty = RegisterProperty(c => c.SingleSelectorIllegalInputType);
		public SingleSelectorIllegalInputType SingleSelectorIllegalInputType
		{
			get { return GetProperty(SingleSelectorIllegalInputTypeProperty); }
			set { SetProperty(SingleSelectorIllegalInputTypeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsErrorNoticeProperty = RegisterProperty(c => c.IsErrorNotice);
		public bool IsErrorNotice
		{
			get { return GetProperty(IsErrorNoticeProperty); }
			set { SetProperty(IsErrorNoticeProperty, value); }
		}

		/// <summary>
		/// The setter is private, so the instance is assigned only in Child_Create or Child_Fetch,
		/// before Init attaches the change handler to it.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> ErrorAddressProperty = RegisterProperty(c => c.ErrorAddress, RelationshipTypes.Child);
		public AddressInfo ErrorAddress
		{
			get { return GetProperty(ErrorAddressProperty); }
			private set { SetProperty(ErrorAddressProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUseEnableControlAddressProperty = RegisterProperty(c => c.IsUseEnableControlAddress);
		public bool IsUseEnableControlAddress
		{
			get { return GetProperty(IsUseEnableControlAddressProperty); }
			set { SetProperty(IsUseEnableControlAddressProperty, value); }
		}

		/// <summary>
		/// Also set only during create or fetch; its handler keeps the data type hidden and sizes
		/// its word count from ItemCount.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> EnableControlAddressProperty = RegisterProperty(c => c.EnableControlAddress, RelationshipTypes.Child);
		public AddressInfo EnableControlAddress
		{
			get { return GetProperty(EnableControlAddressProperty); }
			private set { SetProperty(EnableControlAddressProperty, value); }
		}

		public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty(c => c.FontInfo, RelationshipTypes.Child);
		public FontInfo FontInfo
		{
			get { return GetProperty(FontInfoProperty); }
			set { SetProperty(FontInfoProperty, value); }
		}

		/// <summary>
		/// Private setter: the numeric data settings are replaced only during create or fetch, not
		/// by callers.
		/// </summary>
		public static readonly PropertyInfo<DataInfo> ProjectDataInfoProperty = RegisterProperty(c => c.ProjectDataInfo, RelationshipTypes.Child);
		public DataInfo ProjectDataInfo
		{
			get { return GetProperty(ProjectDataInfoProperty); }
			private set { SetProperty(ProjectDataInfoProperty, value); }
		}

		public static readonly PropertyInfo<CharAddressInfo> CharAddressInfoProperty = RegisterProperty(c => c.CharAddressInfo, RelationshipTypes.Child);
		public CharAddressInfo CharAddressInfo
		{
			get { return GetProperty(CharAddressInfoProperty); }
			set { SetProperty(CharAddressInfoProperty, value); }
		}

		/// <summary>
		/// Unlike the error and enable-control addresses, this child has no handler from Init;
		/// OnChildChanged passes its relevant changes up instead.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> RefreshAddressProperty = RegisterProperty(c => c.RefreshAddress, RelationshipTypes.Child);
		public AddressInfo RefreshAddress
		{
			get { return GetProperty(RefreshAddressProperty); }
			set { SetProperty(RefreshAddressProperty, value); }
		}

        public static readonly PropertyInfo<bool> IsAutoNotifyProperty = RegisterProperty(c => c.IsAutoNotify);
        public bool IsAutoNotify
        {
            get { return GetProperty(IsAutoNotifyProperty); }
            set { SetProperty(IsAutoNotifyProperty, value); }
        }

        /// <summary>
        /// Changing this flag also adjusts the character address or the font in OnPropertyChanged.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAsciiProperty = RegisterProperty(c => c.IsAscii);
	    public bool IsAscii
	    {
            get { return GetProperty(IsAsciiProperty); }
            set { SetProperty(IsAsciiProperty, value); }
	    }

		#region Implementation of ISingleSelectorSettingModel

		/// <summary>
		/// These explicit implementations return the same child objects, typed as interfaces, so
		/// that interface consumers see them read-only.
		/// </summary>
		IWritableAddress ISingleSelectorSettingModel.ErrorAddress
		{
			get { return ErrorAddress; }
		}

		IWritableAddress ISingleSelectorSettingModel.EnableControlAddress
		{
			get { return EnableControlAddress; }
		}

		IFontModel ISingleSelectorSettingModel.FontInfo
		{
			get { return FontInfo; }
		}

		IDataModel ISingleSelectorSettingModel.ProjectDataInfo
		{
			get { return ProjectDataInfo; }
		}

		ICharAddressModel ISingleSelectorSettingModel.CharAddressInfo
		{
			get { return CharAddressInfo; }
		}

		IWritableAddress ISingleSelectorSettingModel.RefreshAddress
		{
			get { return RefreshAddress; }
		}
	    #endregion

	    /// <summary>
	    /// The private constructor leaves CreateAsChild and FetchAsChild, through the CSLA data
	    /// portal, as the only ways to build an instance.
	    /// </summary>
	    private SingleSelectorSettingInfo()
		{ }

		/// <summary>
		/// The data portal builds the object and calls Child_Create on it.
		/// </summary>
		public static SingleSelectorSettingInfo CreateAsChild()
		{
			return DataPortal.CreateChild<SingleSelectorSettingInfo>();
		}

		/// <summary>
		/// Sets every default inside BypassPropertyChecks, so the assignments neither run rules nor
		/// raise notifications one by one.
		/// </summary>
		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				ItemCount = 6;
				RowLineSpace = 5;
				SelectedColor = "#0000FF";
				BackColor = "#CACACA";
				BorderColor = "#FFFFFF";
				ColumnLinesNum = 1;
				ColumnLineSpace = 10;
				Language = 1;
				TextSourceUsingType = SingleSelectorTextSourceType.Tag;
				IsDecisionTagOverflow = true;
				// Each child object is created here, so a new instance never has a null child; the
				// change handlers in Init depend on that.
				SingleSelectorStateInfos = SingleSelectorStateInfoCollection.CreateAsChild();
				ErrorAddress = AddressInfo.CreateAsChild();
				// A new error address is a bit address by default.
				ErrorAddress.AddressType = AddressType.Bit;
				EnableControlAddress = AddressInfo.CreateAsChild();
				EnableControlAddress.DataType = DataType.Bit;
				EnableControlAddress.DataTypeIsVisible = false;
				FontInfo = FontInfo.CreateAsChild();
				// The same default data settings that Child_Fetch gives to DTOs below version 3.
				ProjectDataInfo = DataInfo.FetchAsChild(new DataInfoDto { Type = NumberTypeDto.Constant, Constant = "10", Enable = true, Variable = AddressInfoDto.GetWordAddress()});
			    IsAscii = true;
				CharAddressInfo = CharAddressInfo.FetchAsChild(CharAddressInfoDto.Default());
				// Address referencing is hidden for the character address; the DTO migration in
				// Child_Fetch does the same.
				CharAddressInfo.AddressInfo.UseAddressReferenceIsVisible = false;
				RefreshAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());

				// Init must run after ErrorAddress and EnableControlAddress exist, because it
				// subscribes to their events.
				Init();
			}

			// The base creation logic runs only after all defaults and handlers are in place.
			base.Child_Create();
		}

		/// <summary>
		/// Child_Fetch calls this after loading, so handlers attach to the child addresses that
		/// were fetched rather than to the defaults.
		/// </summary>
		protected override void OnFetched()
		{
			base.OnFetched();

			Init();
		}

		/// <summary>
		/// Subscribes the child-address handlers again after deserialization, just as Child_Create
		/// and OnFetched do for the other two ways an instance comes into existence.
		/// </summary>
		protected override void OnDeserialized(StreamingContext context)
		{
			base.OnDeserialized(context);

			Init();
		}

		/// <summary>
		/// The text-library rule reads IsReferenced and ProjectContext, which change here without
		/// any property write, so it is rechecked on reference and on unreference.
		/// </summary>
		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);
			BusinessRules.CheckRules(TextLibIdProperty);
		}

		protected override void OnUnReferenced()
		{
			base.OnUnReferenced();
			BusinessRules.CheckRules(TextLibIdProperty);
		}

		/// <summary>
		/// Called from Child_Create, OnFetched and OnDeserialized; it expects both address children
		/// to be non-null.
		/// </summary>
		private void Init()
		{
			EnableControlAddress.PropertyChanged += EnableControlAddress_PropertyChanged;
			ErrorAddress.PropertyChanged += ErrorAddress_PropertyChanged;
		}

		/// <summary>
		/// Any change inside the error address reruns this object's ErrorAddress rule and raises a
		/// change notice for that property.
		/// </summary>
		void ErrorAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CheckRulesAndNotifyChanged(ErrorAddressProperty);
		}

		/// <summary>
		/// Runs on every property change of the enable-control address; only an abbreviation change
		/// recomputes the word count.
		/// </summary>
		void EnableControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			EnableControlAddress.DataTypeIsVisible = false;
			if (e.PropertyName == AddressInfo.AbbreviationProperty.Name)
			{
				// WordCount can be written only while WordCountIsEnabled is true, and the flag is
				// set false again once the count is set, whether or not it changed.
				EnableControlAddress.WordCountIsEnabled = true;

				// With no register info the word count is left as it was; widths other than Word
				// and DWord also leave it unchanged.
				if (EnableControlAddress.RegInfo != null)
				{
					// With zero items the address still gets one register width: 1 word for Word,
					// 2 for DWord.
					if (ItemCount == 0)
					{
						if (EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.Word)
						{
							EnableControlAddress.WordCount = 1;
						}
						if (EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.DWord)
						{
							EnableControlAddress.WordCount = 2;
						}
					}
					else
					{
						if (EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.Word)
						{
							// One bit per item, 16 items per word, rounded up: ItemCount 20 gives
							// 20 % 16 = 4, so 20 / 16 + 1 = 2 words; ItemCount 16 gives exactly 1.
							EnableControlAddress.WordCount = ItemCount % 16 == 0 ? ItemCount / 16 : ItemCount / 16 + 1;
						}
						if (EnableControlAddress.RegInfo.AddressWidth == AddressWidthType.DWord)
						{
							// 32 items per double word, each counted as 2 words: ItemCount 20
							// gives (0 + 1) * 2 = 2 words, and ItemCount 64 gives 64 / 32 * 2 = 4.
							EnableControlAddress.WordCount = ItemCount % 32 == 0 ? ItemCount / 32 * 2 : (ItemCount / 32 + 1) * 2;
						}
					}
				}

				EnableControlAddress.WordCountIsEnabled = false;
			}

			// Rules are rechecked after the word count is adjusted, so validation sees the final
			// address.
			CheckRulesAndNotifyChanged(EnableControlAddressProperty);
		}

	    /// <summary>
	    /// The IsAscii side effects run before the base notification, so listeners see the
	    /// character address or font already adjusted.
	    /// </summary>
	    protected override void OnPropertyChanged(string propertyName)
	    {
	        if (propertyName == "IsAscii")
	        {
	            if (this.IsAscii)
	            {
	                // ASCII mode turns off the high/low byte exchange on the character address.
	                CharAddressInfo.IsGbHighLowExchange = false;
	            }
	            else
	            {
	                // Leaving ASCII mode resets the font name to the value FontModel.GetFontName
	                // returns.
	                FontInfo.FontName = FontModel.GetFontName();
	            }
	            
	        }
            base.OnPropertyChanged(propertyName);
	    }

	    /// <summary>
	    /// Runs every rule of this object; the handlers and Dependency rules otherwise recheck only
	    /// single properties.
	    /// </summary>
	    public void CheckRules()
	    {
			BusinessRules.CheckRules();
		}

		/// <summary>
		/// Each Dependency reruns the second property's rules when the first one changes, because
		/// the address and text-id lambdas read those flags.
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			BusinessRules.AddRule(new Dependency(IsErrorNoticeProperty, ErrorAddressProperty));
			AddErrorAddressRule();

			BusinessRules.AddRule(new Dependency(CurrentDataSourceRootTypeProperty, EnableControlAddressProperty));
			BusinessRules.AddRule(new Dependency(IsUseEnableControlAddressProperty, EnableControlAddressProperty));
			AddEnableControlAddressRule();

			BusinessRules.AddRule(new Dependency(TextSourceUsingTypeProperty, TextLibIdProperty));
			AddTextLibRule();

			// Language is also checked against IsLanguageIndependent, and the Dependency below
			// reruns that check when the flag changes.
			BusinessRules.AddRule(new LanguageIndependentRule(LanguageProperty, IsLanguageIndependentProperty));
			BusinessRules.AddRule(new Dependency(IsLanguageIndependentProperty, LanguageProperty));
		    BusinessRules.AddRule(new Dependency(CurrentDataSourceRootTypeProperty, RefreshAddressProperty));
		    AddRefreshAddressRule();
		}

		/// <summary>
		/// Validates RefreshAddress only when the data source root type is 工程数据库; under any other
		/// root type the address is not checked.
		/// </summary>
		private void AddRefreshAddressRule()
		{
			var rule = new Lambda(RefreshAddressProperty, t =>
			{
				var info = t.Target as SingleSelectorSettingInfo;
				if (info.CurrentDataSourceRootType==DataSourceRootType.工程数据库)
				{
					// The checks are an if/else-if chain, so an invalid address reports only the
					// invalid-address error, even if its abbreviation is also empty.
					if (!info.RefreshAddress.IsValid)
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresError}"));
					}
					else if (String.IsNullOrEmpty(info.RefreshAddress.Abbreviation))
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
					}
				}
			});
			
			BusinessRules.AddRule(rule);
		}

		/// <summary>
		/// Validates the error address only while IsErrorNotice is set; the Dependency on
		/// IsErrorNotice reruns it when the flag is toggled.
		/// </summary>
		private void AddErrorAddressRule()
		{
			var rule = new Lambda(ErrorAddressProperty, t =>
			{
				var info = t.Target as SingleSelectorSettingInfo;
				if (info.IsErrorNotice)
				{
					if (!info.ErrorAddress.IsValid)
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresError}"));
					}
					else if (String.IsNullOrEmpty(info.ErrorAddress.Abbreviation))
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
					}
				}
			});
			
			BusinessRules.AddRule(rule);
		}

		/// <summary>
		/// Validates the enable-control address only when it is in use and the root type is neither
		/// 绑定字符文本 nor MultiLanguagePLCTag.
		/// </summary>
		private void AddEnableControlAddressRule()
		{
			var rule = new Lambda(EnableControlAddressProperty, t =>
			{
				var info = t.Target as SingleSelectorSettingInfo;
				if (info.IsUseEnableControlAddress && 
					info.CurrentDataSourceRootType != DataSourceRootType.绑定字符文本 &&
					info.CurrentDataSourceRootType != DataSourceRootType.MultiLanguagePLCTag
					)
				{
					if (!info.EnableControlAddress.IsValid)
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresError}"));
					}
                    else if (String.IsNullOrEmpty(info.EnableControlAddress.Abbreviation))
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
					}
				}
			});
			
			BusinessRules.AddRule(rule);
		}

		/// <summary>
		/// Checks the text-library entry only for the TextLib text source and only while the object
		/// is referenced, because the lookup needs the project's text library service.
		/// </summary>
		private void AddTextLibRule()
		{
			var rule = new Lambda(TextLibIdProperty, t =>
			{
				var target = t.Target as SingleSelectorSettingInfo;
				// A target of any other type stops the rule with an exception rather than silently
				// passing.
				if (target == null) throw new ArgumentNullException("info");

				if (target.TextSourceUsingType != SingleSelectorTextSourceType.TextLib)
					return;

				if (!target.IsReferenced)
					return;

				// An empty id and an id missing from the project's text library each add their own
				// error to TextLibId.
				if (target.TextLibId == Guid.Empty)
				{
					t.AddErrorResult(TextLibIdProperty, StringParser.Parse("${res:请选择一个文本条目！}"));
				}
				else if (!target.ProjectContext.Services.TextLibService.TextItemExists(target.TextLibId))
				{
					t.AddErrorResult(TextLibIdProperty, StringParser.Parse("${res:引用的文本库条目不存在。}"));
				}
			});

			BusinessRules.AddRule(rule);
		}

		/// <summary>
		/// Passes changes inside RefreshAddress up to this object when they affect its identity or
		/// type; an empty property name, which signals that all properties changed, counts as well.
		/// </summary>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			if (e.ChildObject != null && e.PropertyChangedArgs != null)
				if (e.ChildObject == RefreshAddress)
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation"
						|| e.PropertyChangedArgs.PropertyName == "Id"
						|| e.PropertyChangedArgs.PropertyName == "AddressType"
						|| e.PropertyChangedArgs.PropertyName == String.Empty)
					{
						// PropertyHasChanged reruns the RefreshAddress rule and raises the change
						// for this object's property.
						PropertyHasChanged(RefreshAddressProperty);
					}
			
			base.OnChildChanged(e);
		}

		#region Reference Relations

		/// <summary>
		/// Each relation pairs a referenced property with the property that switches it on and with
		/// the kind of reference it holds.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);

			referenceRelations.Add(new ReferenceRelationInfo(TextLibIdProperty, TextSourceUsingTypeProperty, ReferenceTypes.TextLib));
			referenceRelations.Add(new ReferenceRelationInfo(EnableControlAddressProperty, IsUseEnableControlAddressProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(ErrorAddressProperty, IsErrorNoticeProperty, ReferenceTypes.Address));
		    referenceRelations.Add(new ReferenceRelationInfo(RefreshAddressProperty,CurrentDataSourceRootTypeProperty ,ReferenceTypes.Address));
		}

		#endregion

		/// <summary>
		/// A property is effective only under the same conditions its rule or use needs; for
		/// example, TextLibId needs the TextLib source and a root type other than 绑定字符文本. Any other
		/// property falls back to the base answer.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == TextLibIdProperty)
			{
				return TextSourceUsingType == SingleSelectorTextSourceType.TextLib &&
				       CurrentDataSourceRootType != DataSourceRootType.绑定字符文本;
			}

			if (EnableControlAddressProperty == property)
			{
				return IsUseEnableControlAddress && CurrentDataSourceRootType != DataSourceRootType.绑定字符文本;
			}

			if (ErrorAddressProperty == property)
			{
				return IsErrorNotice && CurrentDataSourceRootType != DataSourceRootType.绑定字符文本;
			}

			if (property==RefreshAddressProperty)
			{
				return (CurrentDataSourceRootType==DataSourceRootType.工程数据库);
			}

			return base.IsPropertyEffective(property);
		}

		/// <summary>
		/// The data portal passes the DTO to the matching Child_Fetch overload.
		/// </summary>
		public static SingleSelectorSettingInfo FetchAsChild(SingleSelectorSettingInfoDto singleSelectorSettingInfoDto)
		{
			return DataPortal.FetchChild<SingleSelectorSettingInfo>(singleSelectorSettingInfoDto);
		}

		/// <summary>
		/// Upgrades the DTO in place to version 4 before copying it, so the caller's DTO is changed
		/// as well.
		/// </summary>
		[System.Reflection.Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(SingleSelectorSettingInfoDto singleSelectorSettingInfoDto)
		{
			if (singleSelectorSettingInfoDto == null) throw new ArgumentNullException("singleSelectorSettingInfoDto");
			// The version steps are cumulative: a version 1 DTO passes through all three blocks,
			// gaining default font, data, character address, refresh address and ASCII settings.
			if (singleSelectorSettingInfoDto.Version < 2)
			{
				singleSelectorSettingInfoDto.FontInfo = FontInfoDto.Default();
			}
			if (singleSelectorSettingInfoDto.Version < 3)
			{
				singleSelectorSettingInfoDto.ProjectDataInfo = new DataInfoDto { Type = NumberTypeDto.Constant, Constant = "10", Enable = true, Variable = AddressInfoDto.GetWordAddress() };
				singleSelectorSettingInfoDto.CharAddressInfo = CharAddressInfoDto.Default();
				singleSelectorSettingInfoDto.CharAddressInfo.AddressInfo.UseAddressReferenceIsVisible = false;
				singleSelectorSettingInfoDto.RefreshAddress = AddressInfoDto.GetBitAddress();
                singleSelectorSettingInfoDto.IsAutoNotify = false;
			}
		    if (singleSelectorSettingInfoDto.Version < 4)
		    {
		        singleSelectorSettingInfoDto.IsAscii = true;
		    }
            // Assignments run with checks bypassed, so no rule runs midway through a partly loaded
            // object.
            using (BypassPropertyChecks)
			{
				CurrentDataSourceRootType = DataSourceRootTypeExtension.FromDto(singleSelectorSettingInfoDto.CurrentDataSourceRootType);
				ItemCount = singleSelectorSettingInfoDto.ItemCount;
				RowLineSpace = singleSelectorSettingInfoDto.RowLineSpace;
				SelectedColor = singleSelectorSettingInfoDto.SelectedColor;
				BackColor = singleSelectorSettingInfoDto.BackColor;
				BorderColor = singleSelectorSettingInfoDto.BorderColor;
				PopupType = PopupTypeExtension.FromDto(singleSelectorSettingInfoDto.PopupType);
				IsUsedSelectionBox = singleSelectorSettingInfoDto.IsUsedSelectionBox;
				SelectionBoxType = SelectionBoxTypeExtension.FromDto(singleSelectorSettingInfoDto.SelectionBoxType);
				ArrangeDirectionType = ArrangeDirectionTypeExtension.FromDto(singleSelectorSettingInfoDto.ArrangeDirectionType);
				ColumnLinesNum = singleSelectorSettingInfoDto.ColumnLinesNum;
				ColumnLineSpace = singleSelectorSettingInfoDto.ColumnLineSpace;
				TextSourceUsingType = SingleSelectorTextSourceTypeExtension.FromDto(singleSelectorSettingInfoDto.TextSourceUsingType);
				Language = singleSelectorSettingInfoDto.Language;
				TextLibId = singleSelectorSettingInfoDto.TextLibId;
				IsDecisionTagOverflow = singleSelectorSettingInfoDto.IsDecisionTagOverflow;
				// A null child in the DTO leaves that property unassigned on this new instance,
				// unlike Child_Create, which always creates one.
				if (singleSelectorSettingInfoDto.SingleSelectorStateInfos != null)
				{
					SingleSelectorStateInfos = SingleSelectorStateInfoCollection.FetchAsChild(singleSelectorSettingInfoDto.SingleSelectorStateInfos);
				}
				SingleSelectorIllegalInputType = SingleSelectorIllegalInputTypeExtension.FromDto(singleSelectorSettingInfoDto.SingleSelectorIllegalInputType);
				IsErrorNotice = singleSelectorSettingInfoDto.IsErrorNotice;
				if (singleSelectorSettingInfoDto.ErrorAddress != null)
				{
					ErrorAddress = AddressInfo.FetchAsChild(singleSelectorSettingInfoDto.ErrorAddress);
				}
				IsUseEnableControlAddress = singleSelectorSettingInfoDto.IsUseEnableControlAddress;
				if (singleSelectorSettingInfoDto.EnableControlAddress != null)
				{
					EnableControlAddress = AddressInfo.FetchAsChild(singleSelectorSettingInfoDto.EnableControlAddress);
				}
				IsLanguageIndependent = singleSelectorSettingInfoDto.IsLanguageIndependent;
				if (singleSelectorSettingInfoDto.FontInfo != null)
				{
					FontInfo = FontInfo.FetchAsChild(singleSelectorSettingInfoDto.FontInfo);
				}
				if (singleSelectorSettingInfoDto.ProjectDataInfo != null)
				{
					ProjectDataInfo = DataInfo.FetchAsChild(singleSelectorSettingInfoDto.ProjectDataInfo);
				}
				if (singleSelectorSettingInfoDto.CharAddressInfo != null)
				{
					CharAddressInfo = CharAddressInfo.FetchAsChild(singleSelectorSettingInfoDto.CharAddressInfo);
				}
				if (singleSelectorSettingInfoDto.RefreshAddress != null)
				{
					RefreshAddress = AddressInfo.FetchAsChild(singleSelectorSettingInfoDto.RefreshAddress);
				}
			    IsAutoNotify = singleSelectorSettingInfoDto.IsAutoNotify;
			    IsAscii = singleSelectorSettingInfoDto.IsAscii;
            }

			// Fetch goes through OnFetched explicitly, which attaches the address handlers.
			OnFetched();
		}

		/// <summary>
		/// Writes every value into the given DTO. Existing child DTOs are reused and filled; new
		/// ones are created only where the DTO holds null.
		/// </summary>
		public void Save(SingleSelectorSettingInfoDto singleSelectorSettingInfoDto)
		{
			if (singleSelectorSettingInfoDto == null) throw new ArgumentNullException("singleSelectorSettingInfoDto");
			singleSelectorSettingInfoDto.CurrentDataSourceRootType = CurrentDataSourceRootType.ToDto();
			singleSelectorSettingInfoDto.ItemCount = ItemCount;
			singleSelectorSettingInfoDto.RowLineSpace = RowLineSpace;
			singleSelectorSettingInfoDto.SelectedColor = SelectedColor;
			singleSelectorSettingInfoDto.BackColor = BackColor;
			singleSelectorSettingInfoDto.BorderColor = BorderColor;
			singleSelectorSettingInfoDto.PopupType = PopupType.ToDto();
			singleSelectorSettingInfoDto.IsUsedSelectionBox = IsUsedSelectionBox;
			singleSelectorSettingInfoDto.SelectionBoxType = SelectionBoxType.ToDto();
			singleSelectorSettingInfoDto.ArrangeDirectionType = ArrangeDirectionType.ToDto();
			singleSelectorSettingInfoDto.ColumnLinesNum = ColumnLinesNum;
			singleSelectorSettingInfoDto.ColumnLineSpace = ColumnLineSpace;
			singleSelectorSettingInfoDto.TextSourceUsingType = TextSourceUsingType.ToDto();
			singleSelectorSettingInfoDto.Language = Language;
			singleSelectorSettingInfoDto.TextLibId = TextLibId;
			singleSelectorSettingInfoDto.IsDecisionTagOverflow = IsDecisionTagOverflow;
			// A null state collection leaves the DTO's list untouched, whatever it held before.
			if (SingleSelectorStateInfos != null)
			{
				if (singleSelectorSettingInfoDto.SingleSelectorStateInfos == null)
				{
					singleSelectorSettingInfoDto.SingleSelectorStateInfos =
						new List<SingleSelectorStateInfoDto>(SingleSelectorStateInfos.Count);
				}
				SingleSelectorStateInfos.Save(singleSelectorSettingInfoDto.SingleSelectorStateInfos);
			}
			singleSelectorSettingInfoDto.SingleSelectorIllegalInputType = SingleSelectorIllegalInputType.ToDto();
			singleSelectorSettingInfoDto.IsErrorNotice = IsErrorNotice;
			if (ErrorAddress != null)
			{
				if (singleSelectorSettingInfoDto.ErrorAddress == null)
				{
					singleSelectorSettingInfoDto.ErrorAddress = new AddressInfoDto();
				}
				ErrorAddress.Save(singleSelectorSettingInfoDto.ErrorAddress);
			}
			singleSelectorSettingInfoDto.IsUseEnableControlAddress = IsUseEnableControlAddress;
			if (EnableControlAddress != null)
			{
				if (singleSelectorSettingInfoDto.EnableControlAddress == null)
				{
					singleSelectorSettingInfoDto.EnableControlAddress = new AddressInfoDto();
				}
				EnableControlAddress.Save(singleSelectorSettingInfoDto.EnableControlAddress);
			}
			if (FontInfo != null)
			{
				if (singleSelectorSettingInfoDto.FontInfo == null)
				{
					singleSelectorSettingInfoDto.FontInfo = new FontInfoDto();
				}
				FontInfo.Save(singleSelectorSettingInfoDto.FontInfo);
			}
			singleSelectorSettingInfoDto.IsLanguageIndependent = IsLanguageIndependent;
			if (ProjectDataInfo != null)
			{
				if (singleSelectorSettingInfoDto.ProjectDataInfo == null)
				{
					singleSelectorSettingInfoDto.ProjectDataInfo = new DataInfoDto();
				}
				ProjectDataInfo.Save(singleSelectorSettingInfoDto.ProjectDataInfo);
			}
			if (CharAddressInfo != null)
			{
				if (singleSelectorSettingInfoDto.CharAddressInfo == null)
				{
					singleSelectorSettingInfoDto.CharAddressInfo = new CharAddressInfoDto();
				}
				CharAddressInfo.Save(singleSelectorSettingInfoDto.CharAddressInfo);
			}
			if (RefreshAddress != null)
			{
				if (singleSelectorSettingInfoDto.RefreshAddress == null)
				{
					singleSelectorSettingInfoDto.RefreshAddress = new AddressInfoDto();
				}
				RefreshAddress.Save(singleSelectorSettingInfoDto.RefreshAddress);
			}
            singleSelectorSettingInfoDto.IsAutoNotify = IsAutoNotify;
            singleSelectorSettingInfoDto.IsAscii = IsAscii;
            // Always stamped 4, matching the highest migration step in Child_Fetch, so a saved DTO
            // reloads without changes.
            singleSelectorSettingInfoDto.Version = 4;
		}

		/// <summary>
		/// Delegates to the state collection's own lookup by id.
		/// </summary>
		public ISingleSelectorStateModel GetItemById(int statusId)
		{
			return SingleSelectorStateInfos.GetItemById(statusId);
		}
	}
}
