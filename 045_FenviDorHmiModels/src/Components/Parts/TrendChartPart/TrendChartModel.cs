/*
 * Holds a trend chart component's settings as child models and converts them to and from a
 * TrendChartInfoDto. Load rejects a null DTO. LoadCore then upgrades the DTO in place, step by
 * step, according to its Version. Next it builds each child model from the DTO sections that are
 * present, moves the cursor settings into the cursor window model for old data, and sizes the
 * cursor data area from the linked data sample. The base class loads its own part last. Save
 * writes each non-null child back into the DTO, creating missing sections, then stamps Version 8
 * so a later load skips every upgrade step.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    [Serializable]
    public class TrendChartModel : ComponentBaseModel, ITrendChartModel
    {
        #region Constants

        public override GraphicType GraphicType => GraphicTypes.TrendChart;

        #endregion

        /// <summary>
        /// Position is taken from the display settings, so DisplaySettings must be loaded before
        /// Position is read; a DTO without a DisplaySettings section leaves it null.
        /// </summary>
        public override IGraphicPosition Position => DisplaySettings.Position;

        #region Properties

        public TrendChartNormalModel TrendChartNormalInfo { get; set; }

        public TrendChartChannelModel TrendChartChannelInfo { get; set; }

        /// <summary>
        /// Built from the DTO's HistoryDataQueryInfo section, which the upgrade steps in LoadCore
        /// create or extend for older data before it is loaded.
        /// </summary>
        public HistoryDataQueryModel HistoryDataQueryInfo { get; set; }
        public TrendChartScaleModel TrendChartScaleInfo { get; set; }
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// 光标和数据区域设置
        /// </summary>
        public TrendChartCursorWindowModel TrendChartCursorWindow { get; set; }

        /// <summary>
        /// 采样通道参数模型
        /// </summary>
        public SamplingChannelData SamplingChannel { get; set; }

        /// <summary>
        /// These explicit implementations return the same concrete instances typed as their
        /// interfaces, so assigning a concrete property also changes what the interface view
        /// returns.
        /// </summary>
        ITrendChartNormalModel ITrendChartModel.TrendChartNormalInfo => TrendChartNormalInfo;
        ITrendChartChannelModel ITrendChartModel.TrendChartChannelInfo => TrendChartChannelInfo;
        IHistoryDataQueryModel ITrendChartModel.HistoryDataQueryInfo => HistoryDataQueryInfo;
        IDisplaySettingsWithConditionModel ITrendChartModel.DisplaySettings => DisplaySettings;
        ITrendChartScaleModel ITrendChartModel.TrendChartScaleInfo => TrendChartScaleInfo;
        ISamplingChannel ITrendChartModel.SamplingChannel => SamplingChannel;
        ITrendChartCursorWindowModel ITrendChartModel.TrendChartCursorWindowModel => TrendChartCursorWindow;

        #endregion

        #region Save & Load

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="trendChartInfoDto"></param>
        [NotNull]
        public static TrendChartModel Load(TrendChartInfoDto trendChartInfoDto)
        {
            // A null DTO is rejected here because LoadCore reads and rewrites its sections without
            // checking for null.
            if (trendChartInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartInfoDto));
            }

            // A fresh model is filled by LoadCore, which also changes the passed DTO in place
            // during the upgrade steps.
            TrendChartModel model = new TrendChartModel();
            model.LoadCore(trendChartInfoDto);
            return model;
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="trendChartInfoDto"></param>
        private void LoadCore(TrendChartInfoDto trendChartInfoDto)
        {
            #region [v1-v2]:历史数据和查询方式配置整合

            // Data below version 1 keeps its query settings in TrendChartQueryInfo. They are
            // copied into a new HistoryDataQueryInfo section, and the later CSV and PDF steps
            // expect that section to exist.
            if (trendChartInfoDto.Version < 1)
            {
                trendChartInfoDto.HistoryDataQueryInfo = new HistoryDataQueryInfoDto
                {
                    EnableSearch = trendChartInfoDto.TrendChartQueryInfo.IsUseQuery,
                    SearchTriggerAddress = trendChartInfoDto.TrendChartQueryInfo.QueryTrigger,
                    SearchRegisterAddress = trendChartInfoDto.TrendChartQueryInfo.QueryRegister,
                };

                // Query types map one to one onto search types, and only register control also
                // carries RegisterControlMode over as the register address; any other value leaves
                // SearchType unset by this step.
                switch (trendChartInfoDto.TrendChartQueryInfo.QueryType)
                {
                    case TrendChartQueryTypeDto.Time:   // 按时间段查询： 按时间段查询的历史数据  
                        trendChartInfoDto.HistoryDataQueryInfo.SearchType = SearchTypeDto.Time;
                        break;
                    case TrendChartQueryTypeDto.Order:    // 按周期查询：按周期查询的历史数据
                        trendChartInfoDto.HistoryDataQueryInfo.SearchType = SearchTypeDto.Order;
                        break;
                    case TrendChartQueryTypeDto.RegisterControl: // 按地址切换查询：按地址切换计算查询
                        trendChartInfoDto.HistoryDataQueryInfo.SearchType = SearchTypeDto.Register;
                        trendChartInfoDto.HistoryDataQueryInfo.RegisterAddress = trendChartInfoDto.TrendChartQueryInfo.RegisterControlMode;
                        break;
                }
            }

            #endregion

            #region [v2-v3]: 历史数据记录导出CSV

            // CSV export settings are added for data below version 2 only when none are present,
            // so existing export settings are kept.
            if (trendChartInfoDto.Version < 2 && trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo == null)
            {
                // Each address starts from the bit or word address helpers, and the file name
                // address is a hidden string of 4 * 4 = 16 words.
                trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo = new ExportCSVInfoDto
                {
                    TriggerRegisterAddress = AddressInfoDto.GetBitAddress(),
                    RegisterLocationAddress = AddressInfoDto.GetWordAddress(),
                    SubDirectory = "CSV_EVENT",
                    CustomFileNameAddress = new AddressInfoDto
                    {
                        DataType = DataTypeDto.String,
                        DataTypeIsVisible = false,
                        WordCount = 4 * 4   // 导出CSV文件名称包含时间
                    },
                    ExportProgressAddress = AddressInfoDto.GetWordAddress(),
                    SubDirectoryAddress = AddressInfoDto.GetWordAddress()
                };
                // 自定义目录，长度默认使用自定义文件的长度
                trendChartInfoDto.HistoryDataQueryInfo.ExportCSVInfo.SubDirectoryAddress.WordCount = 4 * 4;
            }

            #endregion

            #region [v3-v4]:采样通道参数整合到数据下载采样配置中

            // [v4d4523+]将采样通道的配置文件统一到数据下载采样配置中
            if (trendChartInfoDto.Version < 4)
            {
                // For data below version 4, the sampling channel settings are derived from the
                // trend chart channel info through its adapter and replace any existing
                // SamplingChannel section.
                trendChartInfoDto.SamplingChannel =
                    trendChartInfoDto.TrendChartChannelInfo.GetSamplingChannelDtoAdapter();
            }

            #endregion

            #region [v4-v5]:采样通道配置中的量程采用数值和地址类型转换(从经典采样升级时，采样量程的下限和上限为变量，重新升级为数据下载采样时不支持变量，需要进行转换)

            // Range bounds marked as constants drop any leftover variable reference so that only
            // the numeric value remains. For example, a MaxValue of type Constant with a Variable
            // set ends with Variable null; bounds of any other type are left untouched.
            if (trendChartInfoDto.Version < 5)
            {
                // This loop relies on SamplingChannel and its Configures being non-null at this
                // point.
                foreach (SamplingChannelConfigureDto dto in trendChartInfoDto.SamplingChannel.Configures)
                {
                    var minimum = dto.ChannelSetting?.MinValue;
                    if (minimum != null && minimum.VariableType == VariableTypeDto.Constant &&
                        minimum.Variable != null)
                    {
                        minimum.Variable = null;
                    }

                    var maximum = dto.ChannelSetting?.MaxValue;
                    if (maximum != null && maximum.VariableType == VariableTypeDto.Constant &&
                        maximum.Variable != null)
                    {
                        maximum.Variable = null;
                    }
                }
            }

            #endregion

            #region [v5-v6]:趋势图添加导出PDF配置信息

            // PDF export settings are added the same way as the CSV ones, for data below version 6
            // that lacks them, again with a 16-word hidden string file name address.
            if (trendChartInfoDto.Version < 6 && trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo == null)
            {
                trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo = new ExportPDFInfoDto
                {
                    TriggerRegisterAddressPDF = AddressInfoDto.GetBitAddress(),
                    RegisterLocationAddressPDF = AddressInfoDto.GetWordAddress(),
                    SubDirectoryPDF = "PDF_EVENT",
                    CustomFileNameAddressPDF = new AddressInfoDto
                    {
                        DataType = DataTypeDto.String,
                        DataTypeIsVisible = false,
                        WordCount = 4 * 4   // 导出CSV文件名称包含时间
                    },
                    ExportProgressAddressPDF = AddressInfoDto.GetWordAddress(),
                    SubDirectoryAddressPDF = AddressInfoDto.GetWordAddress(),
                };


                // The PDF subdirectory address gets the same 16-word length as the file name
                // address.
                trendChartInfoDto.HistoryDataQueryInfo.ExportPDFInfo.SubDirectoryAddressPDF.WordCount = 4 * 4;
            }

            #endregion

            // Child models are built only for the sections present in the DTO. A missing section
            // leaves its property null, and Save then skips it.
            if (trendChartInfoDto.TrendChartNormalInfo != null)
            {
                TrendChartNormalInfo = TrendChartNormalModel.Load(trendChartInfoDto.TrendChartNormalInfo);
            }

            if (trendChartInfoDto.HistoryDataQueryInfo != null)
            {
                HistoryDataQueryInfo = HistoryDataQueryModel.Load(trendChartInfoDto.HistoryDataQueryInfo);
            }

            if (trendChartInfoDto.TrendChartScaleInfo != null)
            {
                TrendChartScaleInfo = TrendChartScaleModel.Load(trendChartInfoDto.TrendChartScaleInfo);
            }

            if (trendChartInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(trendChartInfoDto.DisplaySettings, false);
            }

            // Unlike the other sections, SamplingChannel is never left null: a missing section
            // yields an empty SamplingChannelData, which SetCursorDataAreaLength relies on when it
            // reads SampleId.
            if (trendChartInfoDto.SamplingChannel != null)
            {
                SamplingChannel = new SamplingChannelData(trendChartInfoDto.SamplingChannel);
            }
            else
            {
                SamplingChannel = new SamplingChannelData();
            }

            #region [v7-v8]:光标功能整合

            // A stored cursor window section is used as it is. Otherwise, data below version 7
            // builds one from the cursor fields held by TrendChartNormalInfo, while version 7 or
            // later data without the section leaves TrendChartCursorWindow null.
            if (trendChartInfoDto.TrendChartCursorWindowInfo != null)
            {
                TrendChartCursorWindow = TrendChartCursorWindowModel.Load(trendChartInfoDto.TrendChartCursorWindowInfo);
            }
            else
            {
                if (trendChartInfoDto.Version < 7)
                {
                    if (trendChartInfoDto.TrendChartCursorWindowInfo == null)
                    {
                        trendChartInfoDto.TrendChartCursorWindowInfo = new TrendChartCursorWindowDto();
                    }

                    // The cursor fields are copied into the DTO section first, so Save writes the
                    // new section back. Visibility and the data area are copied only when present;
                    // otherwise the new section keeps its own values.
                    trendChartInfoDto.TrendChartCursorWindowInfo.IsUseCursor = trendChartInfoDto.TrendChartNormalInfo.IsUseCursor;

                    // 仅当升级前有光标属性时，才进行升级
                    if (trendChartInfoDto.TrendChartNormalInfo.CursorVisibility != null)
                    {
                        trendChartInfoDto.TrendChartCursorWindowInfo.CursorVisibility = trendChartInfoDto.TrendChartNormalInfo.CursorVisibility;
                    }

                    trendChartInfoDto.TrendChartCursorWindowInfo.CursorColor = trendChartInfoDto.TrendChartNormalInfo.CursorColor;

                    if (trendChartInfoDto.TrendChartNormalInfo.CursorDataArea != null)
                    {
                        trendChartInfoDto.TrendChartCursorWindowInfo.CursorDataArea =
                            trendChartInfoDto.TrendChartNormalInfo.CursorDataArea;
                    }

                    // 光标区域 升级处理
                    if (TrendChartCursorWindow == null)
                    {
                        // The model is loaded from the section just filled, then given the same
                        // cursor fields again, this time read from the loaded TrendChartNormalInfo
                        // model.
                        TrendChartCursorWindow = TrendChartCursorWindowModel.Load(trendChartInfoDto.TrendChartCursorWindowInfo);
                    }

                    TrendChartCursorWindow.IsUseCursor = TrendChartNormalInfo.IsUseCursor;

                    // 仅当升级前有光标属性时，才进行升级
                    if (trendChartInfoDto.TrendChartNormalInfo.CursorVisibility != null)
                    {
                        TrendChartCursorWindow.CursorVisibility = TrendChartNormalInfo.CursorVisibility;
                    }

                    TrendChartCursorWindow.CursorColor = TrendChartNormalInfo.CursorColor;

                    if (TrendChartNormalInfo.CursorDataArea != null)
                    {
                        TrendChartCursorWindow.CursorDataArea = TrendChartNormalInfo.CursorDataArea;
                    }
                }
            }

            #endregion

            // This call must follow the assignment of SamplingChannel and TrendChartCursorWindow
            // because it reads both; base.LoadCore comes last.
            SetCursorDataAreaLength();
            base.LoadCore(trendChartInfoDto);
        }

        #region [v2440d4-v2440e]:解决采集区域(光标与数据混合显示区域)地址长度计算问题

        /// <summary>
        /// For serial sampling, the cursor data area spans the sample's starting address word count
        /// plus 7; a 10-word starting address, for example, gives 17 words. Nothing changes when
        /// there is no cursor window or data area.
        /// </summary>
        private void SyncSerialCursorLength(IDataSampleModel source)
        {
            if (TrendChartCursorWindow != null && TrendChartCursorWindow.CursorDataArea != null)
            {
                TrendChartCursorWindow.CursorDataArea.SetWordCount(source.PropertyInfo.StartingAddress.WordCount + 7);
            }
        }

        private void SyncNonSerialCursorLength(IDataSampleModel source)
        {
            // For non-serial sampling, the words occupied by each channel are summed. Channels of
            // 2, 2 and 4 words give 8, so the data area becomes 15 words; an empty channel list
            // gives a length of 7.
            var list = source.NonSerialInfo.ChannelInfos.ToList();

            int length = list.Sum(t => t.OccupiedWordCount);


            if (TrendChartCursorWindow != null && TrendChartCursorWindow.CursorDataArea != null)
            {
                TrendChartCursorWindow.CursorDataArea.SetWordCount(length + 7);
            }
        }

        /// <summary>
        /// Public so that the cursor data area can also be resized outside loading. It reads
        /// SampleId, so SamplingChannel must not be null.
        /// </summary>
        public void SetCursorDataAreaLength()
        {
            // Without a linked sample there is nothing to size from, so the stored length is kept.
            if (!SamplingChannel.SampleId.HasValue)
            {
                return;
            }

            // The sample is looked up through the current project. When no project is open or the
            // id is unknown, the result is null and the length stays unchanged.
            var dataSampleInfo =
                HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(SamplingChannel.SampleId.Value);
            if (dataSampleInfo == null)
            {
                return;
            }

            // The sample's serial-address flag decides which rule computes the length.
            if (dataSampleInfo.PropertyInfo.UseSerialAddress)
            {
                SyncSerialCursorLength(dataSampleInfo);
            }
            else
            {
                SyncNonSerialCursorLength(dataSampleInfo);
            }
        }
        #endregion

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="trendChartInfoDto"></param>
        public TrendChartInfoDto Save(TrendChartInfoDto trendChartInfoDto)
        {
            // Writes into the caller's DTO and returns that same object; a null target is
            // rejected.
            if (trendChartInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartInfoDto));
            }

            // Each non-null child saves into its DTO section, which is created when absent. A null
            // child leaves the existing section as it is.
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
                    trendChartInfoDto.HistoryDataQueryInfo = new HistoryDataQueryInfoDto();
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

                // The sampling channel is handled differently: SaveTo returns a new DTO that
                // replaces the whole section instead of filling the existing one.
                trendChartInfoDto.SamplingChannel = SamplingChannel.SaveTo();
            }

            if (TrendChartCursorWindow != null)
            {
                if (trendChartInfoDto.TrendChartCursorWindowInfo == null)
                {
                    trendChartInfoDto.TrendChartCursorWindowInfo = new TrendChartCursorWindowDto();
                }

                TrendChartCursorWindow.Save(trendChartInfoDto.TrendChartCursorWindowInfo);
            }


            // Stamping version 8 marks the DTO as current, so loading it again skips every upgrade
            // step in LoadCore.
            trendChartInfoDto.Version = 8;

            // The base data is saved into the same DTO after the trend chart sections.
            base.Save(trendChartInfoDto);
            return trendChartInfoDto;
        }

        #endregion Save & Load
    }
}
