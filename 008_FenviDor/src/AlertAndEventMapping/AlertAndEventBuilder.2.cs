using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using System;
using System.Windows;
using Torvoto;
using FenviDor.Hmi.Models.Components;
using FenviDor.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace AlertAndEventMapping
{
    /// <summary>
    /// Builds the AlertRowData and AlertEventOptions records for one alert-and-event component from
    /// its designer model. Every helper takes object and casts to a concrete model type, so an
    /// argument of the wrong type fails with InvalidCastException at the first helper that reads
    /// it.
    /// </summary>
    internal static class AlertAndEventBuilder
    {
        /// <summary>
        /// Builds the runtime row record for one alert-and-event component. model must be an
        /// AlertAndEventModel, and a ComponentBaseModel for the error path; context must be a
        /// BuildContext. offset is passed on to the position and print layout. ControlAddress is
        /// mapped only when the query's control function is enabled and the category is 历史报警;
        /// otherwise it stays null.
        /// </summary>
        public static global::uxBpAtKN6Dj7qyKLjr1.AlertRowData BuildAlertRow(this object model, object context, global::System.Windows.Vector offset)
        {
            try
            {
                global::uxBpAtKN6Dj7qyKLjr1.AlertRowData n = new global::uxBpAtKN6Dj7qyKLjr1.AlertRowData();
                // Options are built before the query flags, and any exception from
                // BuildAlertOptions is also wrapped by the catch below.
                n.Options = global::AlertAndEventMapping.AlertAndEventBuilder.CreateAlertOptions(model, context, offset);
                global::AlertAndEventMapping.AlertAndEventBuilder.ApplyQueryFlags(model, n);
                // Convert.ToUInt32 throws OverflowException for a negative display group bound,
                // and the catch turns that into a LocationException.
                n.DisplayGroupBegin = global::AlertAndEventMapping.AlertAndEventBuilder.ToUnsigned(global::AlertAndEventMapping.AlertAndEventBuilder.GetDisplayGroupBegin(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)));
                n.DisplayGroupEnd = global::AlertAndEventMapping.AlertAndEventBuilder.ToUnsigned(global::AlertAndEventMapping.AlertAndEventBuilder.GetDisplayGroupEnd(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)));
                n.CommonData = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveFirstValue(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), context);
                // CategoryData slots 0-3 receive the second through fifth resolved values; the
                // first goes to CommonData.
                n.CategoryData[0] = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveSecondValue(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), context);
                n.CategoryData[1] = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveThirdValue(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), context);
                n.CategoryData[2] = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveFourthValue(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), context);
                n.CategoryData[3] = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveFifthValue(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), context);
                //参与后端读写相关的控制功能
                n.ControlAddress = global::AlertAndEventMapping.AlertAndEventBuilder.UsesControlFunction(global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryInfo(model))
                    && global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警
                    ? global::AlertAndEventMapping.AlertAndEventBuilder.CreateAlarmQuery(global::AlertAndEventMapping.AlertAndEventBuilder.GetControlRegisterAddress(global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryInfo(model)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldOne(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldTwo(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldThree(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldFour(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)))
                    : null;
                return n;
            }
            catch (global::System.Exception)
            {
                // Every exception from the steps above is replaced by a LocationException pointing
                // at this component and its NormalInfo tab. This includes failed casts, Convert
                // overflows and the InvalidOperationExceptions from the flag writers. The caught
                // exception itself is not attached.
                global::zrfGgJ1O8MrBxoo7N0Q.LocationException qz = new global::zrfGgJ1O8MrBxoo7N0Q.LocationException();
                // If model is not a ComponentBaseModel, this cast throws inside the catch block,
                // and that exception propagates instead of the LocationException.
                global::AlertAndEventMapping.AlertAndEventBuilder.SetLocationFrame(qz, global::AlertAndEventMapping.AlertAndEventBuilder.GetComponentLocation(model));
                global::AlertAndEventMapping.AlertAndEventBuilder.SetTabItemLocation(qz, global::AlertAndEventMapping.AlertAndEventBuilder.GetAlertLocationTable());
                throw qz;
            }
        }
        /// <summary>
        /// Packs category, sort, confirmation and blink settings into QueryFlags with |=, so it
        /// relies on a newly created row whose flags start at zero. Bits 0-1 hold the category (0
        /// scrolling, 1 history, 2 latest, 3 statistics), bits 8-9 the sort, bits 12-13 the
        /// confirmation method and bits 16-31 the blink cycle. An unknown category, sort key or
        /// confirmation method throws InvalidOperationException. The blink cycle is written only
        /// when IsBlink is set and the category is not 统计查询. It is shifted left by 16, so a cycle
        /// of 5 adds 0x50000 (327680). Values outside 0..65535 do not fit the 16-bit field.
        /// </summary>
        static void WriteQueryFlags(object model, object rowData)
        {
            global::uxBpAtKN6Dj7qyKLjr1.AlertRowData row = (global::uxBpAtKN6Dj7qyKLjr1.AlertRowData)rowData;
            //报警类型
            switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
            {
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.滚动报警:
                    {
                        // The 0u ORs here and in the switches below are no-ops that keep the zero
                        // code of each field explicit.
                        row.QueryFlags |= 0u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警:
                    {
                        row.QueryFlags |= 1u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.最近报警:
                    {
                        row.QueryFlags |= 2u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询:
                    {
                        row.QueryFlags |= 3u;
                    }
                    break;
                default:
                    throw new System.InvalidOperationException("报警类型异常:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
            }
            if (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询)
            {
                //统计值排序
                switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetStatisticsSortType(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                {
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.升序:
                        {
                            // Statistics sort reuses bits 8-9, which hold the sort key in the
                            // other categories. Ascending writes 2 (512) and descending writes 3
                            // (768). A 称号 sort key also writes 512, so a reader must check the
                            // category code in bits 0-1 (3 here) to tell the two apart.
                            row.QueryFlags |= 512u;
                        }
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.降序:
                        {
                            row.QueryFlags |= 768u;
                        }
                        break;
                    // Any other StatisticsSortType, including 无, leaves bits 8-9 at zero without
                    // throwing. For 无, BuildAlertOptions binds StatisticsSortTypeAddress and sets
                    // display flag 9 instead.
                    default:
                        break;
                }
            }
            else
            {
                //排序
                switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetSortKey(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                {
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.时间:
                        {
                            row.QueryFlags |= 0u;
                        }
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.名称:
                        {
                            row.QueryFlags |= 256u;
                        }
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.称号:
                        {
                            row.QueryFlags |= 512u;
                        }
                        break;
                    default:
                        throw new System.InvalidOperationException("排序类型异常:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetSortKey(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
                }
            }
            //确认方式
            switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetConfirmMethod(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
            {
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods.自动确认:
                    {
                        row.QueryFlags |= 0u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods.状态确认:
                    {
                        row.QueryFlags |= 4096u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods.手动确认:
                    {
                        row.QueryFlags |= 8192u;
                    }
                    break;
                default:
                    throw new System.InvalidOperationException("确认方式异常:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetConfirmMethod(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
            }
            //闪烁
            if (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询
                && global::AlertAndEventMapping.AlertAndEventBuilder.IsBlink(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
            {
                //闪烁间隔
                row.QueryFlags |= (uint)(global::AlertAndEventMapping.AlertAndEventBuilder.GetBlinkCycle(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) << 16);
            }
        }
        /// <summary>
        /// Builds the display options in this order: flags first, then position shifted by offset
        /// and narrowed for the scroll bar, then addresses, spacing, style, label, title, export,
        /// printing and check box. ScrollBarWidth, RowSpacing and ColumnSpacing are always written,
        /// even without a scroll bar. A negative value in any of them throws OverflowException.
        /// </summary>
        public static global::FCRMokKKogARs19j1uh.AlertEventOptions BuildAlertOptions(this object model, object context, global::System.Windows.Vector offset)
        {
            global::FCRMokKKogARs19j1uh.AlertEventOptions d = new global::FCRMokKKogARs19j1uh.AlertEventOptions();
            global::AlertAndEventMapping.AlertAndEventBuilder.ApplyDisplayFlags(model, d);
            d.Position = global::AlertAndEventMapping.AlertAndEventBuilder.ResolvePosition(global::AlertAndEventMapping.AlertAndEventBuilder.GetPosition(global::AlertAndEventMapping.AlertAndEventBuilder.GetDisplaySettings(model)), offset);
            // The width is reduced by ScrollBarWidth under the same condition that sets display
            // bit 4: a scroll bar on any category other than 滚动报警. WriteDisplayFlags has already
            // thrown for any other category value. For example, a width of 400 with a 20-wide
            // scroll bar becomes 380. ToShort throws OverflowException when the scroll bar width
            // is outside the short range. The cast of the difference back to short wraps in an
            // unchecked context.
            if (global::AlertAndEventMapping.AlertAndEventBuilder.UsesScrollBar(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                && (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.最近报警
                    || global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警
                    || global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询))
            {
                ((global::uRpjXwY0UDK2w9ZJnKo.LayoutMetrics)d.Position).Width = (short)(
                    ((global::uRpjXwY0UDK2w9ZJnKo.LayoutMetrics)d.Position).Width
                    -
                    global::AlertAndEventMapping.AlertAndEventBuilder.ToShort(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetScrollBarWidth(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                                global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
                            )
                        )
                    )
                );
                // The height shrinks by the same scroll bar width only when overflow is set to
                // Scroll; with AdaptFit only the width is reduced. For example, a height of 300
                // with a width of 20 becomes 280.
                if (global::AlertAndEventMapping.AlertAndEventBuilder.GetContentOverflowAction(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))
                    == global::FenviDor.GraphicsDesigner.Presentation.Shapes.ContentOverflowActions.Scroll)
                {
                    ((global::uRpjXwY0UDK2w9ZJnKo.LayoutMetrics)d.Position).Height = (short)(
                        ((global::uRpjXwY0UDK2w9ZJnKo.LayoutMetrics)d.Position).Height
                        -
                        global::AlertAndEventMapping.AlertAndEventBuilder.ToShort(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetScrollBarWidth(
                                global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
                                )
                            )
                        )
                    );
                }
            }
            if (global::AlertAndEventMapping.AlertAndEventBuilder.UsesPageRegister(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
                    )
                ))
            {
                // Mapped only when UsePageReg is set, which matches display bit 8; otherwise
                // PageAddress keeps its default. Page addresses go through MapPageAddress rather
                // than MapAddress.
                d.PageAddress = global::AlertAndEventMapping.AlertAndEventBuilder.CreateBrowseQuery(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetPageAddress(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
                        )
                    ), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldOne(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)),
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldTwo(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldThree(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldFour(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)));
            }
            //滚动条宽度
            d.ScrollBarWidth = global::AlertAndEventMapping.AlertAndEventBuilder.ToUnsigned(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetScrollBarWidth(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
                    )
                )
            );
            //行间距
            d.RowSpacing = global::AlertAndEventMapping.AlertAndEventBuilder.ToUnsigned(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetRowSpacing(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)));
            //列间距
            d.ColumnSpacing = global::AlertAndEventMapping.AlertAndEventBuilder.ToUnsigned(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetColumnSpacing(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)));
            global::AlertAndEventMapping.AlertAndEventBuilder.StoreOptions(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), d, context);
            d.Style = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveStyle(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
            );
            d.Label = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveLabel(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
            );
            d.AlertSource = global::AlertAndEventMapping.AlertAndEventBuilder.ResolveAlertValue(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model), context);
            d.Title = global::AlertAndEventMapping.AlertAndEventBuilder.CreateTitle(global::AlertAndEventMapping.AlertAndEventBuilder.GetTableDrawing(model), context);
            // QueryExport is built only for 历史报警 and is null in every other category. This is the
            // same category that gates ControlAddress in BuildAlertRow.
            d.QueryExport = global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警
                ?
                global::AlertAndEventMapping.AlertAndEventBuilder.CreateStatisticsQuery(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryInfo(model),
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldOne(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)),
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldTwo(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldThree(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldFour(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)))
            : null;
            d.DisplaySettings = global::AlertAndEventMapping.AlertAndEventBuilder.CreateSettingsQuery(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetSettings(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetDisplaySettings(model)),
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldOne(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)),
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldTwo(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldThree(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldFour(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)));
            // Like QueryExport, ExportCsv is null outside 历史报警.
            d.ExportCsv = global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警 ?
                global::AlertAndEventMapping.AlertAndEventBuilder.CreateExportQuery(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetExportCsvInfo(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryInfo(model)
                            ),
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldOne(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)),
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldTwo(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldThree(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldFour(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)))
                : null;
            //打印设置
            if (global::AlertAndEventMapping.AlertAndEventBuilder.UsesPrinting(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetPrintingSettings(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetTableDrawing(model))))
            {
                // Flag 23 is set only when printing is enabled. PrintSettings is built from the
                // table's printing settings with the same offset as the component.
                global::Torvoto.BitHelper.SetBitOn(ref d.DisplayFlags, 23);
                d.PrintSettings = global::AlertAndEventMapping.AlertAndEventBuilder.CreateTableDrawing(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetPrintingSettings(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetTableDrawing(model)
                    ), context, offset);
            }
            if (
                global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询
                    && global::AlertAndEventMapping.AlertAndEventBuilder.GetStatisticsSortType(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.无)
            {
                // For 统计查询 with StatisticsSortType 无, WriteQueryFlags wrote no sort bits. The sort
                // type is instead bound through the mapped StatisticsSortTypeAddress, and flag 9
                // is set alongside it.
                global::Torvoto.BitHelper.SetBitOn(ref d.DisplayFlags, 9);
                d.StatisticsSortTypeAddress = global::AlertAndEventMapping.AlertAndEventBuilder.CreateAlarmQuery(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetStatisticsSortTypeAddress(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)
                    ), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldOne(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)),
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldTwo(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldThree(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)), global::AlertAndEventMapping.AlertAndEventBuilder.GetQueryFieldFour(global::AlertAndEventMapping.AlertAndEventBuilder.GetServices(context)));
            }
            if (global::AlertAndEventMapping.AlertAndEventBuilder.ShowsCheckBox(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))))
            {
                // Flag 27 follows ShowCheckBox alone, regardless of category or scroll settings.
                global::Torvoto.BitHelper.SetBitOn(ref d.DisplayFlags, 27);
            }
            return d;
        }
        /// <summary>
        /// Fills DisplayFlags with single-bit masks: 4 scroll bar, 5 sliding screen, 6 title, 8
        /// page register, 11 descending, 16 adapt-fit overflow, 24 language independent, 25 ignore
        /// scroll bar height and 26 fixed column width. BuildAlertOptions calls this before setting
        /// position and addresses. It later adds positions 9, 23 and 27 through BitHelper, and
        /// those must stay apart from the masks here. An unknown category, sort direction or
        /// overflow action throws InvalidOperationException.
        /// </summary>
        static void WriteDisplayFlags(object model, object alertOptions)
        {
            global::FCRMokKKogARs19j1uh.AlertEventOptions options = (global::FCRMokKKogARs19j1uh.AlertEventOptions)alertOptions;
            if (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))
                    != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.滚动报警
                && global::AlertAndEventMapping.AlertAndEventBuilder.UsesScrollBar(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))))
            {
                options.DisplayFlags |= 16u;
                if (global::AlertAndEventMapping.AlertAndEventBuilder.IgnoresScrollBarHeight(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))))
                {
                    // Bit 25 (33554432) can only be set together with bit 4.
                    // IsIgnoreScrollBarHeight has no effect when the scroll bar is off or the
                    // category is 滚动报警.
                    options.DisplayFlags |= 33554432u;
                }
            }
            if (global::AlertAndEventMapping.AlertAndEventBuilder.UsesSlidingScreen(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))))
            {
                // Bit 5 follows UseSlidingScreen for every category, unlike bit 4, which excludes
                // 滚动报警.
                options.DisplayFlags |= 32u;
            }
            if (global::AlertAndEventMapping.AlertAndEventBuilder.UsesPageRegister(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetBrowseMode(
                        global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))))
            {
                // Bit 8 here and the PageAddress binding in BuildAlertOptions both follow
                // UsePageReg, so they are always present together.
                options.DisplayFlags |= 256u;
            }
            //报警种类
            //是否显示表头
            switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
            {
                // The title flag is bit 6 (64) for every category, but each category reads its own
                // ShowTitle property. Changing the category therefore changes which setting
                // decides the bit.
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.滚动报警:
                    {
                        if (global::AlertAndEventMapping.AlertAndEventBuilder.ShowsMarqueeTitle(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                        {
                            options.DisplayFlags |= 64u;
                        }
                        break;
                    }
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警:
                    {
                        if (global::AlertAndEventMapping.AlertAndEventBuilder.ShowsHistoryTitle(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                        {
                            options.DisplayFlags |= 64u;
                        }
                        break;
                    }
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.最近报警:
                    {
                        if (global::AlertAndEventMapping.AlertAndEventBuilder.ShowsLatestTitle(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                        {
                            options.DisplayFlags |= 64u;
                        }
                        break;
                    }
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询:
                    {
                        if (global::AlertAndEventMapping.AlertAndEventBuilder.ShowsStatisticsTitle(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                        {
                            options.DisplayFlags |= 64u;
                        }
                        break;
                    }
                default:
                    throw new System.InvalidOperationException("报警种类数据异常:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
            }
            if (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))
                == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询)
            {
                //统计值排序
                if (global::AlertAndEventMapping.AlertAndEventBuilder.GetStatisticsSortType(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model))
                    != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.无)
                {
                    // For 统计查询, the direction comes from StatisticsSortDirection. It is skipped
                    // altogether when StatisticsSortType is 无, so bit 11 stays clear and the
                    // direction is not validated. Ascending leaves bit 11 at zero.
                    switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetStatisticsSortDirection(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                    {
                        case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.升序:
                            {
                                options.DisplayFlags |= 0u;
                            }
                            break;
                        case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.降序:
                            {
                                options.DisplayFlags |= 2048u;
                            }
                            break;
                        default:
                            throw new System.InvalidOperationException("排序类型错误:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetStatisticsSortDirection(
                                global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
                    }
                }
            }
            else
            {
                //排序类型
                switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetSortDirection(
                    global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                {
                    // Other categories always use SortDirection. Bit 11 (2048) set means
                    // descending, and any value other than the two throws.
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.升序:
                        {
                            options.DisplayFlags |= 0u;
                        }
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.降序:
                        {
                            options.DisplayFlags |= 2048u;
                        }
                        break;
                    default:
                        throw new System.InvalidOperationException("排序类型错误:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetSortDirection(
                            global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
                }
            }
            //超过范围显示方式
            if (global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.历史报警
                || global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.最近报警
                || global::AlertAndEventMapping.AlertAndEventBuilder.GetAlarmCategory(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.统计查询)
            {
                // Overflow handling applies only to the three table categories. 滚动报警 skips it, so
                // its ContentOverflowAction is neither encoded nor validated. Scroll is encoded as
                // bit 16 clear and AdaptFit as bit 16 set (65536).
                switch (global::AlertAndEventMapping.AlertAndEventBuilder.GetContentOverflowAction(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
                {
                    case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ContentOverflowActions.Scroll:
                        {
                            options.DisplayFlags |= 0u;
                        }
                        break;
                    case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ContentOverflowActions.AdaptFit:
                        {
                            options.DisplayFlags |= 65536u;
                        }
                        break;
                    default:
                        throw new System.InvalidOperationException("超过范围显示方式异常:" + (global::AlertAndEventMapping.AlertAndEventBuilder.GetContentOverflowAction(global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)).ToString()));
                }
            }
            //语言无关
            if (global::AlertAndEventMapping.AlertAndEventBuilder.IsLanguageIndependent(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
            {
                options.DisplayFlags |= 16777216u;
            }
            //动态调整列宽
            if (!global::AlertAndEventMapping.AlertAndEventBuilder.UsesDynamicColumnWidth(
                global::AlertAndEventMapping.AlertAndEventBuilder.GetNormalInfo(model)))
            {
                // This flag is inverted: bit 26 (67108864) is set when DynamicAdjustColumnWidth is
                // false. A clear bit therefore means dynamic column widths are on.
                options.DisplayFlags |= 67108864u;
            }
        }
        internal static global::FCRMokKKogARs19j1uh.AlertEventOptions CreateAlertOptions(object model, object context, global::System.Windows.Vector offset)
        {
            return global::AlertAndEventMapping.AlertAndEventBuilder.BuildAlertOptions(model, context, offset);
        }
        internal static void ApplyQueryFlags(object model, object rowData)
        {
            global::AlertAndEventMapping.AlertAndEventBuilder.WriteQueryFlags(model, rowData);
        }
        internal static object GetNormalInfo(object model)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)model).NormalInfo;
        }
        internal static int GetDisplayGroupBegin(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).DisplayGroupBegin;
        }
        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for a negative value rather than wrapping it.
        /// </summary>
        internal static uint ToUnsigned(int value)
        {
            return global::System.Convert.ToUInt32(value);
        }
        internal static int GetDisplayGroupEnd(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).DisplayGroupEnd;
        }
        internal static object ResolveFirstValue(object normalInfo, object context)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveFirst(normalInfo, context);
        }
        internal static object ResolveSecondValue(object normalInfo, object context)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveSecond(normalInfo, context);
        }
        internal static object ResolveThirdValue(object normalInfo, object context)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveThird(normalInfo, context);
        }
        internal static object ResolveFourthValue(object normalInfo, object context)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveFourth(normalInfo, context);
        }
        internal static object ResolveFifthValue(object normalInfo, object context)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveFifth(normalInfo, context);
        }
        internal static object GetQueryInfo(object model)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)model).QueryInfo;
        }
        internal static bool UsesControlFunction(object queryInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)queryInfo).UseControlFunction;
        }
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory GetAlarmCategory(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).AlarmCategory;
        }
        internal static object GetControlRegisterAddress(object queryInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)queryInfo).ControlRegisterAddress;
        }
        internal static object GetServices(object context)
        {
            return ((global::lyI22noo9JAaBVeBdf.BuildContext)context).Services;
        }
        /// <summary>
        /// GetQueryFieldOne to GetQueryFieldFour return ScreenStore, TagStore, AddressLabelService
        /// and ReportStore. Every mapper call in this class passes them in that order.
        /// </summary>
        internal static object GetQueryFieldOne(object services)
        {
            return ((global::ServiceAccess.ServiceLocator)services).ScreenStore;
        }
        internal static object GetQueryFieldTwo(object services)
        {
            return ((global::ServiceAccess.ServiceLocator)services).TagStore;
        }
        internal static object GetQueryFieldThree(object services)
        {
            return ((global::ServiceAccess.ServiceLocator)services).AddressLabelService;
        }
        internal static object GetQueryFieldFour(object services)
        {
            return ((global::ServiceAccess.ServiceLocator)services).ReportStore;
        }
        /// <summary>
        /// All register addresses except the page address are mapped here through MapAddress.
        /// </summary>
        internal static object CreateAlarmQuery(object address, object screenStore, object tagStore, object labelService, object reportStore)
        {
            return global::DeviceRegisterMapping.AddressMapper.MapAddress(address, screenStore, tagStore, labelService, reportStore);
        }
        internal static object GetComponentLocation(object model)
        {
            return ((global::FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame();
        }
        internal static void SetLocationFrame(object exception, object frame)
        {
            ((global::zrfGgJ1O8MrBxoo7N0Q.LocationException)exception).SetComponentLocation((global::FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame);
        }
        internal static object GetAlertLocationTable()
        {
            return global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.NormalInfo;
        }
        internal static void SetTabItemLocation(object exception, object frame)
        {
            ((global::zrfGgJ1O8MrBxoo7N0Q.LocationException)exception).SetTabItem((global::FenviDor.Locating.TabItemLocationFrame)frame);
        }
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType GetStatisticsSortType(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).StatisticsSortType;
        }
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys GetSortKey(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).SortKey;
        }
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods GetConfirmMethod(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).ConfirmMethod;
        }
        internal static bool IsBlink(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).IsBlink;
        }
        internal static int GetBlinkCycle(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).BlinkCycle;
        }
        internal static void ApplyDisplayFlags(object model, object alertOptions)
        {
            global::AlertAndEventMapping.AlertAndEventBuilder.WriteDisplayFlags(model, alertOptions);
        }
        internal static object GetDisplaySettings(object model)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)model).DisplaySettings;
        }
        internal static object GetPosition(object displaySettings)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)displaySettings).Position;
        }
        internal static object ResolvePosition(object position, global::System.Windows.Vector offset)
        {
            return global::FqCYpPJhxLZ7nH9pEck.DisplayLayoutBuilder.ResolvePosition(position, offset);
        }
        internal static object GetBrowseMode(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).BrowseMode;
        }
        internal static bool UsesScrollBar(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).UseScrollBar;
        }
        internal static int GetScrollBarWidth(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).ScrollBarWidth;
        }
        /// <summary>
        /// Convert.ToInt16 throws OverflowException for values outside -32768..32767.
        /// </summary>
        internal static short ToShort(int value)
        {
            return global::System.Convert.ToInt16(value);
        }
        internal static global::FenviDor.GraphicsDesigner.Presentation.Shapes.ContentOverflowActions GetContentOverflowAction(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).ContentOverflowAction;
        }
        internal static bool UsesPageRegister(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).UsePageReg;
        }
        internal static object GetPageAddress(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).PageAddress;
        }
        internal static object CreateBrowseQuery(object address, object screenStore, object tagStore, object labelService, object reportStore)
        {
            return global::DeviceRegisterMapping.AddressMapper.MapPageAddress(address, screenStore, tagStore, labelService, reportStore);
        }
        internal static int GetRowSpacing(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).RowSpacing;
        }
        internal static int GetColumnSpacing(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).ColumnSpacing;
        }
        internal static void StoreOptions(object normalInfo, object alertOptions, object context)
        {
            global::HFUJStRuNVjrH97oUeH.DataAccessor.StoreOptions(normalInfo, alertOptions, context);
        }
        internal static object ResolveStyle(object normalInfo)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveStyle(normalInfo);
        }
        internal static object ResolveLabel(object normalInfo)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveLabel(normalInfo);
        }
        internal static object ResolveAlertValue(object normalInfo, object context)
        {
            return global::HFUJStRuNVjrH97oUeH.DataAccessor.ResolveAlert(normalInfo, context);
        }
        internal static object GetTableDrawing(object model)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)model).TableDrawing;
        }
        internal static object CreateTitle(object tableDrawing, object context)
        {
            return global::uWVq9YXtXhDfhKS7c7L.TableHelper.CreateTitle(tableDrawing, context);
        }
        internal static object CreateStatisticsQuery(object queryInfo, object screenStore, object tagStore, object labelService, object reportStore)
        {
            return global::NI7XtSR0NpPMt159Vxx.ExportHelper.CreateQuery(queryInfo, screenStore, tagStore, labelService, reportStore);
        }
        internal static object GetSettings(object displaySettings)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)displaySettings).Settings;
        }
        internal static object CreateSettingsQuery(object settings, object screenStore, object tagStore, object labelService, object reportStore)
        {
            return global::qrfwnShVwtkrfas6Tbk.BindingFactory.CreateBinding(settings, screenStore, tagStore, labelService, reportStore);
        }
        internal static object GetExportCsvInfo(object queryInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)queryInfo).ExportCSVInfo;
        }
        internal static object CreateExportQuery(object exportInfo, object screenStore, object tagStore, object labelService, object reportStore)
        {
            return global::mkMj6whuUZARD5rvfIn.CsvExporter.CreateExport(exportInfo, screenStore, tagStore, labelService, reportStore);
        }
        internal static object GetPrintingSettings(object tableDrawing)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TableDrawingModel)tableDrawing).PrinttingSettingInfo;
        }
        internal static bool UsesPrinting(object printingSettings)
        {
            return ((global::FenviDor.Hmi.Models.PrinttingSettingModel)printingSettings).UsePrintting;
        }
        internal static object CreateTableDrawing(object printingSettings, object context, global::System.Windows.Vector offset)
        {
            return global::kkZJ0HNnyat5PCFDYER.ComponentBuilder.CreatePrinting(printingSettings, context, offset);
        }
        internal static object GetStatisticsSortTypeAddress(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).StatisticsSortTypeAddress;
        }
        internal static bool ShowsCheckBox(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).ShowCheckBox;
        }
        internal static bool IgnoresScrollBarHeight(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).IsIgnoreScrollBarHeight;
        }
        internal static bool UsesSlidingScreen(object browseMode)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)browseMode).UseSlidingScreen;
        }
        internal static bool ShowsHistoryTitle(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).HistoryShowTitle;
        }
        internal static bool ShowsLatestTitle(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).LatestShowTitle;
        }
        internal static bool ShowsMarqueeTitle(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).MarqueeShowTitle;
        }
        internal static bool ShowsStatisticsTitle(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).StatisticsShowTitle;
        }
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection GetStatisticsSortDirection(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).StatisticsSortDirection;
        }
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection GetSortDirection(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).SortDirection;
        }
        internal static bool IsLanguageIndependent(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).IsLanguageIndependent;
        }
        internal static bool UsesDynamicColumnWidth(object normalInfo)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)normalInfo).DynamicAdjustColumnWidth;
        }
    }
}
