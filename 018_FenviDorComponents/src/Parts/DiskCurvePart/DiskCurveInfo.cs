/*
 * Holds the editable model of a disk curve screen component, built from CSLA child objects for
 * normal settings, history query, scale, display settings and a sampling channel. New instances
 * get default children through Child_Create, while loaded ones are rebuilt from a DiskCurveInfoDto
 * in Child_Fetch, which also converts DTOs with a version below 1. After loading, the cursor data
 * area is sized from the data sample that the sampling channel points to. Save writes every child
 * back into the DTO and stamps version 1. The UI property members map the designer's width,
 * height, left, top and lock state onto DisplaySettings.Position.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Torvoto.Annotations;
using Csla;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Services;
using System.Windows.Controls;

using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    [Serializable]
    [ResourceKey("HMI_Menu_DiskCurve")]
    public class DiskCurveInfo : ComponentBase<DiskCurveInfo>, IDiskCurveModel
    {
        #region Constructors

        /// <summary>
        /// Private so that instances come only from CreateAsChild or FetchAsChild, which run
        /// Child_Create or Child_Fetch through the data portal.
        /// </summary>
        private DiskCurveInfo()
        {
        }

        #endregion

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.DiskCurve; }
        }

        #region Properties

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the object as part of this
        /// component's state.
        /// </summary>
        public static readonly PropertyInfo<DiskCurveNormalInfo> NormalInfoProperty
            = RegisterProperty<DiskCurveNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        [NotNull]
        public DiskCurveNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        public static readonly PropertyInfo<TrendChartChannelInfo> TrendChartChannelInfoProperty
            = RegisterProperty<TrendChartChannelInfo>(c => c.TrendChartChannelInfo, RelationshipTypes.Child);

        /// <summary>
        /// Has a getter only, so a value here comes through the CSLA field manager. Child_Fetch
        /// reads the DTO's trend chart channel only to derive a sampling channel for version 0
        /// data.
        /// </summary>
        [CanBeNull]
        public TrendChartChannelInfo TrendChartChannelInfo
        {
            get { return GetProperty(TrendChartChannelInfoProperty); }
        }

        public static readonly PropertyInfo<HistoryDataQueryInfo> HistoryDataQueryInfoProperty
            = RegisterProperty<HistoryDataQueryInfo>(c => c.HistoryDataQueryInfo, RelationshipTypes.Child);

        [NotNull]
        public HistoryDataQueryInfo HistoryDataQueryInfo
        {
            get { return GetProperty(HistoryDataQueryInfoProperty); }
            private set { SetProperty(HistoryDataQueryInfoProperty, value); }
        }

        public static readonly PropertyInfo<DiskCurveScaleInfo> DiskCurveScaleInfoProperty
            = RegisterProperty<DiskCurveScaleInfo>(c => c.DiskCurveScaleInfo, RelationshipTypes.Child);

        [NotNull]
        public DiskCurveScaleInfo DiskCurveScaleInfo
        {
            get { return GetProperty(DiskCurveScaleInfoProperty); }
            private set { SetProperty(DiskCurveScaleInfoProperty, value); }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty
            = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings,
                RelationshipTypes.Child);

        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        public static readonly PropertyInfo<SamplingChannelData> SamplingChannelProperty
            = RegisterProperty<SamplingChannelData>(c => c.SamplingChannel, RelationshipTypes.Child);

        /// <summary>
        /// Carries no NotNull mark, but Child_Create and Child_Fetch both assign an instance. Its
        /// SampleId drives SetCursorDataAreaLength.
        /// </summary>
        public SamplingChannelData SamplingChannel
        {
            get { return GetProperty(SamplingChannelProperty); }
            private set { SetProperty(SamplingChannelProperty, value); }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Goes through the data portal, which calls Child_Create on the new instance.
        /// </summary>
        [NotNull]
        public static DiskCurveInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<DiskCurveInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // Children are assigned with property checks bypassed, so no rules or change notices
            // run until the defaults are complete.
            using (BypassPropertyChecks)
            {
                NormalInfo = DiskCurveNormalInfo.CreateAsChild();
                HistoryDataQueryInfo = HistoryDataQueryInfo.CreateAsChild();
                DiskCurveScaleInfo = DiskCurveScaleInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(true);

                // A new disk curve starts as a 200 by 200 square.
                DisplaySettings.Position.Width = 200;
                DisplaySettings.Position.Height = 200;

                SamplingChannel = new SamplingChannelData();

                // The keyword filter of the history query is turned off here and again after every
                // fetch, so it is never in effect for this component.
                HistoryDataQueryInfo.IsKeywordEffective = false;
            }
            // Runs after the children exist, so base logic can rely on them.
            base.Child_Create();
        }

        [NotNull]
        public static DiskCurveInfo FetchAsChild(DiskCurveInfoDto diskCurveInfoDto)
        {
            return DataPortal.FetchChild<DiskCurveInfo>(diskCurveInfoDto);
        }

        [UsedImplicitly, Obfuscation]
        void Child_Fetch([NotNull] DiskCurveInfoDto diskCurveInfoDto)
        {
            if (diskCurveInfoDto == null)
            {
                throw new ArgumentNullException("diskCurveInfoDto");
            }

            // Save always stamps version 1. A DTO below 1 carries no sampling channel of its own,
            // so one is built from its trend chart channel before the children are read.
            if (diskCurveInfoDto.Version < 1)
            {
                diskCurveInfoDto.SamplingChannel =
                    (diskCurveInfoDto.TrendChartChannelInfo).GetSamplingChannelDtoAdapter();
            }

            using (BypassPropertyChecks)
            {
                // A child is replaced only when its DTO part is present; a missing part leaves the
                // property unassigned here, except the sampling channel, which falls back to an
                // empty instance.
                if (diskCurveInfoDto.NormalInfo != null)
                {
                    NormalInfo = DiskCurveNormalInfo.FetchAsChild(diskCurveInfoDto.NormalInfo);
                }
                if (diskCurveInfoDto.HistoryDataQueryInfo != null)
                {
                    HistoryDataQueryInfo = HistoryDataQueryInfo.FetchAsChild(diskCurveInfoDto.HistoryDataQueryInfo);
                    // Overrides whatever value was stored in the DTO, matching Child_Create.
                    HistoryDataQueryInfo.IsKeywordEffective = false;
                }
                if (diskCurveInfoDto.DiskCurveScaleInfo != null)
                {
                    DiskCurveScaleInfo = DiskCurveScaleInfo.FetchAsChild(diskCurveInfoDto.DiskCurveScaleInfo);
                }
                if (diskCurveInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(diskCurveInfoDto.DisplaySettings, true);
                }
                if (diskCurveInfoDto.SamplingChannel != null)
                {
                    SamplingChannel = new SamplingChannelData(diskCurveInfoDto.SamplingChannel);
                }
                else
                {
                    SamplingChannel = new SamplingChannelData();
                }
                // This runs after SamplingChannel is loaded, because the cursor length comes from
                // the sample that the channel refers to. If the data has no sampling channel, an
                // empty one is used, as in Child_Create.
                SetCursorDataAreaLength();
            }
            // Called last, after every child is loaded.
            base.Child_Fetch(diskCurveInfoDto);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The cursor length is the starting address's word count plus 7, so a word count of 10
        /// gives 17.
        /// </summary>
        void SyncSerialCursorLength(Hmi.Configurations.DataSample.IDataSampleModel source)
        {
            NormalInfo.CursorDataArea.SetWordCount(source.PropertyInfo.StartingAddress.WordCount + 7);
        }

        /// <summary>
        /// Adds up OccupiedWordCount over all channel infos and adds 7. Channels taking 2, 3 and 4
        /// words give 9 + 7 = 16; with no channels the length is 7.
        /// </summary>
        void SyncNonSerialCursorLength(Hmi.Configurations.DataSample.IDataSampleModel source)
        {
            var length = source.NonSerialInfo.ChannelInfos.ToList().Sum(t => t.OccupiedWordCount);
            NormalInfo.CursorDataArea.SetWordCount(length + 7);
        }

        /// <summary>
        /// Public so callers can resize the cursor area after the sampling channel changes, not
        /// only on fetch.
        /// </summary>
        public void SetCursorDataAreaLength()
        {
            // Nothing changes when no sample is chosen, when no project is open (the
            // null-conditional call then yields null) or when the sample id is not found in the
            // project.
            if (!SamplingChannel.SampleId.HasValue) return;
            var sampleInfo =
                HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(
                    SamplingChannel.SampleId.Value);

            if (sampleInfo == null)
                return;

            // Serial samples are measured by their starting address, non-serial ones by the sum of
            // their channels.
            if (sampleInfo.PropertyInfo.UseSerialAddress)
            {
                SyncSerialCursorLength(sampleInfo);
            }
            else
            {
                SyncNonSerialCursorLength(sampleInfo);
            }
        }

        #endregion

        /// <summary>
        /// Fills the given DTO in place and returns the same instance, so a caller may pass a
        /// reused DTO.
        /// </summary>
        public DiskCurveInfoDto Save([NotNull] DiskCurveInfoDto diskCurveInfoDto)
        {
            if (diskCurveInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentInfoDto");
            }

            // Each child DTO is created only when missing, so an existing one is overwritten field
            // by field by the child's own Save.
            if (diskCurveInfoDto.NormalInfo == null)
            {
                diskCurveInfoDto.NormalInfo = new DiskCurveNormalInfoDto();
            }

            NormalInfo.Save(diskCurveInfoDto.NormalInfo);

            if (diskCurveInfoDto.HistoryDataQueryInfo == null)
            {
                diskCurveInfoDto.HistoryDataQueryInfo = new HistoryDataQueryInfoDto();
            }

            HistoryDataQueryInfo.Save(diskCurveInfoDto.HistoryDataQueryInfo);

            if (diskCurveInfoDto.DiskCurveScaleInfo == null)
            {
                diskCurveInfoDto.DiskCurveScaleInfo = new DiskCurveScaleInfoDto();
            }

            DiskCurveScaleInfo.Save(diskCurveInfoDto.DiskCurveScaleInfo);

            if (diskCurveInfoDto.DisplaySettings == null)
            {
                diskCurveInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }

            DisplaySettings.Save(diskCurveInfoDto.DisplaySettings);

            if (SamplingChannel != null)
            {
                if (diskCurveInfoDto.SamplingChannel == null)
                {
                    diskCurveInfoDto.SamplingChannel = new SamplingChannelDto();
                }

                // The DTO's sampling channel is replaced by the object SaveTo returns.
                diskCurveInfoDto.SamplingChannel = SamplingChannel.SaveTo();
            }


            // Marks the DTO as carrying its own sampling channel, so the next Child_Fetch skips
            // the trend chart conversion.
            diskCurveInfoDto.Version = 1;

            // The base part is written after the children.
            base.Save(diskCurveInfoDto);

            return diskCurveInfoDto;
        }

        #region IDiskCurveModel interface

        /// <summary>
        /// The component's position lives in DisplaySettings, so the designer and the UI relations
        /// below read and write that one object.
        /// </summary>
        public override IEditableGraphicsPosition Position => DisplaySettings.Position;

        public override Type ViewType => typeof(DiskCurve);

        /// <summary>
        /// The explicit interface members expose the concrete children under the interface types
        /// that IDiskCurveModel asks for.
        /// </summary>
        IDiskCurveNormalModel IDiskCurveModel.NormalInfo => NormalInfo;

        Hmi.Components.Parts.TrendChartPart.TrendChartChannel.ITrendChartChannelModel IDiskCurveModel.
            TrendChartChannelInfo => TrendChartChannelInfo;

        Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery.IHistoryDataQueryModel IDiskCurveModel.
            HistoryDataQueryInfo => HistoryDataQueryInfo;

        Hmi.Components.Parts.DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel IDiskCurveModel.
            DisplaySettings => DisplaySettings;

        Hmi.Components.Parts.SamplingChannel.ISamplingChannel IDiskCurveModel.SamplingChannel => SamplingChannel;

        /// <summary>
        /// Builds the root element in the custom presentation namespace, named after the view type,
        /// and declares both that namespace under the fsSharps prefix and the standard WPF
        /// presentation namespace as default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.vendor.example/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.vendor.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Adds the links between position fields and WPF or designer properties before those of
        /// the base class.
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
        /// Each value is parsed from its ToString text, so it must be non-null and must format as a
        /// double or bool, or Parse throws. The lock case matches on the UI property, the others on
        /// the model property; anything else goes to the base class.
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
        /// Mirrors SetUIPropertyValue case by case, reading the same DisplaySettings.Position
        /// fields, and defers any other relation to the base class.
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
        /// Only the lock attribute is moved into the custom namespace, matching the fsSharps prefix
        /// declared in GetViewXamlNode; the rest keep the base name.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.vendor.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        #endregion

        #region IIconable members
        /// <summary>
        /// The icon key is fixed and does not depend on any settings.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            IconKey = "Icon.FenviDor.DiskCurve";
        }

        #endregion
    }
}
