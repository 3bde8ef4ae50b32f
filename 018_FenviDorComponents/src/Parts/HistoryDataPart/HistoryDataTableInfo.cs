/*
 * Models one column of a history-data table as a Csla child object: its column type, header text,
 * number format, colour and width. The static factories go through the Csla data portal to a
 * Child_Create overload for a new column, or to Child_Fetch to rebuild one from a
 * HistoryDataTableInfoDto. Save writes the state back into a DTO. The header comes either from a
 * text-library item (TitleTxtLibId) or from a localized label collection, chosen by IsUse and
 * IsUseLabel. IsPropertyEffective, the TitleTxtLibId rule and the reference relations all follow
 * that same choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using Torvoto;

namespace FenviDor.Components.Parts.HistoryDataPart
{
	[Serializable]
	public class HistoryDataTableInfo : XmlModelBase<HistoryDataTableInfo>, IHistoryDataTableModel
	{
		/// <summary>
		/// 初始化本地化文本，（默认系列、行序、时间、日期）
		/// </summary>
		private readonly string RowNo = StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}");

		/// <summary>
		/// Each of these localized captions is parsed once per instance, when the object is
		/// constructed. Child_Create(HistoryDataTableTypes) copies the caption for the matching
		/// column type into DefaultChannelString.
		/// </summary>
		private readonly string Series = StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Series}");

		private readonly string Date = StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Date}");

		private readonly string Time = StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Time}");

		#region override

		/// <summary>
		/// 历史数据ID
		/// </summary>
		public static readonly PropertyInfo<Guid> HistoryDataIdProperty = RegisterProperty<Guid>(c => c.HistoryDataId);

		/// <summary>
		/// select是否使用
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);
		/// <summary>
		/// 表格类型
		/// </summary>
		public static readonly PropertyInfo<HistoryDataTableTypes> HistoryDataTableTypeProperty = RegisterProperty<HistoryDataTableTypes>(c => c.HistoryDataTableType);

		/// <summary>
		/// 本地化显示标题
		/// </summary>
		public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> TitleDescribeCollectionProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.TitleDescribeCollection);

		/// <summary>
		/// 表头描述
		/// </summary>
		public static readonly PropertyInfo<Guid> TitleTxtLibIdProperty = RegisterProperty<Guid>(c => c.TitleTxtLibId);

		/// <summary>
		/// 字体颜色
		/// </summary>
		public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);

		/// <summary>
		/// 数据类型
		/// </summary>
		public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

		/// <summary>
		/// 整数的数量
		/// </summary>
		public static readonly PropertyInfo<int> IntegerProperty = RegisterProperty<int>(c => c.Integer);

		/// <summary>
		/// 小数的个数
		/// </summary>
		public static readonly PropertyInfo<int> DecimalProperty = RegisterProperty<int>(c => c.Decimal);

		/// <summary>
		/// 是否使用前导零
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseLeadZeroProperty = RegisterProperty<bool>(c => c.IsUseLeadZero);

		/// <summary>
		/// 单个字符所占的字数
		/// </summary>
		public static readonly PropertyInfo<int> WordCountProperty = RegisterProperty<int>(c => c.WordCount);

		/// <summary>
		/// 通道符
		/// </summary>
		public static readonly PropertyInfo<int> ChannelIdProperty = RegisterProperty<int>(c => c.ChannelId);
		/// <summary>
		/// 是否使用表格标题
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseLabelProperty = RegisterProperty<bool>(c => c.IsUseLabel);

		/// <summary>
		/// 列宽度
		/// </summary>
		public static readonly PropertyInfo<int> ColumWidthProperty = RegisterProperty<int>(c => c.ColumnWidth);

		/// <summary>
		/// 默认的通道符
		/// </summary>
		public static readonly PropertyInfo<string> DefaultChannelStringProperty = RegisterProperty<string>(c => c.DefaultChannelString);

		/// <summary>
		/// 历史数据ID
		/// </summary>
		public Guid HistoryDataId
		{
			get
			{
				return GetProperty(HistoryDataIdProperty);
			}
			set
			{
				SetProperty(HistoryDataIdProperty, value);
			}
		}
		/// <summary>
		/// "使用外部表头描述" 属性是否选中
		/// </summary>
		public bool IsUse
		{
			get
			{
				return GetProperty(IsUseProperty);
			}
			set
			{
				SetProperty(IsUseProperty, value);
			}
		}
		/// <summary>
		/// 历史数据表格的类型
		/// </summary>
		public HistoryDataTableTypes HistoryDataTableType
		{
			get
			{
				return GetProperty(HistoryDataTableTypeProperty);
			}
			set
			{
				SetProperty(HistoryDataTableTypeProperty, value);
			}
		}

		/// <summary>
		/// plc设置的本地化文本,根据expressionNode的值，选择本地化文本的key值
		/// </summary>
		public LocalizedTitleDescriptionCollection TitleDescribeCollection
		{
			get
			{
				return GetProperty(TitleDescribeCollectionProperty);
			}
			set
			{
				SetProperty(TitleDescribeCollectionProperty, value);
			}
		}

		/// <summary>
		/// 默认的表头描述
		/// </summary>
		public Guid TitleTxtLibId
		{
			get
			{
				return GetProperty(TitleTxtLibIdProperty);
			}
			set
			{
				SetProperty(TitleTxtLibIdProperty, value);
			}
		}

		/// <summary>
		/// 字体颜色
		/// </summary>
		public String FontColor
		{
			get
			{
				return GetProperty(FontColorProperty);
			}
			set
			{
				SetProperty(FontColorProperty, value);
			}
		}

		/// <summary>
		/// 数据类型
		/// </summary>
		public DataType DataType
		{
			get
			{
				return GetProperty(DataTypeProperty);
			}
			set
			{
				SetProperty(DataTypeProperty, value);
			}
		}

		/// <summary>
		/// 整数的数量
		/// </summary>
		public int Integer
		{
			get
			{
				return GetProperty(IntegerProperty);
			}
			set
			{
				SetProperty(IntegerProperty, value);
			}
		}

		/// <summary>
		/// 小数的数量
		/// </summary>
		public int Decimal
		{
			get
			{
				return GetProperty(DecimalProperty);
			}
			set
			{
				SetProperty(DecimalProperty, value);
			}
		}

		/// <summary>
		/// 是否使用前导0
		/// </summary>
		public bool IsUseLeadZero
		{
			get
			{
				return GetProperty(IsUseLeadZeroProperty);
			}
			set
			{
				SetProperty(IsUseLeadZeroProperty, value);
			}
		}

		/// <summary>
		/// 单个字符所占的字数
		/// </summary>
		public int WordCount
		{
			get
			{
				return GetProperty(WordCountProperty);
			}
			set
			{
				SetProperty(WordCountProperty, value);
			}
		}

		/// <summary>
		/// 通道符
		/// </summary>
		public int ChannelId
		{
			get
			{
				return GetProperty(ChannelIdProperty);
			}
			set
			{
				SetProperty(ChannelIdProperty, value);
			}
		}

		/// <summary>
		/// 是否使用表格标题
		/// </summary>
		public bool IsUseLabel
		{
			get
			{
				return GetProperty(IsUseLabelProperty);
			}
			set
			{
				SetProperty(IsUseLabelProperty, value);
			}
		}

		/// <summary>
		/// 列宽度
		/// </summary>
		public int ColumnWidth
		{
			get
			{
				return GetProperty(ColumWidthProperty);
			}
			set
			{
				SetProperty(ColumWidthProperty, value);
			}
		}

		/// <summary>
		/// 默认颜色
		/// </summary>
		public string DefaultColor
		{
			// A plain auto-property, not registered with RegisterProperty, so Save and Child_Fetch
			// do not copy it to or from the DTO.
			get;
			set;
		}

		/// <summary>
		/// 默认的通道符
		/// </summary>
		public String DefaultChannelString
		{
			get
			{
				return GetProperty(DefaultChannelStringProperty);
			}
			set
			{
				SetProperty(DefaultChannelStringProperty, value);
			}
		}

		/// <summary>
		/// plc设置的本地化文本,根据expressionNode的值，选择本地化文本的key值
		/// </summary>
		Dictionary<int, string> IHistoryDataTableModel.TitleDescribeCollection
		{
			get
			{
				// Builds a new dictionary on every read, so editing the returned dictionary does
				// not change the items. The explicit setter below discards any value it is given.
				Dictionary<int, string> titleDescribeCollection = new Dictionary<int, string>();
				// When TitleDescribeCollection is null (Child_Fetch leaves it unset if the DTO has
				// no collection), the result is empty.
				if(TitleDescribeCollection != null)
				{
					foreach(LocalizedTitleDescriptionItem localizedTitleDescriptionItem in TitleDescribeCollection)
					{
						// Dictionary.Add throws ArgumentException if two items share the same Key.
						titleDescribeCollection.Add(localizedTitleDescriptionItem.Key, localizedTitleDescriptionItem.Value);
					}
				}
				return titleDescribeCollection;
			}
			// ReSharper disable once ValueParameterNotUsed
			set
			{
			}
		}
		#endregion
		#region 重写

		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);
			// The TitleTxtLibId rule returns early while the object is not referenced, so it is
			// re-run here to add or clear errors once the project context is available.
			BusinessRules.CheckRules(TitleTxtLibIdProperty);
		}

		protected override void OnUnReferenced()
		{
			base.OnUnReferenced();
			// Re-running the rule after unreferencing lets its IsReferenced check clear any
			// text-library errors left from the referenced state.
			BusinessRules.CheckRules(TitleTxtLibIdProperty);
		}

		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);
			// Ties TitleTxtLibId to the text library, with IsUse and IsUseLabel as the properties
			// it depends on.
			referenceRelations.Add(new ReferenceRelationInfo(
				TitleTxtLibIdProperty,
				new IPropertyInfo[]
				{
					IsUseProperty, 
					IsUseLabelProperty,
				},
				ReferenceTypes.TextLib));

			// The label collection gets a matching relation of type TextLabel, with the same two
			// controlling properties.
			referenceRelations.Add(new ReferenceRelationInfo(
				TitleDescribeCollectionProperty,
				new IPropertyInfo[]
				{
					IsUseProperty, 
					IsUseLabelProperty,
				},
				ReferenceTypes.TextLabel));
		}

		/// <summary>
		/// 判断属性是否有效。
		/// </summary>
		/// <param name="property">属性元数据对象</param>
		/// <returns></returns>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			// The two header sources exclude each other. For example, IsUse=true and
			// IsUseLabel=false makes only TitleTxtLibId effective, IsUse=true and IsUseLabel=true
			// makes only the collection effective, and IsUse=false makes neither effective.
			if(property == TitleTxtLibIdProperty)
			{
				return IsUse && (!IsUseLabel);
			}
			if(property == TitleDescribeCollectionProperty)
			{
				return IsUse && IsUseLabel;
			}
			return base.IsPropertyEffective(property);
		}

		/// <summary>
		/// 本地化标题的值改变时，通知标题集合属性改变
		/// </summary>
		/// <param name="e"></param>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			// Only a change to the Value property of an item that is still in this object's own
			// collection counts. Other child changes, such as a Key edit, only pass through
			// base.OnChildChanged.
			if(TitleDescribeCollection != null && e.PropertyChangedArgs != null && e.ChildObject is LocalizedTitleDescriptionItem
				&& TitleDescribeCollection.Contains((LocalizedTitleDescriptionItem)e.ChildObject) && e.PropertyChangedArgs.PropertyName == "Value")
			{
				// Raises a change for the whole collection property, so anything bound to
				// TitleDescribeCollection sees edits made inside its items.
				OnPropertyChanged(TitleDescribeCollectionProperty.Name);
			}
		}

		/// <summary>
		/// 注册业务规则
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// The Dependency rules make Csla re-run the TitleTxtLibId rules whenever IsUse or
			// IsUseLabel changes, because the check below depends on both.
			BusinessRules.AddRule(new Dependency(IsUseProperty, TitleTxtLibIdProperty));
			BusinessRules.AddRule(new Dependency(IsUseLabelProperty, TitleTxtLibIdProperty));
			BusinessRules.AddRule(new Lambda(TitleTxtLibIdProperty, c =>
			{
				var info = c.Target as HistoryDataTableInfo;
				if(info == null)
				{
					throw new ArgumentNullException("info");
				}
				// No project context exists yet to look the text item up in, so validation waits
				// until OnReferenced re-runs the rule.
				if(!info.IsReferenced)
				{
					return;
				}
				Guid titleDisplayId = info.TitleTxtLibId;
				// This is the same condition as IsPropertyEffective: when the collection or no
				// header is in use, an empty or unknown TitleTxtLibId is not an error.
				if(!info.IsUse || info.IsUseLabel)
				{
					return;
				}
				if(titleDisplayId.IsEmpty())
				{
					c.AddErrorResult(TitleTxtLibIdProperty, HistoryDataNormalChecker.TextLibItemCannotBeEmpty());
				}
				else if(!info.ProjectContext.Services.TextLibService.TextItemExists(titleDisplayId))
				{
					// A non-empty id is checked against the project's text library, and an id with
					// no matching item is reported.
					c.AddErrorResult(TitleTxtLibIdProperty, HistoryDataNormalChecker.TextLibItemNotExist());
				}
			}));
		}

		/// <summary>
		/// 数据加载时，初始化一些属性数据的唯一id
		/// 描述器的值
		/// </summary>
		protected override void Child_Create()
		{
			// BypassPropertyChecks sets the defaults without running authorization or rules during
			// creation.
			using(BypassPropertyChecks)
			{
				IsUse = true;
				IsUseLabel = true;
				FontColor = "Black";
				Integer = 4;
				ColumnWidth = 10;
                // Each new column gets its own HistoryDataId, which Save writes out and
                // Child_Fetch reads back.
                HistoryDataId = Guid.NewGuid();
			}
			base.Child_Create();
		}

		/// <summary>
		/// 导航栏点击增加通道符行时，创建对象
		/// </summary>
		/// <param name="defaultChannelString"></param>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static HistoryDataTableInfo CreateAsChild(string defaultChannelString, DataType dataType)
		{
			// Reached through DataPortal.CreateChild, which calls the private two-argument
			// Child_Create below.
			return DataPortal.CreateChild<HistoryDataTableInfo>(defaultChannelString, dataType);
		}

		/// <summary>
		/// 创建新对象
		/// </summary>
		/// <param name="defaultChannelString"></param>
		/// <param name="dataType"></param>
		/// <returns></returns>
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Create(string defaultChannelString, DataType dataType)
		{
			using(BypassPropertyChecks)
			{
				// Always creates a Channel column, with an empty label collection and the caller's
				// default text and data type.
				HistoryDataTableType = HistoryDataTableTypes.Channel;
				TitleDescribeCollection = LocalizedTitleDescriptionCollection.CreateAsChild();
				DataType = dataType;
				DefaultChannelString = defaultChannelString;
			}
			base.Child_Create();
		}

		/// <summary>
		/// 创建通道、行序、系列、日期、时间
		/// </summary>
		/// <param name="historyDataTableTypes"></param>
		/// <returns></returns>
		public static HistoryDataTableInfo CreateAsChild(HistoryDataTableTypes historyDataTableTypes)
		{
			return DataPortal.CreateChild<HistoryDataTableInfo>(historyDataTableTypes);
		}

		/// <summary>
		/// 创建通道、行序、系列、日期、时间
		/// </summary>
		/// <param name="historyDataTableTypes">表头类型</param>
		/// <returns></returns>
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Create(HistoryDataTableTypes historyDataTableTypes)
		{
			using(BypassPropertyChecks)
			{
				HistoryDataTableType = historyDataTableTypes;
				// Channel and any other type not listed in the switch keep an empty title. RowNo,
				// Series, Date and Time get the localized caption fields.
				string title = string.Empty;
				switch(HistoryDataTableType)
				{
					case HistoryDataTableTypes.RowNo:
						title = RowNo;
						break;
					case HistoryDataTableTypes.Series:
						title = Series;
						break;
					case HistoryDataTableTypes.Date:
						title = Date;
						break;
					case HistoryDataTableTypes.Time:
						title = Time;
						break;
				}
				TitleDescribeCollection = LocalizedTitleDescriptionCollection.CreateAsChild();
				// Non-channel columns always use DataType.String and a width of 10, whatever their
				// type.
				DataType = DataType.String;
				DefaultChannelString = title;
				ColumnWidth = 10;
			}
			base.Child_Create();
		}
		#endregion
		#region 对象的持久化

		/// <summary>
		/// 基于HistoryDataTableInfoDto还原对象
		/// </summary>
		/// <param name="historyDataTableInfoDto"></param>
		/// <returns>HistoryDataTableInfo</returns>
		public static HistoryDataTableInfo FetchAsChild(HistoryDataTableInfoDto historyDataTableInfoDto)
		{
			return DataPortal.FetchChild<HistoryDataTableInfo>(historyDataTableInfoDto);
		}

		/// <summary>
		/// 基于HistoryDataTableInfoDto还原对象
		/// </summary>
		/// <param name="historyDataTableInfoDto"></param>
		/// <returns>HistoryDataTableInfo</returns>
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(HistoryDataTableInfoDto historyDataTableInfoDto)
		{
			if(historyDataTableInfoDto == null)
			{
				throw new ArgumentNullException("historyDataTableInfoDto");
			}
			using(BypassPropertyChecks)
			{
                // Save always writes Version 1, so only DTOs with a lower Version get the width
                // replaced by 10. The DTO itself is changed before its value is copied.
                if (historyDataTableInfoDto.Version < 1)
                {//2014-12-24 由于新增了历史数据宽度设置功能，但是该功能主要作为检测功能之用。而且是后期添加的。因此为了保证以前的历史数据报表兼容性不出现问题。这里需要判断一下。
                    historyDataTableInfoDto.ColumnWidth = 10;
                }
				ColumnWidth = historyDataTableInfoDto.ColumnWidth;
				IsUse = historyDataTableInfoDto.IsUse;
			    // An empty id is replaced with a new Guid and also written back into the DTO, so
			    // later reads or saves of that same DTO see the same id.
			    if (historyDataTableInfoDto.HistoryDataId == Guid.Empty)
			    {
			        historyDataTableInfoDto.HistoryDataId = Guid.NewGuid();
			    }
			    HistoryDataId = historyDataTableInfoDto.HistoryDataId;
				HistoryDataTableType = HistoryDataTableTypesExtension.FromDto(historyDataTableInfoDto.HistoryDataTableType);
				// With no stored collection, TitleDescribeCollection stays null. Save,
				// OnChildChanged and the interface getter each check for that.
				if(historyDataTableInfoDto.TitleDescribeCollection != null)
				{
					TitleDescribeCollection = LocalizedTitleDescriptionCollection.FetchAsChild(historyDataTableInfoDto.TitleDescribeCollection);
				}
				TitleTxtLibId = historyDataTableInfoDto.TitleTxtLibId;
				FontColor = historyDataTableInfoDto.FontColor;
				DataType = DataTypeExtension.FromDto(historyDataTableInfoDto.DataType);
				Integer = historyDataTableInfoDto.Integer;
				Decimal = historyDataTableInfoDto.Decimal;
				IsUseLeadZero = historyDataTableInfoDto.IsUseLeadZero;
				WordCount = historyDataTableInfoDto.WordCount;
				ChannelId = historyDataTableInfoDto.ChannelId;
				IsUseLabel = historyDataTableInfoDto.IsUseLabel;
				DefaultChannelString = historyDataTableInfoDto.DefaultChannelString;
			}
		}

		/// <summary>
		/// 保存HistoryDataTableInfoDto
		/// </summary>
		/// <param name="historyDataTableInfoDto"></param>
		public void Save(HistoryDataTableInfoDto historyDataTableInfoDto)
		{
			if(historyDataTableInfoDto == null)
			{
				throw new ArgumentNullException("historyDataTableInfoDto");
			}
            // Fills the caller's DTO in place. HistoryDataTableCollection.Save passes a new DTO
            // for each column.
            historyDataTableInfoDto.IsUse = IsUse;
			historyDataTableInfoDto.HistoryDataTableType = HistoryDataTableType.ToDto();

			if(TitleDescribeCollection != null)
			{
				// An existing dictionary in the DTO is handed to TitleDescribeCollection.Save as
				// is; a new one is sized from the item count. If the collection is null, the DTO's
				// dictionary is left untouched.
				if(historyDataTableInfoDto.TitleDescribeCollection == null)
				{
					historyDataTableInfoDto.TitleDescribeCollection = new Dictionary<int, string>(TitleDescribeCollection.Count);
				}
				TitleDescribeCollection.Save(historyDataTableInfoDto.TitleDescribeCollection);
			}
			historyDataTableInfoDto.TitleTxtLibId = TitleTxtLibId;
			historyDataTableInfoDto.FontColor = FontColor;
			historyDataTableInfoDto.DataType = DataType.ToDto();
			historyDataTableInfoDto.Integer = Integer;
			historyDataTableInfoDto.Decimal = Decimal;
			historyDataTableInfoDto.IsUseLeadZero = IsUseLeadZero;
			historyDataTableInfoDto.WordCount = WordCount;
			historyDataTableInfoDto.ChannelId = ChannelId;
			historyDataTableInfoDto.IsUseLabel = IsUseLabel;
			historyDataTableInfoDto.DefaultChannelString = DefaultChannelString;
			historyDataTableInfoDto.ColumnWidth = ColumnWidth;
		    // Marks the DTO so that Child_Fetch keeps its ColumnWidth instead of resetting it to
		    // 10.
		    historyDataTableInfoDto.Version = 1;
            historyDataTableInfoDto.HistoryDataId=HistoryDataId;
		}
		#endregion
	}
}
