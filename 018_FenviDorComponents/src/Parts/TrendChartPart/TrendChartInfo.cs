/*
 * Holds the stored model of a trend chart graphic. It is a parent object that owns children for
 * the general chart options, the history query, the X-axis scale, the cursor window, the display
 * settings and the sampling channel. It is built in one of two ways. CreateAsChild fills in
 * defaults. FetchAsChild reaches Child_Fetch, which first upgrades the DTO in place by its Version
 * and then builds each child from it. Save writes every non-null child back and stamps Version 8.
 * Designer edits go through the UI property relations into DisplaySettings.Position, and child
 * change notifications keep the minimum size, roll-back point and display name in step with the
 * general options.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.WeakEventManagers;
using Newtonsoft.Json;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Components.Parts.TrendChartPart
{
	[Serializable]
	[ResourceKey("趋势图")]
	public class TrendChartInfo : ComponentBase<TrendChartInfo>, IWeakEventListener, ITrendChartModel
	{
		#region Properties

		/// <inheritdoc />
		public override GraphicType GraphicType => GraphicTypes.TrendChart;

		/// <summary>
		/// 普通趋势图信息
		/// </summary>
		public static readonly PropertyInfo<TrendChartNormalInfo> TrendChartNormalInfoProperty = RegisterProperty<TrendChartNormalInfo>(c => c.TrendChartNormalInfo, RelationshipTypes.Child);

		/// <summary>
		/// 普通趋势图信息
		/// </summary>
		public TrendChartNormalInfo TrendChartNormalInfo
		{
			// The private setter means children are replaced only inside this class, in
			// Child_Create and Child_Fetch, and both do it under BypassPropertyChecks.
			get => GetProperty(TrendChartNormalInfoProperty);
			private set => SetProperty(TrendChartNormalInfoProperty, value);
		}

		/// <summary>
		/// 各通道信息
		/// </summary>
		public static readonly PropertyInfo<TrendChartChannelInfo> TrendChartChannelInfoProperty = RegisterProperty<TrendChartChannelInfo>(c => c.TrendChartChannelInfo, RelationshipTypes.Child);

		/// <summary>
		/// 各通道信息
		/// </summary>
		public TrendChartChannelInfo TrendChartChannelInfo => GetProperty(TrendChartChannelInfoProperty);

		/// <summary>
		/// 查询信息
		/// </summary>
		public static readonly PropertyInfo<HistoryDataPart.HistoryDataQueryInfo> HistoryDataQueryInfoProperty = RegisterProperty<HistoryDataPart.HistoryDataQueryInfo>(c => c.HistoryDataQueryInfo, RelationshipTypes.Child);

		/// <summary>
		/// 查询信息 
		/// </summary>
		public HistoryDataPart.HistoryDataQueryInfo HistoryDataQueryInfo
		{
			get => GetProperty(HistoryDataQueryInfoProperty);
			private set => SetProperty(HistoryDataQueryInfoProperty, value);
		}

		/// <summary>
		/// X轴刻度信息
		/// </summary>
		public static readonly PropertyInfo<TrendChartScaleInfo> TrendChartScaleInfoProperty = RegisterProperty<TrendChartScaleInfo>(c => c.TrendChartScaleInfo, RelationshipTypes.Child);

		/// <summary>
		///X轴刻度信息
		/// </summary>
		public TrendChartScaleInfo TrendChartScaleInfo
		{
			get => GetProperty(TrendChartScaleInfoProperty);
			private set => SetProperty(TrendChartScaleInfoProperty, value);
		}

		/// <summary>
		/// 光标窗口信息
		/// </summary>
		public static readonly PropertyInfo<TrendChartCursorWindowInfo> TrendChartCursorWindowInfoProperty = RegisterProperty<TrendChartCursorWindowInfo>(c => c.TrendChartCursorWindowInfo, RelationshipTypes.Child);

		/// <summary>
		/// 光标窗口信息提高导出Csv文件性能信息
		/// </summary>
		public TrendChartCursorWindowInfo TrendChartCursorWindowInfo
		{
			// This is non-null after both creation and fetch, because Child_Fetch falls back to
			// CreateAsChild when the DTO carries no cursor window.
			get => GetProperty(TrendChartCursorWindowInfoProperty);
			private set => SetProperty(TrendChartCursorWindowInfoProperty, value);
		}

		/// <summary>
		/// 显示设置信息
		/// </summary>
		public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

		/// <summary>
		/// 显示设置信息
		/// </summary>
		public DisplaySettingsWithConditionModelInfo DisplaySettings
		{
			// Position, MinWidth and MinHeight, used by all the size logic in this class, live on
			// DisplaySettings.Position, so DisplaySettings must be assigned before any of that
			// logic runs.
			get => GetProperty(DisplaySettingsProperty);
			private set => SetProperty(DisplaySettingsProperty, value);
		}

		/// <summary>
		/// 采样通道
		/// </summary>
		public static readonly PropertyInfo<SamplingChannelData> SamplingChannelProperty = RegisterProperty<SamplingChannelData>(c => c.SamplingChannel, RelationshipTypes.Child);

		/// <summary>
		/// 采样通道
		/// </summary>
		public SamplingChannelData SamplingChannel
		{
			// Never left null after Child_Create or Child_Fetch; SetCursorDataAreaLength reads
			// SampleId from it without a null check.
			get => GetProperty(SamplingChannelProperty);
			private set => SetProperty(SamplingChannelProperty, value);
		}


		#region ITrendChartModel

		/// <summary>
		/// These explicit ITrendChartModel members return the same child objects as the public
		/// properties, typed as their model interfaces.
		/// </summary>
		ITrendChartNormalModel ITrendChartModel.TrendChartNormalInfo => TrendChartNormalInfo;

		ITrendChartChannelModel ITrendChartModel.TrendChartChannelInfo => TrendChartChannelInfo;

		IHistoryDataQueryModel ITrendChartModel.HistoryDataQueryInfo => HistoryDataQueryInfo;


		IDisplaySettingsWithConditionModel ITrendChartModel.DisplaySettings => DisplaySettings;

		ITrendChartScaleModel ITrendChartModel.TrendChartScaleInfo => TrendChartScaleInfo;

		#endregion

		#region HMI相关

		/// <summary>
		/// 位置信息
		/// </summary>
		public override FenviDor.GraphicsDesign.IEditableGraphicsPosition Position => DisplaySettings.Position;

		/// <summary>
		/// 视图类型
		/// </summary>
		public override Type ViewType => typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.TrendChart);

		/// <summary>
		/// 采样通道
		/// </summary>
		ISamplingChannel ITrendChartModel.SamplingChannel => SamplingChannel;

		/// <summary>
		/// 趋势光标光标窗口设置与提高导出CSV文件性能设置 ITrendChartCursorWindowModel
		/// </summary>
		public ITrendChartCursorWindowModel TrendChartCursorWindowModel => TrendChartCursorWindowInfo;

		/// <summary>
		/// 序列化趋势图附属内容
		/// </summary>
		/// <returns>元素层结构</returns>
		protected override XElement GetViewXamlNode()
		{
			// Builds the root view element from the view type's name in the presentation
			// namespace. The same namespace is also declared under the fsSharps prefix, and the
			// default xmlns is set to the WPF XAML presentation namespace.
			const string presentationNamespaceUrl = "http://schemas.torvoto.com/xaml/presentation";
			return new XElement(XNamespace.Get(presentationNamespaceUrl) + ViewType.Name,
				new XAttribute(XNamespace.Xmlns + "fsSharps", presentationNamespaceUrl),
				new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
			);
		}

		#endregion IHasPresentation

		#endregion

		#region Factory Methods

		/// <summary>
		/// 作为子实例创建
		/// </summary>
		/// <param name="componentId">组件Id</param>
		/// <returns>实例</returns>
		public static TrendChartInfo CreateAsChild(int componentId)
		{
			return DataPortal.CreateChild<TrendChartInfo>(componentId);
		}

		#endregion Factory Methods

		#region Data Access

		#region Create

		/// <summary>
		/// 作为子对象的初始化
		/// </summary>
		protected override void Child_Create()
		{
			// BypassPropertyChecks lets each default child be assigned through the private setters
			// without rule and authorization checks running on every assignment.
			using (BypassPropertyChecks)
			{
				TrendChartNormalInfo = TrendChartNormalInfo.CreateAsChild();

				HistoryDataQueryInfo = HistoryDataPart.HistoryDataQueryInfo.CreateAsChild();
				//趋势查询使用字编址
				HistoryDataQueryInfo.RegisterAddress.DataTypeCase = DataTypeCase.B;
				// Child_Fetch forces these same three addresses to DataTypeCase.B again, so
				// created and loaded charts agree.
				HistoryDataQueryInfo.ExportCSVInfo.ExportProgressAddress.DataTypeCase = DataTypeCase.B;
				HistoryDataQueryInfo.ExportCSVInfo.SubDirectoryAddress.DataTypeCase = DataTypeCase.B;

				TrendChartScaleInfo = TrendChartScaleInfo.CreateAsChild();

				// DisplaySettings is created before Position is touched below; FetchAsChild
				// receives the same true argument when loading.
				DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(true);
				SamplingChannel = new SamplingChannelData();
				// The default size is 200 by 100. If the scroll bar is on by default,
				// SetMinWidthHeight then raises one of the two minimums to ScrollBarWidth.
				DisplaySettings.Position.Width = 200;
				DisplaySettings.Position.Height = 100;

				//设置最小尺寸
				if (TrendChartNormalInfo.IsScrollBar)
				{
					SetMinWidthHeight();
				}

				//滚屏设置
				if (TrendChartNormalInfo.IsRollBack)
				{
					// Clamps RollBackPoint to MaxSamples; for example, a RollBackPoint of 500 with
					// MaxSamples 300 becomes 300.
					SetMaxRollPoint();
				}
				
				TrendChartCursorWindowInfo = TrendChartCursorWindowInfo.CreateAsChild();

                // Keyword search is switched off for trend charts, both here and after every
                // fetch.
                HistoryDataQueryInfo.IsKeywordEffective = false;
            }

			base.Child_Create();
		}

		#endregion Create

		#region Overrides

		/// <summary>
		/// 拓展添加视图属性关系
		/// </summary>
		/// <param name="relations">关系集合</param>
		protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
		{
			// Width, height, X, Y and the lock flag map to WPF Width and Height, Canvas.Left and
			// Canvas.Top, and the designer lock property. SetUIPropertyValue and
			// GetUIPropertyValue handle exactly these five relations and pass every other relation
			// to the base.
			relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
			relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
			relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

			base.AddUiPropertiesRelation(relations);
		}

		/// <summary>
		/// 设置视图属性值
		/// </summary>
		/// <param name="relation">属性关系</param>
		/// <param name="value">值</param>
		public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
		{
			// Values arrive as objects and go through ToString and Parse. A null value throws
			// NullReferenceException, and text that is not a valid double or bool throws
			// FormatException.
			if (relation.ModelProperty == GraphicsPosition.WidthProperty)
			{
				DisplaySettings.Position.Width = double.Parse(value.ToString());
			}
			else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
			{
				DisplaySettings.Position.Height = double.Parse(value.ToString());
			}
			else if (relation.ModelProperty == GraphicsPosition.XProperty)
			{
				DisplaySettings.Position.X = double.Parse(value.ToString());
			}
			else if (relation.ModelProperty == GraphicsPosition.YProperty)
			{
				DisplaySettings.Position.Y = double.Parse(value.ToString());
			}
			else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				// This branch matches on the relation's UI property, whereas the four geometry
				// branches above match on the model property.
				DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
			}
			else
			{
				base.SetUIPropertyValue(relation, value);
			}
		}

		/// <summary>
		/// 根据属性关系获取视图属性值
		/// </summary>
		/// <param name="relation">属性关系</param>
		/// <returns>值</returns>
		public override object GetUIPropertyValue(UIPropertyRelation relation)
		{
			// Reads are checked in the same order as SetUIPropertyValue, and each of the five
			// values comes straight from DisplaySettings.Position.
			if (relation.ModelProperty == GraphicsPosition.WidthProperty)
			{
				return DisplaySettings.Position.Width;
			}

			if (relation.ModelProperty == GraphicsPosition.HeightProperty)
			{
				return DisplaySettings.Position.Height;
			}

			if (relation.ModelProperty == GraphicsPosition.XProperty)
			{
				return DisplaySettings.Position.X;
			}

			if (relation.ModelProperty == GraphicsPosition.YProperty)
			{
				return DisplaySettings.Position.Y;
			}

			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				return DisplaySettings.Position.IsLocked;
			}

			return base.GetUIPropertyValue(relation);
		}

		/// <summary>
		/// 根据属性关系返回序列化节点的标识
		/// </summary>
		/// <param name="relation">视图属性关系</param>
		/// <returns>名称</returns>
		protected override XName GetXamlAttributeName(UIPropertyRelation relation)
		{
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				// For the lock attribute, the string form of the base name is placed under the
				// presentation namespace; every other attribute keeps the name the base returns.
				return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
			}

			return base.GetXamlAttributeName(relation);
		}

		/// <summary>
		/// 更新显示名称的具体实现。
		/// </summary>
		protected override void UpdateDisplayNameCore()
		{
			// Removing before adding keeps repeated refreshes from stacking registrations on the
			// current HMI configuration's saved event. When that event fires, ReceiveWeakEvent
			// calls UpdateDisplayName again, which re-registers the listener.
			SavedEventManager.RemoveListener(AppService.Invoke<HMIConfigInfo>("GetCurrentHMIConfigInfo"), this);
			SavedEventManager.AddListener(AppService.Invoke<HMIConfigInfo>("GetCurrentHMIConfigInfo"), this);
			var builder = new StringBuilder();
			builder.Append(ComponentNameWithId);
			if (SamplingChannel != null)
			{
				builder.Append(": ");
				// The name takes the form "ComponentNameWithId: [sample description]". The
				// description comes from looking up the sample by the channel's SampleId on each
				// refresh.
				builder.AppendFormat("[{0}]", AppService.Invoke<DataSampleInfo>("FenviDor.HMI.GetDataSampleInfoById", SamplingChannel.SampleId).NullSafely(d => d.PropertyInfo.Description));
			}
			
			DisplayName = builder.ToString();
		}

		/// <summary>
		/// 设置子对象
		/// </summary>
		/// <param name="e">子实例更改参数</param>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			// The base handling runs first. Everything below reacts only to notifications that
			// carry property-change arguments.
			base.OnChildChanged(e);
			// Pointing the channel at a different sample changes the description shown in the
			// name, so both the name and the icon are rebuilt.
			if (SamplingChannel != null && e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == SamplingChannelData.SampleIdProperty.Name)
			{
				UpdateDisplayName();
				UpdateIconKey();
			}

			// Property names are compared against the static properties of TrendChartNormalInfo,
			// and every rule below needs both TrendChartNormalInfo and DisplaySettings to be
			// present.
			if (e.PropertyChangedArgs != null && TrendChartNormalInfo != null && DisplaySettings != null)
			{
				//是否可以滚动
				if (e.PropertyChangedArgs.PropertyName == TrendChartNormalInfo.IsScrollBarProperty.Name)
				{
					// Turning the scroll bar on reserves one axis for it; turning it off resets
					// both minimums to 1.
					if (TrendChartNormalInfo.IsScrollBar)
					{
						SetMinWidthHeight();
					}
					else
					{
						ResetMinWidthHeight();
					}
				}
				
				//滚屏条设置改变
				if (e.PropertyChangedArgs.PropertyName == TrendChartNormalInfo.ScrollBarWidthProperty.Name
				    || e.PropertyChangedArgs.PropertyName == TrendChartNormalInfo.DirectionProperty.Name)
				{
					// Scroll bar width or direction changes are applied only while the scroll bar
					// is on; otherwise they are ignored here.
					if (TrendChartNormalInfo.IsScrollBar)
					{
						SetMinWidthHeight();
					}
				}
				
				//滚屏数改变
				if (e.PropertyChangedArgs.PropertyName == TrendChartNormalInfo.RollBackPointProperty.Name
				    && TrendChartNormalInfo.IsRollBack)
				{
					// Lowering RollBackPoint below MaxSamples needs no change. Raising it above
					// MaxSamples is pulled back down by SetMaxRollPoint.
					SetMaxRollPoint();
				}
				
				//最大样点数改变
				if (e.PropertyChangedArgs.PropertyName == TrendChartNormalInfo.MaxSamplesProperty.Name
				    && TrendChartNormalInfo.IsRollBack)
				{
					// Lowering the sample limit can break the RollBackPoint <= MaxSamples rule as
					// well. For example, MaxSamples dropping from 1000 to 200 pulls a
					// RollBackPoint of 500 down to 200. If that assignment is reported back here,
					// the second check finds the two values equal and does nothing more.
					SetMaxRollPoint();
				}
			}
		}

		/// <summary>
		/// 设置最小尺寸
		/// </summary>
		private void SetMinWidthHeight()
		{
			// The scroll bar sets the minimum along one axis only: height for Up, width for Left. The list's Horizontal
			// and Vertical build as right-to-left and left-to-right charts, whose scroll bar runs below them (height).
			// Other directions leave the minimum unchanged.
			if (TrendChartNormalInfo.Direction == TrendChartDirectionType.Up
			    || TrendChartNormalInfo.Direction == TrendChartDirectionType.Horizontal || TrendChartNormalInfo.Direction == TrendChartDirectionType.Vertical)
			{
				// For example, with Direction Up and ScrollBarWidth 20, MinHeight becomes 20 and
				// MinWidth drops to 1.
				Position.MinWidth = 1.0;
				Position.MinHeight = TrendChartNormalInfo.ScrollBarWidth;
			}
			else if (TrendChartNormalInfo.Direction == TrendChartDirectionType.Left)
			{
				// For Left the axes swap: with ScrollBarWidth 20, MinWidth becomes 20 and
				// MinHeight drops to 1.
				Position.MinWidth = TrendChartNormalInfo.ScrollBarWidth;
				Position.MinHeight = 1.0;
			}
		}

		/// <summary>
		/// 检证滚屏时最大样点输入是否正确
		/// </summary>
		private void SetMaxRollPoint()
		{
			// After this runs, RollBackPoint may equal MaxSamples but does not exceed it. Values
			// at or below the limit are left untouched.
			if (TrendChartNormalInfo.RollBackPoint > TrendChartNormalInfo.MaxSamples)
			{
				TrendChartNormalInfo.RollBackPoint = TrendChartNormalInfo.MaxSamples;
			}
		}

		/// <summary>
		/// 重置滚屏条，最小尺寸设置
		/// </summary>
		private void ResetMinWidthHeight()
		{
			// 1.0 is the same floor that SetMinWidthHeight gives the axis the scroll bar does not
			// use.
			Position.MinWidth = 1.0;
			Position.MinHeight = 1.0;
		}
		
		/// <summary>
		/// 触发的弱时间闭包的具体实现。
		/// </summary>
		/// <param name="managerType">管理器类型</param>
		/// <param name="sender">事件源</param>
		/// <param name="e">事件参数</param>
		/// <returns>如果被监听者成功处理事件，返回true；否则返回false。</returns>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// Only events from SavedEventManager are handled. Returning false for any other
			// manager type reports the event as not handled.
			if (managerType == typeof(SavedEventManager))
			{
				// Rebuilding the name after each configuration save re-reads the sample
				// description from the data sample lookup.
				UpdateDisplayName();
				UpdateIconKey();
				return true;
			}

			return false;
		}

		/// <summary>
		/// 更新图标的KEY
		/// </summary>
		protected override void UpdateIconKeyCore()
		{
			// The icon key is the same constant whatever the chart's settings or sample.
			var iconKey = "Icon.FenviDor.TendencyChart";
			IconKey = iconKey;
		}
		#endregion Overrides

		#region Fetch

		/// <summary>
		/// 通过DTO创建实例
		/// </summary>
		/// <param name="trendChartInfoDto">趋势图DTO</param>
		/// <returns>趋势图</returns>
		public static TrendChartInfo FetchAsChild(TrendChartInfoDto trendChartInfoDto)
		{
			// DataPortal.FetchChild ends in the private Child_Fetch below, which receives the DTO.
			return DataPortal.FetchChild<TrendChartInfo>(trendChartInfoDto);
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="trendChartInfoDto">趋势图DTO</param>
		// ReSharper disable once UnusedMember.Local
		[UsedImplicitly]
		[Obfuscation]
		private void Child_Fetch(TrendChartInfoDto trendChartInfoDto)
		{
			// A null DTO throws before any upgrade step touches it.
			if (trendChartInfoDto == null)
			{
				throw new ArgumentNullException(nameof(trendChartInfoDto));
			}

			#region Version 0

			// Upgrade steps run in ascending version order and mutate the caller's DTO in place,
			// so each step sees the results of the earlier ones. For example, a Version 0 DTO
			// passes through every step and gains a HistoryDataQueryInfo with CSV and PDF export
			// settings here, before the later steps read it.
			if (trendChartInfoDto.Version < 1)
			{
				// Builds the whole query DTO from TrendChartQueryInfo. The enable flag, trigger
				// address and register address carry over. CSV and PDF export get fixed defaults:
				// bit trigger addresses, word addresses elsewhere, and 16-word string file name
				// addresses.
				trendChartInfoDto.HistoryDataQueryInfo = new HistoryDataPart.HistoryDataQueryInfoDto
				{
					EnableSearch = trendChartInfoDto.TrendChartQueryInfo.IsUseQuery,
					SearchTriggerAddress = trendChartInfoDto.TrendChartQueryInfo.QueryTrigger,
					SearchRegisterAddress = trendChartInfoDto.TrendChartQueryInfo.QueryRegister,
					ExportCSVInfo = new ExportCSVInfoDto
					{
						TriggerRegisterAddress = AddressInfoDto.GetBitAddress(),
						RegisterLocationAddress = AddressInfoDto.GetWordAddress(),
						SubDirectory = "CSV_EVENT",
						CustomFileNameAddress = new AddressInfoDto()
						{
							DataType = DataTypeDto.String,
							DataTypeIsVisible = false,
							WordCount = 16
						},
						ExportProgressAddress = AddressInfoDto.GetWordAddress(),
						SubDirectoryAddress = AddressInfoDto.GetWordAddress()
					},
					ExportPDFInfo = new ExportPDFInfoDto()
					{
						TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
						RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
						SubDirectoryPDF = "PDF_EVENT",
						CustomFileNameAddressPDF = new AddressInfoDto()
						{
							DataType = DataTypeDto.String,
							DataTypeIsVisible = false,
							WordCount = 16
						},
						ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
						SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress()
					}
				};
				// The subdirectory addresses come back from GetWordAddress and have their word
				// count set to 16 afterwards.
				trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo.SubDirectoryAddress.WordCount = 16;
				trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
				// Only RegisterControl carries the old RegisterControlMode over as
				// RegisterAddress. Any query type not listed leaves SearchType at its default.
				switch (trendChartInfoDto.TrendChartQueryInfo.QueryType)
				{
					case TrendChartQueryTypeDto.Time:
						trendChartInfoDto.HistoryDataQueryInfo.SearchType = HistoryDataPart.SearchTypeDto.Time;
						break;
					case TrendChartQueryTypeDto.Order:
						trendChartInfoDto.HistoryDataQueryInfo.SearchType = HistoryDataPart.SearchTypeDto.Order;
						break;
					case TrendChartQueryTypeDto.RegisterControl:
						trendChartInfoDto.HistoryDataQueryInfo.SearchType = HistoryDataPart.SearchTypeDto.Register;
						trendChartInfoDto.HistoryDataQueryInfo.RegisterAddress = trendChartInfoDto.TrendChartQueryInfo.RegisterControlMode;
						break;
				}
			}

			//设置导出csv文件的触发地址在 V1.0.54添加
			if (trendChartInfoDto.Version < 2 && trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo == null)
			{
				// Applies only to version 1 data whose query has no CSV settings; a version 0 DTO
				// already received identical defaults above and so skips this step.
				trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo = new ExportCSVInfoDto
				{
					TriggerRegisterAddress = AddressInfoDto.GetBitAddress(),
					RegisterLocationAddress = AddressInfoDto.GetWordAddress(),
					SubDirectory = "CSV_EVENT",
					CustomFileNameAddress = new AddressInfoDto()
					{
						DataType = DataTypeDto.String,
						DataTypeIsVisible = false,
						WordCount = 16
					},
					ExportProgressAddress = AddressInfoDto.GetWordAddress(),
					SubDirectoryAddress = AddressInfoDto.GetWordAddress()
				};
				trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo.SubDirectoryAddress.WordCount = 16;
			}

			// 原 ChannelInfo 和 SampleId 均保存在 ChannelInfo 中，现需要从中获取 SampleId 放置到 SamplingChannel
			if (trendChartInfoDto.Version < 4)
			{
				// Older DTOs get their sampling channel from TrendChartChannelInfo through its
				// adapter. If TrendChartChannelInfo is missing, this throws
				// NullReferenceException.
				trendChartInfoDto.SamplingChannel = trendChartInfoDto.TrendChartChannelInfo.GetSamplingChannelDtoAdapter();
			}

			if (trendChartInfoDto.Version < 5)
			{
				// For each configured channel, a min or max bound whose VariableType is Constant
				// has any Variable reference cleared. Non-constant bounds keep their variable.
				foreach (var configureDto in trendChartInfoDto.SamplingChannel.Configures)
				{
					var minValue = configureDto.ChannelSetting?.MinValue;
					if (minValue != null &&
					    minValue.VariableType == VariableTypeDto.Constant &&
					    minValue.Variable != null)
					{
						minValue.Variable = null;
					}
					var maxValue = configureDto.ChannelSetting?.MaxValue;
					if (maxValue != null &&
					    maxValue.VariableType == VariableTypeDto.Constant &&
					    maxValue.Variable != null)
					{
						maxValue.Variable = null;
					}
				}
			}

			//为导出PDF文件PDF时添加的信息 V1.0.81
			if (trendChartInfoDto.Version < 6 && trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo == null)
			{
				// Mirrors the CSV step for PDF export: defaults are added only when the DTO is
				// older than version 6 and has no PDF settings.
				trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo = new ExportPDFInfoDto()
				{
					TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
					RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
					SubDirectoryPDF = "PDF_EVENT",
					CustomFileNameAddressPDF = new AddressInfoDto()
					{
						DataType = DataTypeDto.String,
						DataTypeIsVisible = false,
						WordCount = 16
					},
					ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
					SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress()
				};
				trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 16;
			}
			#endregion // Version 0

			#region 0.x
			// Builds children from the upgraded DTO. A null child DTO leaves that child
			// unassigned, except the cursor window and the sampling channel, which fall back to
			// new defaults.
			using (BypassPropertyChecks)
			{
				if (trendChartInfoDto.TrendChartNormalInfo != null)
				{
					TrendChartNormalInfo =
						TrendChartNormalInfo.FetchAsChild(trendChartInfoDto.TrendChartNormalInfo);
				}

				if (trendChartInfoDto.HistoryDataQueryInfo != null)
				{
					HistoryDataQueryInfo =
						HistoryDataPart.HistoryDataQueryInfo.FetchAsChild(trendChartInfoDto.HistoryDataQueryInfo);
					// Keyword search is forced off and the three addresses are forced to
					// DataTypeCase.B whatever the DTO held, matching Child_Create.
					HistoryDataQueryInfo.IsKeywordEffective = false;
					//趋势查询使用字编址
					HistoryDataQueryInfo.RegisterAddress.DataTypeCase = DataTypeCase.B;
					HistoryDataQueryInfo.ExportCSVInfo.ExportProgressAddress.DataTypeCase = DataTypeCase.B;
					HistoryDataQueryInfo.ExportCSVInfo.SubDirectoryAddress.DataTypeCase = DataTypeCase.B;
				}


				if (trendChartInfoDto.TrendChartScaleInfo != null)
				{
					TrendChartScaleInfo =
						TrendChartScaleInfo.FetchAsChild(trendChartInfoDto.TrendChartScaleInfo);
				}

				if (trendChartInfoDto.TrendChartCursorWindowInfo != null)
				{
					TrendChartCursorWindowInfo =
						TrendChartCursorWindowInfo.FetchAsChild(trendChartInfoDto.TrendChartCursorWindowInfo);
				}
				else
				{
					TrendChartCursorWindowInfo = TrendChartCursorWindowInfo.CreateAsChild();
				}

				// Before version 7, cursor settings were held on TrendChartNormalInfo. They are
				// copied into the DTO's cursor window, and into a newly created cursor window
				// child that replaces the one assigned above. In the DTO, visibility and data area
				// are copied only when non-null, while IsUseCursor and CursorColor are always
				// copied.
				if (trendChartInfoDto.Version < 7) 
				{
					this.TrendChartCursorWindowInfo = TrendChartCursorWindowInfo.CreateAsChild();
					if (trendChartInfoDto.TrendChartCursorWindowInfo == null)
					{
						trendChartInfoDto.TrendChartCursorWindowInfo = new TrendChartCursorWindowDto();
					}

					trendChartInfoDto.TrendChartCursorWindowInfo.IsUseCursor = trendChartInfoDto.TrendChartNormalInfo.IsUseCursor;
					if (null != trendChartInfoDto.TrendChartNormalInfo.CursorVisibility)
					{
						trendChartInfoDto.TrendChartCursorWindowInfo.CursorVisibility = trendChartInfoDto.TrendChartNormalInfo.CursorVisibility;
					}

					trendChartInfoDto.TrendChartCursorWindowInfo.CursorColor = trendChartInfoDto.TrendChartNormalInfo.CursorColor;
					if (null != trendChartInfoDto.TrendChartNormalInfo.CursorDataArea)
					{
						trendChartInfoDto.TrendChartCursorWindowInfo.CursorDataArea = trendChartInfoDto.TrendChartNormalInfo.CursorDataArea;
					}

					if (this.TrendChartCursorWindowInfo == null)
					{
						this.TrendChartCursorWindowInfo = TrendChartCursorWindowInfo.CreateAsChild();
					}
					// The child copy takes visibility as it is, including null, but copies the
					// data area only when one is present.
					this.TrendChartCursorWindowInfo.IsUseCursor = this.TrendChartNormalInfo.IsUseCursor;
					this.TrendChartCursorWindowInfo.CursorVisibility = this.TrendChartNormalInfo.CursorVisibility;
					this.TrendChartCursorWindowInfo.CursorColor = this.TrendChartNormalInfo.CursorColor;
					if (null != this.TrendChartNormalInfo.CursorDataArea)
					{
						this.TrendChartCursorWindowInfo.CursorDataArea = this.TrendChartNormalInfo.CursorDataArea;
					}
				}


				if (trendChartInfoDto.DisplaySettings != null)
				{
					DisplaySettings =
						DisplaySettingsWithConditionModelInfo.FetchAsChild(trendChartInfoDto.DisplaySettings, true);
				}

				if (trendChartInfoDto.SamplingChannel != null)
				{
					// SamplingChannel is never left null here, which SetCursorDataAreaLength just
					// below depends on.
					SamplingChannel = new SamplingChannelData(trendChartInfoDto.SamplingChannel);
				}
				else
				{
					SamplingChannel = new SamplingChannelData();
				}

				// Runs last inside the block because it reads SamplingChannel and writes to the
				// cursor window, and both must already be assigned.
				SetCursorDataAreaLength();
			}

			#endregion

			base.Child_Fetch(trendChartInfoDto);
		}

		/// <summary> 设置连续非单步光标长度 </summary>
		private void SyncSerialCursorLength(IDataSampleModel source)
		{
			// Serial samples use the starting address's word count plus 7; for example, 10 words
			// gives a data area of 17.
			TrendChartCursorWindowInfo.CursorDataArea.SetWordCount(source.PropertyInfo.StartingAddress.WordCount + 7);
		}

		/// <summary> 设置非连续非单步光标长度 </summary>
		private void SyncNonSerialCursorLength(IDataSampleModel source)
		{
			// Non-serial samples sum OccupiedWordCount over every channel; for example, channels
			// of 2, 2 and 4 words give 8, and with the 7 added the data area gets 15 words.
			var cursorLength = source.NonSerialInfo.ChannelInfos.ToList().Sum(t => t.OccupiedWordCount);
			// 光标区域字编址的个数加上从第0位开始的7个指定字编址
			TrendChartCursorWindowInfo.CursorDataArea.SetWordCount(cursorLength + 7);
		}

		/// <inheritdoc />
		public void SetCursorDataAreaLength()
		{
			// Returns without changing anything when no sample is chosen, no project is open, or
			// the id matches no sample, so the current data area length stays as it is.
			if (!SamplingChannel.SampleId.HasValue) return;
			var sample = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(SamplingChannel.SampleId.Value);
			if (sample == null) return;

			// UseSerialAddress decides the length rule: serial samples take the starting address
			// count, and non-serial samples take the sum over all channels.
			if (sample.PropertyInfo.UseSerialAddress)
			{
				// 连续不用单步的，按照原有逻辑，使用数量 + 7个长度
				SyncSerialCursorLength(sample);
			}
			else
			{
				// 非连续非单步，需要按照全部通道的长度总和来计算
				SyncNonSerialCursorLength(sample);
			}
		}

		#endregion Fetch

		#region DataPortal

		/// <summary>
		/// 保存
		/// </summary>
		/// <param name="trendChartInfoDto">趋势图DTO</param>
		/// <returns>趋势图DTO</returns>
		public TrendChartInfoDto Save(TrendChartInfoDto trendChartInfoDto)
		{
			// A null DTO throws before any child writes into it.
			if (trendChartInfoDto == null)
			{
				throw new ArgumentNullException(nameof(trendChartInfoDto));
			}

			// Each non-null child saves into its DTO slot, first creating an empty DTO when the
			// slot is null. A null child leaves its slot untouched.
			if (TrendChartNormalInfo != null)
			{
				if (trendChartInfoDto.TrendChartNormalInfo == null)
				{
					trendChartInfoDto.TrendChartNormalInfo = new TrendChartNormalInfoDto();
				}
				TrendChartNormalInfo.Save(trendChartInfoDto.TrendChartNormalInfo);
			}

			
			if (HistoryDataQueryInfo != null)
			{
				if (trendChartInfoDto.HistoryDataQueryInfo == null)
				{
					trendChartInfoDto.HistoryDataQueryInfo = new HistoryDataPart.HistoryDataQueryInfoDto();
				}
				HistoryDataQueryInfo.Save(trendChartInfoDto.HistoryDataQueryInfo);
			}
			

			if (TrendChartScaleInfo != null)
			{
				if (trendChartInfoDto.TrendChartScaleInfo == null)
				{
					trendChartInfoDto.TrendChartScaleInfo = new TrendChartScaleInfoDto();
				}
				TrendChartScaleInfo.Save(trendChartInfoDto.TrendChartScaleInfo);
			}

			if (TrendChartCursorWindowInfo != null)
			{
				if (trendChartInfoDto.TrendChartCursorWindowInfo == null)
				{
					trendChartInfoDto.TrendChartCursorWindowInfo = new TrendChartCursorWindowDto();
				}
				TrendChartCursorWindowInfo.Save(trendChartInfoDto.TrendChartCursorWindowInfo);
			}

			if (DisplaySettings != null)
			{
				if (trendChartInfoDto.DisplaySettings == null)
				{
					trendChartInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				}
				DisplaySettings.Save(trendChartInfoDto.DisplaySettings);
			}

			if (SamplingChannel != null)
			{
				if (trendChartInfoDto.SamplingChannel == null)
				{
					trendChartInfoDto.SamplingChannel = new SamplingChannelDto();
				}
				// Unlike the other children, the sampling channel replaces its slot with the new
				// DTO returned by SaveTo.
				trendChartInfoDto.SamplingChannel = SamplingChannel.SaveTo();
			}

			// Version 8 is stamped on every save. Every upgrade step in Child_Fetch checks for a
			// version below 8, so data written here skips them all.
			trendChartInfoDto.Version = 8;
			base.Save(trendChartInfoDto);
			return trendChartInfoDto;
		}

		#endregion DataPortal

		#endregion Data Access
	}
}
