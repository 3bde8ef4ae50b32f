/*
 * Holds the editable settings of an operation-log part and converts them to and from
 * OperateLogNormalInfoDto. Load runs LoadCore, which first upgrades an older dto in place
 * according to its Version and then copies each setting into the model, turning nested dtos into
 * font, table-row and browse-mode models. Save writes the settings back, saves each row into a new
 * row dto and stamps Version 5, so a saved dto passes through none of the upgrade steps when it is
 * loaded again. The explicit interface members expose the address, the rows and the browse mode to
 * checkers and providers as interface types.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

using Csla;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal
{
    /// <summary>
    /// OperateLogNormalModel
    /// </summary>
    [Serializable]
    public class OperateLogNormalModel : ModelBaseModel, IOperateLogNormalModel
    {

        /// <summary>
        /// 是否启用滚动条
        /// </summary>
        public bool IsUseScrollBar { get; set; }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// true：划屏翻页方式
        /// false:光标移动方式
        /// </summary>
        public bool IsUseDelimitScreen { get; set; }

        /// <summary>
        ///  默认模式下语言类别 0：中文 1：英文 2：其他语言
        /// </summary>
        public int DisplayLanguage { get; set; }

        ///<summary>
        /// 是否使用显示标题
        ///</summary>
        public bool IsUseDisplayTitle { get; set; }

        /// <summary>
        /// true:使用标签 false:使用文本库
        /// </summary>
        public bool IsUseLable { get; set; }

        /// <summary>
        /// 是否使用字体自适应
        /// </summary>
        public bool IsUseFontFit { get; set; }

        /// <summary>
        /// 表格字体集合
        /// </summary>
        public Dictionary<int, FontModel> TableFontCollection { get; set; }

        /// <summary>
        /// 标题字体集合
        /// </summary>
        public Dictionary<int, FontModel> TitleFontCollection { get; set; }

        /// <summary>
        /// 排序方式
        /// </summary>
        public SortOrder SortOrder { get; set; }

        /// <summary>
        /// 动态调整宽度
        /// </summary>
        public bool DynamicAdjustColumnWidth { get; set; }

        /// <summary>
        /// 操作日志的内容集合
        /// </summary>
        public List<OperateLogTableModel> TableCollection { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        public DateFormat DateFormat { get; set; }

        /// <summary>
        /// 日期分隔符
        /// </summary>
        public DateTimeSplit DateTimeSplit { get; set; }

        /// <summary>
        /// 时间格式
        /// </summary>
        public TimeFormat TimeFormat { get; set; }

        /// <summary>
        /// 是否展示四位数年份
        /// </summary>
        public bool DisplayFourDigitYear { get; set; }

        /// <summary>
        /// 行间距
        /// </summary>
        public int RowSpace { get; set; }

        /// <summary>
        /// 列间距
        /// </summary>
        public int ColumnSpace { get; set; }
        /// <summary>
        /// 翻页寄存器
        /// </summary>
        public AddressModel BrowserAddress { get; set; }

        /// <summary>
        /// 使用显示翻页
        /// </summary>
        public bool UseBrowserReg { get; set; }

        /// <summary>
        /// 翻页浏览
        /// </summary>
        public BrowseModeData BrowseMode { get; set; }

        
        #region 接口实现

        IWritableAddress IOperateLogNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        /// <summary>
        /// Exposes the row list as IEnumerable, so callers such as the checker and the location
        /// manager can enumerate rows but cannot add or remove them through the interface.
        /// </summary>
        IEnumerable<IOperateLogTableModel> IOperateLogNormalModel.TableCollection
        {
            get { return TableCollection; }
        }

        IBrowseMode IOperateLogNormalModel.BrowseMode
        {
            get { return BrowseMode; }
        }

        #endregion

        /// <summary>
        /// 加载方法
        /// </summary>
        [NotNull]
        public static OperateLogNormalModel Load(OperateLogNormalInfoDto operateLogNormalInfoDto)
        {
            if (operateLogNormalInfoDto == null) throw new ArgumentNullException("operateLogNormalInfoDto");
            var result = new OperateLogNormalModel();
            result.LoadCore(operateLogNormalInfoDto);
            return result;
        }

        /// <summary>
        /// 加载方法
        /// </summary>
        private void LoadCore(OperateLogNormalInfoDto operateLogNormalInfoDto)
        {
            // The upgrade blocks change the caller's dto before any value is read, and they run
            // cumulatively. A Version 0 dto passes all three, a Version 2 dto passes only the
            // last, and Version 3 or later passes none.
            if (operateLogNormalInfoDto.Version < 1)
            {

                // Dtos older than version 1 carry no page register, so it is switched off and
                // given a bit-type address; the version 2 step below reads both values.
                operateLogNormalInfoDto.UseBrowserReg = false;
                operateLogNormalInfoDto.BrowserAddress = new AddressInfoDto { AddressType = AddressTypeDto.Bit };
            }

            if (operateLogNormalInfoDto.Version < 2)
            {
                // Builds the browse mode from the older flat scroll-bar, sliding-screen and
                // page-register fields; the later copy into BrowseModeData reads only this nested
                // dto.
                operateLogNormalInfoDto.BrowseMode = new BrowseModeDto
                {
                    UseScrollBar = operateLogNormalInfoDto.IsUseScrollBar,
                    ScrollBarWidth = operateLogNormalInfoDto.ScrollBarWidth,
                    UseSlidingScreen = operateLogNormalInfoDto.IsUseDelimitScreen,
                    UsePageReg = operateLogNormalInfoDto.UseBrowserReg,
                };
                // The page address is converted only when the page register is on. Tracing a
                // Version 0 dto, the step above has set UseBrowserReg to false, so PageAddress
                // stays unset.
                if (operateLogNormalInfoDto.BrowseMode.UsePageReg) operateLogNormalInfoDto.BrowseMode.PageAddress = operateLogNormalInfoDto.BrowserAddress.ToNewAddress();
            }
            if (operateLogNormalInfoDto.Version < 3)
            {
                // Adds a disabled row-number row at position 1, right after the first existing
                // row, so older logs gain the column without it being shown.
                operateLogNormalInfoDto.TableCollection.Insert(1, new OperateLogTableInfoDto()
                {
                    IsUse = false,
                    OperateLogType = OperateLogTypesDto.RowNo,
                    TitleDescribeCollection = new Dictionary<int, string>() { { 1, "${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.RowNo}".Parse() } },
                });
            }

            DisplayLanguage = operateLogNormalInfoDto.DisplayLanguage;
            IsUseDisplayTitle = operateLogNormalInfoDto.IsUseDisplayTitle;
            IsUseLable = operateLogNormalInfoDto.IsUseLable;
            IsUseFontFit = operateLogNormalInfoDto.IsUseFontFit;
            // A null font collection in the dto leaves the model's dictionary null rather than
            // empty; each font is loaded under its original key.
            if (operateLogNormalInfoDto.TitleFontCollection != null) TitleFontCollection = operateLogNormalInfoDto.TitleFontCollection.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
            if (operateLogNormalInfoDto.TableFontCollection != null) TableFontCollection = operateLogNormalInfoDto.TableFontCollection.ToDictionary(t => t.Key, t => FontModel.Load(t.Value));
            SortOrder = operateLogNormalInfoDto.SortOrder.FromDto();
            DynamicAdjustColumnWidth = operateLogNormalInfoDto.DynamicAdjustColumnWidth;
            // Rows keep the dto's order, which is also the index order used by location paths such
            // as dgMain/0.
            if (operateLogNormalInfoDto.TableCollection != null) TableCollection = operateLogNormalInfoDto.TableCollection.Select(OperateLogTableModel.Load).ToList();
            DateFormat = operateLogNormalInfoDto.DateFormat.FromDto();
            DateTimeSplit = operateLogNormalInfoDto.DateTimeSplit.FromDto();
            TimeFormat = operateLogNormalInfoDto.TimeFormat.FromDto();
            DisplayFourDigitYear = operateLogNormalInfoDto.DisplayFourDigitYear;
            RowSpace = operateLogNormalInfoDto.RowSpace;
            ColumnSpace = operateLogNormalInfoDto.ColumnSpace;
            // For dtos before version 2, the upgrade step above has just created the nested browse
            // mode that this constructor reads.
            BrowseMode = new BrowseModeData(operateLogNormalInfoDto.BrowseMode);
        }


        /// <summary>
        /// 保存方法
        /// </summary>
        public void Save(OperateLogNormalInfoDto operateLogNormalInfoDto)
        {
            if (operateLogNormalInfoDto == null) throw new ArgumentNullException("operateLogNormalInfoDto");
            operateLogNormalInfoDto.DisplayLanguage = DisplayLanguage;
            operateLogNormalInfoDto.IsUseDisplayTitle = IsUseDisplayTitle;
            operateLogNormalInfoDto.IsUseLable = IsUseLable;
            operateLogNormalInfoDto.IsUseFontFit = IsUseFontFit;
            // Null model collections leave the dto's current values in place instead of clearing
            // them, mirroring the null checks in LoadCore.
            if (TitleFontCollection != null) operateLogNormalInfoDto.TitleFontCollection = TitleFontCollection.ToDictionary(t => t.Key, t => t.Value.Save());
            if (TableFontCollection != null) operateLogNormalInfoDto.TableFontCollection = TableFontCollection.ToDictionary(t => t.Key, t => t.Value.Save());
            operateLogNormalInfoDto.SortOrder = SortOrder.ToDto();
            operateLogNormalInfoDto.DynamicAdjustColumnWidth = DynamicAdjustColumnWidth;
            if (TableCollection != null)
            {
                // Each row is saved into a fresh row dto, so no row dto from an earlier load is
                // reused.
                operateLogNormalInfoDto.TableCollection = TableCollection.Select(t =>
                {
                    var dto = new OperateLogTableInfoDto();
                    t.Save(dto);
                    return dto;
                }).ToList();
            }
            operateLogNormalInfoDto.DateFormat = DateFormat.ToDto();
            operateLogNormalInfoDto.DateTimeSplit = DateTimeSplit.ToDto();
            operateLogNormalInfoDto.TimeFormat = TimeFormat.ToDto();
            operateLogNormalInfoDto.DisplayFourDigitYear = DisplayFourDigitYear;
            operateLogNormalInfoDto.RowSpace = RowSpace;
            operateLogNormalInfoDto.ColumnSpace = ColumnSpace;
            // Without a browse mode, the dto's existing BrowseMode stays as it was; otherwise it
            // is replaced by what SaveTo returns.
            if (BrowseMode != null)
            {
                if (operateLogNormalInfoDto.BrowseMode == null) operateLogNormalInfoDto.BrowseMode = new BrowseModeDto();
                operateLogNormalInfoDto.BrowseMode = BrowseMode.SaveTo();
            }
            // Stamping 5 marks the dto as current. All three upgrade thresholds in LoadCore (1, 2
            // and 3) are below it, so reloading does not insert a second row-number row.
            operateLogNormalInfoDto.Version = 5;
        }
    }


}
