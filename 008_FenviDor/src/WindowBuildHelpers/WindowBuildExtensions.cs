/*
 * Turns an HMI window model into the build structures for that window: window parameters, title
 * text, popup rectangle, action tables and a library frame of child elements. BuildWindowParams is
 * the main path. It sets the flag bits, computes the rectangle, resolves build ids through the
 * window registry, then calls BuildTitleText, BuildWindowActions and BuildLibFrame through thin
 * object-typed wrappers. Every helper takes its inputs as object and casts them, so a wrong
 * argument type shows up as InvalidCastException at the cast. Services are fetched from the build
 * context on each call. Failures while building parameters are logged and leave as
 * LocationState.LocationFrames carrying the window location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using Structs = FenviDor.Build.Common.Structs;

namespace WindowBuildHelpers
{
    /// <summary>
    /// Extension methods declared on object, so they can be called on any value. Each public entry
    /// casts its receiver to HmiWindowModel and its second argument to BuildContexts.IBuildContext
    /// before doing any work.
    /// </summary>
    static class WindowBuildExtensions
    {
        /// <summary>
        /// The casts run as soon as this is called, because this method is not an iterator. The
        /// text library lookup in EnumerateTitleTexts only runs once the caller starts enumerating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<FontItems.FontText> GetTitleTexts(this object a, object b)
        {
            return EnumerateTitleTexts((HmiWindowModel)a, (BuildContexts.IBuildContext)b);
        }

        /// <summary>
        /// Yields one FontText per title content entry, in content order, pairing each entry's own
        /// font with its text. Title types other than TextLib and Label yield nothing.
        /// </summary>
        private static IEnumerable<FontItems.FontText> EnumerateTitleTexts(HmiWindowModel info, BuildContexts.IBuildContext buildContext)
        {
            TitleSettingModel titleSetting = (TitleSettingModel)GetTitleSettingInfo(info);
            TitleSettingType type = GetTitleSettingType(titleSetting);
            if (type == TitleSettingType.TextLib)
            {
                // The missing-entry exception is raised on the first MoveNext of the returned
                // sequence, not when GetTitleTexts is called.
                ITextLibraryItem item = ((IReadonlyTextLibraryService)GetTextLibrary(GetServices(buildContext))).Items.TryGetValue(GetTextLibId(titleSetting));
                if (item == null)
                    throw new InvalidOperationException("找不到编码为：" + GetTextLibId(titleSetting).ToString() + "的文本库条目。");

                foreach (TitleSettingContentModel content in titleSetting.TitleSettingContentInfos)
                {
                    // Only the first status text of the library item is used, for every content
                    // entry. If the item has no status texts, every entry yields an empty string.
                    ITextLibraryStatusItem status = item.StatusTexts.FirstOrDefault();
                    if (status == null)
                    {
                        yield return new FontItems.FontText((IReadonlyFont)GetContentFont(content), string.Empty);
                        continue;
                    }
                    // Lookup is by the content's LanguageSN. A language with no text in the status
                    // item yields an empty string instead of failing.
                    ITextLibraryLanguageTextItem text = status.LanguageTexts.TryGetValue(content.LanguageSN);
                    yield return new FontItems.FontText((IReadonlyFont)GetContentFont(content), text != null ? text.Text : string.Empty);
                }
            }
            else if (type == TitleSettingType.Label)
            {
                // Label titles use each content entry's LabelContent as is, with no library
                // lookup.
                foreach (TitleSettingContentModel content in titleSetting.TitleSettingContentInfos)
                    yield return new FontItems.FontText((IReadonlyFont)GetContentFont(content), content.LabelContent);
            }
        }

        /// <summary>
        /// Fills one WndPrm in a fixed order: flags first, then geometry, ids, caption, fills,
        /// border, actions and components. Argument a is the window model, b the build context, and
        /// c the graphic element factory passed on to BuildLibFrame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Structs.WndPrm BuildWindowParams(this object a, object b, object c)
        {
            try
            {
                Structs.WndPrm d = new Structs.WndPrm();
                // ApplyWindowFlags sets bit 65536 under the same IsUseBackgroundColor condition
                // that fills _titleBrh further down.
                SetWindowFlags(a, d, b);
                // The zero vector means the popup rectangle gets no extra offset.
                d._rt = ComputePopupRect(a, default(System.Windows.Vector));
                // Both security levels are narrowed with plain byte casts.
                d._wndGrd = (byte)GetSecurityLevel(a);
                d._ret2Grd = (byte)GetNewSecurityLevel(a);
                // The window's own build id is resolved from its type and its Id.
                d._id = GetBuildIdV2(GetWindowRegistry(GetServices(b)), GetWindowType(a), GetWindowId3(a));
                // Slots 0, 1 and 2 hold the bottom, middle and top cascaded windows. An empty Guid
                // stores 0 instead of asking the registry.
                d._bottoms[0] = IsGuidEmpty(GetBottomCascadedWindow(a)) ? 0 : GetWindowBuildId4(GetWindowRegistry(GetServices(b)), GetBottomCascadedWindow(a));
                d._bottoms[1] = IsGuidEmpty(GetMiddleCascadedWindow(a)) ? 0 : GetWindowBuildId4(GetWindowRegistry(GetServices(b)), GetMiddleCascadedWindow(a));
                d._bottoms[2] = IsGuidEmpty(GetTopCascadedWindow(a)) ? 0 : GetWindowBuildId4(GetWindowRegistry(GetServices(b)), GetTopCascadedWindow(a));
                // The caption is null when the window is not a popup or has no title bar.
                d._caption = (Structs.Text)BuildTitleObject(a, b);
                d._brh = (Structs.TBrush)CreateBackgroundBrush(GetWindowBackground(a), b);
                // The image size uses the raw model width and height, without the minimum of 2
                // that ComputePopupRect applies.
                d._img = (Structs.ImgInf)CreateBackgroundImage(GetWindowBackground(a), b, new System.Windows.Size(GetWidth(a), GetHeight(a)));
                // The local device supplies the color bit depth used by every ToColor call below.
                ILocalDevice e = (ILocalDevice)GetLocalDevice14(GetDeviceService(GetServices(b)));
                d._frmColor = ToColor(GetBorderColor(GetWindowBorder(a)), GetColorBits(e), IsBuildServiceActive(GetBuildService()));
                // Convert.ToByte throws OverflowException for a thickness outside 0–255. The catch
                // below wraps that into a LocationFrames.
                d._frmWid = ToByte(GetBorderThickness(GetWindowBorder(a)));
                // Unlike the border width, opacity uses a plain cast, which in the default
                // unchecked context keeps only the low 8 bits.
                d._transparency = (byte)GetOpacity(GetWindowBackground(a));
                // May be null when the window has no actions (see BuildWindowActions).
                d._acts = (Structs.WgtActOffsTab)BuildActionTable(a, b);
                d._cmps = (Structs.TCmpLibFrm)BuildComponentLibFrame(a, b, c);
                if (IsUseBackgroundColor(GetTitleSettingInfo(a)))
                {
                    // The background and pattern colors are both the same title background color,
                    // converted the same way as the border color.
                    d._titleBrh = new Structs.TBrush() { _flag = 1u, _bk = ToColor(GetTitleBackgroundColor(GetTitleSettingInfo(a)), GetColorBits(e), IsBuildServiceActive(GetBuildService())), _pat = ToColor(GetTitleBackgroundColor(GetTitleSettingInfo(a)), GetColorBits(e), IsBuildServiceActive(GetBuildService())) };
                }
                // The window name is stored as an index into the string table that GetProjectName
                // returns.
                d._wndName = GetNameIndex(GetProjectName(GetServices(b)), GetWindowName(a));
                return d;
            }
            catch (LocationState.LocationFrames p)
            {
                // A tab location is filled in only when the exception carries no component frame
                // yet. The window frame is always overwritten with this window's frame.
                if (IsSameLocationFrame(GetExceptionLocation(p), null))
                    SetTabLocation(p, WindowLocationTable.ProperitesTable.Normal);
                SetLocationFrame(p, GetLocationFrame(a));
                LogError(GetLogSource(b), GetExceptionMessage(p), p);
                // This static flag is set only on the LocationFrames path, not when a foreign
                // exception is wrapped below.
                FenviDor.Project.FsProjectService.IsCheckException = true;
                // A bare throw rethrows the same LocationFrames instance with its original stack.
                throw;
            }
            catch (Exception p)
            {
                // The message is logged before wrapping, because the new LocationFrames only
                // carries the tab and window location.
                LogError(GetLogSource(b), GetExceptionMessage(p), p);
                LocationState.LocationFrames locationFrames = new LocationState.LocationFrames();
                SetTabLocation(locationFrames, WindowLocationTable.ProperitesTable.Normal);
                SetLocationFrame(locationFrames, GetLocationFrame(a));
                throw locationFrames;
            }
        }

        /// <summary>
        /// Returns null unless the window is a popup that shows a title bar. Otherwise _str comes
        /// from the title type, and there is one font and one TxtPrm per configured language.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Structs.Text BuildTitleText(this object a, object b)
        {
            Structs.Text c = null;
            if (!IsPopup(a) || !ShowTitleBar(a))
                return c;

            c = new Structs.Text();
            TitleSettingType type = GetTitleSettingType(GetTitleSettingInfo(a));
            // Label titles resolve a text-library record built from the title settings. TextLib
            // titles fetch the string by the TextLibID Guid. Any other type leaves _str unset.
            if (type == TitleSettingType.Label)
                c._str = ((TextLibrary.ITextLibraryAccess)GetTextLibrary(GetServices(b))).GetTStr((Structs.TxtLibItm)FindTextLibItem(GetTitleSettingInfo(a), b));
            else if (type == TitleSettingType.TextLib)
                c._str = (Structs.TStr)GetTStr3(GetTextLibrary(GetServices(b)), GetTextLibId(GetTitleSettingInfo(a)));

            // The loop runs over the configured languages, not over the title contents. Fonts and
            // TxtPrms therefore always end up with one entry per language, and both lists stay
            // aligned.
            IEnumerator<IReadonlyLanguageConfigItem> m = ((IReadonlyLanguageConfigService)GetLanguageService(GetServices(b))).Languages.GetEnumerator();
            try
            {
                while (MoveNextEnumerator(m))
                {
                    IReadonlyLanguageConfigItem languageInfo = m.Current;
                    // The first content whose LanguageSN equals the language Id wins. A language
                    // without content falls back to the language's own font.
                    TitleSettingContentModel content = ((TitleSettingModel)GetTitleSettingInfo(a)).TitleSettingContentInfos.FirstOrDefault(t => t.LanguageSN == languageInfo.Id);
                    c.Fonts.Add((Structs.TFont)(content == null ? FormatFont(GetLanguageItemFont(languageInfo), b) : FormatFont(GetContentFont(content), b)));
                    c.TxtPrms.Add((Structs.TxtPrm)CreateTxtPrm());
                }
            }
            finally
            {
                // Disposing in finally matches what a foreach would do, even when FormatFont
                // throws.
                if (m != null)
                    DisposeEnumerator(m);
            }

            return c;
        }

        /// <summary>
        /// Each title language gets one of these records. Two bit fields of _flag, at positions 8
        /// and 12, are set through BitHelper, and every other field keeps its default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Structs.TxtPrm CreateDefaultTxtPrm()
        {
            Structs.TxtPrm a = new Structs.TxtPrm();
            Torvoto.BitHelper.SetBits(ref a._flag, 8, 3, 1);
            Torvoto.BitHelper.SetBits(ref a._flag, 12, 3, 1);
            return a;
        }

        /// <summary>
        /// Returns an inclusive rectangle. Width and height are clamped to at least 2, and popups
        /// are placed either centered on the current display or at PopupX/PopupY, plus offset b.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Structs.Rect ComputePopupRect(this object a, System.Windows.Vector b = default(System.Windows.Vector))
        {
            Structs.Rect c = new Structs.Rect();
            // The minimum of 2 only affects x2 and y2. Centering below still uses the raw width
            // and height.
            double f = MaxDouble(2d, GetWidth(a));
            double g = MaxDouble(2d, GetHeight(a));

            // A window that is not a popup always starts at 0,0, and the offset `b` is not
            // applied to it.
            if (!IsPopup(a))
            {
                c._x1 = 0;
                c._y1 = 0;
            }
            else
            {
                HMIWindowPopupPosition p = GetPopupPosition(a);
                if (p == HMIWindowPopupPosition.Center)
                {
                    // The display size is fetched by name through AppService on every call.
                    int i = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayX", new object[0]);
                    int o = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayY", new object[0]);
                    // ToShort rounds ties to even. Example: display 801, width 400 gives
                    // (801-400)/2 = 200.5, which becomes x1 = 200. A result outside the short
                    // range throws OverflowException.
                    c._x1 = ToShort((i - GetWidth(a)) / 2d + b.X);
                    c._y1 = ToShort((o - GetHeight(a)) / 2d + b.Y);
                }
                else if (p == HMIWindowPopupPosition.Custom)
                {
                    // The custom position is taken as stored, with only offset b added.
                    c._x1 = ToShort(GetPopupX(a) + b.X);
                    c._y1 = ToShort(GetPopupY(a) + b.Y);
                }
                else
                {
                    // Only Center and Custom are handled. Any other position value stops the
                    // build.
                    throw new InvalidOperationException((string)ConcatStrings("弹出位置异常:", GetPopupPosition(a).ToString()));
                }
            }

            // x1 and y1 already include the offset `b`.
            c._x2 = ToShort(c._x1 + f - 1d);
            // Example: x1 200 and width 400 give x2 = 200+400-1 = 599. Width 0 is clamped to 2,
            // giving x2 = x1+1.
            c._y2 = ToShort(c._y1 + g - 1d);
            return c;
        }

        /// <summary>
        /// Builds one WgtAct per distinct action type. Each carries a type flag and the operations
        /// of every action of that type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Structs.WgtActOffsTab BuildWindowActions(this object a, object b)
        {
            Structs.WgtActOffsTab c = new Structs.WgtActOffsTab();
            // GroupBy keeps the order in which each action type first appears in Actions.
            List<IGrouping<HMIWindowActionType, HMIWindowActionModel>> j = ((HmiWindowModel)a).Actions.GroupBy(m => m.ActionType).ToList();
            int k = j.Count();
            // A window with no actions yields null instead of an empty table.
            if (k < 1)
                return null;

            for (int m = 0; m < k; m++)
            {
                IGrouping<HMIWindowActionType, HMIWindowActionModel> n = j.ElementAt(m);
                Structs.WgtAct l = new Structs.WgtAct();
                // Action types not listed here leave _flag at 0, but their operations are still
                // built and added.
                switch (n.Key)
                {
                    case HMIWindowActionType.WindowInit:
                        l._flag |= 257u;
                        break;
                    case HMIWindowActionType.WindowQuit:
                        l._flag |= 258u;
                        break;
                    case HMIWindowActionType.SlideUp:
                        l._flag |= 515u;
                        break;
                    case HMIWindowActionType.SlideDown:
                        l._flag |= 516u;
                        break;
                    case HMIWindowActionType.SlideLeft:
                        l._flag |= 513u;
                        break;
                    case HMIWindowActionType.SlideRight:
                        l._flag |= 514u;
                        break;
                }
                l._ops = new Structs.OperGrps() { _ops = BuildOperTable(a, b, n) };
                c.References.Add(l);
            }

            return c;
        }

        /// <summary>
        /// `j` is this window's own build id and is the default target of generated operations. `k`
        /// is the window's index among basic windows, found by its unique id, and the page-switch
        /// helpers use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Structs.OperOffsTab BuildOperTable(object a, object b, IEnumerable<HMIWindowActionModel> c)
        {
            // Argument c holds the actions of one type group. Actions that produce no operation
            // are skipped, so the table can end up shorter than the group.
            Structs.OperOffsTab i = new Structs.OperOffsTab();
            uint j = ((BuildContexts.IBuildContext)b).Services.WindowManager().GetWindowBuildIdV2(((HmiWindowModel)a).Type, ((HmiWindowModel)a).Id);
            int k = ((BuildContexts.IBuildContext)b).Services.WindowManager().GetWindowIndexByWindowTypeAndUniqueId(WindowType.Basic, ((GraphicBaseModel)a).UniqueId);
            // A SwitchPage action is dropped silently unless the window is Basic and
            // IsDefaultSlidingAround is on. Every other execute type always goes to the dispatcher
            // with this window's build id.
            foreach (HMIWindowActionModel n in c)
            {
                if (n.ExecuteType != HMIWindowExecuteType.SwitchPage)
                {
                    i.References.Add(WindowActions.WindowActionDispatcher.ExecuteWindowAction(n, b, j));
                }
                else if (((HmiWindowModel)a).Type == WindowType.Basic && ((BuildContexts.IBuildContext)b).Services.ExtendedPropertyService().IsDefaultSlidingAround)
                {
                    AddSlidingPageOper(b, n, i, k, j);
                }
            }
            return i;
        }

        /// <summary>
        /// NextPage moves to the next basic window, PreviousPage moves to the previous one, and
        /// CustomPage goes to the window named by the action's Guid. Any other value throws
        /// InvalidEnumArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddSlidingPageOper(object a, object b, object c, int d, uint e)
        {
            // Argument a is the build context, b the action, c the operation list, d the window's
            // basic index and e its build id.
            switch (GetSwitchPageType(b))
            {
                case HMIWindowSwitchPageType.NextPage:
                    ((ReferenceList<Structs.Oper>)c).References.Add((Structs.Oper)CreateNextPageOper(a, d, b, e));
                    break;
                case HMIWindowSwitchPageType.PreviousPage:
                    ((ReferenceList<Structs.Oper>)c).References.Add((Structs.Oper)CreatePrevPageOper(a, d, b, e));
                    break;
                // A custom page is looked up by its Guid only, so its target does not depend on
                // the basic index.
                case HMIWindowSwitchPageType.CustomPage:
                    ((ReferenceList<Structs.Oper>)c).References.Add((Structs.Oper)CreateOper(b, a, GetWindowBuildId4(GetWindowRegistry(GetServices(a)), GetSwitchPageGuid(b))));
                    break;
                default:
                    throw new InvalidEnumArgumentException((string)ConcatStrings("Invalid enum type:", GetSwitchPageType(b).ToString()));
            }
        }

        /// <summary>
        /// At the last basic-window index the operation targets the current window. Example: with 5
        /// basic windows and b = 4, the target is `d`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Structs.Oper BuildNextPageOper(object a, int b, object c, uint d)
        {
            // Example: 5 basic windows and b = 2. That is not the last index (4), so the window id
            // at index 3 is checked next.
            if (b == GetWindowCount(GetWindowRegistry(GetServices(a)), WindowType.Basic) - 1)
                return (Structs.Oper)CreateOper(c, a, d);
            // If the window id at index b+1 exceeds 29000, the target stays at the build id of
            // index b. Otherwise it is the build id of index b+1.
            uint e = GetWindowIdAt(GetWindowRegistry(GetServices(a)), WindowType.Basic, b + 1) > 29000 ? GetWindowBuildIdAt(GetWindowRegistry(GetServices(a)), WindowType.Basic, b) : GetWindowBuildIdAt(GetWindowRegistry(GetServices(a)), WindowType.Basic, b + 1);
            return (Structs.Oper)CreateOper(c, a, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Structs.Oper BuildPrevPageOper(object a, int b, object c, uint d)
        {
            // Index 0 targets the current window. There is no wrap-around to the last basic
            // window.
            if (b == 0) return (Structs.Oper)CreateOper(c, a, d);
            uint e = GetWindowBuildIdAt(GetWindowRegistry(GetServices(a)), WindowType.Basic, b - 1);
            return (Structs.Oper)CreateOper(c, a, e);
        }

        /// <summary>
        /// Collects the frame items in a fixed order: the graphic element's own build items, then
        /// one item per timer, then one per data transmission.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Structs.TCmpLibFrm BuildLibFrame(this object a, object b, object c)
        {
            Structs.TCmpLibFrm i = new Structs.TCmpLibFrm();
            try
            {
                // The factory builds an element from the window model, and its items are collected
                // at a zero offset. Each tuple supplies the item key and the structure.
                IEnumerator<Tuple<uint, StructBase>> j = ((GraphicFactories.IGraphicElementFactory)c).CreateElement((IGraphicModel)a).CollectBuildItems(default(System.Windows.Vector), (BuildContexts.IBuildContext)b).GetEnumerator();
                try
                {
                    while (MoveNextEnumerator(j))
                    {
                        Tuple<uint, StructBase> o = j.Current;
                        // Entries with a null structure are skipped, while their keys are ignored.
                        if (o.Item2 == null)
                            continue;
                        i.Items.Add(new LibFrmItem<StructBase>(o.Item1, o.Item2));
                    }
                }
                finally
                {
                    if (j != null)
                        DisposeEnumerator(j);
                }

                // Timers and data transmissions share the same key 2049u and differ only by the
                // structure built for them.
                foreach (TimerItemModel e in ((TimerListModel)GetTimerList(a)).Timers)
                {
                    i.Items.Add(new LibFrmItem<StructBase>(2049u, (StructBase)CreateTimerItem(e, b)));
                }

                foreach (DataTransmissionItemModel f in ((DataTransmissionListModel)GetDataTransmissionList(a)).DataTransmission)
                {
                    i.Items.Add(new LibFrmItem<StructBase>(2049u, (StructBase)CreateDataTransmissionItem(f, b)));
                }

                return i;
            }
            catch (LocationState.LocationFrames p)
            {
                // Only LocationFrames is caught here. It gets this window's frame, is logged and
                // rethrown, and any other exception passes out unchanged.
                SetLocationFrame(p, GetLocationFrame(a));
                LogError(GetLogSource(b), GetExceptionMessage(p), p);
                throw;
            }
        }

        /// <summary>
        /// Example: a centered popup with title bar and close button, on a device that is not TKD
        /// and with no title background, gets 2|4|8|131072 = 131086.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyWindowFlags(object a, object b, object c)
        {
            Structs.WndPrm prm = (Structs.WndPrm)b;

            if (IsSwitchSecurityLevel(a))
                prm._flag |= 1u;

            // Bits 2 to 32 are only set for popups. A non-popup window can only get bit 1, the TKD
            // effect bits, 65536 and 131072.
            if (IsPopup(a))
            {
                if (GetPopupPosition(a) == HMIWindowPopupPosition.Center)
                    prm._flag |= 2u;
                if (ShowTitleBar(a))
                {
                    prm._flag |= 4u;
                    // The close-button bit depends on the title bar. A close button without a
                    // title bar sets nothing.
                    if (ShowCloseButton(a))
                        prm._flag |= 8u;
                }
                if (IsMonopolistic(a))
                    prm._flag |= 16u;
                if (IsTransparentPng(a))
                    prm._flag |= 32u;
            }

            // Window effects (fade in, fade out) add bits 256 and 512 only when the device's TpType is TKD. Other
            // devices ignore the effect list.
            if (GetTpType(GetDeviceConfiguration(GetLocalDevice14(GetDeviceService(GetServices(c))))) == TPType.TKD)
            {
                foreach (HMIWindowEffectItemModel g in ((HmiWindowModel)a).WindowEffects)
                {
                    HMIWindowEffectType t = GetEffectType(g);
                    // Repeated effects of the same type just set the same bit again. Effect types
                    // other than SlowIn and SlowOut add nothing.
                    if (t == HMIWindowEffectType.SlowIn)
                        prm._flag |= 256u;
                    else if (t == HMIWindowEffectType.SlowOut)
                        prm._flag |= 512u;
                }
            }

            // Kept in step with the title brush that BuildWindowParams fills under the same
            // condition.
            if (IsUseBackgroundColor(GetTitleSettingInfo(a)))
                prm._flag |= 65536u;

            // This bit is set on every window.
            prm._flag |= 131072u;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWindowFlags(object a, object b, object c)
        {
            ApplyWindowFlags(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSecurityLevel(object a)
        {
            return ((HmiWindowModel)a).SecurityLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetNewSecurityLevel(object a)
        {
            return ((HmiWindowModel)a).NewSecurityLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((BuildContexts.IBuildContext)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowRegistry(object a)
        {
            // Returns the window manager. Its callers cast it to WindowLookups.IWindowLookup.
            return ((BuildServices.HmiServiceContainer)a).WindowManager();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static WindowType GetWindowType(object a)
        {
            return ((HmiWindowModel)a).Type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWindowId3(object a)
        {
            return ((HmiWindowModel)a).Id;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetBuildIdV2(object a, WindowType b, int c)
        {
            return ((WindowLookups.IWindowLookup)a).GetWindowBuildIdV2(b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetBottomCascadedWindow(object a)
        {
            return ((HmiWindowModel)a).BottomCascadedWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGuidEmpty(Guid a)
        {
            // Decides whether a cascaded slot is stored as 0 or resolved to a build id.
            return Torvoto.GuidExtension.IsEmpty(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWindowBuildId4(object a, Guid b)
        {
            return ((WindowLookups.IWindowLookup)a).GetWindowBuildId(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetMiddleCascadedWindow(object a)
        {
            return ((HmiWindowModel)a).MiddleCascadedWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetTopCascadedWindow(object a)
        {
            return ((HmiWindowModel)a).TopCascadedWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildTitleObject(object a, object b)
        {
            return BuildTitleText(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowBackground(object a)
        {
            return ((HmiWindowModel)a).WindowBackground;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBackgroundBrush(object a, object b)
        {
            return BackgroundImages.BackgroundFillBuilder.BuildFillBrush(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWidth(object a)
        {
            return ((HmiWindowModel)a).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetHeight(object a)
        {
            return ((HmiWindowModel)a).Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBackgroundImage(object a, object b, System.Windows.Size c)
        {
            return BackgroundImages.BackgroundFillBuilder.BuildImageInfo(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceService(object a)
        {
            // Returns HmiProjectService(), which GetLocalDevice14 treats as an
            // IReadonlyDeviceService.
            return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDevice14(object a)
        {
            return ((IReadonlyDeviceService)a).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowBorder(object a)
        {
            return ((HmiWindowModel)a).WindowBorder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBorderColor(object a)
        {
            return ((HMIWindowBorderModel)a).BorderColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a)
        {
            return ((ILocalDevice)a).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBuildService()
        {
            // Reads the static BuildService instance on every call.
            return FenviDor.Build.BuildService.Instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBuildServiceActive(object a)
        {
            // The UseBgrForCurrentModel result becomes the third argument of ToColor.
            return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColor(object a, int b, bool c)
        {
            // Argument a must be the model's color string, and b is the device's color bit depth.
            return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBorderThickness(object a)
        {
            return ((HMIWindowBorderModel)a).BorderThickness;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte ToByte(int a)
        {
            // Throws OverflowException outside 0–255.
            return Convert.ToByte(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOpacity(object a)
        {
            return ((HMIWindowBackgroundModel)a).Opacity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildActionTable(object a, object b)
        {
            return BuildWindowActions(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildComponentLibFrame(object a, object b, object c)
        {
            return BuildLibFrame(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTitleSettingInfo(object a)
        {
            return ((HmiWindowModel)a).TitleSettingInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsUseBackgroundColor(object a)
        {
            return ((TitleSettingModel)a).IsUseBackgroundColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTitleBackgroundColor(object a)
        {
            return ((TitleSettingModel)a).BackgroundColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProjectName(object a)
        {
            // Returns ShutdownService(), which GetNameIndex casts to StringTables.IStringTable.
            return ((BuildServices.HmiServiceContainer)a).ShutdownService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowName(object a)
        {
            return ((HmiWindowModel)a).Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetNameIndex(object a, object b)
        {
            return ((StringTables.IStringTable)a).GetStringIndex((string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionLocation(object a)
        {
            return ((LocationState.LocationFrames)a).ComponentLocationFrame;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSameLocationFrame(object a, object b)
        {
            // Uses the == operator of ComponentLocationFrame. The caller compares with null to
            // detect a missing component frame.
            return (ComponentLocationFrame)a == (ComponentLocationFrame)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabLocation(object a, object b)
        {
            ((LocationState.LocationFrames)a).TabItemLocationFrame = (TabItemLocationFrame)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocationFrame(object a)
        {
            // The window location attached to every LocationFrames raised while building this
            // window.
            return HmiWindowHelper.GetLocationFrame((IHmiWindowModel)a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object a, object b)
        {
            ((LocationState.LocationFrames)a).WindowLocationFrame = (WindowLocationFrame)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLogSource(object a)
        {
            // The logger used by both catch paths, for messages and exceptions alike.
            return ((BuildContexts.IBuildContext)a).Logger();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object a)
        {
            return ((Exception)a).Message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogError(object a, object b, object c)
        {
            ((ILoggingService)a).Error(b, (Exception)c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPopup(object a)
        {
            return ((HmiWindowModel)a).IsPopup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ShowTitleBar(object a)
        {
            return ((HmiWindowModel)a).ShowTitleBar;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TitleSettingType GetTitleSettingType(object a)
        {
            return ((TitleSettingModel)a).Type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextLibrary(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).TextLibraryService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FindTextLibItem(object a, object b)
        {
            // Builds the text-library record that BuildTitleText uses for Label titles.
            return TitleTextBuilding.TitleTextBuilder.BuildTextLibItem((FenviDor.Hmi.Models.TitleSettingModel)a, (BuildContexts.IBuildContext)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetTextLibId(object a)
        {
            return ((TitleSettingModel)a).TextLibID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTStr3(object a, Guid b)
        {
            // Fetches the title string by library Guid for TextLib titles.
            return ((TextLibrary.ITextLibraryAccess)a).GetTStr(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageService(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).LanguageService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetContentFont(object a)
        {
            return ((TitleSettingContentModel)a).FontInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatFont(object a, object b)
        {
            // Converts both title content fonts and language default fonts into TFont records.
            return FontRecords.FontMapper.BuildTFont(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguageItemFont(object a)
        {
            return ((IReadonlyLanguageConfigItem)a).Font;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateTxtPrm()
        {
            return CreateDefaultTxtPrm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNextEnumerator(object a)
        {
            // Used by the manual enumeration loops in BuildTitleText and BuildLibFrame.
            return ((System.Collections.IEnumerator)a).MoveNext();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeEnumerator(object a)
        {
            ((IDisposable)a).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double MaxDouble(double a, double b)
        {
            return Math.Max(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HMIWindowPopupPosition GetPopupPosition(object a)
        {
            return ((HmiWindowModel)a).PopupPosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ToShort(double a)
        {
            // Convert.ToInt16 rounds to the nearest value, ties to even, and throws
            // OverflowException outside the short range.
            return Convert.ToInt16(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPopupX(object a)
        {
            return ((HmiWindowModel)a).PopupX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPopupY(object a)
        {
            return ((HmiWindowModel)a).PopupY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            // Only used to build exception messages. A null operand adds nothing.
            return (string)a + (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HMIWindowSwitchPageType GetSwitchPageType(object a)
        {
            return ((HMIWindowActionModel)a).SwitchPageType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateNextPageOper(object a, int b, object c, uint d)
        {
            return BuildNextPageOper(a, b, c, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreatePrevPageOper(object a, int b, object c, uint d)
        {
            return BuildPrevPageOper(a, b, c, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetSwitchPageGuid(object a)
        {
            return ((HMIWindowActionModel)a).SwitchPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateOper(object a, object b, uint c)
        {
            // Produces the operation for one action aimed at the given build id. The page-switch
            // helpers and the custom-page case all go through here.
            return WindowActions.WindowActionDispatcher.ExecuteWindowAction(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWindowCount(object a, WindowType b)
        {
            // The basic-window count used to detect the last index when moving to the next page.
            return ((WindowLookups.IWindowLookup)a).GetWindowCountByWindowType(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWindowIdAt(object a, WindowType b, int c)
        {
            // Returns the window's id, which is not the same as its build id. BuildNextPageOper
            // compares this id with 29000.
            return ((WindowLookups.IWindowLookup)a).GetWindowId(b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWindowBuildIdAt(object a, WindowType b, int c)
        {
            return ((WindowLookups.IWindowLookup)a).GetWindowBuildId(b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTimerList(object a)
        {
            return ((HmiWindowModel)a).TimerList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateTimerItem(object a, object b)
        {
            // Timer items are built by TimerCompareBuilder.
            return App.TimerCompare.TimerCompareBuilder.BuildTimerCompare((FenviDor.Hmi.Models.Components.Parts.TimerPart.TimerItemModel)a, (BuildContexts.IBuildContext)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataTransmissionList(object a)
        {
            return ((HmiWindowModel)a).DataTransmissionListInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDataTransmissionItem(object a, object b)
        {
            // Data transmission items are built by TimerCommandBuilder.
            return TimerTransmissionBuilders.TimerCommandBuilder.BuildTimerCommand(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSwitchSecurityLevel(object a)
        {
            return ((HmiWindowModel)a).SwitchSecurityLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ShowCloseButton(object a)
        {
            return ((HmiWindowModel)a).ShowCloseButton;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsMonopolistic(object a)
        {
            return ((HmiWindowModel)a).IsMonopolistic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTransparentPng(object a)
        {
            return ((HmiWindowModel)a).IsTransparentPng;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceConfiguration(object a)
        {
            // The device configuration whose TpType decides whether window effects add flag bits.
            return ((ILocalDevice)a).GetConfiguration();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TPType GetTpType(object a)
        {
            return ((IHmiConfiguration)a).TpType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HMIWindowEffectType GetEffectType(object a)
        {
            return ((HMIWindowEffectItemModel)a).EffectType;
        }
    }
}
