/*
 * Models an XY chart component in the graphics designer. It owns four child parts: display
 * settings holding the position, normal settings, the channel list and the scale. It copies them
 * to and from an XYChartInfoDto and maps position and lock state onto WPF width, height, Canvas
 * left/top and the design-time lock property. While a project references it, it listens to the
 * channel list. Whenever channels are added or removed, or a channel's DataType changes, it
 * recomputes the register count of the cursor coordinate address in NormalInfo. Its display name
 * is built from channel addresses and rebuilt on relevant child changes and address-label
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Services;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Project;
using FenviDor.Services.Fs;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.XYChartPart
{
    [Serializable, ResourceKey("XY图")]
    public class XYChartInfo : ComponentBase<XYChartInfo>, IXYChartModel, IHandle<AddressLabelChildChangedMessage>,
        IHandle<AddressLabelNameChangedMessage>
    {
        /// <summary>
        /// All four parts are registered as child relationships, so they are owned by this
        /// component and loaded and saved through it.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty(c => c.DisplaySettings, RelationshipTypes.Child);

        public static readonly PropertyInfo<XYChartNormalInfo> NormalInfoProperty =
            RegisterProperty(c => c.NormalInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<XYChartChannelInfo> ChannelInfoProperty =
            RegisterProperty(c => c.ChannelInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<XYChartScaleInfo> ScaleInfoProperty =
            RegisterProperty(c => c.ScaleInfo, RelationshipTypes.Child);

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.XYChart; }
        }

        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        public XYChartNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        public XYChartChannelInfo ChannelInfo
        {
            get { return GetProperty(ChannelInfoProperty); }
            private set { SetProperty(ChannelInfoProperty, value); }
        }

        public XYChartScaleInfo ScaleInfo
        {
            get { return GetProperty(ScaleInfoProperty); }
            private set { SetProperty(ScaleInfoProperty, value); }
        }

        /// <summary>
        /// Position is read from DisplaySettings, and all the UI property mappings below read and
        /// write this same position object.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            get { return typeof (XYChart); }
        }

        /// <summary>
        /// These explicit interface members return the same child instances as the public
        /// properties, typed as their interfaces.
        /// </summary>
        IDisplaySettingsWithConditionModel IXYChartModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IXYChartNormalModel IXYChartModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        IXYChartChannelModel IXYChartModel.ChannelInfo
        {
            get { return ChannelInfo; }
        }

        IXYChartScaleModel IXYChartModel.ScaleInfo
        {
            get { return ScaleInfo; }
        }

        /// <summary>
        /// Builds the root element of the view XAML. Its name is ViewType.Name in the component
        /// namespace, that namespace is also declared under the fsSharps prefix, and the WPF
        /// presentation namespace is declared as the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name, new XAttribute(XNamespace.Xmlns + "fsSharps",
                "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #region FactoryMethod

        /// <summary>
        /// The data portal creates the chart and runs Child_Create.
        /// </summary>
        public static XYChartInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<XYChartInfo>(componentId);
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // All four children are in place before base.Child_Create is called.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(true);
                NormalInfo = XYChartNormalInfo.CreateAsChild();
                ChannelInfo = XYChartChannelInfo.CreateAsChild();
                ScaleInfo = XYChartScaleInfo.CreateAsChild();

                // A new chart starts 200 wide and 100 high. X, Y and the lock state keep whatever
                // DisplaySettings was created with.
                DisplaySettings.Position.Width = 200;
                DisplaySettings.Position.Height = 100;
            }
            base.Child_Create();
        }

        #endregion

        /// <summary>
        /// Pairs each position model property with a WPF property. The extra true flag is passed
        /// only for the X, Y and lock pairs.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Incoming values are converted through ToString followed by double.Parse or bool.Parse. A
        /// value whose text does not parse therefore throws FormatException.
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

        /// <summary>
        /// Mirrors SetUIPropertyValue and returns the current position values boxed. Any other
        /// relation is left to the base class.
        /// </summary>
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
            else
            {
                return base.GetUIPropertyValue(relation);
            }
        }

        /// <summary>
        /// Only for the lock relation, the base attribute name is placed in the component XAML
        /// namespace so that it is written as a namespaced attribute.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") +
                       base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Builds a name such as "[X1 Y1,X2 Y2]" followed by the localized chart title. Each pair
        /// is the X address abbreviation plus either the Y address abbreviation or, when
        /// UseYAddress is false, an abbreviation taken from the X address and its RegCountOutput.
        /// If ChannelInfo or its list is null, the name is set to an empty string.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (ChannelInfo?.ChannelSettingInfos != null)
            {
                stringBuilder.Append("[");
                bool hasChannel = false;

                int i = 1;

                // Channels are looked up by number, starting at 1, and the loop stops at the first
                // missing number. With channels numbered 1, 2 and 4, only 1 and 2 are listed. A
                // list without channel 1 yields just "[]" before the title.
                while (true)
                {
                    var item = ChannelInfo.ChannelSettingInfos.FirstOrDefault(x => x.ChannelNumber == i);
                    if (item == null) break;

                    hasChannel = true;
                    stringBuilder.AppendFormat("{0} {1},",
                        item.NullSafely(x => x.XAddress.Abbreviation),
                        item.NullSafely(x => x.UseYAddress ? x.YAddress.Abbreviation : x.XAddress.GetRegAbbreviation((uint)x.XAddress.RegCountOutput)));

                    i++;
                }

                // Drops the comma after the last pair. This is skipped when no channel was
                // written, so the opening bracket is never removed.
                if (hasChannel)
                {
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                }

                stringBuilder.Append("]");
                stringBuilder.Append(
                    StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPart.TITLE_NAME}"));
            }

            DisplayName = stringBuilder.ToString();
        }

        /// <summary>
        /// Name and icon are refreshed in three cases: the channel list itself reports the change,
        /// any AddressInfo below changes, or the changed property is the channel list or a
        /// channel's UseYAddress flag.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (ChannelInfo != null)
            {
                if (e.ChildObject == ChannelInfo.ChannelSettingInfos ||
                    e.ChildObject is FenviDor.Models.HMI.AddressInfo ||
                    (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == XYChartChannelInfo.ChannelSettingInfosProperty.Name || e.PropertyChangedArgs.PropertyName == ChannelSettingInfo.UseYAddressProperty.Name)))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        /// <summary>
        /// The handlers are attached here and detached in OnUnReferenced, so recounting happens
        /// only while the component is referenced. They attach to the list instance that is current
        /// at this moment.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            ChannelInfo.ChannelSettingInfos.ChildChanged += ChannelSettingInfos_ChildChanged;
            ChannelInfo.ChannelSettingInfos.CollectionChanged += ChannelSettingInfos_CollectionChanged;
        }

        /// <summary>
        /// Only Add and Remove trigger a recount. Replace, Move and Reset do not.
        /// </summary>
        private void ChannelSettingInfos_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                RefreshCursorDataAreaAddressLength();
            } 
        }

        /// <summary>
        /// Only a change to a property named DataType triggers a recount, because DataType is the
        /// only input that GetAddressLengthByDataType reads.
        /// </summary>
        private void ChannelSettingInfos_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject != null)
            {
                if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == "DataType")
                {
                    RefreshCursorDataAreaAddressLength();
                }
            }
        }

        /// <summary>
        /// The register count is the sum over all channels of twice each data type's length. For
        /// example, two Int16 channels and one Float channel give 2*2 + 2*2 + 4*2 = 16. An empty
        /// list gives 0. The result is written into NormalInfo, so NormalInfo must be set.
        /// </summary>
        private void RefreshCursorDataAreaAddressLength()
        {
            var addressCount = ChannelInfo.ChannelSettingInfos.Sum(channelSettingInfo => GetAddressLengthByDataType(channelSettingInfo) * 2);

            NormalInfo.CursorCoordinateAddress.RegCount = (uint)addressCount;
        }

        /// <summary>
        /// Returns 1 for Bit, Byte and Gray4, 2 for Int16, UInt16, S7Bool and S7Bcd, and 4 for
        /// Int32, Float and UInt32. Any other type throws InvalidCastException, which propagates
        /// out of the handler that triggered the recount.
        /// </summary>
        private static int GetAddressLengthByDataType(ChannelSettingInfo channelSettingInfoDto)
        {
            switch (channelSettingInfoDto.DataType)
            {
                case FenviDor.Hmi.DataType.Bit:
                case FenviDor.Hmi.DataType.Byte:
                case FenviDor.Hmi.DataType.Gray4:
                    return 1;
                case FenviDor.Hmi.DataType.Int16:
                case FenviDor.Hmi.DataType.UInt16:
                case FenviDor.Hmi.DataType.S7Bool:
                case FenviDor.Hmi.DataType.S7Bcd:
                    return 2;
                case FenviDor.Hmi.DataType.Int32:
                case FenviDor.Hmi.DataType.Float:
                case FenviDor.Hmi.DataType.UInt32:
                    return 4;
                default:
                    throw new InvalidCastException(channelSettingInfoDto.DataType.ToString());
            }
        }

        /// <summary>
        /// Detaches the same two handlers that OnReferenced attached, from the list instance that
        /// is current at this moment.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            ChannelInfo.ChannelSettingInfos.ChildChanged -= ChannelSettingInfos_ChildChanged;
            ChannelInfo.ChannelSettingInfos.CollectionChanged -= ChannelSettingInfos_CollectionChanged;
        }

        /// <summary>
        /// The message content is not inspected. Every address label message rebuilds the display
        /// name.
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
        /// The icon key is the same constant whatever the chart's state.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            const string iconKey = "Icon.FenviDor.XYChart";

            base.IconKey = iconKey;
        }

        #region DataAccess

        /// <summary>
        /// The data portal creates the instance and runs Child_Fetch with this DTO.
        /// </summary>
        public static XYChartInfo FetchAsChild(XYChartInfoDto xYChartInfoDto)
        {
            return DataPortal.FetchChild<XYChartInfo>(xYChartInfoDto);
        }

        [Obfuscation, UsedImplicitly]
// ReSharper disable once UnusedMember.Local
        private void Child_Fetch(XYChartInfoDto xYChartInfoDto)
        {
            if (xYChartInfoDto == null)
            {
                throw new ArgumentNullException(nameof(xYChartInfoDto));
            }

            // Files saved before version 1 had no cursor area length stored, so it is computed on
            // the DTO before NormalInfo is loaded from it. Per channel, Bit, Byte and Gray4 count
            // 2, Int16, UInt16, S7Bool and S7Bcd count 4, and Int32, Float and UInt32 count 8.
            // These are the same values RefreshCursorDataAreaAddressLength gives for those types.
            // Any other type throws.
            if (xYChartInfoDto.Version < 1)
            {
                // A DTO without a ChannelInfo section gets a register count of 0.
                var regCount = 0;
                if (xYChartInfoDto.ChannelInfo != null)
                {
                    foreach (var channelSettingInfoDto in xYChartInfoDto.ChannelInfo.ChannelSettingInfos)
                    {
                        switch (channelSettingInfoDto.DataType)
                        {
                            case FenviDor.Models.HMI.DataTypeDto.Bit:
                            case FenviDor.Models.HMI.DataTypeDto.Byte:
                            case FenviDor.Models.HMI.DataTypeDto.Gray4:
                                regCount += 2;
                                break;
                            case FenviDor.Models.HMI.DataTypeDto.Int16:
                            case FenviDor.Models.HMI.DataTypeDto.UInt16:
                            case FenviDor.Models.HMI.DataTypeDto.S7Bool:
                            case FenviDor.Models.HMI.DataTypeDto.S7Bcd:
                                regCount += 4;
                                break;
                            case FenviDor.Models.HMI.DataTypeDto.Int32:
                            case FenviDor.Models.HMI.DataTypeDto.Float:
                            case FenviDor.Models.HMI.DataTypeDto.UInt32:
                                regCount += 8;
                                break;
                            default:
                                throw new InvalidCastException(channelSettingInfoDto.DataType.ToString());
                        }
                    }
                }

                // The count is written into the caller's DTO, so NormalInfo is loaded with it
                // below. For example, one Bit channel and one Float channel give 2 + 8 = 10.
                // Without a NormalInfo section, the computed count is discarded.
                if (xYChartInfoDto.NormalInfo != null)
                {
                    xYChartInfoDto.NormalInfo.CursorCoordinateAddress.RegCount = (uint)regCount;
                }
            }

            // A section missing from the DTO leaves its property unassigned. A section that is
            // present is loaded into a newly fetched child.
            using (BypassPropertyChecks)
            {
                if (xYChartInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(xYChartInfoDto.DisplaySettings, true);
                }
                if (xYChartInfoDto.NormalInfo != null)
                {
                    NormalInfo = XYChartNormalInfo.FetchAsChild(xYChartInfoDto.NormalInfo);
                }
                if (xYChartInfoDto.ChannelInfo != null)
                {
                    ChannelInfo = XYChartChannelInfo.FetchAsChild(xYChartInfoDto.ChannelInfo);
                }
                if (xYChartInfoDto.ScaleInfo != null)
                {
                    ScaleInfo = XYChartScaleInfo.FetchAsChild(xYChartInfoDto.ScaleInfo);
                }
            }

            // The base class is given the DTO only after all four children have been loaded.
            base.Child_Fetch(xYChartInfoDto);
        }

        /// <summary>
        /// Writes each non-null part into the DTO, creating a DTO section only where one is
        /// missing, so existing sections are updated in place. A null part leaves its section
        /// unchanged. The DTO instance passed in is the one returned.
        /// </summary>
        public XYChartInfoDto Save(XYChartInfoDto xYChartInfoDto)
        {
            if (xYChartInfoDto == null)
            {
                throw new ArgumentNullException(nameof(xYChartInfoDto));
            }

            if (DisplaySettings != null)
            {
                if (xYChartInfoDto.DisplaySettings == null)
                {
                    xYChartInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(xYChartInfoDto.DisplaySettings);
            }

            if (NormalInfo != null)
            {
                if (xYChartInfoDto.NormalInfo == null)
                {
                    xYChartInfoDto.NormalInfo = new XYChartNormalInfoDto();
                }
                NormalInfo.Save(xYChartInfoDto.NormalInfo);
            }

            if (ChannelInfo != null)
            {
                if (xYChartInfoDto.ChannelInfo == null)
                {
                    xYChartInfoDto.ChannelInfo = new XYChartChannelInfoDto();
                }
                ChannelInfo.Save(xYChartInfoDto.ChannelInfo);
            }

            if (ScaleInfo != null)
            {
                if (xYChartInfoDto.ScaleInfo == null)
                {
                    xYChartInfoDto.ScaleInfo = new XYChartScaleInfoDto();
                }
                ScaleInfo.Save(xYChartInfoDto.ScaleInfo);
            }

            // Version 1 marks the DTO as already holding the cursor register count, so Child_Fetch
            // skips its recount when this DTO is loaded again.
            xYChartInfoDto.Version = 1;
            base.Save(xYChartInfoDto);
            return xYChartInfoDto;
        }

        #endregion
    }
}
