/*
 * Turns an HMI window model into the device build structures: a WndPrm holding flags, rectangle,
 * ids, caption, brushes, action table and component library. CreateWindowParams drives the work.
 * It fills a fresh WndPrm by calling ApplyWindowFlags, ComputePopupRect, BuildTitleText,
 * BuildActionTable and BuildComponentLibrary, and each of them receives the same model and
 * BuildContext as plain objects and casts them back. Services reached through the BuildContext
 * supply window build ids, text library entries, languages, the local device and the name table.
 * Failures are logged and rethrown as LocatedBuildException carrying the window's location frame.
 * GetTitleFontTexts separately yields the title's font and text pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using BuildContexts;
using BuildErrors;
using ComponentParts;
using Contracts;
using Torvoto;
using Torvoto.Core;
using Torvoto.Presentation;
using Torvoto.Services;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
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
using FenviDor.Project;
using FontRecords;
using TextLibraries;
using TextRendering;
using TimerCommands;
using TimerCompare;
using TitleSettingsBuilder;
using WindowActionMapping;
using WindowBackgroundMapping;

namespace WindowBuilder
{
    /// <summary>
    /// Every method takes plain object parameters and casts them itself, so passing the wrong model
    /// or context type fails with InvalidCastException at the cast.
    /// </summary>
    internal static class WindowBuildExtensions
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static IEnumerable<FontText> GetTitleFontTexts(this object source, object parameter)
        {
            // The casts run as soon as this is called, but EnumerateTitleFontTexts is an iterator.
            // Its lookups and its exception run only when the caller enumerates.
            return EnumerateTitleFontTexts((HmiWindowModel)source, (BuildContext)parameter);
        }

        /// <summary>
        /// Yields one FontText per title content entry, but only for the TextLibrary and Text
        /// setting types; any other type yields an empty sequence.
        /// </summary>
        private static IEnumerable<FontText> EnumerateTitleFontTexts(HmiWindowModel info, BuildContext buildContext)
        {
            TitleSettingModel titleSetting = (TitleSettingModel)info.TitleSettingInfo;
            TitleSettingType type = titleSetting.Type;
            if (type == TitleSettingType.TextLibrary)
            {
                // Looks up the entry by TextLibID; a missing entry throws on the first MoveNext,
                // before anything is yielded.
                ITextLibraryItem textLibraryItem = ((IReadonlyTextLibraryService)buildContext.Services.GetTextLibService()).Items.TryGetValue(titleSetting.TextLibID);
                if (textLibraryItem == null)
                {
                    throw new InvalidOperationException("找不到编码为：" + titleSetting.TextLibID.ToString() + "的文本库条目。");
                }
                foreach (TitleSettingContentModel t in titleSetting.TitleSettingContentInfos)
                {
                    // Only the first status text of the entry is used, so every content entry
                    // reads from that same status; an entry with no statuses yields empty strings.
                    ITextLibraryStatusItem status = textLibraryItem.StatusTexts.FirstOrDefault();
                    if (status == null)
                    {
                        yield return new FontText((IReadonlyFont)t.FontInfo, string.Empty);
                        continue;
                    }
                    // Text is picked by the content entry's LanguageSN; a language missing from
                    // the status gives an empty string rather than an error.
                    ITextLibraryLanguageTextItem langText = status.LanguageTexts.TryGetValue(t.LanguageSN);
                    yield return new FontText((IReadonlyFont)t.FontInfo, langText != null ? langText.Text : string.Empty);
                }
            }
            else if (type == TitleSettingType.Text)
            {
                foreach (TitleSettingContentModel t in titleSetting.TitleSettingContentInfos)
                {
                    // Plain Text titles use the label content stored on each entry, with no
                    // library lookup.
                    yield return new FontText((IReadonlyFont)t.FontInfo, t.LabelContent);
                }
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static WndPrm CreateWindowParams(this object source, object to, object componentSource)
        {
            HmiWindowModel window = (HmiWindowModel)source;
            BuildContext buildContext = (BuildContext)to;
            try
            {
                var res = new WndPrm();
                // Flags are applied first; ApplyWindowFlags only ORs bits into res, so it relies
                // on this being a fresh WndPrm.
                ApplyWindowFlags(source, res, to);
                // A zero offset makes the rectangle the window's absolute position: the centred or
                // custom popup origin, or 0,0 for non-popups.
                res._rt = source.ComputePopupRect(default(Vector));
                res._wndGrd = (byte)window.SecurityLevel;
                res._ret2Grd = (byte)window.NewSecurityLevel;
                var windows = buildContext.Services.GetWindowManager();
                res._id = windows.GetWindowBuildIdV2(window.Type, window.Id);
                // The three cascade slots are filled bottom, middle, top into indexes 0 to 2; an
                // empty reference is stored as 0 instead of a build id.
                res._bottoms[0] = window.BottomCascadedWindow.IsEmpty() ? 0u : windows.GetWindowBuildId(window.BottomCascadedWindow);
                res._bottoms[1] = window.MiddleCascadedWindow.IsEmpty() ? 0u : windows.GetWindowBuildId(window.MiddleCascadedWindow);
                res._bottoms[2] = window.TopCascadedWindow.IsEmpty() ? 0u : windows.GetWindowBuildId(window.TopCascadedWindow);
                // Null for non-popup windows and for popups without a title bar.
                res._caption = BuildTitleText(source, to);
                res._brh = (TBrush)WindowBackgroundMapper.CreateBackgroundBrush(window.WindowBackground, to);
                res._img = (ImgInf)WindowBackgroundMapper.BuildImageInfo(window.WindowBackground, to, new System.Windows.Size(window.Width, window.Height));
                ILocalDevice device = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.GetHmiProjectBuilder()).GetLocalDevice();
                HMIWindowBorderModel border = (HMIWindowBorderModel)window.WindowBorder;
                // Colour strings are converted for the device's colour depth and for whether the
                // current model uses BGR order; the title brush below repeats the same conversion.
                res._frmColor = ColorHelper.ToColor((string)border.BorderColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                // Convert.ToByte throws if the thickness cannot fit a byte, and that exception
                // ends in the general catch below.
                res._frmWid = Convert.ToByte(border.BorderThickness);
                // A direct byte cast, unlike the Convert call above, so the opacity is not
                // range-checked here.
                res._transparency = (byte)((HMIWindowBackgroundModel)window.WindowBackground).Opacity;
                // Null when the window has no actions at all.
                res._acts = BuildActionTable(source, to);
                res._cmps = BuildComponentLibrary(source, to, componentSource);
                TitleSettingModel titleSetting = (TitleSettingModel)window.TitleSettingInfo;
                if (titleSetting.IsUseBackgroundColor)
                {
                    // Background and pattern get the same colour. This brush is set only when the
                    // title background colour is enabled, the same condition that sets the 0x10000
                    // flag.
                    res._titleBrh = new TBrush { _flag = 1, _bk = ColorHelper.ToColor((string)titleSetting.BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _pat = ColorHelper.ToColor((string)titleSetting.BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()) };
                }
                // The window name is stored as its index in the name table, not as text.
                res._wndName = ((AddressParser)buildContext.Services.GetNameTable()).GetNameIndex((string)window.Name);
                return res;
            }
            catch (LocatedBuildException px)
            {
                // An existing location from deeper code is kept; only exceptions without one are
                // pointed at the Normal properties tab.
                if (px.GetLocation() == null)
                {
                    px.SetTabLocation(WindowLocationTable.ProperitesTable.Normal);
                }
                px.SetWindowLocation(HmiWindowHelper.GetLocationFrame((IHmiWindowModel)source));
                ((ILoggingService)buildContext.GetLogService()).Error(px.Message, px);
                // Sets a static flag on FsProjectService before rethrowing, so the failure is
                // visible outside this call.
                FsProjectService.IsCheckException = true;
                throw px;
            }
            catch (Exception ex)
            {
                ((ILoggingService)buildContext.GetLogService()).Error(ex.Message, ex);

                // Any other failure is replaced by a LocatedBuildException that carries only the
                // tab and window location; the original exception is recorded only in the log
                // entry above.
                var info = new LocatedBuildException();
                info.SetTabLocation(WindowLocationTable.ProperitesTable.Normal);
                info.SetWindowLocation(HmiWindowHelper.GetLocationFrame((IHmiWindowModel)source));

                throw info;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Text BuildTitleText(this object source, object to)
        {
            HmiWindowModel window = (HmiWindowModel)source;
            FenviDor.Build.Common.Structs.Text result = null;
            // A title text exists only for popups that show a title bar, which matches the 0x0004
            // flag set in ApplyWindowFlags.
            if (!window.IsPopup || !window.ShowTitleBar)
            {
                return result;
            }
            BuildContext buildContext = (BuildContext)to;
            TitleSettingModel titleSetting = (TitleSettingModel)window.TitleSettingInfo;
            result = new FenviDor.Build.Common.Structs.Text();
            if (titleSetting.Type == TitleSettingType.Text)
            {
                // For Text titles a text library item is first built from the title setting
                // itself, then converted to the device string form.
                result._str = ((TextLibrary2)buildContext.Services.GetTextLibService()).GetTStr((TxtLibItm)TitleBuildExtensions.BuildTextLibraryItem(titleSetting, to));
            }
            else if (titleSetting.Type == TitleSettingType.TextLibrary)
            {
                result._str = ((TextLibrary2)buildContext.Services.GetTextLibService()).GetTStr(titleSetting.TextLibID);
            }
            // One font and one text parameter set are added per configured language, in the
            // language service's order, so Fonts and TxtPrms stay parallel to the language list.
            foreach (IReadonlyLanguageConfigItem l in ((IReadonlyLanguageConfigService)buildContext.Services.GetLanguageServiceInstance()).Languages)
            {
                // If several content entries share a language, the first wins; with none, the
                // language's own font is used instead.
                TitleSettingContentModel item = titleSetting.TitleSettingContentInfos.FirstOrDefault(t => t.LanguageSN == l.Id);

                result.Fonts.Add((TFont)ReadonlyFontMapper.ToBuildFont(item == null ? (object)l.Font : item.FontInfo, to));
                result.TxtPrms.Add(CreateTextParams());
            }
            return result;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static TxtPrm CreateTextParams()
        {
            // Each call returns a new TxtPrm with the same two fixed bit fields written through
            // BitHelper.SetBits.
            var f = new TxtPrm();
            BitHelper.SetBits(ref f._flag, 8, 3, 1);
            BitHelper.SetBits(ref f._flag, 12, 3, 1);
            return f;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Rect ComputePopupRect(this object source, Vector offset = default(Vector))
        {
            HmiWindowModel window = (HmiWindowModel)source;
            FenviDor.Build.Common.Structs.Rect result = new FenviDor.Build.Common.Structs.Rect();
            // Width and height are clamped to at least 2 so the inclusive rectangle is never
            // empty. For example, width 0 becomes 2, giving x2 = x1 + 1.
            double scaleX = Math.Max(2.0, window.Width);
            double scaleY = Math.Max(2.0, window.Height);
            if (window.IsPopup)
            {
                switch (window.PopupPosition)
                {
                    case HMIWindowPopupPosition.Central:
                        // Central popups are centred on the current display size fetched through
                        // AppService. For example, a display 800 wide and a window 400 wide give
                        // x1 = 200 plus the offset.
                        int right = AppService.Invoke<int>("GetCurrentDisplayX", new object[0]);
                        int bottom = AppService.Invoke<int>("GetCurrentDisplayY", new object[0]);
                        // Convert.ToInt16 rounds the half-pixel results and throws if the value
                        // falls outside the short range. A window larger than the display gives a
                        // negative origin.
                        result._x1 = Convert.ToInt16((right - window.Width) / 2d + offset.X);
                        result._y1 = Convert.ToInt16((bottom - window.Height) / 2d + offset.Y);
                        break;
                    case HMIWindowPopupPosition.Custom:
                        result._x1 = Convert.ToInt16(window.PopupX + offset.X);
                        result._y1 = Convert.ToInt16(window.PopupY + offset.Y);
                        break;
                    default:
                        // Any popup position other than Central or Custom is rejected with an
                        // exception.
                        throw new InvalidOperationException("弹出位置异常:" + window.PopupPosition.ToString());
                }
            }
            else
            {
                // Non-popup windows always start at the origin, and the offset is ignored.
                result._x1 = 0;
                result._y1 = 0;
            }
            // The right and bottom edges are inclusive. For example, x1 = 0 and width 800 give x2
            // = 799.
            result._x2 = Convert.ToInt16(result._x1 + scaleX - 1);
            result._y2 = Convert.ToInt16(result._y1 + scaleY - 1);
            return result;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static WgtActOffsTab BuildActionTable(this object source, object to)
        {
            WgtActOffsTab result = new WgtActOffsTab();
            // Actions are grouped by type in order of first appearance, and one WgtAct is emitted
            // per group, so several actions of one type share one entry.
            var actionGroups = ((HmiWindowModel)source).Actions.GroupBy(a => a.ActionType).ToList();
            var count = actionGroups.Count();
            // With no actions the method returns null rather than an empty table.
            if (count >= 1)
            {
                var index = 0;
                while (index < count)
                {
                    var actionGroup = actionGroups.ElementAt(index);
                    WgtAct act = new WgtAct();

                    // An action type not listed here leaves _flag as the WgtAct constructor set
                    // it.
                    switch (actionGroup.Key)
                    {
                        case HMIWindowActionType.TouchDown:
                            act._flag |= 0x0101;
                            break;
                        case HMIWindowActionType.TouchMove:
                            act._flag |= 0x0102;
                            break;
                        case HMIWindowActionType.DoubleClick:
                            act._flag |= 0x0202;
                            break;
                        case HMIWindowActionType.TouchUp:
                            act._flag |= 0x0203;
                            break;
                        case HMIWindowActionType.LongTouchDown:
                            act._flag |= 0x0204;
                            break;
                        case HMIWindowActionType.Click:
                            act._flag |= 0x0201;
                            break;
                    }

                    // All actions of the group become one operation list for that entry.
                    act._ops = new OperGrps { _ops = BuildOperations(source, to, actionGroup) };

                    result.References.Add(act);
                    index++;
                }
            }
            else
            {
                return null;
            }
            return result;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static OperOffsTab BuildOperations(object source, object buildContext, IEnumerable<HMIWindowActionModel> actionGroup)
        {
            var result = new OperOffsTab();
            var window = (HmiWindowModel)source;
            // The current window's build id is the target for ordinary operations and the fallback
            // target for page switches at either end.
            var id = ((BuildContext)buildContext).Services.GetWindowManager().GetWindowBuildIdV2(window.Type, window.Id);
            // The window's position among background windows, found by its UniqueId; Next and Pre
            // step from this index.
            var index = ((BuildContext)buildContext).Services.GetWindowManager().GetWindowIndexByWindowTypeAndUniqueId(WindowType.Background, ((GraphicBaseModel)source).UniqueId);
            foreach (var act in actionGroup)
            {
                // SwitchPage actions are emitted only for background windows when default sliding
                // is enabled in the extended properties. Otherwise they are dropped without error.
                if (act.ExecuteType != HMIWindowExecuteType.SwitchPage)
                {
                    result.References.Add(WindowActionMapper.BuildOperation(act, buildContext, id));
                }
                else if (window.Type == WindowType.Background && ((BuildContext)buildContext).Services.GetExtendedPropertyService().IsDefaultSlidingAround)
                {
                    AddSwitchPageOper(buildContext, act, result, index, id);
                }
            }
            return result;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void AddSwitchPageOper(object buildContext, HMIWindowActionModel act, OperOffsTab result, int index, uint id)
        {
            // Next and Pre are resolved relative to the window's background index, while Goto
            // targets the build id of the chosen SwitchPage.
            switch (act.SwitchPageType)
            {
                case HMIWindowSwitchPageType.Next:
                    result.References.Add(CreateNextPageOper(buildContext, index, act, id));
                    return;
                case HMIWindowSwitchPageType.Pre:
                    result.References.Add(CreatePreviousPageOper(buildContext, index, act, id));
                    return;
                case HMIWindowSwitchPageType.Goto:
                    result.References.Add((Oper)WindowActionMapper.BuildOperation(act, buildContext, ((BuildContext)buildContext).Services.GetWindowManager().GetWindowBuildId(act.SwitchPage)));
                    return;
                default:
                    // An unrecognised switch type throws instead of being skipped.
                    throw new InvalidEnumArgumentException("Invalid enum type:" + act.SwitchPageType.ToString());
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static Oper CreateNextPageOper(object buildContext, int index, HMIWindowActionModel model, uint currentWindowId)
        {
            // On the last background window, Next targets the current window. For example, with 5
            // background windows, index 4 stays on itself.
            if (index == ((BuildContext)buildContext).Services.GetWindowManager().GetWindowCountByWindowType(WindowType.Background) - 1)
            {
                return (Oper)WindowActionMapper.BuildOperation(model, buildContext, currentWindowId);
            }
            else
            {
                // When the next window's id is above 29000, the target stays on the window at the
                // current index; otherwise it is the window at index + 1.
                uint buildWindowId = ((BuildContext)buildContext).Services.GetWindowManager().GetWindowId(WindowType.Background, index + 1) > 29000 ?
                    ((BuildContext)buildContext).Services.GetWindowManager().GetWindowBuildId(WindowType.Background, index) : ((BuildContext)buildContext).Services.GetWindowManager().GetWindowBuildId(WindowType.Background, index + 1);
                return (Oper)WindowActionMapper.BuildOperation(model, buildContext, buildWindowId);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static Oper CreatePreviousPageOper(object buildContext, int index, HMIWindowActionModel model, uint currentWindowId)
        {
            // On the first background window, Pre targets the current window instead of wrapping.
            if (index == 0)
            {
                return (Oper)WindowActionMapper.BuildOperation(model, buildContext, currentWindowId);
            }
            else
            {
                var buildWindowId = ((BuildContext)buildContext).Services.GetWindowManager().GetWindowBuildId(WindowType.Background, index - 1);
                return (Oper)WindowActionMapper.BuildOperation(model, buildContext, buildWindowId);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static TCmpLibFrm BuildComponentLibrary(this object source, object to, object componentSource)
        {
            var result = new TCmpLibFrm();
            HmiWindowModel window = (HmiWindowModel)source;
            try
            {
                // The parts builder for this window yields pairs of code and struct, built with
                // zero offset; pairs with a null struct are skipped.
                foreach (Tuple<uint, StructBase> item in ((ComponentPartsSource)componentSource).GetPartsBuilder((IGraphicModel)source).BuildParts(default(Vector), (BuildContext)to))
                {
                    if (item.Item2 == null)
                    {
                        continue;
                    }
                    result.Items.Add(new LibFrmItem<StructBase>(item.Item1, item.Item2));
                }
                // Items are appended in a fixed order: component parts, then timers, then data
                // transmissions. Timers and data transmissions both use code 0x0801.
                foreach (TimerItemModel timer in ((TimerListModel)window.TimerList).Timers)
                {
                    result.Items.Add(new LibFrmItem<StructBase>(0x0801, (StructBase)TimerCompareBuilder.BuildCompareTimer(timer, to)));
                }
                foreach (DataTransmissionItemModel dataTransmission in ((DataTransmissionListModel)window.DataTransmissionListInfo).DataTransmission)
                {
                    result.Items.Add(new LibFrmItem<StructBase>(0x0801, (StructBase)TimerCommandMapper.ToTimerCommand(dataTransmission, to)));
                }
                return result;
            }
            catch (LocatedBuildException px)
            {
                px.SetWindowLocation(HmiWindowHelper.GetLocationFrame((IHmiWindowModel)source));
                ((ILoggingService)((BuildContext)to).GetLogService()).Error(px.Message, px);
                throw px;
            }
        }

        /// <summary>
        /// Only ORs bits into the WndPrm flag and never clears one, so the result depends on the
        /// flag it starts with.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void ApplyWindowFlags(object source, object wndPrm, object buildContext)
        {
            HmiWindowModel window = (HmiWindowModel)source;
            WndPrm prm = (WndPrm)wndPrm;
            if (window.SwitchSecurityLevel)
            {
                prm._flag = prm._flag | 0x0001;
            }
            // The position, title, close button, monopolistic and transparent PNG bits apply only
            // to popups.
            if (window.IsPopup)
            {
                if (window.PopupPosition == HMIWindowPopupPosition.Central)
                {
                    prm._flag = prm._flag | 0x0002;
                }
                if (window.ShowTitleBar)
                {
                    prm._flag = prm._flag | 0x0004;
                    // The close button bit is set only when the title bar is also shown.
                    if (window.ShowCloseButton)
                    {
                        prm._flag = prm._flag | 0x0008;
                    }
                }
                if (window.IsMonopolistic)
                {
                    prm._flag = prm._flag | 0x0010;
                }
                if (window.IsTransparentPng)
                {
                    prm._flag = prm._flag | 0x0020;
                }
            }
            ILocalDevice device = (ILocalDevice)((IReadonlyDeviceService)((BuildContext)buildContext).Services.GetHmiProjectBuilder()).GetLocalDevice();
            // Shake and opacity shake effect bits are set only for TPR800TouchScreen devices.
            // Other effect types set nothing.
            if (((IHmiConfiguration)device.GetConfiguration()).TpType == TPType.TPR800TouchScreen)
            {
                foreach (HMIWindowEffectItemModel effect in window.WindowEffects)
                {
                    if (effect.EffectType == HMIWindowEffectType.ShakeEffect)
                    {
                        prm._flag = prm._flag | 0x0100;
                    }
                    else if (effect.EffectType == HMIWindowEffectType.OpacityShakeEffect)
                    {
                        prm._flag = prm._flag | 0x0200;
                    }
                }
            }
            // Matches the condition under which CreateWindowParams builds the title brush.
            if (((TitleSettingModel)window.TitleSettingInfo).IsUseBackgroundColor)
            {
                prm._flag = prm._flag | 0x10000;
            }
            // This bit is set on every window, whatever its settings.
            prm._flag = prm._flag | 0x20000;
        }
    }
}
