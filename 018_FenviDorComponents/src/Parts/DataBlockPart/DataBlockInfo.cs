/*
 * Models a data block component in a graphics designer by combining four child models: normal
 * settings, channel settings, scale settings and display settings. It builds defaults on creation,
 * loads children from a DTO and saves them back into one. It routes the view's size, position and
 * lock properties to DisplaySettings.Position and writes the root XAML element for the view. It
 * also rebuilds a display name from the channels' sample counts and start addresses whenever
 * channels or address labels change. Scroll-bar settings drive the minimum width and height of the
 * position.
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
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Services;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.DataBlockPart
{
	[Serializable]
	[ResourceKey("数据块显示")]
	public class DataBlockInfo : ComponentBase<DataBlockInfo>,
		IHandle<AddressLabelChildChangedMessage>, IDataBlockModel, IHandle<AddressLabelNameChangedMessage>
	{
		#region Properties

		public override GraphicType GraphicType
		{
			get
			{
				return GraphicTypes.DataBlock;
			}
		}

		#region Property DataBlockNormalInfo

		public static readonly PropertyInfo<DataBlockNormalInfo> DataBlockNormalInfoProperty = RegisterProperty<DataBlockNormalInfo>(c => c.DataBlockNormalInfo, RelationshipTypes.Child);

		public DataBlockNormalInfo DataBlockNormalInfo
		{
			get { return GetProperty(DataBlockNormalInfoProperty); }
			private set { SetProperty(DataBlockNormalInfoProperty, value); }
		}

		#endregion

		#region Property DataBlockChannelInfo

		public static readonly PropertyInfo<DataBlockChannelInfo> DataBlockChannelInfoProperty = RegisterProperty<DataBlockChannelInfo>(c => c.DataBlockChannelInfo, RelationshipTypes.Child);

		public DataBlockChannelInfo DataBlockChannelInfo
		{
			get { return GetProperty(DataBlockChannelInfoProperty); }
			private set { SetProperty(DataBlockChannelInfoProperty, value); }
		}

		#endregion

		#region Property DataBlockScaleInfo

		public static readonly PropertyInfo<DataBlockScaleInfo> DataBlockScaleInfoProperty = RegisterProperty<DataBlockScaleInfo>(c => c.DataBlockScaleInfo, RelationshipTypes.Child);

		public DataBlockScaleInfo DataBlockScaleInfo
		{
			get { return GetProperty(DataBlockScaleInfoProperty); }
			private set { SetProperty(DataBlockScaleInfoProperty, value); }
		}

		#endregion

		#region Property DisplaySettings

		public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

		public DisplaySettingsWithConditionModelInfo DisplaySettings
		{
			get { return GetProperty(DisplaySettingsProperty); }
			private set { SetProperty(DisplaySettingsProperty, value); }
		}

		#endregion
		/// <summary>
		/// The position lives inside DisplaySettings, so this property needs DisplaySettings to be
		/// assigned before it is read.
		/// </summary>
		public override IEditableGraphicsPosition Position
		{
			get { return DisplaySettings.Position; }
		}

		public override Type ViewType
		{
			get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.DataBlock); }
		}

		IDataBlockNormalModel IDataBlockModel.DataBlockNormalInfo
		{
			get { return DataBlockNormalInfo; }
		}

		IDataBlockChannelModel IDataBlockModel.DataBlockChannelInfo
		{
			get { return DataBlockChannelInfo; }
		}

		IDataBlockScaleModel IDataBlockModel.DataBlockScaleInfo
		{
			get { return DataBlockScaleInfo; }
		}

		IDisplaySettingsWithConditionModel IDataBlockModel.DisplaySettings
		{
			get { return DisplaySettings; }
		}

		#endregion

		#region Overrides of Methods

		/// <summary>
		/// Builds the root view element: its name is the view type's name in the designer
		/// namespace, and it declares that namespace under a prefix plus the default presentation
		/// namespace.
		/// </summary>
		protected override XElement GetViewXamlNode()
		{
			return new XElement(
				XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + ViewType.Name,
				new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmi-designer.example/xaml/presentation"),
				new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
		}

		#region DataPortal methods

		public static DataBlockInfo CreateAsChild(int componentId)
		{
			return DataPortal.CreateChild<DataBlockInfo>(componentId);
		}

		/// <summary>
		/// Child objects are created first, then the default size is set to 200 by 100. Scroll-bar
		/// minimums are applied last because they read both the normal settings and the position.
		/// </summary>
		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				DataBlockNormalInfo = DataBlockNormalInfo.CreateAsChild();
				DataBlockChannelInfo = DataBlockChannelInfo.CreateAsChild();
				DataBlockScaleInfo = DataBlockScaleInfo.CreateAsChild();
				DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(true);
				DisplaySettings.Position.Width = 200;
				DisplaySettings.Position.Height = 100;

				if (this.DataBlockNormalInfo.IsScrollBar)
				{
					SetMinWidthHeight();
				}
			}
			base.Child_Create();
		}
		#endregion
		/// <summary>
		/// Maps the model's width and height to the element's size, X and Y to the canvas offsets,
		/// and the lock flag to the design-time lock property, before the base class adds its own
		/// relations.
		/// </summary>
		protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
		{
			UIPropertyRelation relation = null;

			relation = new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty);
			relations.Add(relation);
			relation = new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty);
			relations.Add(relation);

			relation = new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true);
			relations.Add(relation);
			relation = new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true);
			relations.Add(relation);

			relation = new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true);
			relations.Add(relation);

			base.AddUiPropertiesRelation(relations);
		}

		/// <summary>
		/// Values are parsed from their string form, so both boxed numbers and strings are
		/// accepted. Text that is not a number or boolean makes Parse throw a FormatException, and
		/// the number parsing follows the current culture.
		/// </summary>
		public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
		{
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
				DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
			}
			else
			{
				base.SetUIPropertyValue(relation, value);
			}
		}

		public override object GetUIPropertyValue(UIPropertyRelation relation)
		{
			if (relation.ModelProperty == GraphicsPosition.WidthProperty)
			{
				return DisplaySettings.Position.Width;
			}
			else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
			{
				return DisplaySettings.Position.Height;
			}
			else if (relation.ModelProperty == GraphicsPosition.XProperty)
			{
				return DisplaySettings.Position.X;
			}
			else if (relation.ModelProperty == GraphicsPosition.YProperty)
			{
				return DisplaySettings.Position.Y;
			}
			else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				return DisplaySettings.Position.IsLocked;
			}
			return base.GetUIPropertyValue(relation);
		}

		/// <summary>
		/// Only the lock attribute gets the designer namespace in front of its name, since it is a
		/// design-time property rather than a standard element property.
		/// </summary>
		protected override XName GetXamlAttributeName(UIPropertyRelation relation)
		{
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				return XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
			}
			return base.GetXamlAttributeName(relation);
		}

		/// <summary>
		/// Builds a name like "[a b,c d]" followed by a localized component name. Each part is a
		/// channel's sample-count abbreviation and its start-address abbreviation.
		/// </summary>
		protected override void UpdateDisplayNameCore()
		{
			var displayNameBuilder = new StringBuilder();
			displayNameBuilder.Append("[");
			bool isContainChannelAddress = false;
			if (DataBlockChannelInfo != null && DataBlockChannelInfo.ChannelItemInfoCollection != null)
			{
				// Walks channel numbers upward from 1 and stops at the first number with no item.
				// With channels 1, 2 and 4, only 1 and 2 are listed, and with no channels the
				// brackets stay empty.
				for (int i = 1; ; i++)
				{
					var item = DataBlockChannelInfo.ChannelItemInfoCollection.FirstOrDefault(x => x.ChannelNumber == i);
					if (item == null)
					{
						break;
					}

					isContainChannelAddress = true;
					displayNameBuilder.AppendFormat("{0} {1},", item.NullSafely(x => x.SamplesCount.Abbreviation), item.NullSafely(x => x.StartAddress.Abbreviation));
				}
			}

			// Drops the comma left after the last channel. The flag makes sure nothing is removed
			// when no channel was written, which would otherwise delete the opening bracket.
			if (isContainChannelAddress)
			{
				displayNameBuilder.Remove(displayNameBuilder.Length - 1, 1);
			}
			displayNameBuilder.Append("]");
			displayNameBuilder.Append(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.Name}"));
			this.DisplayName = displayNameBuilder.ToString();
		}

		/// <summary>
		/// Base handling runs first. The name and icon are then refreshed when the channel
		/// collection changes, when an address object changes, or when a property named like the
		/// channel collection property changes. Scroll-bar property changes then set or reset the
		/// minimum size.
		/// </summary>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			if (this.DataBlockChannelInfo != null && (e.ChildObject == DataBlockChannelInfo.ChannelItemInfoCollection || e.ChildObject is AddressInfo
				|| (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == DataBlockChannelInfo.ChannelItemInfoCollectionProperty.Name)))
			{
				UpdateDisplayName();
				UpdateIconKey();
			}

			if (e.PropertyChangedArgs != null && DataBlockNormalInfo != null && DisplaySettings != null)
			{
				if (e.PropertyChangedArgs.PropertyName == DataBlockNormalInfo.IsScrollBarProperty.Name)
				{
					if (DataBlockNormalInfo.IsScrollBar)
					{
						SetMinWidthHeight();
					}
					else
					{
						ResetMinWidthHeight();
					}
				}
				// A change to the bar width or direction only matters while the scroll bar is on;
				// when it is off, the minimums stay at 1.
				if (e.PropertyChangedArgs.PropertyName == DataBlockNormalInfo.ScrollBarWidthProperty.Name ||
					e.PropertyChangedArgs.PropertyName == DataBlockNormalInfo.DirectionProperty.Name)
				{
					if (DataBlockNormalInfo.IsScrollBar)
					{
						SetMinWidthHeight();
					}
				}
			}
		}

		/// <summary>
		/// For horizontal directions the minimum height becomes the bar width, and for vertical
		/// ones the minimum width does. For example, a bar width of 20 running left to right gives
		/// a minimum of 1 by 20. Any other direction value leaves the minimums unchanged.
		/// </summary>
		void SetMinWidthHeight()
		{
			if (DataBlockNormalInfo.Direction == DataBlockDirectionType.LeftToRight || DataBlockNormalInfo.Direction == DataBlockDirectionType.RightToLeft)
			{
				this.Position.MinWidth = 1;
				this.Position.MinHeight = DataBlockNormalInfo.ScrollBarWidth;
			}
			else if (DataBlockNormalInfo.Direction == DataBlockDirectionType.UpToDown || DataBlockNormalInfo.Direction == DataBlockDirectionType.DownToUp)
			{
				this.Position.MinWidth = DataBlockNormalInfo.ScrollBarWidth;
				this.Position.MinHeight = 1;
			}
		}

		void ResetMinWidthHeight()
		{
			this.Position.MinWidth = 1;
			this.Position.MinHeight = 1;
		}

		/// <summary>
		/// The display name is built from address abbreviations, so changes to address labels
		/// require the name to be rebuilt.
		/// </summary>
		public void Handle(AddressLabelChildChangedMessage message)
		{
			UpdateDisplayName();
		}

		public void Handle(AddressLabelNameChangedMessage message)
		{
			UpdateDisplayName();
		}

		/// <summary>
		/// The icon key is the same for every state of this component.
		/// </summary>
		protected override void UpdateIconKeyCore()
		{
			string iconResourceKey = string.Empty;
			iconResourceKey = "Icon.FenviDor.DataGroupChart";
			this.IconKey = iconResourceKey;
		}

		#region DataPortal methods

		public static DataBlockInfo FetchAsChild(DataBlockInfoDto dataBlockInfoDto)
		{
			return DataPortal.FetchChild<DataBlockInfo>(dataBlockInfoDto);
		}

		[Obfuscation]
		void Child_Fetch(DataBlockInfoDto dataBlockInfoDto)
		{
			if (dataBlockInfoDto == null)
			{
				throw new ArgumentNullException("dataBlockInfoDto");
			}

			// Each child is replaced only when the DTO supplies it. Children the DTO leaves out
			// stay unassigned, because fetching does not run Child_Create.
			using (BypassPropertyChecks)
			{
				if (dataBlockInfoDto.DataBlockNormalInfo != null)
				{
					DataBlockNormalInfo = DataBlockNormalInfo.FetchAsChild(dataBlockInfoDto.DataBlockNormalInfo);
				}
				if (dataBlockInfoDto.DataBlockChannelInfo != null)
				{
					DataBlockChannelInfo = DataBlockChannelInfo.FetchAsChild(dataBlockInfoDto.DataBlockChannelInfo);
				}
				if (dataBlockInfoDto.DataBlockScaleInfo != null)
				{
					DataBlockScaleInfo = DataBlockScaleInfo.FetchAsChild(dataBlockInfoDto.DataBlockScaleInfo);
				}
				if (dataBlockInfoDto.DisplaySettings != null)
				{
					DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dataBlockInfoDto.DisplaySettings, true);
				}
			}
			// The base class loads its own fields from the same DTO after the four children have
			// been set.
			base.Child_Fetch(dataBlockInfoDto);
		}

		/// <summary>
		/// Any child DTO that is missing is created before the matching child writes into it, and
		/// children that are null are skipped. The same DTO instance is returned after the base
		/// class has saved its part.
		/// </summary>
		public DataBlockInfoDto Save(DataBlockInfoDto dataBlockInfoDto)
		{
			if (dataBlockInfoDto == null)
			{
				throw new ArgumentNullException("dataBlockInfoDto");
			}

			if (this.DataBlockNormalInfo != null)
			{
				if (dataBlockInfoDto.DataBlockNormalInfo == null)
				{
					dataBlockInfoDto.DataBlockNormalInfo = new DataBlockNormalInfoDto();
				}
				this.DataBlockNormalInfo.Save(dataBlockInfoDto.DataBlockNormalInfo);
			}
			if (this.DataBlockChannelInfo != null)
			{
				if (dataBlockInfoDto.DataBlockChannelInfo == null)
				{
					dataBlockInfoDto.DataBlockChannelInfo = new DataBlockChannelInfoDto();
				}
				this.DataBlockChannelInfo.Save(dataBlockInfoDto.DataBlockChannelInfo);
			}
			if (this.DataBlockScaleInfo != null)
			{
				if (dataBlockInfoDto.DataBlockScaleInfo == null)
				{
					dataBlockInfoDto.DataBlockScaleInfo = new DataBlockScaleInfoDto();
				}
				this.DataBlockScaleInfo.Save(dataBlockInfoDto.DataBlockScaleInfo);
			}
			if (this.DisplaySettings != null)
			{
				if (dataBlockInfoDto.DisplaySettings == null)
				{
					dataBlockInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				}
				this.DisplaySettings.Save(dataBlockInfoDto.DisplaySettings);
			}

			base.Save(dataBlockInfoDto);
			return dataBlockInfoDto;
		}
		#endregion

		#endregion
	}
}
