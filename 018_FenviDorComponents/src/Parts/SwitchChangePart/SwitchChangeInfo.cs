/*
 * Models a switch-change HMI component as a CSLA business object that owns eight child objects:
 * normal, bit and word switch settings, graph, control, display, dynamic-graph and communication
 * settings. New instances get every child in Child_Create. Loaded instances first migrate older
 * DTO versions forward in Child_Fetch, then take each DTO section that is present, and Save writes
 * each non-null child back and stamps version 3. The normal settings' switch type (Bit or Word)
 * chooses which type-specific child drives the display name, icon, writable texts and language
 * flag. Position values move between the display settings' position and WPF layout properties
 * through the UI property relations, and child changes refresh the display name and icon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Status;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
	/// <summary>
	/// 切换开关
	/// </summary>
	[Serializable]
	[ResourceKey("切换开关")]
	public class SwitchChangeInfo : ComponentBase<SwitchChangeInfo>, IGraphPropertyable, ISwitchChangeModel,
		IHandle<AddressLabelChildChangedMessage>, IHandle<AddressLabelNameChangedMessage>, IHasPosition, IHasWritableTextModel
	{
		#region Static Fields and Constants

		/// <summary>
		/// Registering these as child relationships lets CSLA track each settings object's edit
		/// state and validity as part of this component and raise child-changed notifications,
		/// which OnChildChanged relies on.
		/// </summary>
		public static readonly PropertyInfo<SwitchChangeNormalInfo> SwitchChangeNormalInfoProperty = RegisterProperty(c => c.SwitchChangeNormalInfo, RelationshipTypes.Child);
		public static readonly PropertyInfo<SwitchChangeBitInfo> SwitchChangeBitInfoProperty = RegisterProperty(c => c.SwitchChangeBitInfo, RelationshipTypes.Child);
		public static readonly PropertyInfo<SwitchChangeWordInfo> SwitchChangeWordInfoProperty = RegisterProperty(c => c.SwitchChangeWordInfo, RelationshipTypes.Child);
		public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty(c => c.GraphProperty, RelationshipTypes.Child);
		public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsPropertyProperty = RegisterProperty(c => c.ControlSettingsProperty, RelationshipTypes.Child);
		public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty(c => c.DisplaySettings, RelationshipTypes.Child);
		public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty(c => c.DynamicGraphInfo, RelationshipTypes.Child);
		public static readonly PropertyInfo<CommunicationSettingInfo> CommunicationSettingsProperty = RegisterProperty(c => c.CommunicationSettings, RelationshipTypes.Child);

		#endregion

		#region Instance Fields

		/// <summary>
		/// Transient position, left out of binary serialization and CSLA undo snapshots, so it is
		/// not saved with the component and is null until something assigns it.
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		private GraphicPosition _graphicPosition;

		#endregion

		#region Class/Instance Properties

		public override GraphicType GraphicType => GraphicTypes.SwitchChange;

		public SwitchChangeNormalInfo SwitchChangeNormalInfo
		{
			get { return GetProperty(SwitchChangeNormalInfoProperty); }
			private set { SetProperty(SwitchChangeNormalInfoProperty, value); }
		}

		public SwitchChangeBitInfo SwitchChangeBitInfo
		{
			get { return GetProperty(SwitchChangeBitInfoProperty); }
			private set { SetProperty(SwitchChangeBitInfoProperty, value); }
		}

		public SwitchChangeWordInfo SwitchChangeWordInfo
		{
			get { return GetProperty(SwitchChangeWordInfoProperty); }
			private set { SetProperty(SwitchChangeWordInfoProperty, value); }
		}

		public GraphPropertyInfo GraphProperty
		{
			get { return GetProperty(GraphPropertyProperty); }
			private set { SetProperty(GraphPropertyProperty, value); }
		}

		public ControlSettingsPropertyInfo ControlSettingsProperty
		{
			get { return GetProperty(ControlSettingsPropertyProperty); }
			// Unlike the other children, this one has a public setter, so callers can replace the
			// control settings object outright.
			set { SetProperty(ControlSettingsPropertyProperty, value); }
		}

		public DisplaySettingsWithConditionModelInfo DisplaySettings
		{
			get { return GetProperty(DisplaySettingsProperty); }
			private set { SetProperty(DisplaySettingsProperty, value); }
		}

		public DynamicGraphInfo DynamicGraphInfo
		{
			get { return GetProperty(DynamicGraphInfoProperty); }
			private set { SetProperty(DynamicGraphInfoProperty, value); }
		}

		public CommunicationSettingInfo CommunicationSettings
		{
			get { return GetProperty(CommunicationSettingsProperty); }
			private set { SetProperty(CommunicationSettingsProperty, value); }
		}

		/// <summary>
		/// Position comes from the display settings, so DisplaySettings must be set before Position
		/// is read; the UI property relations below read and write this same object.
		/// </summary>
		public override IEditableGraphicsPosition Position => DisplaySettings.Position;

		public override Type ViewType => typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.SwitchChange);

		/// <summary>
		/// Resolves the behavior added in AttachBehaviors, so it is available only after that
		/// method has run.
		/// </summary>
		[NotNull]
		public INotifyStatusChanged StatusNotifier => GetBehavior<INotifyStatusChanged>();

		#endregion

		#region Instance Methods

		/// <summary>
		/// Produces the root element of the view markup: it is named after the view type in the
		/// custom presentation namespace, declares that namespace under a prefix, and sets the
		/// standard WPF presentation namespace as the default.
		/// </summary>
		protected override XElement GetViewXamlNode()
		{
			var viewNode = new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
				new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
				new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
			return viewNode;
		}

		/// <summary>
		/// Creates the object through the CSLA data portal as a child, passing the component id to
		/// the child create path.
		/// </summary>
		public static SwitchChangeInfo CreateAsChild(int componentId)
		{
			return DataPortal.CreateChild<SwitchChangeInfo>(componentId);
		}

		protected override void Child_Create()
		{
			// Property checks are bypassed so the private setters can fill every child without
			// running rules or raising change notifications while the object is still being built.
			using (BypassPropertyChecks)
			{
				SwitchChangeNormalInfo = SwitchChangeNormalInfo.CreateAsChild();
				SwitchChangeBitInfo = SwitchChangeBitInfo.CreateAsChild();
				SwitchChangeWordInfo = SwitchChangeWordInfo.CreateAsChild();
				GraphProperty = GraphPropertyInfo.CreateAsChild();
				ControlSettingsProperty = ControlSettingsPropertyInfo.CreateAsChild();
				DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
				DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
				CommunicationSettings = CommunicationSettingInfo.CreateAsChild();

				// Set only after the dynamic graph child exists, and marks it as belonging to a
				// switch-change component.
				DynamicGraphInfo.ComponentType = ComponentType.SwitchChange;
			}
			// Base creation runs last, after all children are in place.
			base.Child_Create();
		}

		/// <summary>
		/// Each relation pairs a position model property with a WPF property: Width and Height, X
		/// and Y with Canvas.Left and Canvas.Top, and the lock flag with the designer's lock
		/// property.
		/// </summary>
		protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
		{
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
			base.AddUiPropertiesRelation(relations);
		}

		/// <summary>
		/// Values arrive untyped from the UI side and are parsed from their string form, so a boxed
		/// double 12.5 and the text 12.5 both set Width to 12.5 under a culture that uses a dot as
		/// the decimal separator. Text that does not parse throws FormatException.
		/// </summary>
		public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
		{
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
			{
				DisplaySettings.Position.Width = double.Parse(value.ToString());
			}
			else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
			{
				DisplaySettings.Position.Height = double.Parse(value.ToString());
			}
			else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
			{
				DisplaySettings.Position.X = double.Parse(value.ToString());
			}
			else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
			{
				DisplaySettings.Position.Y = double.Parse(value.ToString());
			}
			else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
			}
			else
			{
				// Relations not handled here fall through to the base implementation.
				base.SetUIPropertyValue(relation, value);
			}
		}

		/// <summary>
		/// Reads the same five position values that SetUIPropertyValue writes and returns them
		/// boxed; any other relation goes to the base.
		/// </summary>
		public override object GetUIPropertyValue(UIPropertyRelation relation)
		{
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
			{
				return DisplaySettings.Position.Width;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
			{
				return DisplaySettings.Position.Height;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
			{
				return DisplaySettings.Position.X;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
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
		/// Only the lock attribute is moved into the custom presentation namespace, so it is
		/// written as a prefixed attribute rather than an unqualified one; every other attribute
		/// keeps the base name.
		/// </summary>
		protected override XName GetXamlAttributeName(UIPropertyRelation relation)
		{
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
			}
			return base.GetXamlAttributeName(relation);
		}

		#endregion

		#region Others

		#region DisplayName
		/// <summary>
		/// Builds the read-address text for the display name from the bit or word read address,
		/// whichever matches the switch type. If the project's tag library has a tag for that
		/// address's name and device whose End is greater than its Start, the text is
		/// TagName[MainAddress], so tag T1 with main address 5 gives T1[5]. In every other case,
		/// including when no project is open, the address's abbreviation is used.
		/// </summary>
		private string SwitchReadAddressString
		{
			get
			{
				if (SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
				{
					var variableTagItem = HmiServices.ProjectService.CurrentProject?
						.Services.VariableTagLibraryService.GetVariableTagByName(SwitchChangeNormalInfo.ReadBitAddress.TagName, SwitchChangeNormalInfo.ReadBitAddress.DeviceId);
					if (variableTagItem != null && variableTagItem.End > variableTagItem.Start)
					{
						return string.Format("{0}[{1}]", SwitchChangeNormalInfo.ReadBitAddress.TagName, SwitchChangeNormalInfo.ReadBitAddress.MainAddress);
					}
					else
					{
						return SwitchChangeNormalInfo.ReadBitAddress.Abbreviation;
					}
				}
				else
				{
					var variableTagItem = HmiServices.ProjectService.CurrentProject?
						.Services.VariableTagLibraryService.GetVariableTagByName(SwitchChangeNormalInfo.ReadWordAddress.TagName, SwitchChangeNormalInfo.ReadWordAddress.DeviceId);
					if (variableTagItem != null && variableTagItem.End > variableTagItem.Start)
					{
						return string.Format("{0}[{1}]", SwitchChangeNormalInfo.ReadWordAddress.TagName, SwitchChangeNormalInfo.ReadWordAddress.MainAddress);
					}
					else
					{
						return SwitchChangeNormalInfo.ReadWordAddress.Abbreviation;
					}
				}
			}
		}

		/// <summary>
		/// Uses the write addresses, with the same formatting rule, only when read and write
		/// addresses are set to differ. Otherwise it returns the read text, so the display name
		/// shows the read address twice.
		/// </summary>
		private string SwitchWriteAddressString
		{
			get
			{
				if (SwitchChangeNormalInfo.IsReadAndWriteAddressDifferent)
				{
					if (SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
					{
						var variableTagItem = HmiServices.ProjectService.CurrentProject?
							.Services.VariableTagLibraryService.GetVariableTagByName(SwitchChangeNormalInfo.WriteBitAddress.TagName, SwitchChangeNormalInfo.WriteBitAddress.DeviceId);
						if (variableTagItem != null && variableTagItem.End > variableTagItem.Start)
						{
							return string.Format("{0}[{1}]", SwitchChangeNormalInfo.WriteBitAddress.TagName, SwitchChangeNormalInfo.WriteBitAddress.MainAddress);
						}
						else
						{
							return SwitchChangeNormalInfo.WriteBitAddress.Abbreviation;
						}
					}
					else
					{
						var variableTagItem = HmiServices.ProjectService.CurrentProject?
							.Services.VariableTagLibraryService.GetVariableTagByName(SwitchChangeNormalInfo.WriteWordAddress.TagName, SwitchChangeNormalInfo.WriteWordAddress.DeviceId);
						if (variableTagItem != null && variableTagItem.End > variableTagItem.Start)
						{
							return string.Format("{0}[{1}]", SwitchChangeNormalInfo.WriteWordAddress.TagName, SwitchChangeNormalInfo.WriteWordAddress.MainAddress);
						}
						else
						{
							return SwitchChangeNormalInfo.WriteWordAddress.Abbreviation;
						}
					}
				}
				else
				{
					return SwitchReadAddressString;
				}
			}
		}

		/// <summary>
		/// Localized text of the active switch mode: the bit child's SwitchType when the type is
		/// Bit, the word child's SwitchWordType otherwise.
		/// </summary>
		private string SwitchTypeString => (string)(SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit
				? ResourceEnumTextConverter.Instance.Convert(SwitchChangeBitInfo.SwitchType)
				: ResourceEnumTextConverter.Instance.Convert(SwitchChangeWordInfo.SwitchWordType));

		/// <summary>
		/// The format gives [R,W,M]T, where R, W and M are the read, write and mode texts and T is
		/// the localized switch type placed after the bracket. Without normal settings, the display
		/// name becomes an empty string.
		/// </summary>
		protected override void UpdateDisplayNameCore()
		{
			var str = new System.Text.StringBuilder();
			if (SwitchChangeNormalInfo != null)
			{
				str.AppendFormat("[{1},{2},{3}]{0}",
					ResourceEnumTextConverter.Instance.Convert(SwitchChangeNormalInfo.SwitchChangeType),
					SwitchReadAddressString,
					SwitchWriteAddressString,
					SwitchTypeString);
			}
			DisplayName = str.ToString();
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			// Base handling runs before any display refresh.
			base.OnChildChanged(e);
			if (SwitchChangeNormalInfo != null)
			{
				// Name and icon are refreshed when an address object changes, or when any property
				// that feeds the address texts, the mode text or the icon changes; other child
				// edits leave them as they are.
				if (e.ChildObject is AddressInfo ||
				    e.ChildObject == SwitchChangeNormalInfo.ReadBitAddress ||
				    e.ChildObject == SwitchChangeNormalInfo.ReadWordAddress ||
				    e.ChildObject == SwitchChangeNormalInfo.WriteBitAddress ||
				    e.ChildObject == SwitchChangeNormalInfo.WriteWordAddress ||
				    (e.PropertyChangedArgs != null &&
				     (e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.IsReadAndWriteAddressDifferentProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.SwitchChangeTypeProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.ReadBitAddressProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.ReadWordAddressProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.WriteBitAddressProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.WriteWordAddressProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeBitInfo.SwitchTypeProperty.Name
				      || e.PropertyChangedArgs.PropertyName == SwitchChangeWordInfo.SwitchWordTypeProperty.Name)))
				{
					UpdateDisplayName();
					UpdateIconKey();
				}
			}
			// A type change flips which type-specific child IsPropertyEffective reports as
			// effective, so UpdateReference is called for both.
			if (SwitchChangeNormalInfo != null && e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == SwitchChangeNormalInfo.SwitchChangeTypeProperty.Name)
			{
				UpdateReference(SwitchChangeBitInfoProperty);
				UpdateReference(SwitchChangeWordInfoProperty);
			}
		}
  
		/// <summary>
		/// Only the child for the active switch type counts as effective; the other child is kept
		/// but reported as not in effect.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (SwitchChangeBitInfoProperty == property)
			{
				return SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit;
			}
			if (SwitchChangeWordInfoProperty == property)
			{
				return SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word;
			}
			return base.IsPropertyEffective(property);
		}

		/// <summary>
		/// Address label messages can change the tag names or abbreviations used in the address
		/// texts, so the display name is rebuilt.
		/// </summary>
		public void Handle(AddressLabelChildChangedMessage message)
		{
			UpdateDisplayName();
		}

		public void Handle(AddressLabelNameChangedMessage message)
		{
			UpdateDisplayName();
		}
		#endregion

		#region Icon
		/// <summary>
		/// Chooses the icon key from the switch type; a type other than Bit or Word throws before
		/// IconKey is touched.
		/// </summary>
		protected override void UpdateIconKeyCore()
		{
			var icon = string.Empty;
			switch (SwitchChangeNormalInfo.SwitchChangeType)
			{
				case SwitchChangeType.Bit:
					icon = "Icon.FenviDor.BitSwitch";
					break;
				case SwitchChangeType.Word:
					icon = "Icon.FenviDor.WordSwitch";
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			IconKey = icon;
		}
		#endregion

		#region Load

		/// <summary>
		/// Loads through the CSLA data portal, which calls Child_Fetch with the DTO.
		/// </summary>
		public static SwitchChangeInfo FetchAsChild(SwitchChangeInfoDto switchChangeInfoDto)
		{
			return DataPortal.FetchChild<SwitchChangeInfo>(switchChangeInfoDto);
		}

		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(SwitchChangeInfoDto switchChangeInfoDto)
		{
			// A null DTO is rejected before any migration touches it.
			if (switchChangeInfoDto == null)
			{
				throw new ArgumentNullException(nameof(switchChangeInfoDto));
			}

			#region ver.1
			// Migrations run in ascending order, are cumulative and modify the incoming DTO
			// itself. A version 1 DTO skips this step but gets the version 2 and 3 steps, while a
			// version 0 DTO gets all three.
			if (switchChangeInfoDto.Version < 1)
			{
				// Data older than version 1 gets width and height limits running from 1 up to
				// unbounded.
				if (switchChangeInfoDto.DisplaySettings.Position != null)
				{
					switchChangeInfoDto.DisplaySettings.Position.MinWidth = 1.0;
					switchChangeInfoDto.DisplaySettings.Position.MaxWidth = double.PositiveInfinity;
					switchChangeInfoDto.DisplaySettings.Position.MinHeight = 1.0;
					switchChangeInfoDto.DisplaySettings.Position.MaxHeight = double.PositiveInfinity;
				}
			}
			#endregion

			#region ver.2
			if (switchChangeInfoDto.Version < 2)
			{
				// Data older than version 2 gets a new dynamic graph with a word control address,
				// tagged as a switch-change component, replacing whatever the DTO held.
				switchChangeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
				{
					ControlAddress = AddressInfoDto.GetWordAddress(),
					ComponentType = FenviDor.Components.ComponentTypeDto.SwitchChange,
				};
			}
			#endregion

			#region ver.3
			if (switchChangeInfoDto.Version < 3)
			{
				// Data older than version 3 gets default communication settings.
				switchChangeInfoDto.CommunicationSettings = CommunicationSettingInfoDto.Default();
			}
			#endregion

			using (BypassPropertyChecks)
			{
				// Each child is loaded only if its DTO section exists; a missing section leaves
				// that property unset and creates no default.
				if (switchChangeInfoDto.SwitchChangeNormalInfo != null)
				{
					SwitchChangeNormalInfo = SwitchChangeNormalInfo.FetchAsChild(switchChangeInfoDto.SwitchChangeNormalInfo);
				}
				if (switchChangeInfoDto.SwitchChangeBitInfo != null)
				{
					SwitchChangeBitInfo = SwitchChangeBitInfo.FetchAsChild(switchChangeInfoDto.SwitchChangeBitInfo);
				}
				if (switchChangeInfoDto.SwitchChangeWordInfo != null)
				{
					SwitchChangeWordInfo = SwitchChangeWordInfo.FetchAsChild(switchChangeInfoDto.SwitchChangeWordInfo);
				}
				if (switchChangeInfoDto.GraphProperty != null)
				{
					GraphProperty = GraphPropertyInfo.FetchAsChild(switchChangeInfoDto.GraphProperty);
				}
				if (switchChangeInfoDto.ControlSettingsProperty != null)
				{
					ControlSettingsProperty = ControlSettingsPropertyInfo.FetchAsChild(switchChangeInfoDto.ControlSettingsProperty);
				}
				if (switchChangeInfoDto.DisplaySettings != null)
				{
					DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(switchChangeInfoDto.DisplaySettings, false);
				}
				if (switchChangeInfoDto.DynamicGraphInfo != null)
				{
					DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(switchChangeInfoDto.DynamicGraphInfo);
				}
				if (switchChangeInfoDto.CommunicationSettings != null)
				{
					CommunicationSettings = CommunicationSettingInfo.FetchAsChild(switchChangeInfoDto.CommunicationSettings);
				}
			}
			// Base fields load after the children.
			base.Child_Fetch(switchChangeInfoDto);
		}
		#endregion

		#region Save

		/// <summary>
		/// Writes into the caller's DTO and returns that same instance. Missing sections are
		/// created, while a null child leaves its section untouched, so older data already in that
		/// section stays.
		/// </summary>
		public SwitchChangeInfoDto Save(SwitchChangeInfoDto switchChangeInfoDto)
		{
			if (switchChangeInfoDto == null)
			{
				throw new ArgumentNullException(nameof(switchChangeInfoDto));
			}
			if (SwitchChangeNormalInfo != null)
			{
				if (switchChangeInfoDto.SwitchChangeNormalInfo == null)
				{
					switchChangeInfoDto.SwitchChangeNormalInfo = new SwitchChangeNormalInfoDto();
				}
				SwitchChangeNormalInfo.Save(switchChangeInfoDto.SwitchChangeNormalInfo);
			}
			if (SwitchChangeBitInfo != null)
			{
				if (switchChangeInfoDto.SwitchChangeBitInfo == null)
				{
					switchChangeInfoDto.SwitchChangeBitInfo = new SwitchChangeBitInfoDto();
				}
				SwitchChangeBitInfo.Save(switchChangeInfoDto.SwitchChangeBitInfo);
			}
			if (SwitchChangeWordInfo != null)
			{
				if (switchChangeInfoDto.SwitchChangeWordInfo == null)
				{
					switchChangeInfoDto.SwitchChangeWordInfo = new SwitchChangeWordInfoDto();
				}
				SwitchChangeWordInfo.Save(switchChangeInfoDto.SwitchChangeWordInfo);
			}
			if (GraphProperty != null)
			{
				if (switchChangeInfoDto.GraphProperty == null)
				{
					switchChangeInfoDto.GraphProperty = new GraphPropertyInfoDto();
				}
				GraphProperty.Save(switchChangeInfoDto.GraphProperty);
			}
			if (ControlSettingsProperty != null)
			{
				if (switchChangeInfoDto.ControlSettingsProperty == null)
				{
					switchChangeInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
				}
				ControlSettingsProperty.Save(switchChangeInfoDto.ControlSettingsProperty);
			}
			if (DisplaySettings != null)
			{
				if (switchChangeInfoDto.DisplaySettings == null)
				{
					switchChangeInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				}
				DisplaySettings.Save(switchChangeInfoDto.DisplaySettings);
			}
			if (DynamicGraphInfo != null)
			{
				if (switchChangeInfoDto.DynamicGraphInfo == null)
				{
					switchChangeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
				}
				DynamicGraphInfo.Save(switchChangeInfoDto.DynamicGraphInfo);
			}
			if (CommunicationSettings != null)
			{
				if (switchChangeInfoDto.CommunicationSettings == null)
				{
					switchChangeInfoDto.CommunicationSettings = new CommunicationSettingInfoDto();
				}
				CommunicationSettings.Save(switchChangeInfoDto.CommunicationSettings);
			}
			// Stamps the newest format. This number must equal the highest migration step in
			// Child_Fetch, or saved data would be migrated again on load.
			switchChangeInfoDto.Version = 3;
			base.Save(switchChangeInfoDto);
			return switchChangeInfoDto;
		}
		#endregion

		#region Implementatbles

		/// <summary>
		/// Exposes the single graph property as a one-item sequence.
		/// </summary>
		IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
		{
			yield return GraphProperty;
		}
		#endregion

		/// <summary>
		/// Adds the status notifier after the base behaviors; StatusNotifier depends on it being
		/// present.
		/// </summary>
		protected override void AttachBehaviors()
		{
			base.AttachBehaviors();
			AddBehavior(new SwitchChangeStatusNotifierBehavior(this));
		}

		#endregion

		#region Implements IHasPosition
		[CanBeNull]
		public GraphicPosition GraphicPosition
		{
			get { return _graphicPosition; }
			set { _graphicPosition = value; }
		}
		
		/// <summary>
		/// Returns the transient position, which may be null.
		/// </summary>
		public IReadonlyGraphicPosition GetPosition()
		{
			return GraphicPosition;
		}
		#endregion

		#region Text
		
		/// <summary>
		/// Wraps each state of the active type's child in an adapter keyed by that state's id and
		/// returns them as a list; any type other than Bit or Word throws.
		/// </summary>
		public IEnumerable<IWritableTextModel> GetWritableTextModels()
		{
			switch (SwitchChangeNormalInfo.SwitchChangeType)
			{
				case SwitchChangeType.Bit:
					return SwitchChangeBitInfo.SwitchChangeStateInfos
						.Select(t => new SwitchChangeWritableTextModelAdapter(SwitchChangeBitInfo, t.Id))
						.ToList();
				case SwitchChangeType.Word:
					return SwitchChangeWordInfo.SwitchChangeStateInfos
						.Select(t => new SwitchChangeWritableTextModelAdapter(SwitchChangeWordInfo, t.Id))
						.ToList();
				default:
					throw new InvalidOperationException("Not supportedType.");
			}
		}

		/// <summary>
		/// Follows the active type's child, the same way GetWritableTextModels does.
		/// </summary>
		public bool IsLanguageIndependent
		{
			get
				{
				switch (SwitchChangeNormalInfo.SwitchChangeType)
				{
					case SwitchChangeType.Bit:
						return SwitchChangeBitInfo.IsLanguageIndependent;
					case SwitchChangeType.Word:
						return SwitchChangeWordInfo.IsLanguageIndependent;
					default:
						throw new InvalidOperationException("Not supportedType.");
				}
			}
		}

		#endregion
		
		/// <summary>
		/// These explicit implementations expose the children through their model interfaces
		/// without changing the types of the public members.
		/// </summary>
		ISwitchChangeNormalModel ISwitchChangeModel.SwitchChangeNormalInfo => SwitchChangeNormalInfo;

		IDynamicGraphModel ISwitchChangeModel.DynamicGraphInfo => DynamicGraphInfo;
		IControlSettingsPropertyModel ISwitchChangeModel.ControlSettingsProperty => ControlSettingsProperty;
		IDisplaySettingsWithConditionModel ISwitchChangeModel.DisplaySettings => DisplaySettings;
		ISwitchChangeBitModel ISwitchChangeModel.SwitchChangeBitInfo => SwitchChangeBitInfo;
		ISwitchChangeWordModel ISwitchChangeModel.SwitchChangeWordInfo => SwitchChangeWordInfo;
		IGraphPropertyModel ISwitchChangeModel.GraphProperty => GraphProperty;
		
		/// <summary>
		/// Public alias of CommunicationSettings, typed as the model interface.
		/// </summary>
		public ICommunicationSettingModel CommunicationSetting => CommunicationSettings;
	}
}
