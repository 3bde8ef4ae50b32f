/*
 * Holds the settings of a history data display part and converts them to and from
 * HistoryDataNormalInfoDto. Load rejects a null DTO, then LoadCore first upgrades the DTO in place
 * through cumulative version steps. Those steps fill defaults, size the column-hide address, take
 * EachPipeNum from the current project's data sample and fold the flat browse fields into a
 * BrowseMode DTO. LoadCore then copies the fields onto the model and converts the nested fonts,
 * addresses and table columns. Save writes the model back and stamps Version 9, so a DTO it wrote
 * skips every upgrade step on the next load. The explicit interface members expose the same
 * objects through IHistoryDataNormalModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /*
     * 数据历史区，功能很相似于配方.
     */
    [Serializable]
    public class HistoryDataNormalModel : ModelBaseModel, IHistoryDataNormalModel
    {
        // 主属性
        public bool IsUseScrollBar { get; set; }
        public int ScrollBarWidth { get; set; }
        public bool IsUseDelimitScreen { get; set; }
        public AddressModel PauseAddress { get; set; }
        public bool IsRefresh { get; set; }
        public int DisplayLanguage { get; set; }
        public bool IsUseDisplayTitle { get; set; }
        public bool IsUseFontFit { get; set; }
        public Dictionary<int, FontModel> TitleFontCollection { get; set; }
        public Dictionary<int, FontModel> TableFontCollection { get; set; }
        public HistoryDataSortOrder HistoryDataSortOrder { get; set; }
        public List<HistoryDataTableModel> HistoryDataTableCollection { get; set; }
        public HistoryDataDateFormat HistoryDataDateFormat { get; set; }
        public HistoryDataDateTimeSplit HistoryDataDateTimeSplit { get; set; }
        public HistoryDataTimeFormat HistoryDataTimeFormat { get; set; }
        public bool DisplayFourDigitYear { get; set; }
        public int RowSpace { get; set; }
        public int ColumnSpace { get; set; }
        public bool IsUnicode { get; set; }
        public bool IsHighLowChange { get; set; }
        public AddressModel BrowserAddress { get; set; }
        public AddressModel ColumnHiddenAddress { get; set; }
        public int AutoRecoverTime { get; set; }
        public Guid DataSourceId { get; set; }
        public bool IsUseLable { get; set; }
        public bool UseBrowserReg { get; set; }
        public bool UseHiddenReg { get; set; }
        public bool UseCommonWidth { get; set; }
        public int EachPipeNum { get; set; }
        public BrowseModeData BrowseMode { get; set; }
        public bool IsGbExchangedHighAndLowBit { get; set; }

        /// <summary>
        /// These explicit members hand back the model's own AddressModel instances typed as
        /// IWritableAddress, so a null model address comes back as null.
        /// </summary>
        IWritableAddress IHistoryDataNormalModel.PauseAddress { get { return PauseAddress; } }
        IWritableAddress IHistoryDataNormalModel.BrowserAddress { get { return BrowserAddress; } }
        IWritableAddress IHistoryDataNormalModel.ColumnHiddenAddress { get { return ColumnHiddenAddress; } }

        /// <summary>
        /// Returns the model's list object itself, not a copy, so later edits to the list are
        /// visible through the interface, and a null list yields null.
        /// </summary>
        IEnumerable<IHistoryDataTableModel> IHistoryDataNormalModel.HistoryDataTableCollection { get { return HistoryDataTableCollection; } }

        IBrowseMode IHistoryDataNormalModel.BrowseMode { get { return BrowseMode; } }

        /// <summary>
        /// 从Dto加载.
        /// </summary>
        /// <param name="historyDataNormalInfoDto">数据区Dto.</param>
        /// <returns>HistoryDataNormalModel.</returns>
        [NotNull]
        public static HistoryDataNormalModel Load(HistoryDataNormalInfoDto historyDataNormalInfoDto)
        {
            if (historyDataNormalInfoDto == null)
            {
                throw new ArgumentNullException("historyDataNormalInfoDto");
            }

            // LoadCore is private, so this factory is the only way a model is filled from a DTO.
            var model = new HistoryDataNormalModel();
            model.LoadCore(historyDataNormalInfoDto);
            return model;
        }

        /// <summary>
        /// 加载.
        /// </summary>
        /// <param name="historyDataNormalInfoDto"></param>
        private void LoadCore(HistoryDataNormalInfoDto historyDataNormalInfoDto)
        {
            // Version转换.
            if (historyDataNormalInfoDto.Version < 1)
            {
                // The upgrade steps are cumulative: a version 0 DTO passes through every step in
                // order. This step disables the browse register and gives it a default word
                // address from AddressInfoDto.GetWordAddress. The steps write into the caller's
                // DTO, so it stays changed after Load returns.
                historyDataNormalInfoDto.UseBrowserReg = false;
                historyDataNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }
            if (historyDataNormalInfoDto.Version < 2)
            {
                historyDataNormalInfoDto.UseHiddenReg = false;
                historyDataNormalInfoDto.ColumnHiddenAddress = AddressInfoDto.GetWordAddress();
            }
            if (historyDataNormalInfoDto.Version < 3)
            {
                historyDataNormalInfoDto.IsRefresh = false;
                // Versions below 3 get refresh off and an AutoRecoverTime of 15.
                historyDataNormalInfoDto.AutoRecoverTime = 15;
            }
            if (historyDataNormalInfoDto.Version < 4)
            {
                // With no current project, the services are null and the word-count resize below
                // is skipped. The same happens when the hide register is off or has no address.
                var fsServiceContainer = HmiServices.ProjectService.CurrentProject?.Services;
                if (historyDataNormalInfoDto.UseHiddenReg && fsServiceContainer != null && historyDataNormalInfoDto.ColumnHiddenAddress != null)
                {
                    IWritableAddress address;
                    // A plain address is loaded directly. A label address is resolved through the
                    // project's label list, where First throws InvalidOperationException if no
                    // label has the stored id.
                    if (!historyDataNormalInfoDto.ColumnHiddenAddress.IsLabelAddress)
                    {
                        address = AddressModel.Load(historyDataNormalInfoDto.ColumnHiddenAddress);
                    }
                    else
                    {
                        address = fsServiceContainer.AddressLabelService.Labels
                            .First(t => t.Id == historyDataNormalInfoDto.ColumnHiddenAddress.AddressLabelId).Address;
                    }

                    // The register width decides how many columns one word can flag: 16 bits for a
                    // Word register, otherwise 32.
                    int wordWidth = AddressHelper.GetRegister(address, fsServiceContainer.DeviceService).AddressWidth == AddressWidthType.Word ? 16 : 32;
                    // Ceiling division of the DTO's column count by the bit width. For example, 20
                    // columns at width 16 give 20 % 16 = 4, so 20 / 16 + 1 = 2 words. 32 columns
                    // give exactly 2 words, and 0 columns give 0. The count is taken from the DTO,
                    // before the row-number column is added to the model below.
                    int wordWidthCount = (historyDataNormalInfoDto.HistoryDataTableCollection.Count % wordWidth == 0) ? historyDataNormalInfoDto.HistoryDataTableCollection.Count / wordWidth : historyDataNormalInfoDto.HistoryDataTableCollection.Count / wordWidth + 1;
                    historyDataNormalInfoDto.ColumnHiddenAddress.WordCount = wordWidthCount;
                }
            }
            if (historyDataNormalInfoDto.Version < 5)
            {
                historyDataNormalInfoDto.UseCommonWidth = false;
            }
            if (historyDataNormalInfoDto.Version < 6)  // 5 -> 6 添加EachPipeNum属性
            {
                if (HmiServices.ProjectService.CurrentProject != null)
                {
                    var dataSample = HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(historyDataNormalInfoDto.DataSourceId);
                    // If no data sample matches DataSourceId, EachPipeNum is 1. Otherwise it comes
                    // from the channel config when the sample uses serial addresses, and from the
                    // non-serial info when it does not.
                    historyDataNormalInfoDto.EachPipeNum = dataSample == null ? 1 : dataSample.PropertyInfo.UseSerialAddress ? dataSample.ChannelConfigInfo.EachPipeNum : dataSample.NonSerialInfo.EachPipeNum;
                }
                else
                {
                    // When no project is open the sample cannot be looked up, so the value falls
                    // back to 1.
                    historyDataNormalInfoDto.EachPipeNum = 1;
                }
            }
            if (historyDataNormalInfoDto.Version < 7) // 6 -> 7 添加IsGbExchangedHighAndLowBit属性
            {
                historyDataNormalInfoDto.IsGbExchangedHighAndLowBit = false;
            }
            if (historyDataNormalInfoDto.Version < 8)
            {
                #region BrowseMode
                // Versions below 8 get a BrowseMode DTO built from the older flat scroll,
                // delimit-screen, browse-register and hide-register fields, with a final false
                // argument. The earlier steps have already set defaults for the addresses it
                // receives. From here on, the browse settings reach the model only through
                // BrowseMode at the end of LoadCore.
                historyDataNormalInfoDto.BrowseMode = 
                    BrowseModeDtoExtension.GetBrowseModeData(
                        historyDataNormalInfoDto.IsUseScrollBar, 
                        historyDataNormalInfoDto.ScrollBarWidth, 
                        historyDataNormalInfoDto.IsUseDelimitScreen, 
                        historyDataNormalInfoDto.UseBrowserReg, 
                        historyDataNormalInfoDto.BrowserAddress, 
                        historyDataNormalInfoDto.UseHiddenReg, 
                        historyDataNormalInfoDto.ColumnHiddenAddress,
                        false);
                #endregion
            }
            

            EachPipeNum = historyDataNormalInfoDto.EachPipeNum;

            DataSourceId = historyDataNormalInfoDto.DataSourceId;
            // A missing pause address leaves PauseAddress null. Save then leaves the DTO's own
            // pause address untouched.
            if (historyDataNormalInfoDto.PauseAddress != null)
            {
                PauseAddress = AddressModel.Load(historyDataNormalInfoDto.PauseAddress);
            }
            DisplayLanguage = historyDataNormalInfoDto.DisplayLanguage;
            IsUseDisplayTitle = historyDataNormalInfoDto.IsUseDisplayTitle;
            IsUseLable = historyDataNormalInfoDto.IsUseLable;
            IsUseFontFit = historyDataNormalInfoDto.IsUseFontFit;
            // Each font entry is converted with FontModel.Load and keeps its key. A null
            // collection in the DTO leaves the model property null.
            if (historyDataNormalInfoDto.TitleFontCollection != null)
            {
                TitleFontCollection =
                    historyDataNormalInfoDto.TitleFontCollection.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
            }
            if (historyDataNormalInfoDto.TableFontCollection != null)
            {
                TableFontCollection =
                    historyDataNormalInfoDto.TableFontCollection.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
            }
            HistoryDataSortOrder = historyDataNormalInfoDto.HistoryDataSortOrder.FromDto();
            if (historyDataNormalInfoDto.HistoryDataTableCollection != null)
            {
                // Each column goes through HistoryDataTableModel.Load, which applies that column's
                // own version upgrade.
                HistoryDataTableCollection = historyDataNormalInfoDto.HistoryDataTableCollection.Select(HistoryDataTableModel.Load).ToList();

                // 数据区增加第一列为行号
                if (historyDataNormalInfoDto.Version < 9)
                {
                    // DTOs below version 9 get a row-number column inserted at index 0. Its text
                    // comes from a resource string used both as its title under key 1 and as its
                    // default channel text, with a blue font colour. This happens only when the
                    // DTO has a column list. Because Save stamps version 9, the column is not
                    // added a second time on a later load.
                    var rowNo = StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}");
                    var rowNoTable = new HistoryDataTableInfoDto
                    {
                        HistoryDataTableType = HistoryDataTableTypesDto.RowNo,
                        TitleDescribeCollection = new Dictionary<int, string> { { 1, rowNo } },
                        DefaultChannelString = rowNo,
                        FontColor = "#0000FF"
                    };
                    var historyDataTableModel = HistoryDataTableModel.Load(rowNoTable);
                    // The inserted column starts with IsUse false.
                    historyDataTableModel.IsUse = false;
                    HistoryDataTableCollection.Insert(0, historyDataTableModel);
                }
            }
            HistoryDataDateFormat = historyDataNormalInfoDto.HistoryDataDateFormat.FromDto();
            HistoryDataDateTimeSplit = historyDataNormalInfoDto.HistoryDataDateTimeSplit.FromDto();
            HistoryDataTimeFormat = historyDataNormalInfoDto.HistoryDataTimeFormat.FromDto();
            DisplayFourDigitYear = historyDataNormalInfoDto.DisplayFourDigitYear;
            RowSpace = historyDataNormalInfoDto.RowSpace;
            ColumnSpace = historyDataNormalInfoDto.ColumnSpace;
            IsUnicode = historyDataNormalInfoDto.IsUnicode;
            IsHighLowChange = historyDataNormalInfoDto.IsHighLowChange;
            IsRefresh = historyDataNormalInfoDto.IsRefresh;
            AutoRecoverTime = historyDataNormalInfoDto.AutoRecoverTime;
            IsGbExchangedHighAndLowBit = historyDataNormalInfoDto.IsGbExchangedHighAndLowBit;
            UseCommonWidth = historyDataNormalInfoDto.UseCommonWidth;
            // BrowseMode is built from the DTO's browse mode, which the version 8 step provides
            // for older DTOs.
            BrowseMode = new BrowseModeData(historyDataNormalInfoDto.BrowseMode);
        }

        /// <summary>
        /// 保存至Dto.
        /// </summary>
        /// <param name="historyDataNormalInfoDto">数据区Dto.</param>
        public void Save(HistoryDataNormalInfoDto historyDataNormalInfoDto)
        {
            if (historyDataNormalInfoDto == null)
            {
                throw new ArgumentNullException("historyDataNormalInfoDto");
            }
            historyDataNormalInfoDto.DataSourceId = DataSourceId;
            // The pause address is written into the DTO's existing address object, or into a new
            // one when the DTO has none. A null model address leaves the DTO unchanged.
            if (PauseAddress != null)
            {
                if (historyDataNormalInfoDto.PauseAddress == null)
                {
                    historyDataNormalInfoDto.PauseAddress = new AddressInfoDto();
                }
                PauseAddress.Save(historyDataNormalInfoDto.PauseAddress);
            }
            historyDataNormalInfoDto.DisplayLanguage = DisplayLanguage;
            historyDataNormalInfoDto.IsUseDisplayTitle = IsUseDisplayTitle;
            historyDataNormalInfoDto.IsUseLable = IsUseLable;
            historyDataNormalInfoDto.IsUseFontFit = IsUseFontFit;
            if (TitleFontCollection != null)
            {
                // Null model collections are skipped here and for tables below, so the DTO keeps
                // whatever values it already held for them.
                historyDataNormalInfoDto.TitleFontCollection = TitleFontCollection.ToDictionary(t => t.Key, t => t.Value.Save());
            }
            if (TableFontCollection != null)
            {
                historyDataNormalInfoDto.TableFontCollection = TableFontCollection.ToDictionary(t => t.Key, t => t.Value.Save());
            }
            historyDataNormalInfoDto.HistoryDataSortOrder = HistoryDataSortOrder.ToDto();
            if (HistoryDataTableCollection != null)
            {
                // Every column gets a fresh DTO, and each column's Save stamps that DTO with its
                // own version 1.
                historyDataNormalInfoDto.HistoryDataTableCollection =
                    HistoryDataTableCollection.Select(t =>
                                                                          {
                                                                              var d = new HistoryDataTableInfoDto();
                                                                              t.Save(d);
                                                                              return d;
                                                                          }).ToList();
            }
            historyDataNormalInfoDto.HistoryDataDateFormat = HistoryDataDateFormat.ToDto();
            historyDataNormalInfoDto.HistoryDataDateTimeSplit = HistoryDataDateTimeSplit.ToDto();
            historyDataNormalInfoDto.HistoryDataTimeFormat = HistoryDataTimeFormat.ToDto();
            historyDataNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;
            historyDataNormalInfoDto.RowSpace = RowSpace;
            historyDataNormalInfoDto.ColumnSpace = ColumnSpace;
            historyDataNormalInfoDto.IsUnicode = IsUnicode;
            historyDataNormalInfoDto.IsHighLowChange = IsHighLowChange;
            historyDataNormalInfoDto.IsRefresh = IsRefresh;
            historyDataNormalInfoDto.AutoRecoverTime = AutoRecoverTime;
            historyDataNormalInfoDto.UseCommonWidth = UseCommonWidth;
            historyDataNormalInfoDto.EachPipeNum = EachPipeNum;
            historyDataNormalInfoDto.IsGbExchangedHighAndLowBit = IsGbExchangedHighAndLowBit;
            if (BrowseMode != null)
            {
                if (historyDataNormalInfoDto.BrowseMode == null)
                {
                    historyDataNormalInfoDto.BrowseMode = new BrowseModeDto();
                }
                // The DTO's browse mode is replaced by the object BrowseMode.SaveTo returns.
                historyDataNormalInfoDto.BrowseMode = BrowseMode.SaveTo();
            }
            // Version 9 equals the highest step LoadCore checks (< 9), so a reload runs no
            // upgrade. Adding a new upgrade step requires raising this number to match.
            historyDataNormalInfoDto.Version = 9;
        }
    }
}
