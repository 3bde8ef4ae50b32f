/*
 * Meter component model for the graphics designer. It owns four child models: display settings
 * that hold the position, general meter settings, scale-and-needle settings and dynamic-graph
 * settings. It creates them with defaults, loads them from a MeterInfoDto and writes them back. It
 * also maps the model position to WPF properties for the Meter view. It keeps the needle length
 * and outer radius proportional to the component width: before a width or height change it records
 * each value as a fraction of the current width, and after the change it reapplies those
 * fractions. OnChildChanged re-bases the fractions when a user edits the values directly, and Init
 * attaches the resize handlers on new, fetched and deserialized instances.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Reversible;

namespace FenviDor.Components.Parts.MeterPart
{
    [ResourceKey("仪表")]
    [Serializable]
    public class MeterInfo : ComponentBase<MeterInfo>, IMeterModel
    {
        /// <summary>
        /// Each child is registered with RelationshipTypes.Child, so CSLA treats it as an owned
        /// child, and its property changes reach OnChildChanged below.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        public static readonly PropertyInfo<MeterNormalInfo> MeterNormalInfoProperty =
            RegisterProperty<MeterNormalInfo>(c => c.MeterNormalInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<MeterScaleAndMarkInfo> MeterScaleAndMarkInfoProperty =
            RegisterProperty<MeterScaleAndMarkInfo>(c => c.MeterScaleAndMarkInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        ///     组件类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Meter; }
        }

        /// <summary>
        ///     动态属性配置项
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        ///     仪表常规配置项
        /// </summary>
        public MeterNormalInfo MeterNormalInfo
        {
            get { return GetProperty(MeterNormalInfoProperty); }
            private set { SetProperty(MeterNormalInfoProperty, value); }
        }

        /// <summary>
        ///     仪表刻度与刻度指针配置项
        /// </summary>
        public MeterScaleAndMarkInfo MeterScaleAndMarkInfo
        {
            get { return GetProperty(MeterScaleAndMarkInfoProperty); }
            private set { SetProperty(MeterScaleAndMarkInfoProperty, value); }
        }

        /// <summary>
        /// 控件位置编辑模型
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // The component position is the one held by DisplaySettings, so the resize handlers
            // and the UI property mapping all act on that single object.
            get { return DisplaySettings.Position; }
        }

        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        /// <summary>
        /// 当消费者要求提供时返回视图类型
        /// </summary>
        public override Type ViewType
        {
            // Besides being returned to consumers, this type's Name becomes the root element name
            // in GetViewXamlNode.
            get { return typeof (FenviDor.GraphicsDesigner.Presentation.Shapes.Meter); }
        }

        #region explicit implement

        /// <summary>
        /// The explicit implementations hand out the same child instances through getter-only
        /// interface types, while class users see the concrete types.
        /// </summary>
        IDisplaySettingsWithConditionModel IMeterModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IMeterNormalModel IMeterModel.MeterNormalInfo
        {
            get { return MeterNormalInfo; }
        }

        IDynamicGraphModel IMeterModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        #endregion
        #region private methods

        /// <summary>
        /// Builds the root XAML element. It is named after ViewType in the torvoto presentation
        /// namespace and declares that namespace under the fsSharps prefix. It makes standard WPF
        /// presentation the default namespace, so ordinary attributes stay unprefixed.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            var xNameFsSharps = "http://schemas.torvoto.com/xaml/presentation";
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                                new XAttribute(XNamespace.Xmlns + "fsSharps", xNameFsSharps),
                                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        #endregion
        #region business method

        /// <summary>
        ///     以子对象形式创建并返回对象
        /// </summary>
        public static MeterInfo CreateAsChild(
            [CanBeNull]
            int componentId)
        {
            // Creation goes through the CSLA data portal rather than a constructor, so the
            // child-create logic below sets up the defaults.
            return DataPortal.CreateChild<MeterInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses CSLA rule and authorization checks while the
            // defaults are assigned.
            using (BypassPropertyChecks)
            {
                // Here MeterNormalInfo resolves to the type, not the property of the same name.
                // The local is kept so the outer radius can be set on it further down.
                var meterNormalInfo = MeterNormalInfo.CreateAsChild();
                MeterNormalInfo = meterNormalInfo;
                var meterScaleAndMarkInfo = MeterScaleAndMarkInfo.CreateAsChild();
                MeterScaleAndMarkInfo = meterScaleAndMarkInfo;

                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
             
                // Only the width is given a value here; the height keeps whatever DisplaySettings
                // starts with.
                DisplaySettings.Position.Width = 100;

                DisplaySettings.Position.MinWidth = 2;
                DisplaySettings.Position.MinHeight = 2;

                // The resize handlers are not attached yet, so the outer radius is computed
                // directly: 100 / 2 * 0.8 = 40. That equals the default needle length of 40, so
                // both first captured fractions will be 0.4.
                meterNormalInfo.PartialOutRadius = DisplaySettings.Position.Width / 2 * 0.8;

                // Init runs only after DisplaySettings exists and its starting sizes are set, so
                // these setup writes do not trigger any rescaling.
                Init();

                // As above, DynamicGraphInfo names the type here; its component type is set so the
                // graph settings know they belong to a meter.
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                DynamicGraphInfo.ComponentType = ComponentType.Meter;
            }

            base.Child_Create();
        }

        protected override void OnFetchedCore()
        {
            base.OnFetchedCore();

            // A fetched instance needs the same resize handlers on its Position as a newly created
            // one.
            Init();
        }

        /// <summary>
        /// 在对象被反序列化后，由框架调用
        /// </summary>
        /// <param name="context"></param>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // A deserialized copy also gets the resize handlers attached to its Position.
            Init();
        }

        /// <summary>
        /// Subscribes to the position changes that drive proportional rescaling of the needle
        /// length and outer radius.
        /// </summary>
        private void Init()
        {
            DisplaySettings.Position.PropertyChanging += Position_PropertyChanging;
            DisplaySettings.Position.PropertyChanged += Position_PropertyChanged;
        }

        /// <summary>
        /// Needle length as a fraction of width, captured just before a resize; it starts at 1
        /// until the first capture.
        /// </summary>
        private double _ratio = 1;

        /// <summary>
        /// Outer radius as a fraction of width, captured and used in the same way as _ratio.
        /// </summary>
        private double _orRatio = 1;

        /// <summary>
        /// Runs before a width or height change. Height is included, but the fractions always use
        /// the width, so a height-only change reapplies the same values. Capturing is skipped while
        /// Transaction.IsReversing is true, which leaves the previous fractions in place.
        /// </summary>
        void Position_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if ((e.PropertyName == GraphicsPosition.WidthProperty.Name
                 || e.PropertyName == GraphicsPosition.HeightProperty.Name))
            {
                if (!Transaction.IsReversing)
                {
                    // With a needle length of 40 and a width of 100, _ratio becomes 0.4.
                    _ratio = MeterScaleAndMarkInfo.NeedleLength / DisplaySettings.Position.Width;
                    _orRatio = MeterNormalInfo.PartialOutRadius / DisplaySettings.Position.Width;
                }
            }
        }

        /// <summary>
        /// Runs after the change and reapplies the captured fractions to the new width. Both the
        /// capture and the reapply depend on the two handlers running as a pair around one change.
        /// </summary>
        void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((e.PropertyName == GraphicsPosition.WidthProperty.Name
                 || e.PropertyName == GraphicsPosition.HeightProperty.Name))
            {
                if (!Transaction.IsReversing)
                {
                    // With fractions of 0.4 and a new width of 150, the needle length and the
                    // outer radius both become 60.
                    MeterScaleAndMarkInfo.NeedleLength = _ratio * DisplaySettings.Position.Width;
                    MeterNormalInfo.PartialOutRadius = _orRatio*DisplaySettings.Position.Width;
                }
            }
        }

        /// <summary>
        /// IsLocked is a design-time attribute, so its name is placed in the torvoto presentation
        /// namespace; it serializes with the fsSharps prefix declared on the root element.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Model Width and Height map to FrameworkElement properties, and X and Y map to the
        /// Canvas.Left and Canvas.Top attached properties.
        /// </summary>
        protected override void AddUiPropertiesRelation(System.Collections.ObjectModel.Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty,true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty,true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Each value goes through ToString and then a parse, so boxed numbers and strings are both
        /// accepted; the parse uses the current culture. IsLocked is matched on its UI property
        /// rather than the model property. Width and Height writes reach Position and so trigger
        /// the proportional rescaling.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Mirror of SetUIPropertyValue that returns the position values boxed; any relation not
        /// matched here is answered by the base.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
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
        /// The display name is the bracketed read-address abbreviation, added only when
        /// MeterNormalInfo exists, followed by the localized meter name from the resource string.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var displayName = new StringBuilder();
            if (MeterNormalInfo != null)
            {
                displayName.AppendFormat("[{0}]", MeterNormalInfo.ReadAddress.Abbreviation);
            }

            displayName.Append(StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.Name}"));

            DisplayName = displayName.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // A name and icon refresh happens when the ReadAddress object itself changed. It also
            // happens when any child reports a property whose name matches ReadAddress, because
            // that part of the test does not check which child sent it.
            if (MeterNormalInfo != null && ((object.ReferenceEquals(e.ChildObject, MeterNormalInfo.ReadAddress) ||
                                             (e.PropertyChangedArgs != null &&
                                              e.PropertyChangedArgs.PropertyName ==
                                              MeterNormalInfo.ReadAddressProperty.Name))))
            {
                UpdateDisplayName();
                UpdateIconKey();
            }

            // A direct edit of the needle length re-bases _ratio so the next resize keeps the
            // user's proportion. For example, a needle set to 50 at width 100 gives 0.5, and a
            // later width of 200 yields 100.
            if (object.ReferenceEquals(e.ChildObject, MeterScaleAndMarkInfo) && e.PropertyChangedArgs != null &&
                e.PropertyChangedArgs.PropertyName == MeterScaleAndMarkInfo.NeedleLengthProperty.Name
                && !Transaction.IsReversing)
            {
                _ratio = MeterScaleAndMarkInfo.NeedleLength / DisplaySettings.Position.Width;
            }

            // The same re-basing applies to the outer radius, so a manual radius edit survives
            // later resizes proportionally.
            if (object.ReferenceEquals(e.ChildObject, MeterNormalInfo) && e.PropertyChangedArgs != null &&
                e.PropertyChangedArgs.PropertyName == MeterNormalInfo.PartialOutRadiusProperty.Name
                && !Transaction.IsReversing)
            {
                _orRatio = MeterNormalInfo.PartialOutRadius / DisplaySettings.Position.Width;
            }

            if (object.ReferenceEquals(e.ChildObject, MeterNormalInfo) && e.PropertyChangedArgs != null &&
               e.PropertyChangedArgs.PropertyName == MeterNormalInfo.CustomOutRadiusProperty.Name
               && !Transaction.IsReversing)
            {
                // Turning CustomOutRadius off restores the default radius of 80% of half the
                // width, for example 60 at a width of 150.
                if (!MeterNormalInfo.CustomOutRadius)
                {
                    MeterNormalInfo.PartialOutRadius = DisplaySettings.Position.Width / 2 * 0.8;
                }
            }
        }

        protected override void UpdateIconKeyCore()
        {
            // The icon key is fixed and does not depend on the meter's state.
            var iconKey = string.Empty;
            iconKey = "Icon.FenviDor.WatchHandChart";
            IconKey = iconKey;
        }

        /// <summary>
        ///     以子对象形式取回已序列化对象
        /// </summary>
        /// <param name="meterInfoDto"></param>
        public static MeterInfo FetchAsChild(MeterInfoDto meterInfoDto)
        {
            // The data portal routes the DTO to Child_Fetch below.
            return DataPortal.FetchChild<MeterInfo>(meterInfoDto);
        }


        /// <summary>
        ///     读取已序列化的对象状态
        /// </summary>
        /// <param name="meterInfoDto"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull] MeterInfoDto meterInfoDto)
        {
            if (meterInfoDto == null)
            {
                throw new ArgumentNullException("meterInfoDto");
            }

            // DTOs with a Version below 1 get a default DynamicGraphInfo, with a word control
            // address and the Meter component type, replacing any value they carried. Save stamps
            // Version 1, so a re-saved DTO skips this step.
            if (meterInfoDto.Version < 1)
            {
                meterInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Meter
                };
            }

            using (BypassPropertyChecks)
            {
                // A child missing from the DTO is not created here and stays unset on this
                // instance.
                if (meterInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(meterInfoDto.DisplaySettings, false);
                }

                if (meterInfoDto.MeterNormalInfo != null)
                {
                    MeterNormalInfo = MeterNormalInfo.FetchAsChild(meterInfoDto.MeterNormalInfo);
                }
                if (meterInfoDto.MeterScaleAndMarkInfo != null)
                {
                    MeterScaleAndMarkInfo = MeterScaleAndMarkInfo.FetchAsChild(meterInfoDto.MeterScaleAndMarkInfo);
                }
                if (meterInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(meterInfoDto.DynamicGraphInfo);
                }
            }
            // The base reads its own state only after the children are in place.
            base.Child_Fetch(meterInfoDto);
        }

        /// <summary>
        ///     配置数据源对象
        /// </summary>
        /// <param name="meterInfoDto"></param>
        /// <returns></returns>
        public MeterInfoDto Save([NotNull] MeterInfoDto meterInfoDto)
        {
            if (meterInfoDto == null)
            {
                throw new ArgumentNullException("meterInfoDto");
            }

            // Each child writes into the DTO's existing sub-object, or into a new one when that
            // sub-object is missing; a child that is unset leaves its part of the DTO untouched.
            if (DisplaySettings != null)
            {
                if (meterInfoDto.DisplaySettings == null)
                {
                    meterInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(meterInfoDto.DisplaySettings);
            }

            if (MeterNormalInfo != null)
            {
                if (meterInfoDto.MeterNormalInfo == null)
                {
                    meterInfoDto.MeterNormalInfo = new MeterNormalInfoDto();
                }
                MeterNormalInfo.Save(meterInfoDto.MeterNormalInfo);
            }

            if (MeterScaleAndMarkInfo != null)
            {
                if (meterInfoDto.MeterScaleAndMarkInfo == null)
                {
                    meterInfoDto.MeterScaleAndMarkInfo = new MeterScaleAndMarkInfoDto();
                }
                MeterScaleAndMarkInfo.Save(meterInfoDto.MeterScaleAndMarkInfo);
            }

            if (DynamicGraphInfo != null)
            {
                if (meterInfoDto.DynamicGraphInfo == null)
                {
                    meterInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }

                DynamicGraphInfo.Save(meterInfoDto.DynamicGraphInfo);
            }
            // Marks the DTO as carrying DynamicGraphInfo, so Child_Fetch does not apply its
            // pre-versioning default on reload.
            meterInfoDto.Version = 1;
            base.Save(meterInfoDto);

            // The same DTO instance that was passed in is returned, now filled.
            return meterInfoDto;
        }

        #endregion
    }
}
