/*
 * Converts a window model into the WindowState build record: flag bits, bounds, canvas id,
 * cascaded-window ids, title text, background, border, touch-action groups and component parts.
 * CreateWindowState is the entry point. It fills flags first, then calls ComputePopupPosition,
 * GetWindowId, BuildTitleText, BuildActionGroups and BuildComponentParts, which reach services by
 * casting buildContext to ServiceHost. Any failure inside is rethrown as a BuildFailure carrying a
 * location table and this window's location frame. Sliding page actions find neighbour windows by
 * their position in the dynamic-window list sorted by Id. EnumerateFontTexts separately yields the
 * title's font and text pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ComponentParts;
using DataTransmissionConversion;
using Torvoto;
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using GraphicRedundancy;
using TextServices;
using TimerPartConversion;
using TitleTexts;
using WindowBackgrounds;
using WindowGeometry;
using WindowRecords;

namespace WindowLayout
{
    internal static class WindowConverter
    {
        /// <summary>
        /// Iterator, so the casts, the text-library lookup and its exception all happen on the
        /// first MoveNext, not at the call. It yields one FontRun per title content entry. For a
        /// Normal title the text comes from the library item's first status text in that entry's
        /// language, or is empty when either is missing. For a Custom title the text is the entry's
        /// LabelContent. Any other title type yields nothing.
        /// </summary>
        public static IEnumerable<FontRun> EnumerateFontTexts(this object info, object buildContext)
        {
            var window = (HmiWindowModel) info;
            var context = (ServiceHost) buildContext;
            var titleSetting = window.TitleSettingInfo;
            var settingType = titleSetting.Type;

            if (settingType == TitleSettingType.Normal)
            {
                var titleItem = ((IReadonlyTextLibraryService) context.Services.TextLibraryService).Items
                    .TryGetValue(titleSetting.TextLibID);
                // A Normal title whose TextLibID has no library entry stops enumeration with an
                // InvalidOperationException that quotes the missing ID.
                if (titleItem == null)
                {
                    throw new InvalidOperationException("找不到编码为：" +
                                                        titleSetting.TextLibID +
                                                        "的文本库条目。");
                }

                foreach (var content in titleSetting.TitleSettingContentInfos)
                {
                    // Only the first status text is ever used, so it is the same item on every
                    // pass; a library item with no status texts gives every language an empty
                    // string but keeps its font.
                    var statusItem = titleItem.StatusTexts.FirstOrDefault();
                    if (statusItem == null)
                    {
                        yield return new FontRun((IReadonlyFont) content.FontInfo, string.Empty);
                        continue;
                    }

                    var text = statusItem.LanguageTexts.TryGetValue(content.LanguageSN);
                    yield return new FontRun((IReadonlyFont) content.FontInfo,
                        text != null ? text.Text : string.Empty);
                }
            }
            else if (settingType == TitleSettingType.Custom)
            {
                foreach (var content in titleSetting.TitleSettingContentInfos)
                {
                    yield return new FontRun((IReadonlyFont) content.FontInfo, content.LabelContent);
                }
            }
        }

        /// <summary>
        /// SetWindowFlags runs first on the fresh state, and the remaining fields are then assigned
        /// without touching Flags. A BuildFailure from any step is annotated and rethrown as is.
        /// Any other exception, such as an OverflowException from a numeric conversion, is replaced
        /// by a new BuildFailure that carries location data only; the original exception is not
        /// passed to it.
        /// </summary>
        public static WindowState CreateWindowState(this object info, object buildContext, object graphicService)
        {
            try
            {
                var res = new WindowState();
                SetWindowFlags(info, res, buildContext);

                var window = (HmiWindowModel) info;
                var services = ((ServiceHost) buildContext).Services;
                var windowService = (IWindowBuildIdProvider) services.WindowService;

                // Bounds are always computed with a zero offset here; the offset parameter only
                // matters to other callers.
                res.Bounds = ComputePopupPosition(info, default(Vector));
                res.SecurityLevel = (byte) window.SecurityLevel;
                res.NewSecurityLevel = (byte) window.NewSecurityLevel;
                res.Canvas = GetWindowId(info);
                // Slots 0, 1 and 2 hold the bottom, middle and top cascaded windows. An empty Guid
                // stores 0 instead of asking the window service for a build id.
                res.CascadedWindows[0] = GuidExtension.IsEmpty(window.BottomCascadedWindow)
                    ? 0u
                    : windowService.GetWindowBuildId(window.BottomCascadedWindow);
                res.CascadedWindows[1] = GuidExtension.IsEmpty(window.MiddleCascadedWindow)
                    ? 0u
                    : windowService.GetWindowBuildId(window.MiddleCascadedWindow);
                res.CascadedWindows[2] = GuidExtension.IsEmpty(window.TopCascadedWindow)
                    ? 0u
                    : windowService.GetWindowBuildId(window.TopCascadedWindow);
                res.TitleBar = BuildTitleText(info, buildContext);
                res.WindowBackgroundBlock = BackgroundConverter.ToBackgroundBlock(window.WindowBackground, buildContext);
                // The sized background also receives the window's unclamped Width and Height,
                // unlike the bounds, which clamp both to at least 2.
                res.SizedBackgroundBlock = BackgroundConverter.ToSizedBackgroundBlock(window.WindowBackground,
                    buildContext, new Size(window.Width, window.Height));
                var device = (ILocalDevice) services.DeviceService.GetLocalDevice();
                // Colors are converted for the local device's color depth and its reverse-color
                // setting; the title fill below uses the same conversion.
                res.WindowBorderColor = ColorHelper.ToColor(window.WindowBorder.BorderColor, device.ColorBits,
                    device.ReverseColor);
                // Convert.ToByte throws OverflowException for a thickness outside 0 to 255, which
                // the generic catch turns into a BuildFailure.
                res.WindowBorderWidth = Convert.ToByte(window.WindowBorder.BorderThickness);
                res.BackGroundEffect = (byte) window.WindowBackground.Opacity;
                res.Actions = BuildActionGroups(info, buildContext);
                res.Components = BuildComponentParts(info, buildContext, graphicService);
                // The title fill is set only when the title uses a background color, with both
                // ends taking that one color. This matches the 65536 flag that SetWindowFlags sets
                // under the same condition.
                if (window.TitleSettingInfo.IsUseBackgroundColor)
                {
                    res.TitleFill = new FillState
                    {
                        Mode = 1u,
                        StartColor = ColorHelper.ToColor(window.TitleSettingInfo.BackgroundColor, device.ColorBits,
                            device.ReverseColor),
                        EndColor = ColorHelper.ToColor(window.TitleSettingInfo.BackgroundColor, device.ColorBits,
                            device.ReverseColor)
                    };
                }

                return res;
            }
            catch (BuildFailure failure)
            {
                // A table set by a deeper converter is kept, and only a missing one defaults to
                // Normal. The location frame is always overwritten with this window's frame.
                if (failure.GetLocationTable() == null)
                {
                    failure.SetLocationTable(WindowLocationTable.ProperitesTable.Normal);
                }

                failure.SetLocationFrame(HmiWindowHelper.GetLocationFrame((IHmiWindowModel) info));
                throw;
            }
            catch (Exception)
            {
                var exception = new BuildFailure();
                exception.SetLocationTable(WindowLocationTable.ProperitesTable.Normal);
                exception.SetLocationFrame(HmiWindowHelper.GetLocationFrame((IHmiWindowModel) info));

                throw exception;
            }
        }

        /// <summary>
        /// Returns null unless the window is a popup with a visible title bar. A Custom title's
        /// content is resolved through TitleTextConverter and a Normal title's content through its
        /// TextLibID; any other type leaves Content unset. Fonts and tag styles are then appended
        /// once per configured language, in language order, so both lists stay index-aligned with
        /// the language list.
        /// </summary>
        public static Text BuildTitleText(this object info, object buildContext)
        {
            var window = (HmiWindowModel) info;
            if (!window.IsPopup)
            {
                return null;
            }

            if (!window.ShowTitleBar)
            {
                return null;
            }

            var res = new Text();
            var services = ((ServiceHost) buildContext).Services;
            var titleSetting = window.TitleSettingInfo;

            if (titleSetting.Type == TitleSettingType.Custom)
            {
                res.Content = ((ITextStringService) services.TextLibraryService).GetTStr(
                    (LocalizedValueSet) TitleTextConverter.GetTitleText(titleSetting, buildContext));
            }
            else if (titleSetting.Type == TitleSettingType.Normal)
            {
                res.Content = ((ITextStringService) services.TextLibraryService).GetTStr(titleSetting.TextLibID);
            }

            foreach (var languageInfo in ((IReadonlyLanguageConfigService) services.LanguageService).Languages)
            {
                var temp = titleSetting.TitleSettingContentInfos.FirstOrDefault(t =>
                    t.LanguageSN == languageInfo.Id);
                // A language with no title content entry falls back to the language's own font, so
                // every language still gets a font slot.
                res.Fonts.Add((EmptyFontStyle) (temp == null
                    ? FontResolver.ResolveFont(languageInfo.Font, buildContext)
                    : FontResolver.ResolveFont(temp.FontInfo, buildContext)));
                res.GetTagStyles().Add(CreateTextSettings());
            }

            return res;
        }

        /// <summary>
        /// Each title language gets an identical tag style. Its Flags are written by two
        /// BitHelper.SetBits calls, with arguments 8, 3, 1 and 12, 3, 1.
        /// </summary>
        private static TagStyle CreateTextSettings()
        {
            var style = new TagStyle();
            BitHelper.SetBits(ref style.Flags, 8, 3, 1);
            BitHelper.SetBits(ref style.Flags, 12, 3, 1);
            return style;
        }

        /// <summary>
        /// A Center popup is centred on the display size, which AppService returns by name. For
        /// example, display width 800 and window width 300 give Left = (800 - 300) / 2 = 250, plus
        /// offset.X. A Target popup uses PopupX and PopupY plus the offset. Any other position
        /// throws. A non-popup window sits at 0,0 and ignores the offset.
        /// </summary>
        public static WindowRect ComputePopupPosition(this object info, Vector offset = default(Vector))
        {
            var window = (HmiWindowModel) info;
            var res = new WindowRect();

            // Clamping to 2 keeps a zero or tiny size from producing Right smaller than Left.
            // Centring below still uses the raw Width and Height.
            var width = Math.Max(2d, window.Width);
            var height = Math.Max(2d, window.Height);

            if (window.IsPopup)
            {
                var positionType = window.PopupPosition;
                if (positionType == HMIWindowPopupPosition.Center)
                {
                    var windowX = AppService.Invoke<int>("GetCurrentDisplayX", new object[0]);
                    var windowY = AppService.Invoke<int>("GetCurrentDisplayY", new object[0]);

                    // Convert.ToInt16 on a double rounds half to even, so 250.5 becomes 250, and
                    // it throws OverflowException outside the Int16 range.
                    res.Left = Convert.ToInt16((windowX - window.Width) / 2d + offset.X);
                    res.Top = Convert.ToInt16((windowY - window.Height) / 2d + offset.Y);
                }
                else if (positionType == HMIWindowPopupPosition.Target)
                {
                    res.Left = Convert.ToInt16(window.PopupX + offset.X);
                    res.Top = Convert.ToInt16(window.PopupY + offset.Y);
                }
                else
                {
                    throw new InvalidOperationException("弹出位置异常:" + window.PopupPosition);
                }
            }
            else
            {
                res.Left = 0;
                res.Top = 0;
            }

            // Right and Bottom are inclusive edges, so a 100-wide window at Left 10 ends at 109;
            // Left already includes the offset. Width and height were clamped to at least 2
            // above, so Right is always at least Left + 1.
            res.Right = Convert.ToInt16(res.Left + width - 1d);
            res.Bottom = Convert.ToInt16(res.Top + height - 1d);

            return res;
        }

        /// <summary>
        /// Actions are grouped by ActionType. GroupBy keeps the order in which each type first
        /// appears, so that order becomes the entry order. A window with no actions returns null
        /// rather than an empty block. Each group becomes one ActionContext whose Flag gets a fixed
        /// value per type. An action type with no case leaves Flag at 0 but still gets its item
        /// list.
        /// </summary>
        public static ActionBlock BuildActionGroups(this object info, object buildContext)
        {
            var pair = new ActionBlock();

            var orderActions = ((HmiWindowModel) info).Actions.GroupBy(action => action.ActionType).ToList();
            var groupCount = orderActions.Count();

            if (groupCount < 1)
            {
                return null;
            }

            for (var i = 0; i < groupCount; i++)
            {
                var group = orderActions.ElementAt(i);

                var act = new ActionContext();
                switch (group.Key)
                {
                    case HMIWindowActionType.Move:
                    {
                        act.Flag |= 515u;
                        break;
                    }
                    case HMIWindowActionType.Hold:
                    {
                        act.Flag |= 257u;
                        break;
                    }
                    case HMIWindowActionType.DoubleClick:
                    {
                        act.Flag |= 516u;
                        break;
                    }
                    case HMIWindowActionType.LongPress:
                    {
                        act.Flag |= 513u;
                        break;
                    }
                    case HMIWindowActionType.Swipe:
                    {
                        act.Flag |= 258u;
                        break;
                    }
                    case HMIWindowActionType.Release:
                    {
                        act.Flag |= 514u;
                        break;
                    }
                }

                act.ActionList = new ActionListHolder
                {
                    Items = BuildActionItems(info, buildContext, group)
                };

                pair.GetEntries().Add(act);
            }

            return pair;
        }

        /// <summary>
        /// Non-sliding actions are dispatched against this window's own id. Sliding-switch actions
        /// are built only for a dynamic window when the permission service's IsDefaultSlidingAround
        /// is set; otherwise they are dropped without an entry.
        /// </summary>
        private static ActionItemList BuildActionItems(object info, object buildContext,
            IEnumerable<HMIWindowActionModel> category)
        {
            var items = new ActionItemList();
            var windowId = GetWindowId(info);
            var services = ((ServiceHost) buildContext).Services;
            // The position among dynamic windows sorted by Id is computed once per group and
            // shared by the PageUp and PageDown neighbour lookups. IndexOf matches by the model's
            // equality and gives -1 when this window is not in that list.
            var index = services.WindowService
                .GetWindows(WindowType.DynamicWindow)
                .OrderBy(t => t.Id).ToList()
                .IndexOf((HmiWindowModel) info);

            foreach (var actItem in category)
            {
                if (actItem.ExecuteType != HMIWindowExecuteType.SlidingSwitch)
                {
                    items.GetEntries().Add(HmiWindowActions.WindowActionDispatch.ExecuteWindowAction(actItem, buildContext, windowId));
                }
                else if (((HmiWindowModel) info).Type == WindowType.DynamicWindow &&
                         services.PermissionService.IsDefaultSlidingAround)
                {
                    BuildSlidingActions(buildContext, actItem, items, index, windowId);
                }
            }

            return items;
        }

        /// <summary>
        /// PageUp targets the previous dynamic window and PageDown the next one. SwitchPage adds
        /// one action per dynamic window whose UniqueId equals SwitchPage, so no match adds nothing
        /// and duplicates add several. Any other value throws InvalidEnumArgumentException, which
        /// CreateWindowState turns into a BuildFailure.
        /// </summary>
        private static void BuildSlidingActions(object buildContext, object action, object items, int index,
            uint windowId)
        {
            var actionModel = (HMIWindowActionModel) action;
            var entries = ((EntryList<ActionResult>) items).GetEntries();

            switch (actionModel.SwitchPageType)
            {
                case HMIWindowSwitchPageType.PageUp:
                {
                    entries.Add(BuildWindowAction(buildContext, index, action, windowId));
                    break;
                }
                case HMIWindowSwitchPageType.PageDown:
                {
                    entries.Add(BuildPageAction(buildContext, index, action, windowId));
                    break;
                }
                case HMIWindowSwitchPageType.SwitchPage:
                {
                    var windowService = (IWindowBuildIdProvider) ((ServiceHost) buildContext).Services.WindowService;
                    foreach (var basicWindow in windowService.GetWindows(WindowType.DynamicWindow)
                        .Where(basicWindow => basicWindow.UniqueId == actionModel.SwitchPage))
                    {
                        entries.Add((ActionResult) HmiWindowActions.WindowActionDispatch.ExecuteWindowAction(action, buildContext,
                            GetWindowId(basicWindow)));
                    }

                    break;
                }
                default:
                {
                    throw new InvalidEnumArgumentException("Invalid enum type:" + actionModel.SwitchPageType);
                }
            }
        }

        /// <summary>
        /// The last window in the list pages down onto itself. Otherwise the target is the next
        /// window by Id, unless that window's Id exceeds 29000, in which case the target is the
        /// window at the current index. For example, with sorted Ids 1, 2 and 29001 and index 1,
        /// the next Id 29001 is over the limit, so the target stays window 2.
        /// </summary>
        private static ActionResult BuildPageAction(object buildContext, int index, object action, uint windowId)
        {
            var windowService = (IWindowBuildIdProvider) ((ServiceHost) buildContext).Services.WindowService;
            // Count of the unsorted sequence equals the sorted array's length, so comparing the
            // index with it identifies the last window in sorted order.
            if (index == windowService.GetWindows(WindowType.DynamicWindow).Count() - 1)
            {
                return (ActionResult) HmiWindowActions.WindowActionDispatch.ExecuteWindowAction(action, buildContext, windowId);
            }

            var array = windowService.GetWindows(WindowType.DynamicWindow).OrderBy(t => t.Id).ToArray();
            var target = array[index + 1].Id > 29000 ? array[index] : array[index + 1];

            return (ActionResult) HmiWindowActions.WindowActionDispatch.ExecuteWindowAction(action, buildContext,
                GetWindowId(target));
        }

        /// <summary>
        /// The first window pages up onto itself; any other window targets the entry at index - 1
        /// in the same Id-sorted order used to compute the index. For example, index 2 targets the
        /// second window in that order.
        /// </summary>
        private static ActionResult BuildWindowAction(object buildContext, int index, object action, uint windowId)
        {
            if (index == 0)
            {
                return (ActionResult) HmiWindowActions.WindowActionDispatch.ExecuteWindowAction(action, buildContext, windowId);
            }

            var windowService = (IWindowBuildIdProvider) ((ServiceHost) buildContext).Services.WindowService;
            var temp = windowService.GetWindows(WindowType.DynamicWindow).OrderBy(t => t.Id).ToArray()[index - 1];

            return (ActionResult) HmiWindowActions.WindowActionDispatch.ExecuteWindowAction(action, buildContext,
                GetWindowId(temp));
        }

        /// <summary>
        /// Records are added in a fixed order: first the graphic records left after the redundancy
        /// check, with their own tags, then one record per timer, then one per data-transmission
        /// item, both tagged 2049. Only a BuildFailure gets the location frame here. Other
        /// exceptions pass through unchanged and, when called from CreateWindowState, become a
        /// BuildFailure there.
        /// </summary>
        public static ComponentPartList BuildComponentParts(this object info, object buildContext,
            object graphicService)
        {
            var res = new ComponentPartList();

            try
            {
                // The converted records are materialised with ToList before any are added, so the
                // conversion runs completely first.
                foreach (var tuple in ((GraphicRedundancyChecker) graphicService)
                    .RedundancyCheck((IGraphicModel) info)
                    .ConvertToRecords(default(Vector), (ServiceHost) buildContext).ToList())
                {
                    res.GetItems().Add(new TagItem<RecordBase>(tuple.Item1, tuple.Item2));
                }

                foreach (TimerItemModel timer in ((TimerListModel) ((HmiWindowModel) info).TimerList).Timers)
                {
                    res.GetItems().Add(new TagItem<RecordBase>(2049u,
                        (RecordBase) TimerPartMapper.ToRecord(timer, buildContext)));
                }

                foreach (DataTransmissionItemModel item in ((DataTransmissionListModel) ((HmiWindowModel) info)
                    .DataTransmissionListInfo).DataTransmission)
                {
                    res.GetItems().Add(new TagItem<RecordBase>(2049u,
                        (RecordBase) DataTransmissionMapper.ToRecord(item, buildContext)));
                }

                return res;
            }
            catch (BuildFailure failure)
            {
                failure.SetLocationFrame(HmiWindowHelper.GetLocationFrame((IHmiWindowModel) info));
                throw;
            }
        }

        /// <summary>
        /// The build id is the window Id plus a fixed base per window type. A dynamic window keeps
        /// its Id, a static window adds 30000, a top bar 40000, a sidebar 50000, a bottom bar 50100
        /// and a float bar 50200. For example, static window 5 becomes 30005. A null model or an
        /// unlisted type gives 0. Convert.ToUInt32 throws OverflowException if the sum is negative.
        /// </summary>
        public static uint GetWindowId(this object info)
        {
            var addr = 0;
            if (info != null)
            {
                var window = (IHmiWindowModel) info;
                switch (window.Type)
                {
                    case WindowType.DynamicWindow:
                    {
                        addr = window.Id;
                        break;
                    }
                    case WindowType.SidebarWindow:
                    {
                        addr = window.Id + 50000;
                        break;
                    }
                    case WindowType.StaticWindow:
                    {
                        addr = window.Id + 30000;
                        break;
                    }
                    case WindowType.TopBarWindow:
                    {
                        addr = window.Id + 40000;
                        break;
                    }
                    case WindowType.BottomBarWindow:
                    {
                        addr = window.Id + 50100;
                        break;
                    }
                    case WindowType.FloatBarWindow:
                    {
                        addr = window.Id + 50200;
                        break;
                    }
                }
            }

            return Convert.ToUInt32(addr);
        }

        /// <summary>
        /// Bits are only ever OR-ed in, so the caller must pass a state whose Flags start cleared.
        /// Centring, title bar, monopolistic and transparent-PNG bits apply only to popups, and the
        /// close-button bit is set only together with the title-bar bit.
        /// </summary>
        private static void SetWindowFlags(object info, object state, object buildContext)
        {
            var window = (HmiWindowModel) info;
            var res = (WindowState) state;

            if (window.SwitchSecurityLevel)
            {
                res.Flags |= 1u;
            }

            if (window.IsPopup)
            {
                if (window.PopupPosition == HMIWindowPopupPosition.Center)
                {
                    res.Flags |= 2u;
                }

                if (window.ShowTitleBar)
                {
                    res.Flags |= 4u;

                    if (window.ShowCloseButton)
                    {
                        res.Flags |= 8u;
                    }
                }

                if (window.IsMonopolistic)
                {
                    res.Flags |= 16u;
                }

                if (window.IsTransparentPng)
                {
                    res.Flags |= 32u;
                }
            }

            var device = (ILocalDevice) ((ServiceHost) buildContext).Services.DeviceService.GetLocalDevice();
            // Window effect bits are set only when the device configuration's TpType is WEC8. A
            // window listing both effect types gets both 256 and 512, and effects of other types
            // add nothing.
            if (((IHmiConfiguration) device.GetConfiguration()).TpType == TPType.WEC8)
            {
                foreach (var effect in window.WindowEffects)
                {
                    if (effect.EffectType == HMIWindowEffectType.Leyden)
                    {
                        res.Flags |= 256u;
                    }
                    else if (effect.EffectType == HMIWindowEffectType.ElasticDark)
                    {
                        res.Flags |= 512u;
                    }
                }
            }

            if (window.TitleSettingInfo.IsUseBackgroundColor)
            {
                res.Flags |= 65536u;
            }
        }
    }
}
