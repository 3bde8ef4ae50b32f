/*
 * Converts an alert-and-event component model into two build structures: an event-list record, and
 * the list-table record nested inside it. BuildEventList first calls BuildCompareList, which calls
 * SetListFlag to fill the list's _flag word. It then calls SetCompoListFlag to fill the event-list
 * _evtFlg word, and adds the display group range, highlight pen, the four alarm-status records and
 * an optional control register. Both public methods take untyped object parameters and cast them
 * to AlertAndEventModel and BuildContext, so other types fail with an InvalidCastException. Flag
 * words are built by ORing constants into the existing value, so a bit already set is never
 * cleared.
 */
namespace AlertAndEventMapping
{
    using System;
    using System.Windows;

    using AlertAndEventConversion;
    using AlertEventSearch;
    using BuildContexts;
    using BuildErrors;
    using ConditionControlBuild;
    using CsvExport;
    using DeviceHosting;
    using PdfExport;
    using PrintLayout;
    using RectHelpers;
    using TableStyling;
    using VariableFactories;

    using Torvoto;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Common.BrowserMode;
    using FenviDor.Hmi.Models.Components.Parts;
    using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
    using FenviDor.Locating;

    using Structs = FenviDor.Build.Common.Structs;

    /// <summary>
    /// Extension methods on object that turn an alert-and-event model into build structs; the only
    /// state is the struct being filled, which is passed between the public builders and the
    /// private flag setters.
    /// </summary>
    internal static class AlertAndEventBuilder
    {
        /// <summary>
        /// Convert Model to TCmpEvtLst
        /// </summary>
        public static Structs.TCmpEvtLst BuildEventList(this object oModel, object oService, Vector oLocationFrame)
        {
            // Any exception raised anywhere below, including one from BuildCompareList or a flag
            // setter, is replaced by a LocatedBuildException that points at the component's
            // location frame and the NormalInfo tab. BuildCompareList called on its own gets no
            // such wrapping.
            try
            {
                var tCmpEvtLst = new Structs.TCmpEvtLst();

                // 创建表格格式的转换结果
                tCmpEvtLst._lst = BuildCompareList(oModel, oService, oLocationFrame);

                // 设置事件列表的标志位
                SetCompoListFlag(oModel, tCmpEvtLst);

                // oModel must be an AlertAndEventModel whose NormalInfo is an
                // AlertAndEventNormalModel; a failed cast is also reported through the catch
                // below.
                var normalInfo = (AlertAndEventNormalModel)((AlertAndEventModel)oModel).NormalInfo;

                // 设置显示组的范围
                tCmpEvtLst._fromNo = Convert.ToUInt32(normalInfo.DisplayGroupBegin);
                // A begin or end value that does not fit a UInt32, such as a negative number,
                // makes Convert.ToUInt32 throw, which surfaces as the located build exception.
                tCmpEvtLst._toNo = Convert.ToUInt32(normalInfo.DisplayGroupEnd);

                // 创建选中画笔的转换结果
                tCmpEvtLst._selPen = (Structs.TPen)AlertAndEventConverters.CreateHighlightPen(normalInfo, oService);
                // 创建报警触发态的转换结果
                tCmpEvtLst._infs[0] = (Structs.EvtStatusInf)AlertAndEventConverters.GetAlarmTriggerStatus(normalInfo, oService);
                // 创建报警恢复态的转换结果
                tCmpEvtLst._infs[1] = (Structs.EvtStatusInf)AlertAndEventConverters.GetAlarmResumeStatus(normalInfo, oService);
                // 创建报警确认态的转换结果
                tCmpEvtLst._infs[2] = (Structs.EvtStatusInf)AlertAndEventConverters.GetAlarmConfirmStatus(normalInfo, oService);
                // 创建报警待确认态的转换结果
                tCmpEvtLst._infs[3] = (Structs.EvtStatusInf)AlertAndEventConverters.GetAlarmToConfirmStatus(normalInfo, oService);

                // 创建控制寄存器的转换结果
                var queryInfo = (AlertAndEventQueryModel)((AlertAndEventModel)oModel).QueryInfo;
                // oService must be a BuildContext whose Services is a StudioServiceContainer; each
                // register builder in this class receives the same five services taken from it.
                var services = (StudioServiceContainer)((BuildContext)oService).Services;
                // The control register is built only when the query uses the control function and
                // the category is one of the two history kinds. For real-time, statistics or
                // alarm-bar lists _ctrlReg stays null even if UseControlFunction is true.
                tCmpEvtLst._ctrlReg = (Structs.Var)(queryInfo.UseControlFunction && (normalInfo.AlarmCategory == AlarmCategory.历史报警 || normalInfo.AlarmCategory == AlarmCategory.多个历史报警) ?
                    RegisterAddressBuilder.BuildVar(
                        queryInfo.ControlRegisterAddress,
                        services.GetTempStore(),
                        services.GetHmiProjectBuilder(),
                        services.GetAddressLabelService(),
                        services.GetDeviceService(),
                        services.GetTagLibraryUpdater()) : null);

                // Only this success path returns the struct; every failure leaves through the
                // throw in the catch block.
                return tCmpEvtLst;
            }
            catch (Exception)
            {
                // The new exception carries only location data; the caught exception is not passed
                // to it.
                var ae = new LocatedBuildException();
                ae.SetLocationFrame((ComponentLocationFrame)((ComponentBaseModel)oModel).GetLocationFrame());
                // The tab location is always NormalInfo, even when the failure came from table
                // drawing, query or display settings.
                ae.SetTabItemLocation((TabItemLocationFrame)AlertAndEventLocationTable.NormalInfo);
                throw ae;
            }
        }

        /// <summary>
        /// Packs the event-list flag word: the low bits hold the category code (0 to 3), bits 0x100
        /// to 0x300 hold the sort type, bits 0x1000 and 0x2000 hold the confirm method, and from
        /// bit 16 upward the blink cycle.
        /// </summary>
        private static void SetCompoListFlag(object oModel, Structs.TCmpEvtLst oTCmpEvtLst)
        {
            var normalInfo = (AlertAndEventNormalModel)((AlertAndEventModel)oModel).NormalInfo;

            // *****************************************
            // 设置报警种类
            // *****************************************
            switch (normalInfo.AlarmCategory)
            {
                case AlarmCategory.报警条:
                    // ORing zero changes nothing, so an alarm bar is encoded as category code 0,
                    // the absence of category bits.
                    oTCmpEvtLst._evtFlg |= 0x00000000;
                    break;

                // Both history kinds share code 1, so the flag word alone does not tell them
                // apart.
                case AlarmCategory.历史报警:
                case AlarmCategory.多个历史报警:
                    oTCmpEvtLst._evtFlg |= 0x00000001;
                    break;

                case AlarmCategory.实时报警:
                    oTCmpEvtLst._evtFlg |= 0x00000002;
                    break;

                case AlarmCategory.报警统计:
                    oTCmpEvtLst._evtFlg |= 0x00000003;
                    break;

                default:
                    // An unlisted category throws; from BuildEventList this can only be reached
                    // after SetListFlag has already accepted the same category.
                    throw new InvalidOperationException("报警类型异常:" + normalInfo.AlarmCategory.ToString());
            }

            // *****************************************
            // 设置排序类型
            // *****************************************
            if (normalInfo.AlarmCategory == AlarmCategory.报警统计)
            {
                // This switch has no default, so statistics sort types not listed here, such as
                // 寄存器控制, add no sort bits. In that case the sort is driven by the register that
                // BuildCompareList writes to _sort.
                switch (normalInfo.StatisticsSortType)
                {
                    case StatisticsSortType.箭头:
                        oTCmpEvtLst._evtFlg |= 0x00000200;
                        break;

                    case StatisticsSortType.两个图标:
                        oTCmpEvtLst._evtFlg |= 0x00000300;
                        break;
                }
            }
            else
            {
                // For every category except statistics the sort key decides the sort bits, and an
                // unknown key throws instead of being ignored.
                switch (normalInfo.SortKey)
                {
                    // No bits set means "no sorting" is encoded as sort code 0.
                    case SortKeys.不排序:
                        oTCmpEvtLst._evtFlg |= 0x00000000;
                        break;

                    case SortKeys.时间顺:
                        oTCmpEvtLst._evtFlg |= 0x00000100;
                        break;

                    case SortKeys.寄存器顺:
                        oTCmpEvtLst._evtFlg |= 0x00000200;
                        break;

                    case SortKeys.时间及寄存器顺:
                        oTCmpEvtLst._evtFlg |= 0x00000300;
                        break;

                    // Sets the same 0x200 value as 寄存器顺, so these two keys produce identical flag
                    // words.
                    case SortKeys.报警等级顺:
                        oTCmpEvtLst._evtFlg |= 0x00000200;
                        break;

                    default:
                        throw new InvalidOperationException("排序类型异常:" + normalInfo.SortKey.ToString());
                }
            }

            // *****************************************
            // 设置确认方式
            // *****************************************
            switch (normalInfo.ConfirmMethod)
            {
                // No confirmation is encoded as the absence of both confirm bits.
                case ConfirmMethods.不需确认:
                    oTCmpEvtLst._evtFlg |= 0x00000000;
                    break;

                case ConfirmMethods.按触摸屏方式:
                    oTCmpEvtLst._evtFlg |= 0x00001000;
                    break;

                case ConfirmMethods.按随机寄存器方式:
                    oTCmpEvtLst._evtFlg |= 0x00002000;
                    break;

                default:
                    throw new InvalidOperationException("确认方式异常:" + normalInfo.ConfirmMethod.ToString());
            }

            // The blink cycle is written only for non-statistics categories with blinking enabled;
            // otherwise bits 16 and up stay as they were.
            if (normalInfo.AlarmCategory != AlarmCategory.报警统计 && normalInfo.IsBlink)
            {
                // *****************************************
                // 设置闪烁周期
                // *****************************************
                oTCmpEvtLst._evtFlg |= (uint)(normalInfo.BlinkCycle << 16);
            }
        }

        /// <summary>
        /// Convert Model to TCmpList
        /// </summary>
        public static Structs.TCmpList BuildCompareList(this object oModel, object oService, Vector oLocationFrame)
        {
            // Builds the list-table struct. Flags go first, then geometry adjusted for the scroll
            // bar, registers, fonts and formats, table style, and finally the parts that only some
            // categories receive (search, export, print, sort register). The fields that apply
            // only to the history kinds are null for other categories.
            var tCmpList = new Structs.TCmpList();

            // 设置列表的标志位
            SetListFlag(oModel, tCmpList);

            // 创建表格位置／大小的转换结果
            var displaySettings = (DisplaySettingsWithConditionModel)((AlertAndEventModel)oModel).DisplaySettings;
            // The bounds are the display position shifted by oLocationFrame, so the same model
            // yields different rectangles for different frames.
            tCmpList._rt = (Structs.Rect)LayoutExtensions.GetBoundsWithOffset(displaySettings.Position, oLocationFrame);

            var normalInfo = (AlertAndEventNormalModel)((AlertAndEventModel)oModel).NormalInfo;
            var browseMode = (BrowseModeData)normalInfo.BrowseMode;
            var services = (StudioServiceContainer)((BuildContext)oService).Services;

            // 使用滚动条时，减去滚动条的宽度
            if (browseMode.UseScrollBar &&
                (normalInfo.AlarmCategory == AlarmCategory.实时报警 ||
                 normalInfo.AlarmCategory == AlarmCategory.历史报警 ||
                 normalInfo.AlarmCategory == AlarmCategory.多个历史报警 ||
                 normalInfo.AlarmCategory == AlarmCategory.报警统计))
            {
                // The scroll bar's space is taken from the right edge: with _x2 = 400 and a width
                // of 20 the table ends at 380. Convert.ToInt16 throws for a width outside the
                // Int16 range. The alarm bar is excluded, matching SetListFlag, which never sets
                // the scroll bar flag for it.
                tCmpList._rt._x2 -= Convert.ToInt16(browseMode.ScrollBarWidth);

                // When overflow content is not wrapped onto new lines, the same width is also
                // removed from the bottom edge.
                if (normalInfo.ContentOverflowAction == ContentOverflowActions.不执行)
                {
                    tCmpList._rt._y2 -= Convert.ToInt16(browseMode.ScrollBarWidth);
                }
            }

            // 使用页寄存器时，创建页寄存器的转换结果
            if (browseMode.UsePageReg)
            {
                // _brws is assigned only when a page register is used; SetListFlag sets the
                // matching 0x100 bit under the same condition.
                tCmpList._brws = RegisterAddressBuilder.BuildPageRegister(
                    browseMode.PageAddress,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater(),
                    false);
            }

            // 设置滚动条宽度
            tCmpList._brwsWd = Convert.ToUInt32(browseMode.ScrollBarWidth);
            // 设置行空白
            tCmpList._rowSpace = Convert.ToUInt32(normalInfo.RowSpacing);
            // 设置列空白
            tCmpList._colSpace = Convert.ToUInt32(normalInfo.ColumnSpacing);

            // 设置字体
            AlertAndEventConverters.ApplyFonts(normalInfo, tCmpList, oService);
            // 创建滚动条的转换结果
            tCmpList._inf = (Structs.ScrollInf)AlertAndEventConverters.GetMarqueeScrollInfo(normalInfo);
            // 创建按时间格式的转换结果
            tCmpList._time = (Structs.TimeFmt)AlertAndEventConverters.GetDateTimeFormat(normalInfo);
            // 创建标题的转换结果
            tCmpList._title = (Structs.ListItmInfOffsTab)AlertAndEventConverters.BuildListItems(normalInfo, oService);

            // 创建表格绘制的转换结果
            var tableDrawing = (TableDrawingModel)((AlertAndEventModel)oModel).TableDrawing;
            // TableDrawing supplies both the table style here and the print settings further down.
            tCmpList._tab = (Structs.ListTableInf)TableStyleBuilder.BuildTableStyle(tableDrawing, oService);

            // (历史报警)创建搜索控制
            var queryInfo = (AlertAndEventQueryModel)((AlertAndEventModel)oModel).QueryInfo;
            // The search control exists only for the two history kinds; every other category gets
            // null.
            tCmpList._sch = (Structs.SerchCtrl)(normalInfo.AlarmCategory == AlarmCategory.历史报警 || normalInfo.AlarmCategory == AlarmCategory.多个历史报警 ?
                AlertSearchBuilder.BuildSearchControl(
                    queryInfo,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater()) : null);

            // 创建条件控制的转换结果
            tCmpList._dspCtrl = (Structs.CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(
                displaySettings.Settings,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetDeviceService(),
                services.GetTagLibraryUpdater());

            // (历史报警)创建输出CSV、输出PDF
            tCmpList._loadCsv = (Structs.Db2Csv)(normalInfo.AlarmCategory == AlarmCategory.历史报警 || normalInfo.AlarmCategory == AlarmCategory.多个历史报警 ?
                CsvExportMapper.CreateCsvOptions(
                    queryInfo.ExportCSVInfo,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater()) : null);
            // The PDF options are built only for history kinds, but SetListFlag sets the PDF bit
            // from IsExportPDF for any category.
            tCmpList._loadPdf = (Structs.Db2Csv)(normalInfo.AlarmCategory == AlarmCategory.历史报警 || normalInfo.AlarmCategory == AlarmCategory.多个历史报警 ?
                PdfExportBuilder.BuildExportOptions(
                    queryInfo.ExportPDFInfo,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater()) : null);

            // 创建打印指定的转换结果
            var printSetting = (PrinttingSettingModel)tableDrawing.PrinttingSettingInfo;
            // Printing adds a flag bit and a print record; the record is positioned with the same
            // location frame as the table bounds.
            if (printSetting.UsePrintting)
            {
                // Bit 23 is set through BitHelper by index, unlike the hex masks ORed in by
                // SetListFlag.
                BitHelper.SetBitOn(ref tCmpList._flag, 23);
                tCmpList._prt = (Structs.ListPrint)PrintInfoBuilder.BuildPrintInfo(printSetting, oService, oLocationFrame);
            }

            // 报警统计按寄存器排序时，创建排序寄存器的转换结果
            if (normalInfo.AlarmCategory == AlarmCategory.报警统计 &&
                normalInfo.StatisticsSortType == StatisticsSortType.寄存器控制)
            {
                // Bit 9 and _sort appear together only for statistics lists sorted by register. In
                // that case SetListFlag skips the sort-direction bit and SetCompoListFlag adds no
                // sort type.
                BitHelper.SetBitOn(ref tCmpList._flag, 9);
                tCmpList._sort = (Structs.Var)RegisterAddressBuilder.BuildVar(
                    normalInfo.StatisticsSortTypeAddress,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater());
            }

            // 显示复选框
            if (browseMode.ShowCheckBox)
            {
                // The check-box bit depends only on the browse mode and is set for every category,
                // the alarm bar included.
                BitHelper.SetBitOn(ref tCmpList._flag, 27);
            }

            return tCmpList;
        }

        /// <summary>
        /// Packs the list flag word from browse mode and normal info. Its masks are 0x10 scroll
        /// bar, 0x20 sliding screen, 0x40 title, 0x100 page register, 0x800 reverse order, 0x10000
        /// wrap overflow, 0x01000000 language independent, 0x02000000 ignore scroll bar height,
        /// 0x04000000 fixed column width, 0x20000000 always on and 0x40000000 PDF export.
        /// </summary>
        private static void SetListFlag(object oModel, Structs.TCmpList oTCmpList)
        {
            var normalInfo = (AlertAndEventNormalModel)((AlertAndEventModel)oModel).NormalInfo;
            var browseMode = (BrowseModeData)normalInfo.BrowseMode;

            // *****************************************
            // 设置滚动条
            // *****************************************
            if (normalInfo.AlarmCategory != AlarmCategory.报警条 && browseMode.UseScrollBar)
            {
                oTCmpList._flag |= 0x00000010;

                // Ignoring the scroll bar height only counts when the scroll bar itself is enabled
                // for a non-alarm-bar list.
                if (browseMode.IsIgnoreScrollBarHeight)
                {
                    oTCmpList._flag |= 0x02000000;
                }
            }

            // *****************************************
            // 设置滑屏
            // *****************************************
            if (browseMode.UseSlidingScreen)
            {
                oTCmpList._flag |= 0x00000020;
            }

            // *****************************************
            // 设置页寄存器
            // *****************************************
            if (browseMode.UsePageReg)
            {
                oTCmpList._flag |= 0x00000100;
            }

            // *****************************************
            // 设置标题
            // *****************************************
            switch (normalInfo.AlarmCategory)
            {
                // Each category reads its own show-title setting, but all of them map to the same
                // 0x40 bit.
                case AlarmCategory.报警条:
                    if (normalInfo.MarqueeShowTitle)
                    {
                        oTCmpList._flag |= 0x00000040;
                    }

                    break;

                case AlarmCategory.历史报警:
                case AlarmCategory.多个历史报警:
                    if (normalInfo.HistoryShowTitle)
                    {
                        oTCmpList._flag |= 0x00000040;
                    }

                    break;

                case AlarmCategory.实时报警:
                    if (normalInfo.LatestShowTitle)
                    {
                        oTCmpList._flag |= 0x00000040;
                    }

                    break;

                case AlarmCategory.报警统计:
                    if (normalInfo.StatisticsShowTitle)
                    {
                        oTCmpList._flag |= 0x00000040;
                    }

                    break;

                default:
                    // BuildEventList calls BuildCompareList before SetCompoListFlag, so an unknown
                    // category is first rejected here.
                    throw new InvalidOperationException("报警种类数据异常:" + normalInfo.AlarmCategory.ToString());
            }

            // *****************************************
            // 设置排序方向
            // *****************************************
            if (normalInfo.AlarmCategory == AlarmCategory.报警统计)
            {
                // Under register-controlled statistics sorting no direction bit is written, even
                // if StatisticsSortDirection is reverse.
                if (normalInfo.StatisticsSortType != StatisticsSortType.寄存器控制)
                {
                    switch (normalInfo.StatisticsSortDirection)
                    {
                        // Ascending order is encoded as the absence of the 0x800 bit.
                        case SortDirection.正序:
                            oTCmpList._flag |= 0x00000000;
                            break;

                        case SortDirection.逆序:
                            oTCmpList._flag |= 0x00000800;
                            break;

                        default:
                            throw new InvalidOperationException("排序类型错误:" + normalInfo.StatisticsSortDirection.ToString());
                    }
                }
            }
            else
            {
                switch (normalInfo.SortDirection)
                {
                    case SortDirection.正序:
                        oTCmpList._flag |= 0x00000000;
                        break;

                    case SortDirection.逆序:
                        oTCmpList._flag |= 0x00000800;
                        break;

                    default:
                        throw new InvalidOperationException("排序类型错误:" + normalInfo.SortDirection.ToString());
                }
            }

            // *****************************************
            // 设置超过范围显示方式
            // *****************************************
            if (normalInfo.AlarmCategory == AlarmCategory.历史报警 ||
                normalInfo.AlarmCategory == AlarmCategory.多个历史报警 ||
                normalInfo.AlarmCategory == AlarmCategory.实时报警 ||
                normalInfo.AlarmCategory == AlarmCategory.报警统计)
            {
                // The overflow mode is checked only for the four table categories; for the alarm
                // bar any value is accepted and ignored.
                switch (normalInfo.ContentOverflowAction)
                {
                    case ContentOverflowActions.不执行:
                        oTCmpList._flag |= 0x00000000;
                        break;

                    case ContentOverflowActions.截断超出部分显示在新行:
                        oTCmpList._flag |= 0x00010000;
                        break;

                    default:
                        throw new InvalidOperationException("超过范围显示方式异常:" + normalInfo.ContentOverflowAction.ToString());
                }
            }

            // *****************************************
            // 设置与语言无关
            // *****************************************
            if (normalInfo.IsLanguageIndependent)
            {
                oTCmpList._flag |= 0x01000000;
            }

            // *****************************************
            // 设置固定列宽
            // *****************************************
            if (!normalInfo.DynamicAdjustColumnWidth)
            {
                // The bit has the opposite meaning to the model flag: it is set when dynamic
                // column-width adjustment is off.
                oTCmpList._flag |= 0x04000000;
            }

            // *****************************************
            // 设置输出PDF
            // *****************************************
            var queryInfo = (AlertAndEventQueryModel)((AlertAndEventModel)oModel).QueryInfo;
            // QueryInfo and its ExportPDFInfo are cast and read for every category, so they must
            // hold the expected model types even for non-history lists.
            if (((ExportPDFModel)queryInfo.ExportPDFInfo).IsExportPDF)
            {
                oTCmpList._flag |= 0x40000000;
            }

            // This bit is set unconditionally, after all the optional ones.
            oTCmpList._flag |= 0x20000000;
        }
    }
}
