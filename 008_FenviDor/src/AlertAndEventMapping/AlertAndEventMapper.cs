/*
 * Compiles an alert-and-event component model into two nested output structures: a TCmpEvtLst for
 * the event list and the TCmpList inside it for the list area. BuildEventList builds the TCmpList
 * first through BuildListTable. It then has ApplyEventFlags pack category, sort key, confirm
 * method and blink cycle into _evtFlg, and fills the group range, pen, four status infos and an
 * optional control register. BuildListTable starts with ApplyListFlags writing the _flag word,
 * then adds geometry, spacing, fonts, table, search, condition, export, print and sort-variable
 * parts. Every value is read through small cast-and-return helpers, so a must be an
 * AlertAndEventModel and b an IBuildContext whose Services is an HmiServiceContainer. Invalid enum
 * values throw InvalidOperationException, and inside BuildEventList every failure is replaced by a
 * LocationFrames exception.
 */
using System;

namespace AlertAndEventMapping
{
    /// <summary>
    /// The class holds no fields. All state lives in the TCmpEvtLst and TCmpList objects being
    /// filled and in the models passed in, so calls for different components do not affect each
    /// other.
    /// </summary>
    internal static class AlertAndEventMapper
    {
        /// <summary>
        /// Extension on object that builds the compiled event list. Steps run in a fixed order:
        /// nested list table, event flags, group range, pen, four status infos, then the optional
        /// control register. Any exception from any step, including a failed cast of a or b, lands
        /// in the catch below. NoInlining keeps this method and every helper in the class as
        /// separate frames on the stack.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.TCmpEvtLst BuildEventList(
            this object a, object b, System.Windows.Vector c)
        {
            // Everything up to the return is guarded. The catch throws a new object instead of the
            // caught one, so a caller sees where the component sits rather than the original
            // exception.
            try
            {
                // New event list object. Every flag below is ORed into _evtFlg, so it starts from
                // whatever value the constructor leaves.
                global::FenviDor.Build.Common.Structs.TCmpEvtLst f = new global::FenviDor.Build.Common.Structs.TCmpEvtLst();

                // CreateListTableObject forwards to BuildListTable with the same a, b and offset
                // c. Errors raised while building the list, such as an unknown sort direction or
                // overflow action, therefore also end in the catch here.
                f._lst = (global::FenviDor.Build.Common.Structs.TCmpList)CreateListTableObject(a, b, c);

                // f is passed as object. ApplyEventFlags casts it back to TCmpEvtLst and ORs its
                // bits into _evtFlg.
                ApplyEventFlagsTo(a, f);

                // Convert.ToUInt32 throws OverflowException for a negative group number. For
                // example, DisplayGroupBegin 3 gives _fromNo 3, while -1 throws and is reported
                // through the catch.
                f._fromNo =
                    System.Convert.ToUInt32(GetDisplayGroupBegin(GetNormalInfo(a)));

                // Same conversion for the end of the range. Begin and end are not compared here,
                // so a begin larger than the end passes through unchanged.
                f._toNo =
                    System.Convert.ToUInt32(GetDisplayGroupEnd(GetNormalInfo(a)));

                // The selected-row pen comes from AlertAndEventHelpers.BuildHighlightPen, given
                // NormalInfo and the build context, and is cast to TPen.
                f._selPen =
                    (global::FenviDor.Build.Common.Structs.TPen)
                    GetSelectedPen(GetNormalInfo(a), b);

                // The four writes need _infs to already hold at least four elements. Slot 0 takes
                // the result of BuildAlarmStateTriggerStatus.
                f._infs[0] =
                    (global::FenviDor.Build.Common.Structs.EvtStatusInf)
                    GetAlarmStatusInfo(GetNormalInfo(a), b);

                // Slot 1 is filled by GetEventStatusInfo, which calls BuildAlarmStateResumeStatus.
                f._infs[1] =
                    (global::FenviDor.Build.Common.Structs.EvtStatusInf)
                    GetEventStatusInfo(GetNormalInfo(a), b);

                // Slot 2 is filled by GetConfirmStatusInfo, which calls
                // BuildAlarmStateConfirmStatus.
                f._infs[2] =
                    (global::FenviDor.Build.Common.Structs.EvtStatusInf)
                    GetConfirmStatusInfo(GetNormalInfo(a), b);

                // Slot 3 is filled by GetRecoverStatusInfo, which calls BuildAlarmToConfirmStatus.
                // Go by the helper it calls, not by the getter name.
                f._infs[3] =
                    (global::FenviDor.Build.Common.Structs.EvtStatusInf)
                    GetRecoverStatusInfo(GetNormalInfo(a), b);

                // The control register is compiled only for History and HistoryWithStatistics, and only
                // when the query settings turn on the control function. Every other category
                // stores null.
                f._ctrlReg = (global::FenviDor.Build.Common.Structs.Var)(
                    GetUseControlFunction(GetQueryInfo(a)) &&
                    (GetAlarmCategory(GetNormalInfo(a)) ==
                     global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History ||
                     GetAlarmCategory(GetNormalInfo(a)) ==
                     global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics)
                        ? CreateVar(GetControlRegisterAddress(GetQueryInfo(a)),
                            GetFirstService(GetServices(b)),
                            GetSecondService(GetServices(b)),
                            GetThirdService(GetServices(b)),
                            GetFourthService(GetServices(b)),
                            GetFifthService(GetServices(b)))
                        : null);
                // Reached only after every step succeeds, so a half-filled f never leaves this
                // method.
                return f;
            }
            catch (System.Exception)
            {
                // The caught exception is not kept. The thrown LocationFrames carries only the
                // component's location frame and a tab location, so the error can be tied back to
                // the element in the model.
                global::LocationState.LocationFrames exception = new global::LocationState.LocationFrames();
                // GetLocationFrame12 casts a to ComponentBaseModel. If a is not one, this line
                // itself throws InvalidCastException, and that exception leaves the catch block
                // instead of LocationFrames.
                SetLocationFrame(exception, GetLocationFrame12(a));
                // The tab frame is always AlertAndEventLocationTable.NormalInfo, whichever step
                // failed. This includes failures in query, table drawing or print settings.
                SetTabItemLocation(exception, GetLocationTableInfo());
                throw exception;
            }
        }

        /// <summary>
        /// Writes the event word of b, a TCmpEvtLst, from a's NormalInfo. Bits 0-1 hold the
        /// category, 8-9 the sort key, 12-13 the confirm method, and 16 upward the blink cycle.
        /// Example for History, ContinuedTime, DoubleClick, blink on with cycle 5, starting from
        /// zero: 0x1 | 0x100 | 0x1000 | 0x50000 = 0x51101. Only ORs are used, so bits already set
        /// in b stay set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyEventFlags(object a, object b)
        {
            // Category codes in bits 0-1: Marquee 0, History and HistoryWithStatistics 1, Latest 2,
            // Statistics 3. Unknown values throw, and the caller reports the element location.
            switch (GetAlarmCategory(GetNormalInfo(a)))
            {
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Marquee:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          0u;
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Latest:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          1u << 1;
                    break;
                // History and HistoryWithStatistics share code 1. The two categories are told apart
                // elsewhere, not in this word.
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History:
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          1u;
                    break;
                // 3u sets both category bits, 0 and 1.
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          3u;
                    break;
                default:
                    throw new System.InvalidOperationException("报警类型异常:" +
                                                               GetAlarmCategory(GetNormalInfo(a)).ToString());
            }

            // Statistics takes its sort bits from StatisticsSortType instead of SortKey. SerialNo
            // gives 0x200 and TriggerTimes 0x300. Any other StatisticsSortType, RegisterControl
            // included, leaves bits 8-9 clear without throwing.
            if (GetAlarmCategory(GetNormalInfo(a)) != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics)
            {
                // Sort key codes in bits 8-9: ContinuedTime 0x100, Count 0x200, TriggerTimes 0x300
                // with both bits set.
                switch (GetSortKey(GetNormalInfo(a)))
                {
                    // Date is code 0, so no bits are set.
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.Date:
                        ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                              0u;
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.ContinuedTime:
                        ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                              256u;
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.Count:
                        ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                              512u;
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.TriggerTimes:
                        ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                              768u;
                        break;
                    // Level writes the same 0x200 as Count.
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys.Level:
                        ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                              512u;
                        break;
                    // Any SortKey outside the five cases throws, so a new key needs its own case
                    // here.
                    default:
                        throw new System.InvalidOperationException("排序类型异常:" +
                                                                   GetSortKey(GetNormalInfo(a)).ToString());
                }
            }
            else if (GetStatisticsSortType(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.SerialNo)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                      512u;
            }
            else if (GetStatisticsSortType(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.TriggerTimes)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                      768u;
            }

            // Confirm method in bits 12-13. SingleClick leaves both clear, DoubleClick sets bit 12 (0x1000),
            // PressAndHold sets bit 13 (0x2000).
            switch (GetConfirmMethod(GetNormalInfo(a)))
            {
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods.SingleClick:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          0u;
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods.DoubleClick:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          1u << 12;
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods.PressAndHold:
                    ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                          1u << 13;
                    break;
                // An unrecognised confirm method throws after the category and sort bits are
                // already ORed into b. That half-written word is never returned, because
                // BuildEventList's catch discards f.
                default:
                    throw new System.InvalidOperationException("确认方式异常:" +
                                                               GetConfirmMethod(GetNormalInfo(a))
                                                                .ToString());
            }

            // The cycle is stored only when blinking is on and the category is not Statistics. The
            // int is shifted left 16 before the cast, so a cycle of 10 becomes 0xA0000. A cycle
            // above 0xFFFF loses its upper bits in the shift.
            if (GetAlarmCategory(GetNormalInfo(a)) != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics &&
                GetIsBlink(GetNormalInfo(a)) != false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg = ((global::FenviDor.Build.Common.Structs.TCmpEvtLst) b)._evtFlg |
                                                                                      ((uint) (GetBlinkCycle(GetNormalInfo(a)) <<
                                                                                               16));
            }
        }

        /// <summary>
        /// Builds the TCmpList for the list area. ApplySortDirection writes the flag bits first,
        /// then geometry, spacing, fonts and sub-structures follow, and bits 23, 9 and 27 are added
        /// later through BitHelper. There is no try here, so a direct call passes exceptions to its
        /// caller unchanged. Called through BuildEventList, they become LocationFrames.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.TCmpList BuildListTable(
            this object a, object b, System.Windows.Vector c)
        {
            // New list object. ApplyListFlags and the later BitHelper calls only add bits to
            // _flag.
            global::FenviDor.Build.Common.Structs.TCmpList f = new global::FenviDor.Build.Common.Structs.
                TCmpList();

            // Despite its name, ApplySortDirection forwards to ApplyListFlags, which writes the
            // whole list flag word. That covers scroll, sliding, page register, title, direction,
            // overflow, language, column width, PDF and one bit that is always set.
            ApplySortDirection(a, f);

            // The position from DisplaySettings is shifted by the vector c through
            // PositionExtensions.GetBoundsOffset and cast to Rect.
            f._rt =
                (global::FenviDor.Build.Common.Structs.Rect)
                OffsetPosition(GetSettingsPosition(GetDisplaySettings(a)), c);

            // Marquee never gives up room for a scroll bar. The other four categories do when
            // UseScrollBar is on. Example: ScrollBarWidth 20 turns an _x2 of 300 into 280.
            if (GetUseScrollBar(GetBrowseMode(GetNormalInfo(a))) != false &&
                (GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Latest ||
                 GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History ||
                 GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics ||
                 GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics))
            {
                // Convert.ToInt16 throws OverflowException for a width outside the short range.
                f._rt._x2 -=
                    System.Convert.ToInt16(GetScrollBarWidth(GetBrowseMode(GetNormalInfo(a))));

                // With Scroll, the bottom edge also loses the scroll bar width, for a horizontal
                // bar. With Cutoff the height is left as is.
                if (GetContentOverflowAction(GetNormalInfo(a)) ==
                    global::FenviDor.Components.Parts.AlertAndEventPart.ContentOverflowActions.Scroll)
                {
                    // With Scroll and width 20, a _y2 of 200 becomes 180, on top of the right-edge
                    // cut above.
                    f._rt._y2 -=
                        System.Convert.ToInt16(GetScrollBarWidth(GetBrowseMode(GetNormalInfo(a))));
                }
            }

            // The page register address is compiled only when UsePageReg is on; otherwise _brws
            // keeps its default. ApplyListFlags sets 0x100 from the same setting, so the flag and
            // the address stay in step.
            if (GetUsePageReg(GetBrowseMode(GetNormalInfo(a))) != false)
            {
                // This call passes a seventh argument, false, which the six-argument call in
                // CreateVar does not pass.
                f._brws = global::AddressCompiler.RegisterCompiler.BuildAddressValue(
                    GetPageAddress(GetBrowseMode(GetNormalInfo(a))),
                    GetFirstService(GetServices(b)),
                    GetSecondService(GetServices(b)),
                    GetThirdService(GetServices(b)),
                    GetFourthService(GetServices(b)),
                    GetFifthService(GetServices(b)),
                    false);
            }

            // The width is stored whether or not a scroll bar is used, so Marquee lists and lists
            // without a bar still carry the configured number. A negative width throws
            // OverflowException.
            f._brwsWd = System.Convert.ToUInt32(GetScrollBarWidth(GetBrowseMode(GetNormalInfo(a))));

            // Row and column spacing go through the same unsigned conversion, so negative spacing
            // throws OverflowException.
            f._rowSpace =
                System.Convert.ToUInt32(GetRowSpacing(GetNormalInfo(a)));

            f._colSpace = System.Convert.ToUInt32(GetColumnSpacing(GetNormalInfo(a)));

            // Passes NormalInfo, the list and the context, in that order, to
            // AlertAndEventHelpers.FillFontLists. That helper writes into f directly and returns
            // nothing.
            ApplyTableSettings(GetNormalInfo(a), f, b);

            // Scroll info, time format and title offsets all come from NormalInfo through
            // AlertAndEventHelpers. Only the title part also gets the context b.
            f._inf =
                (global::FenviDor.Build.Common.Structs.ScrollInf)
                GetScrollInfo(GetNormalInfo(a));

            f._time =
                (global::FenviDor.Build.Common.Structs.TimeFmt)
                GetTimeFormat(GetNormalInfo(a));

            f._title =
                (global::FenviDor.Build.Common.Structs.ListItmInfOffsTab)
                GetTitleOffset(GetNormalInfo(a), b);

            // The table layout comes from the TableDrawing model, not from NormalInfo, through
            // TableDrawingConverter.CreateTableInfo with the context b.
            f._tab =
                (global::FenviDor.Build.Common.Structs.ListTableInf)
                GetListTable(GetTableDrawing(a), b);

            // Search control only for History and HistoryWithStatistics, otherwise null.
            f._sch = (global::FenviDor.Build.Common.Structs.SerchCtrl)(
                GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History ||
                GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics
                    ? CreateSearchCtrl(GetQueryInfo(a),
                        GetFirstService(GetServices(b)),
                        GetSecondService(GetServices(b)),
                        GetThirdService(GetServices(b)),
                        GetFourthService(GetServices(b)),
                        GetFifthService(GetServices(b)))
                    : null);

            // Unlike search and export, the display condition control is built for every category,
            // from the Settings of DisplaySettings. It gets the same five services in the same
            // order.
            f._dspCtrl =
                (global::FenviDor.Build.Common.Structs.CondCtrl)
                CreateCondCtrl(GetConditionSettings(GetDisplaySettings(a)),
                    GetFirstService(GetServices(b)),
                    GetSecondService(GetServices(b)),
                    GetThirdService(GetServices(b)),
                    GetFourthService(GetServices(b)),
                    GetFifthService(GetServices(b)));

            // CSV export only for History and HistoryWithStatistics, otherwise null.
            f._loadCsv = (global::FenviDor.Build.Common.Structs.Db2Csv)(
                GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History ||
                GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics
                    ? CreateDb2Csv(GetExportCsvInfo(GetQueryInfo(a)),
                        GetFirstService(GetServices(b)),
                        GetSecondService(GetServices(b)),
                        GetThirdService(GetServices(b)),
                        GetFourthService(GetServices(b)),
                        GetFifthService(GetServices(b)))
                    : null);

            // The PDF settings go into a field of the same Db2Csv type as the CSV export, and
            // likewise only for History and HistoryWithStatistics. The 0x40000000 flag in ApplyListFlags
            // follows IsExportPdf alone, whatever the category.
            f._loadPdf = (global::FenviDor.Build.Common.Structs.Db2Csv)(
                GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History ||
                GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics
                    ? CreatePdfDb2Csv(GetExportPdfInfo(GetQueryInfo(a)),
                        GetFirstService(GetServices(b)),
                        GetSecondService(GetServices(b)),
                        GetThirdService(GetServices(b)),
                        GetFourthService(GetServices(b)),
                        GetFifthService(GetServices(b)))
                    : null);

            // Printing adds bit 23 and a ListPrint built from the same print settings, the context
            // and the offset c. With printing off, _prt stays at its default and bit 23 is not
            // touched here.
            if (GetUsePrinting(GetPrintSettingInfo(GetTableDrawing(a))) != false)
            {
                global::Torvoto.BitHelper.SetBitOn(ref f._flag, 23);

                f._prt =
                    (global::FenviDor.Build.Common.Structs.ListPrint)
                    CreateListPrint(GetPrintSettingInfo(GetTableDrawing(a)), b, c);
            }

            // Statistics sorted by RegisterControl reads its sort order from a variable. Bit 9 marks it
            // and _sort holds the compiled address. For this case ApplyListFlags writes no
            // direction bit, and ApplyEventFlags writes no sort bits.
            if (GetAlarmCategory(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics &&
                GetStatisticsSortType(GetNormalInfo(a)) ==
                global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.RegisterControl)
            {
                global::Torvoto.BitHelper.SetBitOn(ref f._flag, 9);

                // The address comes from StatisticsSortTypeAddress and is compiled with the same
                // five services as every other variable in this class.
                f._sort = (global::FenviDor.Build.Common.Structs.Var)
                    CreateVar(GetStatisticsSortTypeAddress(GetNormalInfo(a)),
                        GetFirstService(GetServices(b)),
                        GetSecondService(GetServices(b)),
                        GetThirdService(GetServices(b)),
                        GetFourthService(GetServices(b)),
                        GetFifthService(GetServices(b)));
            }

            // Showing check boxes in the browse mode adds bit 27. No other step here reads that
            // setting.
            if (GetShowCheckBox(GetBrowseMode(GetNormalInfo(a))) != false)
            {
                global::Torvoto.BitHelper.SetBitOn(ref f._flag, 27);
            }

            return f;
        }

        /// <summary>
        /// Builds the list flag word in b from NormalInfo, BrowseMode and the PDF export setting.
        /// Values: 0x10 scroll bar, 0x20 sliding, 0x40 title, 0x100 page register, 0x800
        /// descending, 0x10000 cutoff, 0x1000000 language independent, 0x2000000 ignore bar height,
        /// 0x4000000 fixed column width, 0x20000000 always, 0x40000000 PDF. Example: Latest with
        /// scroll bar, ignore height, title, Descending, Cutoff, dynamic widths on and nothing else
        /// gives 0x22010850.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyListFlags(object a, object b)
        {
            // The scroll bar bit is skipped for Marquee even when UseScrollBar is on. This method
            // sets the ignore-height bit 0x2000000 only inside this branch, together with 0x10.
            if (GetAlarmCategory(GetNormalInfo(a)) != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Marquee &&
                GetUseScrollBar(GetBrowseMode(GetNormalInfo(a))) != false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 16u;

                if (GetIsIgnoreScrollBarHeight(GetBrowseMode(GetNormalInfo(a))) != false)
                {
                    ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 33554432u;
                }
            }

            // Sliding screen is applied for every category, Marquee included.
            if (GetUseSlidingScreen(GetBrowseMode(GetNormalInfo(a))) != false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 32u;
            }

            // Same UsePageReg setting that makes BuildListTable compile _brws.
            if (GetUsePageReg(GetBrowseMode(GetNormalInfo(a))) != false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 256u;
            }

            // Each category keeps its own show title setting, but they all map to the same bit
            // 0x40. History and HistoryWithStatistics share HistoryShowTitle. Unknown categories throw.
            switch (GetAlarmCategory(GetNormalInfo(a)))
            {
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Marquee:
                    //显示标题
                    if (GetMarqueeShowTitle(GetNormalInfo(a)) != false)
                    {
                        ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 64u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History:
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics:
                    //显示标题
                    if (GetHistoryShowTitle(GetNormalInfo(a)) != false)
                    {
                        ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 64u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Latest:
                    //显示标题
                    if (GetLatestShowTitle(GetNormalInfo(a)) != false)
                    {
                        ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 64u;
                    }
                    break;
                case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics:
                    //显示标题
                    if (GetStatisticsShowTitle(GetNormalInfo(a)) != false)
                    {
                        ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 64u;
                    }
                    break;
                default:
                    throw new System.InvalidOperationException("报警种类数据异常:" +
                                                               GetAlarmCategory(GetNormalInfo(a)).ToString());
            }

            //排序处理
            if (GetAlarmCategory(GetNormalInfo(a)) != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics)
            {
                // For every category except Statistics, Ascending adds nothing and Descending adds
                // 0x800. Any other direction throws.
                switch (GetSortDirection(GetNormalInfo(a)))
                {
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.Ascending:
                        ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 0u;
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.Descending:
                        ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList) b)._flag | 2048u;
                        break;
                    default:
                        throw new System.InvalidOperationException("排序类型错误:" +
                                                                   GetSortDirection(GetNormalInfo(a)).ToString());
                }
            }
            else if (GetStatisticsSortType(GetNormalInfo(a)) != global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType.RegisterControl)
            {
                // Statistics uses its own direction setting. RegisterControl skips this switch, because
                // that order comes from the _sort variable in BuildListTable.
                switch (GetStatisticsSortDirection(GetNormalInfo(a)))
                {
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.Ascending:
                        ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 0u;
                        break;
                    case global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection.Descending:
                        ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 2048u;
                        break;
                    default:
                        throw new System.InvalidOperationException("排序类型错误:" +
                                                                   GetStatisticsSortDirection(GetNormalInfo(a)).ToString());
                }
            }

            // The overflow mode applies to every category except Marquee. Scroll leaves bit 16
            // clear, Cutoff sets 0x10000, and other values throw. BuildListTable uses the same
            // setting to decide whether the bottom edge shrinks.
            if (GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.History ||
                GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.HistoryWithStatistics ||
                GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Latest ||
                GetAlarmCategory(GetNormalInfo(a)) == global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory.Statistics)
            {
                switch (GetContentOverflowAction(GetNormalInfo(a)))
                {
                    case global::FenviDor.Components.Parts.AlertAndEventPart.ContentOverflowActions.Scroll:
                        ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 0u;
                        break;
                    case global::FenviDor.Components.Parts.AlertAndEventPart.ContentOverflowActions.Cutoff:
                        ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 65536u;
                        break;
                    default:
                        throw new System.InvalidOperationException("超过范围显示方式异常:" +
                            GetContentOverflowAction(GetNormalInfo(a)).ToString()
                        );
                }
            }

            // Language independence adds 0x1000000.
            if (GetIsLanguageIndependent(GetNormalInfo(a)) != false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 16777216u;
            }

            // Here the bit is set when the setting is off, the inverse of the other flags. Turning
            // dynamic column widths on leaves 0x4000000 clear.
            if (GetDynamicAdjustColumnWidth(GetNormalInfo(a)) == false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 67108864u;
            }

            // After this check, 0x20000000 is ORed in with no condition. Every word this method
            // builds has that bit, so the smallest result is 0x20000000 when every setting is off
            // and the direction is Ascending or RegisterControl.
            if (GetIsExportPdf(GetExportPdfInfo(GetQueryInfo(a))) != false)
            {
                ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 1073741824u;
            }

            ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag = ((global::FenviDor.Build.Common.Structs.TCmpList)b)._flag | 536870912u;
        }

        /// <summary>
        /// Returns BuildListTable's result as object, and BuildEventList casts it back to TCmpList.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateListTableObject(object a, object b, System.Windows.Vector c)
        {
            return BuildListTable(a, b, c);
        }

        /// <summary>
        /// Forwards unchanged to the private ApplyEventFlags.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyEventFlagsTo(object a, object b)
        {
            ApplyEventFlags(a, b);
        }

        /// <summary>
        /// Every NormalInfo read in the class comes through here. a must be an AlertAndEventModel,
        /// or the cast throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)a).NormalInfo;
        }

        /// <summary>
        /// Read by BuildEventList and converted to unsigned, where a negative value throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDisplayGroupBegin(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).DisplayGroupBegin;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDisplayGroupEnd(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).DisplayGroupEnd;
        }

        /// <summary>
        /// Forwards NormalInfo and the build context to BuildHighlightPen; the caller casts the
        /// result to TPen.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSelectedPen(object a, object b)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildHighlightPen(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAlarmStatusInfo(object a, object b)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildAlarmStateTriggerStatus(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEventStatusInfo(object a, object b)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildAlarmStateResumeStatus(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConfirmStatusInfo(object a, object b)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildAlarmStateConfirmStatus(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRecoverStatusInfo(object a, object b)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildAlarmToConfirmStatus(a, b);
        }

        /// <summary>
        /// QueryInfo feeds the control register, the search control and both export configurations.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetQueryInfo(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)a).QueryInfo;
        }

        /// <summary>
        /// Read together with the category test in BuildEventList. True on its own does not create
        /// _ctrlReg for Latest, Marquee or Statistics.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseControlFunction(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)a).UseControlFunction;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.AlarmCategory GetAlarmCategory(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).AlarmCategory;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlRegisterAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)a).ControlRegisterAddress;
        }

        /// <summary>
        /// b must be an IBuildContext. Its Services value is then cast to HmiServiceContainer by
        /// each of the five getters below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((global::BuildContexts.IBuildContext)a).Services;
        }

        /// <summary>
        /// Each of the five getters goes back through GetServices and calls the container method
        /// again rather than reusing an earlier result. They are always passed positionally, first
        /// to fifth.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFirstService(object a)
        {
            return ((global::BuildServices.HmiServiceContainer)a).RegisterTableService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondService(object a)
        {
            return ((global::BuildServices.HmiServiceContainer)a).HmiProjectService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetThirdService(object a)
        {
            return ((global::BuildServices.HmiServiceContainer)a).AddressLabelService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFourthService(object a)
        {
            return ((global::BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFifthService(object a)
        {
            return ((global::BuildServices.HmiServiceContainer)a).SessionCache();
        }

        /// <summary>
        /// Six-argument form of RegisterCompiler.BuildAddressValue, used for _ctrlReg and _sort.
        /// BuildListTable calls the seven-argument form directly for _brws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVar(object a, object b, object c, object f, object g, object i)
        {
            return global::AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        }

        /// <summary>
        /// Reads the component's location frame for the LocationFrames exception. a must be a
        /// ComponentBaseModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocationFrame12(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
        }

        /// <summary>
        /// Casts b to ComponentLocationFrame before storing it in the exception object a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object a, object b)
        {
            ((global::LocationState.LocationFrames)a).ComponentLocationFrame = (global::FenviDor.Hmi.Models.Components.ComponentLocationFrame)b;
        }

        /// <summary>
        /// Static NormalInfo entry of AlertAndEventLocationTable, the same for every failure in
        /// BuildEventList.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocationTableInfo()
        {
            return global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventLocationTable.NormalInfo;
        }

        /// <summary>
        /// Casts b to TabItemLocationFrame before storing it in the exception object a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabItemLocation(object a, object b)
        {
            ((global::LocationState.LocationFrames)a).TabItemLocationFrame = (global::FenviDor.Locating.TabItemLocationFrame)b;
        }

        /// <summary>
        /// Read by both ApplyEventFlags and BuildListTable, and both must agree on RegisterControl.
        /// One skips the sort bits and the direction bit; the other sets bit 9 and _sort.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.StatisticsSortType GetStatisticsSortType(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).StatisticsSortType;
        }

        /// <summary>
        /// Only consulted for categories other than Statistics, where an unknown key throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortKeys GetSortKey(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).SortKey;
        }

        /// <summary>
        /// Read for every category, Statistics included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.ConfirmMethods GetConfirmMethod(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).ConfirmMethod;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetIsBlink(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).IsBlink;
        }

        /// <summary>
        /// Shifted into bit 16 and upward of _evtFlg by ApplyEventFlags, and only when IsBlink is
        /// true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBlinkCycle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).BlinkCycle;
        }

        /// <summary>
        /// Only wrapper around ApplyListFlags, called once at the start of BuildListTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplySortDirection(object a, object b)
        {
            ApplyListFlags(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)a).DisplaySettings;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSettingsPosition(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
        }

        /// <summary>
        /// Applies the offset c to the stored position through PositionExtensions.GetBoundsOffset,
        /// and the caller casts the result to Rect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OffsetPosition(object a, System.Windows.Vector b)
        {
            return global::GraphicsLayout.PositionExtensions.GetBoundsOffset(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBrowseMode(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).BrowseMode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseScrollBar(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).UseScrollBar;
        }

        /// <summary>
        /// One width drives three results in BuildListTable: the right-edge cut, the bottom-edge
        /// cut under Scroll, and _brwsWd.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetScrollBarWidth(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).ScrollBarWidth;
        }

        /// <summary>
        /// Used both for the Cutoff bit in ApplyListFlags and for the bottom-edge cut in
        /// BuildListTable. A change to this enum affects both.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Components.Parts.AlertAndEventPart.ContentOverflowActions GetContentOverflowAction(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).ContentOverflowAction;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUsePageReg(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).UsePageReg;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPageAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).PageAddress;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetRowSpacing(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).RowSpacing;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColumnSpacing(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).ColumnSpacing;
        }

        /// <summary>
        /// Receives NormalInfo, the TCmpList and the build context, in that order, and forwards
        /// them to FillFontLists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyTableSettings(object a, object b, object c)
        {
            global::AlertAndEventInterop.AlertAndEventHelpers.FillFontLists(a, b, c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScrollInfo(object a)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildScrollInfo(a);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTimeFormat(object a)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildTimeFormat(a);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTitleOffset(object a, object b)
        {
            return global::AlertAndEventInterop.AlertAndEventHelpers.BuildListItemInfos(a, b);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableDrawing(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel)a).TableDrawing;
        }

        /// <summary>
        /// Takes the TableDrawing model and the build context; the result is cast to ListTableInf
        /// by the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetListTable(object a, object b)
        {
            return global::TableRendering.TableDrawingConverter.CreateTableInfo(a, b);
        }

        /// <summary>
        /// Search control builder, called only for History and HistoryWithStatistics.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateSearchCtrl(object a, object b, object c, object f, object g, object i)
        {
            return global::AlertEventSearch.AlertSearchBuilder.BuildSearchControl(a, b, c, f, g, i);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConditionSettings(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
        }

        /// <summary>
        /// Casts the settings to DisplaySettingsWithoutPositionData; any other type throws
        /// InvalidCastException here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateCondCtrl(object a, object b, object c, object f, object g, object i)
        {
            return global::ConditionControls.ConditionControlExtensions.BuildEffectiveCondition((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a, b, c, f, g, i);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExportCsvInfo(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)a).ExportCSVInfo;
        }

        /// <summary>
        /// Casts a to ExportCSVModel before building, while the PDF builder below takes its model
        /// without a cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDb2Csv(object a, object b, object c, object f, object g, object i)
        {
            return global::CsvExport.CsvExportBuilder2.BuildCsvExportConfig((global::FenviDor.Hmi.Models.Components.Parts.ExportCSV.ExportCSVModel)a, b, c, f, g, i);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExportPdfInfo(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventQueryModel)a).ExportPDFInfo;
        }

        /// <summary>
        /// The result goes into _loadPdf, which has the Db2Csv type, so the builder's output must
        /// be castable to Db2Csv.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreatePdfDb2Csv(object a, object b, object c, object f, object g, object i)
        {
            return global::PdfExportSettings.PdfExportSettingsBuilder.BuildPdfExportSettings(a, b, c, f, g, i);
        }

        /// <summary>
        /// Reads PrinttingSettingInfo from the TableDrawing model. UsePrintting is checked on it
        /// before CreateListPrint is called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrintSettingInfo(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.TableDrawingModel)a).PrinttingSettingInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUsePrinting(object a)
        {
            return ((global::FenviDor.Hmi.Models.PrinttingSettingModel)a).UsePrintting;
        }

        /// <summary>
        /// Receives the print settings, the build context and the same offset vector used for the
        /// list rectangle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateListPrint(object a, object b, System.Windows.Vector c)
        {
            return global::PrintLayout.PrintSettingsMapper.BuildListPrint(a, b, c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStatisticsSortTypeAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).StatisticsSortTypeAddress;
        }

        /// <summary>
        /// Drives bit 27 in BuildListTable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetShowCheckBox(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).ShowCheckBox;
        }

        /// <summary>
        /// Only read when UseScrollBar is on and the category is not Marquee.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetIsIgnoreScrollBarHeight(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).IsIgnoreScrollBarHeight;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseSlidingScreen(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)a).UseSlidingScreen;
        }

        /// <summary>
        /// Shared by History and HistoryWithStatistics in ApplyListFlags. Each of the four
        /// show-title getters leads to the same 0x40 bit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetHistoryShowTitle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).HistoryShowTitle;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetLatestShowTitle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).LatestShowTitle;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetMarqueeShowTitle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).MarqueeShowTitle;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetStatisticsShowTitle(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).StatisticsShowTitle;
        }

        /// <summary>
        /// Direction for Statistics. It is not read when the sort type is RegisterControl.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection GetStatisticsSortDirection(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).StatisticsSortDirection;
        }

        /// <summary>
        /// Direction for every category other than Statistics.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.AlertAndEventPart.SortDirection GetSortDirection(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).SortDirection;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetIsLanguageIndependent(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).IsLanguageIndependent;
        }

        /// <summary>
        /// Inverted by ApplyListFlags: false sets 0x4000000.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetDynamicAdjustColumnWidth(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventNormalModel)a).DynamicAdjustColumnWidth;
        }

        /// <summary>
        /// Read from ExportPDFInfo of the query model, and it decides the 0x40000000 bit for every
        /// category.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetIsExportPdf(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.ExportPDF.ExportPDFModel)a).IsExportPDF;
        }
    }
}
