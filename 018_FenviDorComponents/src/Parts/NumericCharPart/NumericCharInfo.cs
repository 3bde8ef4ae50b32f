/*
 * Models a numeric or text element that either displays a value or takes input. It is a CSLA child
 * object that holds two generations of settings: older property-info children and newer data
 * children built from DTO sections. Child_Create fills defaults for a new element. Child_Fetch
 * upgrades an older DTO step by step through version 7 and then loads the children. Save writes
 * the children back into the DTO, stamps version 7, and refreshes the operation-record and
 * recipe-log tables. NormalData.OperationAttrib decides the display name, the icon key and which
 * setting groups count as effective, and Position is read through DisplaySettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DAL;
using FenviDor.Font;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.ToDataDto;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值/文本组件（子组态）
    /// </summary>
    /// <seealso cref="FenviDor.Components.ComponentBase{FenviDor.Components.Parts.NumericCharPart.NumericCharInfo}" />
    /// <seealso cref="FenviDor.Components.IGraphPropertyable" />
    [Serializable]
    [ResourceKey("数值/字符")]
    public class NumericCharInfo
        : ComponentBase<NumericCharInfo>
        ,IGraphPropertyable
        ,IHandle<AddressLabelChildChangedMessage>
        ,IHandle<AddressLabelNameChangedMessage>
        ,INumericCharModel
    {
        #region 常量

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public const int ScrollBarWidth = 20;

        #endregion

        /// <summary>
        /// 当被重写时，返回期望的图形类型
        /// </summary>
        /// <returns>
        /// 图形类型
        /// </returns>
        public override GraphicType GraphicType
        {
            // Fixed graphic type for every instance. Designer code outside this class uses it to
            // tell this element apart from other components.
            get { return GraphicTypes.NumericChar; }
        }

        #region Property

        #region INumericCharModel

        #region CommonProperty


        /// <summary>
        /// A CSLA child relationship lets this child's edits bubble up to OnChildChanged and count
        /// toward this object's dirty and valid state. This child is exposed to INumericCharModel
        /// through the Common property near the end of the class.
        /// </summary>
        public static readonly PropertyInfo<NumericCharCommonPropertyInfo> CommonPropertyProperty = RegisterProperty<
            NumericCharCommonPropertyInfo>(c => c.CommonProperty, RelationshipTypes.Child);

        /// <summary>
        /// 公共属性
        /// </summary>
        public NumericCharCommonPropertyInfo CommonProperty
        {
            get { return GetProperty(CommonPropertyProperty); }
            private set { SetProperty(CommonPropertyProperty, value); }
        }

        #endregion CommonProperty

        #region NumberFormatProperty


        /// <summary>
        /// Older number-format child, registered as a CSLA child. It is exposed to
        /// INumericCharModel through the NumberFormat property.
        /// </summary>
        public static readonly PropertyInfo<NumericCharNumberFormatPropertyInfo> NumberFormatPropertyProperty = RegisterProperty<
            NumericCharNumberFormatPropertyInfo>(c => c.NumberFormatProperty, RelationshipTypes.Child);

        /// <summary>
        /// 数字格式
        /// </summary>
        public NumericCharNumberFormatPropertyInfo NumberFormatProperty
        {
            get { return GetProperty(NumberFormatPropertyProperty); }
            private set { SetProperty(NumberFormatPropertyProperty, value); }
        }

        #endregion NumberFormatProperty

        #region CharSetProperty


        /// <summary>
        /// Older character-set child. Its DTO section feeds the version-4 upgrade, which builds
        /// CharSettingData from it together with the common section.
        /// </summary>
        public static readonly PropertyInfo<NumericCharCharSetInfo> CharSetPropertyProperty = RegisterProperty<
            NumericCharCharSetInfo>(c => c.CharSetProperty, RelationshipTypes.Child);

        /// <summary>
        /// 字符设置
        /// </summary>
        public NumericCharCharSetInfo CharSetProperty
        {
            get { return GetProperty(CharSetPropertyProperty); }
            private set { SetProperty(CharSetPropertyProperty, value); }
        }

        #endregion CharSetProperty

        #region KeySettingProperty


        /// <summary>
        /// Older key-setting child. Its DTO section feeds the version-4 upgrade, which builds
        /// KeyBoardData from it.
        /// </summary>
        public static readonly PropertyInfo<NumericCharKeySettingPropertyInfo> KeySettingPropertyProperty = RegisterProperty
            <NumericCharKeySettingPropertyInfo>(c => c.KeySettingProperty, RelationshipTypes.Child);

        /// <summary>
        /// 字符设置
        /// </summary>
        public NumericCharKeySettingPropertyInfo KeySettingProperty
        {
            get { return GetProperty(KeySettingPropertyProperty); }
            private set { SetProperty(KeySettingPropertyProperty, value); }
        }

        /// <summary>
        /// 字符设置
        /// </summary>
        public INumericCharKeySettingPropertyModel CharKeySetting
        {
            // Returns the same KeySettingProperty instance, typed as the model interface.
            get { return KeySettingProperty; }
        }

        #endregion KeySettingProperty

        #region FontProperty


        /// <summary>
        /// Older font child. Its DTO section feeds the version-4 upgrade, which builds FontData
        /// from it.
        /// </summary>
        public static readonly PropertyInfo<NumericCharFontPropertyInfo> FontPropertyProperty = RegisterProperty<
            NumericCharFontPropertyInfo>(c => c.FontProperty, RelationshipTypes.Child);

        /// <summary>
        /// 字库属性
        /// </summary>
        public NumericCharFontPropertyInfo FontProperty
        {
            get { return GetProperty(FontPropertyProperty); }
            private set { SetProperty(FontPropertyProperty, value); }
        }

        /// <summary>
        /// 字库属性
        /// </summary>
        public INumericCharFontPropertyModel CharFont
        {
            // Returns the same FontProperty instance, typed as the model interface.
            get { return FontProperty; }
        }

        #endregion FontProperty

        #region GraphicsesProperty


        /// <summary>
        /// Graph child that is created in Child_Create, loaded in Child_Fetch when its DTO section
        /// exists, and written back in Save. It is the value yielded by
        /// IGraphPropertyable.GetGraphs.
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphicsesPropertyProperty = RegisterProperty<
            GraphPropertyInfo>(c => c.GraphicsesProperty, RelationshipTypes.Child);

        /// <summary>
        /// 图形显示
        /// </summary>
        public GraphPropertyInfo GraphicsesProperty
        {
            get { return GetProperty(GraphicsesPropertyProperty); }
            private set { SetProperty(GraphicsesPropertyProperty, value); }
        }

        /// <summary>
        /// 图形显示
        /// </summary>
        public IGraphPropertyModel Graph
        {
            // Returns the same GraphicsesProperty instance, typed as the graph model interface.
            get { return GraphicsesProperty; }
        }

        #endregion GraphicsesProperty

        #region ControlSettingProperty

        /// <summary>
        /// Older operation-settings child with a public setter, unlike its neighbours. Before
        /// version 5, its DTO section is converted into the ControlSettingsData section.
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingPropertyProperty = RegisterProperty<
            ControlSettingsPropertyInfo>(c => c.ControlSettingProperty, RelationshipTypes.Child);


        /// <summary>
        /// 操作设置
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettingProperty
        {
            // Reads the registered child value.
            get { return GetProperty(ControlSettingPropertyProperty); }
            set { SetProperty(ControlSettingPropertyProperty, value); }
        }

        /// <summary>
        /// 操作设置
        /// </summary>        
        public IControlSettingsPropertyModel ControlSettings
        {
            // Returns the same ControlSettingProperty instance, typed as the model interface.
            get { return ControlSettingProperty; }
        }

        #endregion ControlSettingProperty

        #region DynamicGraphInfo

        /// <summary>
        /// Older dynamic-graph child. Before version 1, the upgrade fills its DTO section with a
        /// word control address, and before version 6 that section is converted into
        /// DynamicGraphData.
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty
            <DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }


        /// <summary>
        /// 动态图形
        /// </summary>
        public IDynamicGraphModel DynamicGraph
        {
            // Returns the older DynamicGraphInfo child typed as the model interface. The newer
            // data is reached through INumericCharModel.DynamicGraphData instead.
            get { return this.DynamicGraphInfo; }
        }

        #endregion DynamicGraphInfo 动态图形



        #region DisplaySettings 显示设置

        /// <summary>
        /// <see cref="DisplaySettings"/> 属性的属性元数据。
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 获取显示设置。
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            // Created with a false argument both in Child_Create and in Child_Fetch.
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// Position is not stored on this object. It forwards to DisplaySettings.Position, so
        /// DisplaySettings must be assigned before anything reads or writes Position. Child_Create
        /// assigns it before the sizing block for this reason.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        #region SpecialEffectsProperty

        /// <summary>
        /// Special-effects child. It is created by default, loaded when its DTO section is present,
        /// and saved into an existing or new DTO section.
        /// </summary>
        public static readonly PropertyInfo<NumericCharSpecialEffectsPropertyInfo> SpecialEffectsPropertyProperty = RegisterProperty
            <NumericCharSpecialEffectsPropertyInfo>(c => c.SpecialEffectsProperty, RelationshipTypes.Child);

        /// <summary>
        /// 特效
        /// </summary>
        public NumericCharSpecialEffectsPropertyInfo SpecialEffectsProperty
        {
            get { return GetProperty(SpecialEffectsPropertyProperty); }
            private set { SetProperty(SpecialEffectsPropertyProperty, value); }
        }

        #endregion SpecialEffectsProperty

        #region CommunicationSettings


        /// <summary>
        /// Older communication child. Before version 2, the upgrade sets its DTO section to
        /// defaults, and before version 3 that section is synced into CommunicationSettingNew.
        /// </summary>
        public static readonly PropertyInfo<CommunicationSettingInfo> CommunicationSettingsProperty = RegisterProperty
            <CommunicationSettingInfo>(c => c.CommunicationSettings, RelationshipTypes.Child);

        /// <summary>
        /// 通讯连接
        /// </summary>
        public CommunicationSettingInfo CommunicationSettings
        {
            get { return GetProperty(CommunicationSettingsProperty); }
            private set { SetProperty(CommunicationSettingsProperty, value); }
        }

        #endregion CommunicationSettings

        #endregion


        #region ViewType

        public override Type ViewType
        {
            // The Name of this type becomes the element name written by GetViewXamlNode.
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.NumericChar); }
        }

        #endregion //ViewType

        #endregion INumericCharModel

        #endregion Property

        #region Message Handler

        /// <summary>
        /// 处理地址标签修改消息（与标签显示名有关，显示名可能发生改变）
        /// </summary>
        /// <param name="message">消息体</param>
        public void Handle(AddressLabelChildChangedMessage message)
        {
            // The message body is not inspected. Any change to an address label child triggers a
            // full recompute of the display name, because the label text may appear in address
            // abbreviations.
            UpdateDisplayName();
        }

        /// <summary>
        /// 处理地址标签名称修改消息（显示名可能发生改变）
        /// </summary>
        /// <param name="message">消息体</param>
        public void Handle(AddressLabelNameChangedMessage message)
        {
            // A renamed label can change the abbreviation that GetAbbreviation returns, so the
            // display name is rebuilt from the current addresses.
            UpdateDisplayName();
        }

        #endregion Message Handler

        #region View Xaml
        
        /// <summary>
        /// 获取与视图关联的文本块
        /// </summary>
        /// <returns>该文本快</returns>
        protected override XElement GetViewXamlNode()
        {
            // Builds an empty element whose name is ViewType.Name qualified with the custom
            // presentation namespace. It declares the fsSharps prefix for that namespace and sets
            // the default namespace to the standard WPF presentation namespace. No property
            // attributes are added here.
            return
                new XElement(
                    XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                    new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                    new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                        /*
                         * Numchar is a [DesignTimeVisible(false)] UserControl
                         * Using its view's namespace like other ShapeBase subclass will not write it into file
                         * Because it's a control, it can only be placed in our assembly,
                         * thus without addtional assembly qualification in XML namespace,
                         * we can use xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                         * to represent shape's namespace instead of using XNamespace.Get("http://schemas.torvoto.com/xaml/presentation")
                         * like other ShapeBase subclass defined in our assembly
                         */
                    );
        }

        #endregion View Xaml

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericCharInfo"/> class.
        /// </summary>
        public NumericCharInfo()
        {
            // Required by MobileFormatter
        }

        /// <summary>
        /// 创建指定Id的子组态
        /// </summary>
        /// <param name="componentId">组态Id.</param>
        /// <returns>新创建的子组态</returns>
        public static NumericCharInfo CreateAsChild(int componentId)
        {
            // The CSLA data portal constructs the instance and runs its child-create path, passing
            // componentId as the creation criteria.
            return DataPortal.CreateChild<NumericCharInfo>(componentId);
        }

        /// <summary>
        /// Called when creating as child component.
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks, SetProperty loads values without running authorization
            // or business rules, so the defaults can be assigned freely before the base create
            // runs.
            using (BypassPropertyChecks)
            {
                // A new element gets fresh graph, display and effect children. The other older
                // property-info children are not created here.
                GraphicsesProperty = GraphPropertyInfo.CreateAsChild();

                // Must come before the sizing block, because Position reads through
                // DisplaySettings.
                this.DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);

                // Creates a default special-effects child for the new element.
                SpecialEffectsProperty = NumericCharSpecialEffectsPropertyInfo.CreateAsChild();

                #region 新数据

                // New elements start with the condition control marked Always, which means no
                // condition is in effect.
                this.CommunicationSettingData = new CommunicationSettingData(new CommunicationSettingDto
                {
                    ConditionControl = new ConditionControlDto()
                    {
                        EffectiveType = EffectiveTypeDto.Always
                    }
                });


                // A new element starts as NumericDisplay. With that mode, NumericSetingData counts
                // as effective, while CharSettingData, KeyBoardData and ControlSettingsData do
                // not, and the icon key becomes the numeric display icon.
                this.NormalData = new NumericCharNormalData(OperationAttrib.NumericDisplay, NumericCharNormalDto.Default());


                // Creates character settings from the DTO defaults.
                this.CharSettingData = new NumericCharCharSettingData(NumericCharCharSettingDto.Default());

                // Creates numeric settings from the DTO defaults.
                this.NumericSetingData = new NumericCharNumericSettingData(NumericCharNumericSettingDto.Default());


                // Font defaults come from the DTO, but the font name is filled in separately
                // below.
                this.FontData = new NewFontWithPostionData(NewFontWithPostionDto.Default());

                //关于字体信息，新数据模型不在默认值中处理（依赖项目相关信息），需要补充

                this.FontData.FontWithStyle.Font.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();

                // Starts with an empty dynamic-graph DTO.
                this.DynamicGraphData = new DynamicGraphData(new DynamicGraphDto());


                // Picks the keyboard window with the smallest Settings.Id. The result is null when
                // no project is open or no keyboard window exists.
                var keyBoardSettings = HmiServices.ProjectService.CurrentProject?.Services.WindowService.WindowManager.GetWindows(WindowType.Keyboard).OrderBy(t => t.Settings.Id).FirstOrDefault()?.Settings;

                // Without a keyboard window, both keyboard ids below become Guid.Empty, so the
                // element references no keyboard.
                var guid = keyBoardSettings?.UniqueId ?? Guid.Empty;

                // Default input settings: the pop-up keyboard is on, the keyboard is in the
                // general position, touch control is used, and input order and group both start at
                // 1.
                this.KeyBoardData = new NumericCharKeyBoardData(new NumericCharKeyBoardDto()
                {
                     KeyBoard = new KeyBoardConfigDto()
                     {
                         UsePopKeyBoard = SettingPopKeyDto.Yes,
                         KeyBoardSetting = new KeyBoardSettingDto()
                         {
                             NumberKeyBoardId = guid,
                             CharKeyBoardId = guid,
                             KeyBoardPosition =  SettingKeyPositionDto.General
                         },
                         KeyMode =  KeyModeDto.TouchControl
                     },
                     InputOrder = 1,
                     Group = 1
                });



                // Creates operation settings from the DTO defaults.
                this.ControlSettingsData = new ControlSettingsData(ControlSettingsDto.Default());

                #endregion

                // The size helper is built from this object after all the data above is assigned
                // and is disposed at the end of the block. The control starts at its minimum size
                // plus one scroll bar width in each direction. For example, MinWidth 60 and
                // MinHeight 24 give Width 80 and Height 44.
                using (NumericCharTextSizeInfo shape = new NumericCharTextSizeInfo(this))
                {
                    this.Position.MinWidth = shape.MinWidth;
                    this.Position.MinHeight = shape.MinHeight;
                    this.Position.Width = (double)shape.MinWidth + ScrollBarWidth;
                    this.Position.Height = (double)shape.MinHeight + ScrollBarWidth;
                }

            }

            // Runs after the bypass block ends, so the base create sees a fully populated object.
            base.Child_Create();
        }

        #endregion //Constructor

        #region Implementation of IBindable

        /// <summary>
        /// 添加UI属性和ModelProperty属性的关系
        /// </summary>
        /// <param name="relations">ModelProperty到UIProperty的关系</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and Height map to the FrameworkElement size. X and Y map to the Canvas.Left
            // and Canvas.Top attached properties. IsLocked maps to the design-time lock property.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            // The base relations are added after these five.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置UI属性值
        /// </summary>
        /// <param name="relation">UI属性和ModelProperty属性的关系</param>
        /// <param name="value">值</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Each position value round-trips through text. ToString and double.Parse both use the
            // current culture, so 120.5 becomes "120.5" and then 120.5 again. Text that does not
            // parse throws FormatException. Writes go into DisplaySettings.Position, which is the
            // same object that Position returns.
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                this.DisplaySettings.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                this.DisplaySettings.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                this.DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                this.DisplaySettings.Position.Y = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // Boolean.Parse accepts "True" or "False" in any letter case and throws on
                // anything else.
                this.DisplaySettings.Position.IsLocked = Boolean.Parse(value.ToString());
            }
            else
            {
                // Relations not handled above fall through to the base handling.
                base.SetUIPropertyValue(relation, value);
            }

        }

        /// <summary>
        /// Mirrors SetUIPropertyValue: the same five relations are read from
        /// DisplaySettings.Position and returned boxed, and every other relation goes to the base.
        /// </summary>
        public override Object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return this.DisplaySettings.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return this.DisplaySettings.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return this.DisplaySettings.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return this.DisplaySettings.Position.Y;
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return this.DisplaySettings.Position.IsLocked;
            }
            else
            {
                return base.GetUIPropertyValue(relation);
            }
        }

        #endregion

        #region Implementation of IRecordable


        /// <summary>
        /// 得到序列化的xml属性名称
        /// </summary>
        /// <param name="relation"></param>
        /// <returns></returns>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the design-time lock attribute is re-qualified. The base name's text is placed
            // in the custom presentation namespace, and every other attribute keeps the base
            // naming.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty )
            {
                const string fsns = "http://schemas.torvoto.com/xaml/presentation";
                return XNamespace.Get(fsns) + base.GetXamlAttributeName(relation).ToString();
            }
            
            return base.GetXamlAttributeName(relation);
        }

        #endregion

        #region DisplayName

        /// <summary>
        /// 更新显示名称
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // When NormalData is null, the builder stays empty and the display name becomes an
            // empty string.
            StringBuilder stringBuilder = new StringBuilder();

            if (this.NormalData != null)
            {
                // Input modes show both addresses as "[read,write]" followed by the localized mode
                // text. When read and write are the same, the read text is repeated, giving for
                // example "[D100,D100]" plus the mode name.
                if (this.NormalData.OperationAttrib == OperationAttrib.NumericInput || this.NormalData.OperationAttrib == OperationAttrib.CharInput)
                {
                    string readAddress = "";
                    // A formula address shows its recipe address, or empty text when that is null.
                    // Any other address is abbreviated using the current project's device and
                    // label services, with arguments 0 and false.
                    if (this.NormalData.ReadAddress.IsFormula)
                    {
                        readAddress = this.NormalData.ReadAddress.RecipeAddress ?? "";
                    }
                    else
                    {
                        readAddress = this.NormalData.ReadAddress.GetAbbreviation(HmiServices.ProjectService.CurrentProject.Services.DeviceService, HmiServices.ProjectService.CurrentProject.Services.AddressLabelService, 0, false);
                    }

                    string writeAddress = "";
                    // The write address is resolved only when it differs from the read address.
                    // Otherwise the format call below reuses readAddress.
                    if (this.NormalData.IsReadAndWriteAddressDifferent)
                    {
                        // A missing write address leaves the write part as empty text.
                        if (this.NormalData.WriteAddress != null && this.NormalData.WriteAddress.IsFormula)
                        {
                            writeAddress = this.NormalData.WriteAddress.RecipeAddress ?? "";
                        }
                        else if (this.NormalData.WriteAddress != null)
                        {
                            writeAddress = this.NormalData.WriteAddress.GetAbbreviation(HmiServices.ProjectService.CurrentProject.Services.DeviceService, HmiServices.ProjectService.CurrentProject.Services.AddressLabelService, 0, false);
                        }
                    }

                    //添加显示名称
                    stringBuilder.AppendFormat("[{0},{1}]{2}", readAddress, this.NormalData.IsReadAndWriteAddressDifferent ? writeAddress : readAddress, ResourceEnumTextConverter.Instance.Convert(this.NormalData.OperationAttrib));
                }
                else
                {
                    // Display modes show only the read address, as "[read]" followed by the
                    // localized mode text.
                    string readAddress = "";
                    if (this.NormalData.ReadAddress.IsFormula)
                    {
                        readAddress = this.NormalData.ReadAddress.RecipeAddress ?? "";
                    }
                    else
                    {
                        readAddress = this.NormalData.ReadAddress.GetAbbreviation(HmiServices.ProjectService.CurrentProject.Services.DeviceService, HmiServices.ProjectService.CurrentProject.Services.AddressLabelService, 0, false);
                    }
                    //添加显示名称
                    stringBuilder.AppendFormat("[{0}]{1}", readAddress, ResourceEnumTextConverter.Instance.Convert(this.NormalData.OperationAttrib));
                }
            }




            // Assigned even when empty, so a missing NormalData clears any earlier name.
            DisplayName = stringBuilder.ToString();
        }

        #endregion

        
        #region Override OnChildChanged

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first, so CSLA's own child-change handling happens before the
            // display refresh.
            base.OnChildChanged(e);

            if (this.NormalData != null)
            {

                // Refreshes the name and icon when the changed object is either address, its Raw
                // value, or its index address Raw while UseIndex is set. It also refreshes when
                // any child reports a change to IsReadAndWriteAddressDifferent or OperationAttrib,
                // because the property-name test does not check which child sent it.
                if (e.ChildObject == this.NormalData.ReadAddress ||
                    e.ChildObject == this.NormalData.ReadAddress?.Raw ||
                    (this.NormalData.ReadAddress != null && this.NormalData.ReadAddress.UseIndex && e.ChildObject == this.NormalData.ReadAddress.IndexAddress?.Raw) ||
                    e.ChildObject == this.NormalData.WriteAddress ||
                    e.ChildObject == this.NormalData.WriteAddress?.Raw ||
                    (this.NormalData.WriteAddress != null && this.NormalData.WriteAddress.UseIndex && e.ChildObject == this.NormalData.WriteAddress.IndexAddress?.Raw) ||
                    (e.PropertyChangedArgs != null &&
                        (e.PropertyChangedArgs.PropertyName == NumericCharNormalData.IsReadAndWriteAddressDifferentProperty.Name
                        || e.PropertyChangedArgs.PropertyName == NumericCharNormalData.OperationAttribProperty.Name)))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }

                // References are rebuilt only when NormalData itself reports an OperationAttrib
                // change, since the mode decides which setting groups apply.
                if (e.ChildObject == this.NormalData)
                {
                    if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == NumericCharNormalData.OperationAttribProperty.Name)
                    {
                        UpdateReferences();
                    }
                }
            }
        }

        #endregion

        #region Implementation of IPropertyEffective

        /// <summary>
        /// 属性是否有效
        /// </summary>
        /// <param name="property">子组态的属性</param>
        /// <returns>true表示该属性是有效的；false表示该属性无效</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Operation settings apply to the two input modes only.
            if (property == ControlSettingsDataProperty)
            {
                return this.NormalData.OperationAttrib == OperationAttrib.NumericInput
                       || this.NormalData.OperationAttrib == OperationAttrib.CharInput;
            }
            else if (property == NumericSetingDataProperty)
            {
                // Numeric settings apply to numeric input and numeric display, but not while
                // IsPassWord is set. For example, NumericDisplay without a password gives true,
                // and NumericInput with a password gives false.
                return (this.NormalData.OperationAttrib == OperationAttrib.NumericInput ||
                        this.NormalData.OperationAttrib == OperationAttrib.NumericDisplay)
                       && !this.NormalData.IsPassWord;
            }
            else if (property == CharSettingDataProperty)
            {
                // Character settings apply to character input and character display, whatever the
                // password flag is.
                return this.NormalData.OperationAttrib == OperationAttrib.CharInput ||
                       this.NormalData.OperationAttrib == OperationAttrib.CharDisplay;
            }
            else if (property == KeyBoardDataProperty)
            {
                // Keyboard settings apply to the same two input modes as the operation settings.
                return this.NormalData.OperationAttrib == OperationAttrib.NumericInput ||
                       this.NormalData.OperationAttrib == OperationAttrib.CharInput;
            }
            else
            {
                // Every other property uses the base rule.
                return base.IsPropertyEffective(property);
            }
        }

        #endregion

        #region IconKey

        /// <summary>
        /// 更新图标资源Key
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // Maps each of the four operation modes to an icon resource key. Any other value
            // throws ArgumentOutOfRangeException.
            switch (this.NormalData.OperationAttrib)
            {
                case OperationAttrib.NumericDisplay:
                    IconKey = "Icon.FenviDor.NumericDisplay";
                    break;
                case OperationAttrib.NumericInput:
                    IconKey = "Icon.FenviDor.NumericInput";
                    break;
                case OperationAttrib.CharDisplay:
                    IconKey = "Icon.FenviDor.TextDisplay";
                    break;
                case OperationAttrib.CharInput:
                    IconKey = "Icon.FenviDor.TextInput";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Fetch and Save
        /// <summary>
        /// Fetches instantce of sub component
        /// </summary>
        /// <param name="numericCharInfoDto">Data transfer object whose state needs to be recovered</param>
        /// <returns></returns>
        public static NumericCharInfo FetchAsChild(NumericCharInfoDto numericCharInfoDto)
        {

            // The data portal constructs the instance and runs Child_Fetch with this DTO.
            // Child_Create is not run, so missing sections are not given defaults.
            return DataPortal.FetchChild<NumericCharInfo>(numericCharInfoDto);
        }

        /// <summary>
        /// 从数据传输对象加载子组态初始状态
        /// </summary>
        /// <param name="numericCharInfoDto"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(NumericCharInfoDto numericCharInfoDto)
        {
            // A null DTO is rejected before any upgrade work.
            if (numericCharInfoDto == null) throw new ArgumentNullException("numericCharInfoDto");

            #region 数据模型升级

            // Each upgrade step runs when the stored version is below its number. A version-0 DTO
            // passes through all seven steps in order, while a version-5 DTO runs only steps 6 and
            // 7. The order matters, because later steps read sections that earlier steps write.
            if (numericCharInfoDto.Version < 1)
            {
                // Pre-1 data gets a dynamic-graph section with a word control address. Step 6
                // later converts that section into DynamicGraphData.
                numericCharInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.NumericChar,
                };

            }

            if (numericCharInfoDto.Version < 2)
            {
                // Pre-2 data gets default communication settings. Step 3 then syncs from these
                // defaults, not from any earlier stored values.
                numericCharInfoDto.CommunicationSettings = CommunicationSettingInfoDto.Default();

            }

            if (numericCharInfoDto.Version < 3)
            {
                // Builds the newer communication section from the older one, which may have just
                // been set in step 2.
                numericCharInfoDto.CommunicationSettingNew =
                    CommunicationSettingSyncData.SyncCommunicationSettings(numericCharInfoDto.CommunicationSettings);
            }

            if (numericCharInfoDto.Version < 4)
            {
                // Step 4 splits the five older sections into the newer data sections. Normal and
                // numeric data both draw on the common and number-format sections.
                var common = numericCharInfoDto.CommonProperty;
                var numbers = numericCharInfoDto.NumberFormatProperty;
                var chars = numericCharInfoDto.CharSetProperty;
                var fonts = numericCharInfoDto.FontProperty;
                var keys = numericCharInfoDto.KeySettingProperty;

                numericCharInfoDto.NormalData =
                    NumericCharSyncData.SyncNormalData(common, numbers);

                numericCharInfoDto.NumericSetingData =
                    NumericCharSyncData.SyncNumericSettingData(common, numbers);

                numericCharInfoDto.CharSettingData =
                    NumericCharSyncData.SyncCharSettingData(common, chars);

                numericCharInfoDto.FontData =
                    NumericCharSyncData.SyncFontSettingData(fonts);

                numericCharInfoDto.KeyBoardData =
                    NumericCharSyncData.SyncKeyBoardSettingData(keys);
            }

            if (numericCharInfoDto.Version < 5)
            {
                // Converts the older operation-settings DTO section into the newer
                // ControlSettingsData section.
                numericCharInfoDto.ControlSettingsData = numericCharInfoDto.ControlSettingProperty.Converter();
            }

            if (numericCharInfoDto.Version < 6)
            {
                // Converts the older dynamic-graph section, possibly created in step 1, into the
                // newer data section.
                numericCharInfoDto.DynamicGraphData = FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew.DynamicGraphSyncData.SyncDynamicGraphData(numericCharInfoDto.DynamicGraphInfo);
            }

            if (numericCharInfoDto.Version < 7)
            {
                // Step 7 moves the numeric format fields from NumericSetingData into NormalData.
                // It is skipped when there is no numeric section. Save performs the reverse copy.
                if (numericCharInfoDto.NumericSetingData != null)
                {
                    numericCharInfoDto.NormalData.DataType = numericCharInfoDto.NumericSetingData.DataType;
                    numericCharInfoDto.NormalData.IntegerValue = numericCharInfoDto.NumericSetingData.IntegerValue;
                    numericCharInfoDto.NormalData.DecimalValue = numericCharInfoDto.NumericSetingData.DecimalValue;
                    numericCharInfoDto.NormalData.IsShowPlus = numericCharInfoDto.NumericSetingData.IsShowPlus;
                    numericCharInfoDto.NormalData.IsLeadZero = numericCharInfoDto.NumericSetingData.IsLeadZero;
                    numericCharInfoDto.NormalData.NumericLimit = numericCharInfoDto.NumericSetingData.NumericLimit;
                    numericCharInfoDto.NormalData.NumericOperator =
                        numericCharInfoDto.NumericSetingData.NumericOperator;
                    numericCharInfoDto.NormalData.IsShowZero = numericCharInfoDto.NumericSetingData.IsShowZero;

                }
            }

            #endregion


            // Loads each child only when its DTO section is non-null, and otherwise leaves the
            // property unassigned. The older communication, dynamic-graph, common, number,
            // character, font and key sections are not loaded in this method; above, they serve as
            // upgrade sources.
            using (BypassPropertyChecks)
            {

                if (numericCharInfoDto.GraphicsesProperty != null)
                {
                    GraphicsesProperty = GraphPropertyInfo.FetchAsChild(numericCharInfoDto.GraphicsesProperty);
                }

                if (numericCharInfoDto.ControlSettingsData != null)
                {
                    this.ControlSettingsData = new ControlSettingsData(numericCharInfoDto.ControlSettingsData);
                }

                if (numericCharInfoDto.DisplaySettings != null)
                {
                    // The false argument matches the one used in Child_Create.
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(
                        numericCharInfoDto.DisplaySettings, false);
                }

                if (numericCharInfoDto.SpecialEffectsProperty != null)
                {
                    SpecialEffectsProperty = NumericCharSpecialEffectsPropertyInfo.FetchAsChild(numericCharInfoDto.SpecialEffectsProperty);
                }

                #region 设计

                if (numericCharInfoDto.CommunicationSettingNew != null)
                {
                    // The newer communication data is built from the section that step 3 may have
                    // produced.
                    this.CommunicationSettingData = new CommunicationSettingData(numericCharInfoDto.CommunicationSettingNew);
                }

                if (numericCharInfoDto.NormalData != null)
                {
                    // NormalData drives the display name, the icon and the effectiveness rules, so
                    // it must be present for those to work.
                    this.NormalData = new NumericCharNormalData(numericCharInfoDto.NormalData);
                }

                if (numericCharInfoDto.NumericSetingData != null)
                {
                    this.NumericSetingData = new NumericCharNumericSettingData(numericCharInfoDto.NumericSetingData);
                }

                if (numericCharInfoDto.CharSettingData != null)
                {
                    this.CharSettingData = new NumericCharCharSettingData(numericCharInfoDto.CharSettingData);
                }

                if (numericCharInfoDto.FontData != null)
                {
                    this.FontData = new NewFontWithPostionData(numericCharInfoDto.FontData);
                }

                if (numericCharInfoDto.KeyBoardData != null)
                {
                    this.KeyBoardData = new NumericCharKeyBoardData(numericCharInfoDto.KeyBoardData);
                }

                if (numericCharInfoDto.DynamicGraphData != null)
                {
                    this.DynamicGraphData = new DynamicGraphData(numericCharInfoDto.DynamicGraphData);
                }
                #endregion



            }

            // The base fetch runs after all children are loaded.
            base.Child_Fetch(numericCharInfoDto);
        }

        /// <summary>
        /// Store the state of instance to a data transfer object
        /// </summary>
        public NumericCharInfoDto Save(NumericCharInfoDto numericCharInfoDto)
        {
            #region 老数据
            // An existing DTO section object is reused and written into. A new one is created only
            // when the DTO has none.
            if (this.GraphicsesProperty != null)
            {
                if (numericCharInfoDto.GraphicsesProperty == null)
                {
                    numericCharInfoDto.GraphicsesProperty = new GraphPropertyInfoDto();
                }
                this.GraphicsesProperty.Save(numericCharInfoDto.GraphicsesProperty);
            }

            if (this.ControlSettingsData != null)
            {
                // The newer data children replace their DTO sections with a fresh SaveTo result
                // instead of writing into the existing section.
                numericCharInfoDto.ControlSettingsData = this.ControlSettingsData.SaveTo();
            }
            #endregion


            #region 是还是要保留的=.=
            // Display settings and special effects follow the same pattern as the graph child:
            // they are written into an existing or newly created DTO section.
            if (DisplaySettings != null)
            {
                if (numericCharInfoDto.DisplaySettings == null)
                {
                    numericCharInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(numericCharInfoDto.DisplaySettings);
            }

            if (SpecialEffectsProperty != null)
            {
                if (numericCharInfoDto.SpecialEffectsProperty == null)
                {
                    numericCharInfoDto.SpecialEffectsProperty = new NumericCharSpecialEffectsPropertyInfoDto();
                }

                SpecialEffectsProperty.Save(numericCharInfoDto.SpecialEffectsProperty);
            }
            #endregion



            #region 新数据

            if (this.CommunicationSettingData != null)
            {
                if (numericCharInfoDto.CommunicationSettingNew == null)
                {
                    numericCharInfoDto.CommunicationSettingNew = new CommunicationSettingDto();
                }
                // The section is replaced by the SaveTo result.
                numericCharInfoDto.CommunicationSettingNew = CommunicationSettingData.SaveTo();
            }

            if (this.NormalData != null)
            {
                // Must run before the numeric block below, which reads the NormalData section
                // written here.
                numericCharInfoDto.NormalData = this.NormalData.SaveTo();
            }

            if (this.CharSettingData != null)
            {
                numericCharInfoDto.CharSettingData = this.CharSettingData.SaveTo();
            }

            if (this.NumericSetingData != null)
            {
                numericCharInfoDto.NumericSetingData = this.NumericSetingData.SaveTo();

                // When the normal data carries a numeric limit, its numeric format fields are
                // copied over the freshly saved numeric section. This is the reverse of fetch step
                // 7 and keeps both sections consistent in the saved file.
                if (numericCharInfoDto.NormalData.NumericLimit != null)
                {
                    numericCharInfoDto.NumericSetingData.DataType = numericCharInfoDto.NormalData.DataType;
                    numericCharInfoDto.NumericSetingData.IntegerValue = numericCharInfoDto.NormalData.IntegerValue;
                    numericCharInfoDto.NumericSetingData.DecimalValue = numericCharInfoDto.NormalData.DecimalValue;
                    numericCharInfoDto.NumericSetingData.IsShowPlus = numericCharInfoDto.NormalData.IsShowPlus;
                    numericCharInfoDto.NumericSetingData.IsLeadZero = numericCharInfoDto.NormalData.IsLeadZero;
                    numericCharInfoDto.NumericSetingData.NumericLimit = numericCharInfoDto.NormalData.NumericLimit;
                    numericCharInfoDto.NumericSetingData.NumericOperator = numericCharInfoDto.NormalData.NumericOperator;
                    numericCharInfoDto.NumericSetingData.IsShowZero = numericCharInfoDto.NormalData.IsShowZero;
                }

            }

            // Writes the font section from FontData.
            if (this.FontData != null)
            {
                numericCharInfoDto.FontData = this.FontData.SaveTo();
            }

            if (this.KeyBoardData != null)
            {
                numericCharInfoDto.KeyBoardData = this.KeyBoardData.SaveTo();
            }

            if (this.DynamicGraphData != null)
            {
                numericCharInfoDto.DynamicGraphData = this.DynamicGraphData.SaveTo();
            }
            #endregion


            // Stamped as 7, the highest upgrade step, so reloading this DTO runs no upgrades.
            numericCharInfoDto.Version = 7;

            // Input elements are registered in the operation-record table under their unique id,
            // and display elements have their record removed. The record name is the display name
            // plus "_" plus the component id, or empty when there is no project context.
            if (NormalData.OperationAttrib == OperationAttrib.CharInput || NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                var name = ProjectContext == null ? string.Empty : DisplayName + "_" + this.ComponentId;
                OperationRecordDAL.InsertOperationRecordComponent(this.UniqueId.ToString(), Location, name, GraphicType.ToString(), WindowId, false, false);

                // The record text is kept per language serial number. An existing description for
                // the current language is written back unchanged, and otherwise the element's
                // Comment is stored.
                LanguageInfo info = Torvoto.Core.AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                DataTable dt = OperationRecordDAL.GetRecordTextLibForSN(UniqueId.ToString(), info.SN);

                if (dt.Rows.Count > 0)
                {
                    OperationRecordDAL.UpdateOperationRecordTextLib(UniqueId.ToString(), info.SN, dt.Rows[0]["Description"].ToString());
                }
                else
                {
                    var comment = Comment;
                    OperationRecordDAL.UpdateOperationRecordTextLib(UniqueId.ToString(), info.SN, comment);
                }
            }
            else
            {
                OperationRecordDAL.DeleteOperationRecordComponentByComponentId(UniqueId.ToString());
            }

            // Recipe log type 1 tracks the read address. The old entry for this window and element
            // is deleted first and re-added only when the address is a formula, so repeated saves
            // do not stack entries.
            RecipeFunctionDAL.DelRecipeLogInfo(1, WindowId, this.UniqueId.ToString());

            if (NormalData.ReadAddress.IsFormula)
            {
                RecipeFunctionDAL.AddRecipeLogInfo(1, NormalData.ReadAddress.RecipeId.ToString(), NormalData.ReadAddress.RecipeDataId.ToString(), WindowId, this.UniqueId.ToString());
            }

            // Recipe log type 2 tracks the write address the same way. It is re-added only when
            // the write address differs from the read address and is a formula.
            RecipeFunctionDAL.DelRecipeLogInfo(2, WindowId, this.UniqueId.ToString());

            if (NormalData.IsReadAndWriteAddressDifferent && NormalData.WriteAddress.IsFormula)
            {
                RecipeFunctionDAL.AddRecipeLogInfo(2, NormalData.WriteAddress.RecipeId.ToString(), NormalData.WriteAddress.RecipeDataId.ToString(), WindowId, this.UniqueId.ToString());
            }
            // The base save runs after the database updates and before the DTO is returned.
            base.Save(numericCharInfoDto);

            return numericCharInfoDto;
        }

        #endregion


        #region IGraphPropertyable impl
        IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
        {
            // Yields exactly one item, the graph child. That item is null when a fetched DTO had
            // no graph section.
            yield return GraphicsesProperty;
        }
        #endregion



        #region INumericCharModel

        #region CommonProperty

        /// <summary>
        /// 公共属性
        /// </summary>
        public INumericCharCommonPropertyModel Common
        {
            // Returns the older common child typed as the model interface.
            get { return CommonProperty; }
        }

        #endregion CommonProperty

        #region NumberFormatProperty

        /// <summary>
        /// 数字格式
        /// </summary>
        public INumericCharNumberFormatPropertyModel NumberFormat
        {
            // Returns the older number-format child typed as the model interface.
            get { return NumberFormatProperty; }
        }

        #endregion NumberFormatProperty



        #region DisplaySettings 显示设置

        /// <summary>
        /// 和屏幕交互的属性
        /// </summary>
        IDisplaySettingsWithConditionModel INumericCharModel.DisplaySettings
        {
            // The explicit interface member returns the same DisplaySettings child under the
            // interface type.
            get { return this.DisplaySettings; }
        }

        #region CommunicationSettings

        /// <summary>
        /// 通讯设置属性
        /// </summary>
        public ICommunicationSettingModel CommunicationSetting
        {
            // Returns the older communication child. The newer data is exposed through
            // CommunicationSettingNew.
            get { return CommunicationSettings; }
        }

        #endregion CommunicationSettings

        #endregion

        /// <summary>
        /// 通讯设置属性
        /// </summary>
        public ICommunicationSettingData CommunicationSettingNew
        {
            // Exposes the newer communication data, which is created in Child_Create and loaded in
            // Child_Fetch.
            get { return CommunicationSettingData; }
        }




        /// <summary>
        /// These explicit members map the INumericCharModel data properties onto the newer data
        /// children.
        /// </summary>
        INumericCharNormal INumericCharModel.NumericCharNormalData => NormalData;

        INumericCharNumericSet INumericCharModel.NumericCharNumericSetData => NumericSetingData;

        INumericCharCharSetting INumericCharModel.NumericCharCharSettingData => this.CharSettingData;

        INewFontWithPostion INumericCharModel.FontData => FontData;

        INumericCharKeyBoard INumericCharModel.KeyBoardData => KeyBoardData;


        IControlSettingsData INumericCharModel.ControlSettingsData => ControlSettingsData;

        IDynamicGraph INumericCharModel.DynamicGraphData => DynamicGraphData;




        #region 完蛋数据

        /// <summary>
        /// Registrations for the newer data children. IsPropertyEffective compares properties
        /// against these fields to decide which groups apply in the current operation mode.
        /// </summary>
        public static readonly PropertyInfo<CommunicationSettingData> CommunicationSettingDataProperty = RegisterProperty
            <CommunicationSettingData>(c => c.CommunicationSettingData, RelationshipTypes.Child);

        /// <summary>
        /// NormalData holds the operation mode and both addresses, which the name, icon,
        /// effectiveness and save logic all read.
        /// </summary>
        public static readonly PropertyInfo<NumericCharNormalData> NormalDataProperty = RegisterProperty
    <NumericCharNormalData>(c => c.NormalData, RelationshipTypes.Child);

        public static readonly PropertyInfo<NumericCharNumericSettingData> NumericSetingDataProperty = RegisterProperty
    <NumericCharNumericSettingData>(c => c.NumericSetingData, RelationshipTypes.Child);

        public static readonly PropertyInfo<NumericCharCharSettingData> CharSettingDataProperty = RegisterProperty
    <NumericCharCharSettingData>(c => c.CharSettingData, RelationshipTypes.Child);

        public static readonly PropertyInfo<NewFontWithPostionData> FontDataProperty = RegisterProperty
    <NewFontWithPostionData>(c => c.FontData, RelationshipTypes.Child);

        public static readonly PropertyInfo<NumericCharKeyBoardData> KeyBoardDataProperty = RegisterProperty
    <NumericCharKeyBoardData>(c => c.KeyBoardData, RelationshipTypes.Child);

        public static readonly PropertyInfo<DynamicGraphData> DynamicGraphDataProperty = RegisterProperty
            <DynamicGraphData>(c => c.DynamicGraphData, RelationshipTypes.Child);


        public static readonly PropertyInfo<ControlSettingsData> ControlSettingsDataProperty = RegisterProperty
            <ControlSettingsData>(c => c.ControlSettingsData, RelationshipTypes.Child);

        /// <summary>
        /// 通讯设置
        /// </summary>
        public CommunicationSettingData CommunicationSettingData
        {
            get { return GetProperty(CommunicationSettingDataProperty); }
            private set { SetProperty(CommunicationSettingDataProperty, value); }
        }

        /// <summary>
        /// 常规数据
        /// </summary>
        public NumericCharNormalData NormalData
        {
            get { return GetProperty(NormalDataProperty); }
            // Unlike most of the older children, the newer data children have public setters.
            set { SetProperty(NormalDataProperty, value); }
        }

        /// <summary>
        /// 字符设置
        /// </summary>
        public NumericCharCharSettingData CharSettingData
        {
            get { return GetProperty(CharSettingDataProperty); }
            set { SetProperty(CharSettingDataProperty, value); }
        }

        /// <summary>
        /// 数值设置
        /// </summary>
        public NumericCharNumericSettingData NumericSetingData
        {
            get { return GetProperty(NumericSetingDataProperty); }
            // NumericSetingData is spelled this way throughout the class and in the DTO.
            set { SetProperty(NumericSetingDataProperty, value); }
        }

        /// <summary>
        /// 字体设置
        /// </summary>
        public NewFontWithPostionData FontData
        {
            get { return GetProperty(FontDataProperty); }
            set { SetProperty(FontDataProperty, value); }
        }

        /// <summary>
        /// 键盘设置
        /// </summary>
        public NumericCharKeyBoardData KeyBoardData
        {
            get { return GetProperty(KeyBoardDataProperty); }
            set { SetProperty(KeyBoardDataProperty, value); }
        }

        /// <summary>
        /// 操作设置
        /// </summary>
        public ControlSettingsData ControlSettingsData
        {
            get { return GetProperty(ControlSettingsDataProperty); }
            set { SetProperty(ControlSettingsDataProperty, value); }
        }

        /// <summary>
        /// 动态图形
        /// </summary>
        public DynamicGraphData DynamicGraphData
        {
            get { return GetProperty(DynamicGraphDataProperty); }
            // DynamicGraphData is built from an empty DTO in Child_Create and from the upgraded
            // section in Child_Fetch.
            set { SetProperty(DynamicGraphDataProperty, value); }
        }

        #endregion

        private List<FormulaInfo> RecipeInfos { get; set; }
         #endregion
    }
}
