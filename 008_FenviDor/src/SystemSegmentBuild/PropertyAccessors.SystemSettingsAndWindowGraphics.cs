/*
 * Fills a system segment (SysSeg) with build settings read from DataSource, DeviceInfo,
 * extendedProperty and the services reached through Owner. Most Apply methods OR bits into _flag,
 * _flag2, _byteOrder or _res2, so bits already set stay set unless a method clears them with
 * SetBit or SetBitOff. Several Apply methods throw InvalidOperationException on an enum value they
 * cannot map. LoadWindowGraphics replaces the shared graphicModels list with a flat,
 * ZIndex-ordered list of one window's graphics, and callers read it through GetGraphicModels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard;
using FenviDor.Utility;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// 设置字节顺序
        /// </summary>
        private void ApplyByteOrder(SysSeg a)
        {
            ByteOrderType orderType = GetByteOrder(DataSource);
            if (orderType == ByteOrderType.LowFirst)
            {
                // Low-first clears bit 21 explicitly, so a flag that arrives with the bit set
                // is corrected.
                Torvoto.BitHelper.SetBit(ref a._flag, 21, 0u);
            }
            else if (orderType == ByteOrderType.HighFirst)
            {
                Torvoto.BitHelper.SetBit(ref a._flag, 21, 1u);
            }
            else
            {
                // Only low-first and high-first map to flag bit 21; any other byte order stops the
                // build rather than emitting a wrong bit.
                throw new InvalidOperationException((string)ConcatStrings("未知的ByteOrder类型:", orderType.ToString()));
            }

            // A word order of 0 sets bit 0 of _byteOrder; any other value leaves the bit as it
            // was, because OR never clears it.
            if (GetWordOrder(DataSource) == 0)
            {
                a._byteOrder |= 1;
            }

            // DWord order takes bits 4–5: 0 sets both (48), 1 sets bit 5 (32), 2 sets bit 4 (16);
            // other values add nothing.
            switch (GetDWordOrder(DataSource))
            {
                case 0:
                    a._byteOrder |= 48;
                    break;
                case 1:
                    a._byteOrder |= 32;
                    break;
                case 2:
                    a._byteOrder |= 16;
                    break;
            }

            // Float order uses the same pattern on bits 8–9: 0 gives 768, 1 gives 512, 2 gives
            // 256, and other values add nothing.
            switch (GetFloatOrder(DataSource))
            {
                case 0:
                    a._byteOrder |= 768;
                    break;
                case 1:
                    a._byteOrder |= 512;
                    break;
                case 2:
                    a._byteOrder |= 256;
                    break;
            }

            // Bit 15 is set on every call that gets past the byte-order check, whatever the word,
            // DWord and float orders were.
            Torvoto.BitHelper.SetBitOn(ref a._byteOrder, 15);
        }

        /// <summary>
        /// 设置初始窗口和初始宏
        /// </summary>
        private void ApplyInitWindow(SysSeg a)
        {
            // The configured initial window is turned into its build id. The initial macro is
            // written only when enabled; otherwise the segment's macro info is left as it was.
            a._initWinNo = GetBuildIdForWindow(GetHflsValue(GetServices(Owner)), GetInitWindow(DataSource));
            if (IsInitMacroEnabled(DataSource))
            {
                SetSysSegInitMacInf(a, GetMacInfo(GetMacroService(GetServices(Owner)), GetInitMacro(DataSource)));
            }
        }

        /// <summary>
        /// 设置下拉窗口
        /// </summary>
        private void ApplyDropDownWindow(SysSeg a)
        {
            // The drop-down window is used only when the HMI's TP type is NA and the setting is
            // on. Bit 31 is then set and the window number comes from the DropDown window lookup
            // with index 0.
            if (GetTpType(GetHmiConfig(GetHmiProvider(GetDeviceConfigurationService(GetServices(Owner))), GetHmiId(DeviceInfo))) == TPType.NA
                && IsUseDropDownWindow(DataSource))
            {
                Torvoto.BitHelper.SetBit(ref a._flag, 31, 1u);
                a._dropDownWinNo = LookupWindowBuildId(GetHflsValue(GetServices(Owner)), WindowType.DropDown, 0);
                return;
            }

            // In every other case bit 31 is cleared and the window number is zeroed, so an earlier
            // value does not survive.
            Torvoto.BitHelper.SetBit(ref a._flag, 31, 0u);
            a._dropDownWinNo = 0u;
        }

        /// <summary>
        /// 设置网络访问优先级和右下拉窗口
        /// </summary>
        private void ApplyNetAccess(SysSeg a)
        {
            // The priority stays 0 unless a branch below changes it. Bits 20 and 22 of _flag2 are
            // set unconditionally.
            int priorNetAccess = 0;
            Torvoto.BitHelper.SetBitOn(ref a._flag2, 20);
            Torvoto.BitHelper.SetBitOn(ref a._flag2, 22);

            // HMIs listed as having a right drop-down take their priority from the cloud online
            // type: FourG 5, WIFI 1, Ethernet 4, Disable 255. Any other type keeps 0.
            if (PIDUtils.HMIHasRightDropDown.Contains(GetHmiId(DeviceInfo)))
            {
                CloudServiceOnlineType onlineType = GetCloudServiceOnlineType(DeviceInfo);
                switch (onlineType)
                {
                    case CloudServiceOnlineType.FourG:
                        priorNetAccess = 5;
                        break;
                    case CloudServiceOnlineType.Disable:
                        priorNetAccess = 255;
                        break;
                    case CloudServiceOnlineType.WIFI:
                        priorNetAccess = 1;
                        break;
                    case CloudServiceOnlineType.Ethernet:
                        priorNetAccess = 4;
                        break;
                }

                // Bit 23 of _flag2 and _dropDownWinNo2 follow the right-down setting. When it is
                // off, the number is reset to 0.
                if (IsUseRightDownWindow(DataSource))
                {
                    Torvoto.BitHelper.SetBitOn(ref a._flag2, 23);
                    a._dropDownWinNo2 = LookupWindowBuildId(GetHflsValue(GetServices(Owner)), WindowType.RightDown, 0);
                }
                else
                {
                    Torvoto.BitHelper.SetBitOff(ref a._flag2, 23);
                    a._dropDownWinNo2 = 0u;
                }
            }
            else
            {
                // Other HMIs ask the application service for the current HMI info, and the
                // priority stays 0 if none is returned. Outside the FBox and FBox-lite series,
                // matched case-insensitively, an FLink of 0 or 255 gives 255. For example, series
                // "fbox" with FLink 0 keeps 0.
                HMIProjectInfo projectInfo = Torvoto.Core.AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
                if (projectInfo != null)
                {
                    object hmiConfig = GetHmiConfigModel(projectInfo);
                    string seriesName = hmiConfig != null ? (string)GetSeriesName(hmiConfig) : null;
                    if (!EqualsWithComparison(seriesName, "FBox", StringComparison.OrdinalIgnoreCase)
                        && !EqualsWithComparison(seriesName, "FBox-lite", StringComparison.OrdinalIgnoreCase))
                    {
                        if (GetFLink(DeviceInfo) == 0 || GetFLink(DeviceInfo) == 255)
                        {
                            priorNetAccess = 255;
                        }
                    }
                }
            }

            // Every value assigned above (0, 1, 4, 5, 255) fits in a byte, so the cast does not
            // truncate.
            a._priorNetAccess = (byte)priorNetAccess;
        }

        /// <summary>
        /// 设置时钟来源
        /// </summary>
        private void ApplyClockSource(SysSeg a)
        {
            ClockSourceType clockSource = GetClockSource(DataSource);
            // Only an external-device clock sets bit 8 (256) and builds _clockSrc from the clock
            // address. Other sources leave both untouched.
            if (clockSource == ClockSourceType.ExternalDevice)
            {
                a._flag |= 256u;
                a._clockSrc = (Var)CreateVar(GetClockAddress(DataSource), GetSettingsValue(GetServices(Owner)), GetSecondaryValue(GetServices(Owner)), GetVvgValue(GetServices(Owner)), GetOtValue(GetServices(Owner)), GetEeValue(GetServices(Owner)));
            }
        }

        /// <summary>
        /// 设置蜂鸣器和声音
        /// </summary>
        private void ApplyAudio(SysSeg a)
        {
            // When the buzzer is enabled, its time is converted to ushort and bit 6 (64) is set.
            // The control register variable is built only when register control is chosen.
            if (IsBuzzerEnabled(DataSource))
            {
                a._beepTm = DoubleToUInt16(GetBuzzerTime(DataSource));
                if (IsBuzzerReg(DataSource))
                {
                    a._beepCtr = (Var)CreateVar(GetBuzzerRegAddress(DataSource), GetSettingsValue(GetServices(Owner)), GetSecondaryValue(GetServices(Owner)), GetVvgValue(GetServices(Owner)), GetOtValue(GetServices(Owner)), GetEeValue(GetServices(Owner)));
                }
                a._flag |= 64u;
            }

            // Sound sets bit 7 (128) of _flag and bit 11 of _flag2, and resolves the selected
            // audio through the audio service. The control register variable is optional, as for
            // the buzzer.
            if (IsSoundEnabled(DataSource))
            {
                if (IsSoundReg(DataSource))
                {
                    a._audioCtr = (Var)CreateVar(GetSoundRegAddress(DataSource), GetSettingsValue(GetServices(Owner)), GetSecondaryValue(GetServices(Owner)), GetVvgValue(GetServices(Owner)), GetOtValue(GetServices(Owner)), GetEeValue(GetServices(Owner)));
                }
                a._flag |= 128u;
                Torvoto.BitHelper.SetBitOn(ref a._flag2, 11);
                a._audio = (AudioInf)GetAudioInfo(GetAudioService(GetServices(Owner)), GetAudioToPlay(DataSource));
            }

            // Bit 5 (32) is set from the buzz-grade setting alone, even when the buzzer itself is
            // disabled.
            if (ReadIsBuzzGrade(DataSource))
            {
                a._flag |= 32u;
            }
        }

        /// <summary>
        /// 设置显示方向、公共窗口位置和焦点样式
        /// </summary>
        private void ApplyFocusStyle(SysSeg a)
        {
            DisplayType displayType = ReadDisplayType(GetLocalConnectionInfo(DeviceInfo));
            switch (displayType)
            {
                // Orientation takes flag bits 12–13: normal 0, clockwise 4096, reversed
                // 8192, counterclockwise 12288 (both bits).
                case DisplayType.Normal:
                    break;
                case DisplayType.Clockwise:
                    a._flag |= 4096u;
                    break;
                case DisplayType.Reverse:
                    a._flag |= 8192u;
                    break;
                case DisplayType.Counterclockwise:
                    a._flag |= 12288u;
                    break;
                default:
                    {
                        // The display type is read again only to name the unmapped value in the
                        // exception message.
                        DisplayType unknownType = ReadDisplayType(GetLocalConnectionInfo(DeviceInfo));
                        throw new InvalidOperationException((string)ConcatStrings("未知的数据类型：", unknownType.ToString()));
                    }
            }

            ExtendedPropertyPublicWindowPositionType position = ReadPublicWindowPosition(extendedProperty);
            // Down sets flag bit 15; Up leaves it clear; any other position stops the build.
            if (position == ExtendedPropertyPublicWindowPositionType.Down)
            {
                a._flag |= 32768u;
            }
            else if (position != ExtendedPropertyPublicWindowPositionType.Up)
            {
                ExtendedPropertyPublicWindowPositionType unknownPosition = ReadPublicWindowPosition(extendedProperty);
                throw new InvalidOperationException((string)ConcatStrings("未知的数据类型：", unknownPosition.ToString()));
            }

            // A used focus line sets bit 6 of _res2 and builds the focus pen from the line style,
            // the local device's color bits and whether a build is pending.
            if (ReadIsLineUsed(ReadLineStyle(extendedProperty)))
            {
                Torvoto.BitHelper.SetBitOn(ref a._res2, 6);
                ILocalDevice localDevice = (ILocalDevice)GetLocalDevice15(GetSecondaryValue(GetServices(Owner)));
                a._focusPen = (TPen)InvokeWithArguments(ReadLineStyle(extendedProperty), ReadColorBits(localDevice), HasPendingBuild(GetBuildServiceInstance()));
            }

            // Vector font, vector graphic and trial function map to bits 16 (65536), 17 (131072)
            // and 18 (262144) of _flag, each independent of the others.
            if (ReadIsVectorFont(extendedProperty))
            {
                a._flag |= 65536u;
            }

            if (ReadIsVectorGraphic(extendedProperty))
            {
                a._flag |= 131072u;
            }

            if (IsTrialFunction(extendedProperty))
            {
                a._flag |= 262144u;
            }
        }

        /// <summary>
        /// These accessors give the collection below and its callers one shared list. They hold the
        /// output of the most recent LoadWindowGraphics call.
        /// </summary>
        private List<IGraphicModel> GetGraphicModels()
        {
            return graphicModels;
        }

        private void SetGraphicModels(List<IGraphicModel> value)
        {
            graphicModels = value;
        }

        /// <summary>
        /// 按层级顺序收集窗口中的图形
        /// </summary>
        private void LoadWindowGraphics(BuildContexts.IBuildContext prof, string WindowId, Dictionary<string, IHmiWindowModel> WindowDic)
        {
            // The list is replaced on every load, so graphics from a previous window never carry
            // over. If the window is not found, the list stays empty. Guid.Parse throws
            // FormatException when WindowId is not a valid GUID.
            SetGraphicModels(new List<IGraphicModel>());
            var window = prof.Services.WindowManager().GetWindow(Guid.Parse(WindowId));
            if (window != null)
            {
                // OrderBy sorts ascending and is stable, so graphics with equal ZIndex keep their
                // stored order.
                CollectGraphics(window.Graphics.OrderBy(p => p.ZIndex));
            }
        }

        /// <summary>
        /// Flattens depth-first: a group is not added itself, and its children, sorted by their own
        /// ZIndex, are inserted where the group stood. Null entries are skipped. Example: A(z0),
        /// Group(z1){B(z2), C(z1)}, D(z3) yields A, C, B, D.
        /// </summary>
        private void CollectGraphics(IEnumerable<IGraphicModel> graphics)
        {
            foreach (var g in graphics)
            {
                if (g != null)
                {
                    var groupGraph = g as GroupGraphicModel;
                    if (groupGraph != null)
                    {
                        CollectGraphics(groupGraph.Graphics.OrderBy(o => o.ZIndex));
                    }
                    else
                    {
                        GetGraphicModels().Add(g);
                    }
                }
            }
        }
    }
}
