/*
 * Converts a disk curve component between its stored DTO form and an editable model, and keeps the
 * cursor data area sized to the linked data sample. Load checks its argument and passes the DTO to
 * LoadCore. LoadCore first upgrades DTOs older than version 1 by deriving the sampling channel
 * from the trend chart channel info. It then builds each sub-model only when its DTO part is
 * present, always creates a SamplingChannelData, resizes the cursor area, and leaves the common
 * fields to the base class. Save writes the parts back into the same DTO, marks it as version 1
 * and returns it.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.HMI;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using System;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart
{
    [Serializable]
    public class DiskCurveModel : ComponentBaseModel, IDiskCurveModel
    {
        #region Implementation of IGraphicModel

        /// <summary>
        /// Position is read through DisplaySettings, so it is only available once DisplaySettings
        /// has been loaded or assigned.
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.DiskCurve;

        public override IGraphicPosition Position => DisplaySettings.Position;

        #endregion Implementation of IGraphicModel

        /// <summary>
        /// NormalInfo, HistoryDataQueryInfo, DiskCurveScaleInfo and DisplaySettings stay null after
        /// loading when the DTO lacks the matching part, and Save then leaves that part of the DTO
        /// as it was.
        /// </summary>
        public DiskCurveNormalModel NormalInfo { get; set; }
        public TrendChartChannelModel TrendChartChannelInfo { get; set; }
        public HistoryDataQueryModel HistoryDataQueryInfo { get; set; }
        public DiskCurveScaleModel DiskCurveScaleInfo { get; set; }
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// Unlike the other parts, this is never null after LoadCore: a DTO without a sampling
        /// channel still gets an empty SamplingChannelData.
        /// </summary>
        public SamplingChannelData SamplingChannel { get; set; }

        #region Implementation of IDiskCurve

        /// <summary>
        /// These explicit interface members return the same instances as the public properties,
        /// typed as their interfaces.
        /// </summary>
        IDiskCurveNormalModel IDiskCurveModel.NormalInfo => this.NormalInfo;
        ITrendChartChannelModel IDiskCurveModel.TrendChartChannelInfo => TrendChartChannelInfo;
        IHistoryDataQueryModel IDiskCurveModel.HistoryDataQueryInfo => HistoryDataQueryInfo;

        IDisplaySettingsWithConditionModel IDiskCurveModel.DisplaySettings => this.DisplaySettings;
        ISamplingChannel IDiskCurveModel.SamplingChannel => SamplingChannel;

        #endregion Implementation of IDiskCurve

        [NotNull]
        public static DiskCurveModel Load([NotNull] DiskCurveInfoDto diskCurveInfoDto)
        {
            if (diskCurveInfoDto == null) throw new ArgumentNullException(nameof(diskCurveInfoDto));

            var diskCurveModel = new DiskCurveModel();
            diskCurveModel.LoadCore(diskCurveInfoDto);
            return diskCurveModel;
        }

        private void LoadCore(DiskCurveInfoDto diskCurveInfoDto)
        {
            // 添加 SamplingChannel 字段
            if (diskCurveInfoDto.Version < 1)
            {
                // The derived channel is written onto the caller's DTO before anything reads it,
                // so the SamplingChannel check further down picks it up like a stored value.
                diskCurveInfoDto.SamplingChannel = diskCurveInfoDto.TrendChartChannelInfo.GetSamplingChannelDtoAdapter();
            }

            if (diskCurveInfoDto.NormalInfo != null)
            { NormalInfo = DiskCurveNormalModel.Load(diskCurveInfoDto.NormalInfo); }
            if (diskCurveInfoDto.HistoryDataQueryInfo != null)
            { HistoryDataQueryInfo = HistoryDataQueryModel.Load(diskCurveInfoDto.HistoryDataQueryInfo); }
            if (diskCurveInfoDto.DiskCurveScaleInfo != null)
            { DiskCurveScaleInfo = DiskCurveScaleModel.Load(diskCurveInfoDto.DiskCurveScaleInfo); }
            if (diskCurveInfoDto.DisplaySettings != null)
            { DisplaySettings = DisplaySettingsWithConditionModel.Load(diskCurveInfoDto.DisplaySettings, false); }

            // 添加 SamplingChannel 字段
            if (diskCurveInfoDto.SamplingChannel != null)
            { this.SamplingChannel = new SamplingChannelData(diskCurveInfoDto.SamplingChannel); }
            else
            { this.SamplingChannel = new SamplingChannelData(); }

            // This must run after NormalInfo and SamplingChannel are assigned, because it reads
            // the sample id from one and writes into the other.
            this.SetCursorDataAreaLength();

            // The base class loads its own fields last, after every disk curve part is in place.
            base.LoadCore(diskCurveInfoDto);
        }

        // 初始化 光标数据区 的区域长度
        public void SetCursorDataAreaLength()
        {
            // LoadCore always sets SamplingChannel. Without a linked sample id the cursor area
            // keeps its saved length.
            if (!this.SamplingChannel.SampleId.HasValue) return;

            // With no project open, the null-conditional yields null and the method returns
            // without touching the cursor area, as it also does for an unknown sample id.
            var curSample = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(this.SamplingChannel.SampleId.Value);

            if (curSample == null) return;

            // A serial sample takes its length from the starting address, and a non-serial one
            // from the sum of its channels.
            if (curSample.PropertyInfo.UseSerialAddress)
            {
                this.SyncSerialCursorLength(curSample);
            }
            else
            {
                this.SyncNonSerialCursorLength(curSample);
            }
        }

        private void SyncSerialCursorLength(IDataSampleModel source)
        {
            // For example, a starting address spanning 10 words gives a 17-word cursor data area.
            this.NormalInfo.CursorDataArea.SetWordCount(source.PropertyInfo.StartingAddress.WordCount + 7);
        }

        private void SyncNonSerialCursorLength(IDataSampleModel source)
        {
            // For example, channels occupying 2, 1 and 4 words give 7, so the area becomes 14
            // words; with no channels it is 7.
            var len = source.NonSerialInfo.ChannelInfos.ToList().Sum(t => t.OccupiedWordCount);
            this.NormalInfo.CursorDataArea.SetWordCount(len + 7);
        }

        /// <summary>
        /// Fills the given DTO in place and returns that same instance.
        /// </summary>
        public DiskCurveInfoDto Save(DiskCurveInfoDto diskCurveInfoDto)
        {
            if (diskCurveInfoDto == null) throw new ArgumentNullException("canvasComponentInfoDto");

            if (NormalInfo != null)
            {
                // An existing sub-DTO is reused and written over; a new one is created only when
                // the DTO has none.
                if (diskCurveInfoDto.NormalInfo == null)
                {
                    diskCurveInfoDto.NormalInfo = new DiskCurveNormalInfoDto();
                }
                NormalInfo.Save(diskCurveInfoDto.NormalInfo);
            }

            if (HistoryDataQueryInfo != null)
            {
                if (diskCurveInfoDto.HistoryDataQueryInfo == null)
                {
                    diskCurveInfoDto.HistoryDataQueryInfo = new HistoryDataQueryInfoDto();
                }
                HistoryDataQueryInfo.Save(diskCurveInfoDto.HistoryDataQueryInfo);
            }

            if (DiskCurveScaleInfo != null)
            {
                if (diskCurveInfoDto.DiskCurveScaleInfo == null)
                {
                    diskCurveInfoDto.DiskCurveScaleInfo = new DiskCurveScaleInfoDto();
                }
                DiskCurveScaleInfo.Save(diskCurveInfoDto.DiskCurveScaleInfo);
            }

            if (DisplaySettings != null)
            {
                if (diskCurveInfoDto.DisplaySettings == null)
                {
                    diskCurveInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(diskCurveInfoDto.DisplaySettings);
            }

            // 添加 SamplingChannel 字段
            if (this.SamplingChannel != null)
            {
                if (diskCurveInfoDto.SamplingChannel == null)
                {
                    diskCurveInfoDto.SamplingChannel = new SamplingChannelDto();
                }
                // The sampling channel DTO is replaced by the object SaveTo returns, rather than
                // filled in place like the other parts.
                diskCurveInfoDto.SamplingChannel = this.SamplingChannel.SaveTo();
            }

            // Version 1 tells a later LoadCore that the sampling channel is already stored, so the
            // upgrade from TrendChartChannelInfo is skipped.
            diskCurveInfoDto.Version = 1;

            // The base class writes its common fields after the disk curve parts.
            base.Save(diskCurveInfoDto);

            return diskCurveInfoDto;
        }
    }
}
