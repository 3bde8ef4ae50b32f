/*
 * Fills fields of a SysSeg with settings taken from GlobalConfig, keyboardSource, ExtendedProperty
 * and the build context services: byte order, start window and macro, drop-down windows, network
 * priority, clock, sound, and display and focus options. Each Process/Write method receives the
 * same SysSeg, sets bits in _flag, _flag2, _byteOrder or _res2 with OR masks or BitHelper, and
 * fills related value fields. Several of them throw InvalidOperationException on an enum value
 * they do not map. Separately, LoadWindowGraphics resets the shared GraphicModels list and
 * CollectGraphics flattens a window's graphics into it, expanding nested groups recursively.
 */
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Core;
using FenviDor.Build.Common.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard;
using FenviDor.Utility;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Macro;

namespace CompiledAccessors
{
    /// <summary>
    /// 处理单窗口构造
    /// </summary>
    internal partial class PropertyAccessors
    {
        ///<summary>处理通讯</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private void ProcessCommType(SysSeg controlStruct)
        {
            // Left-low/right-high clears bit 21 of _flag and left-high/right-low sets it; any
            // other value throws before _byteOrder is touched.
            ByteOrderType comm16Mode = GetByteOrder(GlobalConfig);
            if (comm16Mode == ByteOrderType.左低右高)
            {
                BitHelper.SetBit(ref controlStruct._flag, 21, 0);
            }
            else
            {
                if (comm16Mode != ByteOrderType.左高右低)
                {
                    throw new InvalidOperationException("未知的ByteOrder类型:" + comm16Mode.ToString());
                }
                BitHelper.SetBit(ref controlStruct._flag, 21, 1);
            }

            // Word order 0 sets bit 0 of _byteOrder; any other value leaves that bit as it was.
            if (GetWordOrder(GlobalConfig) == 0)
            {
                controlStruct._byteOrder |= 1;
            }

            // DWord order uses bits 4–5: 1 adds 32 (bit 5), 0 adds 48 (both bits), 2 adds 16 (bit
            // 4), and unlisted values add nothing.
            switch (GetDWordOrder(GlobalConfig))
            {
                case 1:
                    controlStruct._byteOrder |= 32;
                    break;
                case 0:
                    controlStruct._byteOrder |= 48;
                    break;
                case 2:
                    controlStruct._byteOrder |= 16;
                    break;
            }

            // Float order uses bits 8–9 the same way: 0 adds 768 (both), 1 adds 512 (bit 9), 2
            // adds 256 (bit 8).
            switch (GetFloatOrder(GlobalConfig))
            {
                case 0:
                    controlStruct._byteOrder |= 768;
                    break;

                case 1:
                    controlStruct._byteOrder |= 512;
                    break;

                case 2:
                    controlStruct._byteOrder |= 256;
                    break;
            }

            // Bit 15 of _byteOrder is set whatever the orders were.
            BitHelper.SetBitOn(ref controlStruct._byteOrder, 15);
        }
        ///<summary>处理画面编号</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessWinNo(SysSeg controlStruct)
        {
            // The configured start window id is turned into its build id through the lookup
            // returned by ReadV6Value.
            controlStruct._initWinNo = GetBuildIdForWindow(ReadV6Value(GetServices(BuildContext)), GetInitWindowId(GlobalConfig));
            // Macro info is looked up by id and passed to SetInitMacInfo only when the start macro
            // is enabled; otherwise nothing is written for it here.
            if (IsInitMacroEnabled(GlobalConfig))
            {
                SetInitMacInfo(controlStruct, GetMacInfo(InvokeWrappedItemValue(GetServices(BuildContext)), GetInitMacroId(GlobalConfig)));
            }
        }
        ///<summary>处理对应窗口</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteDropDownWindow(SysSeg controlStruct)
        {
            // Only a TP043 HMI with the drop-down window enabled sets bit 31 and takes the build
            // id of the first WinShare window (index 0).
            if (GetTpType(GetHmiConfig(GetHmiProvider(InvokeWrappedPairValue(GetServices(BuildContext))), GetHmiProjectId(keyboardSource))) == TPType.TP043
                && IsDropDownWindowUsed(GlobalConfig))
            {
                BitHelper.SetBit(ref controlStruct._flag, 31, 1);
                controlStruct._dropDownWinNo = GetWindowBuildIdOf(ReadV6Value(GetServices(BuildContext)), WindowType.WinShare, 0);
                return;
            }

            // Every other case clears bit 31 and zeroes the window number, so nothing from an
            // earlier value remains.
            BitHelper.SetBit(ref controlStruct._flag, 31, 0);
            controlStruct._dropDownWinNo = 0;
        }
        ///<summary>处理次级对应窗口和第一访问优先级</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private void WriteNetworkAccess(SysSeg controlStruct)
        {
            // Stays 0 unless a branch below changes it, for example a cloud setting that is not
            // one of the four listed cases.
            byte priorNetAccess = 0;
            // Bits 20 and 22 of _flag2 are set for every project, before the project-specific
            // branches.
            BitHelper.SetBitOn(ref controlStruct._flag2, 20);
            BitHelper.SetBitOn(ref controlStruct._flag2, 22);

            // For project ids in HMIHasRightDropDown the priority follows the cloud setting:
            // official accounts 1, gateway only 4, all 5, none 255.
            if (Enumerable.Contains(PIDUtils.HMIHasRightDropDown, GetHmiProjectId(keyboardSource))) {
                CloudServiceOnlineType cloudServiceOlineConfig = GetCloudServiceOnlineType(keyboardSource);
                switch (cloudServiceOlineConfig) {
                    case CloudServiceOnlineType.WechatOfficialAccounts:
                        priorNetAccess = 1;
                        break;
                    case CloudServiceOnlineType.None:
                        priorNetAccess = 255;
                        break;
                    case CloudServiceOnlineType.OnlineGatewayOnly:
                        priorNetAccess = 4;
                        break;
                    case CloudServiceOnlineType.All:
                        priorNetAccess = 5;
                        break;
                }

                //支持次级打开窗口
                if (IsRightDownWindowUsed(GlobalConfig)) {
                    BitHelper.SetBitOn(ref controlStruct._flag2, 23);
                    controlStruct._dropDownWinNo2 = GetWindowBuildIdOf(ReadV6Value(GetServices(BuildContext)), WindowType.WinUser, 0);
                }
                else {
                    BitHelper.SetBitOff(ref controlStruct._flag2, 23);
                    controlStruct._dropDownWinNo2 = 0;
                }
            }
            else {
                // For other projects the priority becomes 255 only when the series name is neither
                // "FBox" nor "FBox-lite" (case-insensitive) and FLink is 0 or 255. A null HMI info
                // or a matching series leaves 0; for example, a series named "FBOX" stays at 0.
                HMIProjectInfo hmiInfo = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo");
                if (hmiInfo != null) {
                    object o = GetHmiProjectConfig(hmiInfo);
                    // A null config gives a null name, which matches neither string and therefore
                    // goes on to the FLink check.
                    string typeName = (o == null ? null : (string)GetSeriesName(o));
                    if (!string.Equals(typeName, "FBox", StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(typeName, "FBox-lite", StringComparison.OrdinalIgnoreCase)) {
                        if (GetFLink(keyboardSource) == 0 || GetFLink(keyboardSource) == 255) {
                            priorNetAccess = 255;
                        }
                    }
                }
            }

            controlStruct._priorNetAccess = priorNetAccess;
        }
        ///<summary>处理时钟</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private void WriteClockSource(SysSeg controlStruct)
        {
            // Only the inside clock sets bit 8 and builds the clock register; other sources leave
            // both untouched.
            ClockSourceType clockSrc = GetClockSource(GlobalConfig);
            if (clockSrc == ClockSourceType.Inside)
            {
                controlStruct._flag |= 256;
                // InvokeValueFactory builds a Var from the address setting plus five service
                // values; the buzzer and sound registers below are built the same way.
                controlStruct._clockSrc = (Var)InvokeValueFactory(GetClockAddress(GlobalConfig), GetSecondaryValue(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)), GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(BuildContext)), GetD2Value(GetServices(BuildContext)));
            }
        }
        ///<summary>处理音效</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private void WriteAudioSettings(SysSeg controlStruct)
        {
            if (IsBuzzerEnabled(GlobalConfig)) {
                // The buzzer time is a double converted to UInt16; bit 6 of _flag is set whenever
                // the buzzer is enabled, with or without a register.
                controlStruct._beepTm = ConvertDoubleToUInt16(GetBuzzerTime(GlobalConfig));
                if (ShouldRegisterBuzzer(GlobalConfig)) {
                    controlStruct._beepCtr = (Var)InvokeValueFactory(GetBuzzerRegAddress(GlobalConfig), GetSecondaryValue(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)), GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(BuildContext)), GetD2Value(GetServices(BuildContext)));
                }
                controlStruct._flag |= 64;
            }

            // Sound sets bit 7 of _flag and bit 11 of _flag2 and loads the audio info by id; the
            // control register is built only when requested.
            if (IsSoundEnabled(GlobalConfig)) {
                if (ShouldRegisterSound(GlobalConfig)) {
                    controlStruct._audioCtr = (Var)InvokeValueFactory(GetSoundRegAddress(GlobalConfig), GetSecondaryValue(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)), GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(BuildContext)), GetD2Value(GetServices(BuildContext)));
                }
                controlStruct._flag |= 128;
                BitHelper.SetBitOn(ref controlStruct._flag2, 11);
                controlStruct._audio = (AudioInf)GetAudioInfo(InvokeWrappedFinalValue(GetServices(BuildContext)), GetAudioToPlayId(GlobalConfig));
            }

            // Bit 5 depends only on the buzz grade setting, independent of the buzzer and sound
            // switches above.
            if (ReadBuzzGrade(GlobalConfig)) {
                controlStruct._flag |= 32;
            }
        }

        ///<summary>处理焦点框属性</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        private void WriteDisplaySettings(SysSeg controlStruct)
        {
            // The display type is a two-bit field in bits 12–13: monochrome 00, grayscale 01
            // (4096), color 10 (8192), true color 11 (12288); any other value throws.
            DisplayType displayType = ReadDisplayType(GetLocalConnectionInfo(keyboardSource));
            switch (displayType) {
                case DisplayType.Monochrome:
                    break;
                case DisplayType.Grayscale:
                    controlStruct._flag |= 4096;
                    break;
                case DisplayType.Color:
                    controlStruct._flag |= 8192;
                    break;
                case DisplayType.TrueColor:
                    controlStruct._flag |= 12288;
                    break;
                default:
                    throw new InvalidOperationException("未知的数据类型：" + ReadDisplayType(GetLocalConnectionInfo(keyboardSource)).ToString());
            }

            // Relative-to-control sets bit 15, relative-to-window leaves it clear, and any other
            // value throws.
            ExtendedPropertyPublicWindowPositionType positionType = ReadPublicWindowPosition(ExtendedProperty);
            if (positionType == ExtendedPropertyPublicWindowPositionType.RelativeContorl) {
                controlStruct._flag |= 32768;
            }
            else if (positionType != ExtendedPropertyPublicWindowPositionType.RelativeWindow) {
                throw new InvalidOperationException("未知的数据类型：" + ReadPublicWindowPosition(ExtendedProperty).ToString());
            }

            // The focus pen is built only for a visible line style; bit 6 of _res2 marks it, and
            // the pen uses the local device's color bits.
            if (IsLineStyleVisible(ReadLineStyle(ExtendedProperty))) {
                BitHelper.SetBitOn(ref controlStruct._res2, 6);
                ILocalDevice device = (ILocalDevice)ReadLocalDevice(GetBzValue(GetServices(BuildContext)));
                controlStruct._focusPen = (TPen)InvokeWrapped(ReadLineStyle(ExtendedProperty), ReadColorBits(device), IsBuildServiceReady(GetBuildServiceInstance()));
            }

            // Vector font, vector graphic and the trial option set bits 16, 17 and 18 of _flag.
            if (ReadIsVectorFont(ExtendedProperty)) {
                controlStruct._flag |= 65536;
            }

            if (ReadIsVectorGraphic(ExtendedProperty)) {
                controlStruct._flag |= 131072;
            }

            if (IsTrialFunEnabled(ExtendedProperty)) {
                controlStruct._flag |= 262144;
            }
        }

        /// <summary>
        /// GraphicModels is shared between LoadWindowGraphics, which replaces it, and
        /// CollectGraphics, which appends to it.
        /// </summary>
        private List<IGraphicModel> GetGraphicModels()
        {
            return GraphicModels;
        }

        private void SetGraphicModels(List<IGraphicModel> graphicModels)
        {
            GraphicModels = graphicModels;
        }

        ///<summary>组装视图集合</summary>
        private void LoadWindowGraphics(BuildContexts.BuildContext context, string windowId, Dictionary<string, IHmiWindowModel> winSet)
        {
            // The list is replaced first, so loading another window does not keep the previous
            // window's graphics; Guid.Parse throws on an id that is not a GUID.
            SetGraphicModels(new List<IGraphicModel>());
            var windowModel = context
                             .Services.Document.GetWindow(Guid.Parse(windowId));

            // A window that is not found leaves the new list empty.
            if (windowModel != null)
            {
                // OrderBy is stable, so graphics with equal Zindex keep their stored order.
                var orderedControlList = windowModel.Graphics.OrderBy(t => t.Zindex);//升排列

                //寻找可用的控件列表，而且加入统一的列表中
                //判断逻辑：先只各个窗口层，再逐渐进入HMI组控件层，发现可用控件便加入，
                //因为涉及组内组问题，使用递归算法
                CollectGraphics(orderedControlList);
            }
        }

        /// <summary>
        /// Depth-first: each group is replaced by its own members sorted by Zindex, and groups
        /// themselves are never added. For example, A(z1), G(z2 holding X z5, Y z3), B(z3) gives A,
        /// Y, X, B.
        /// </summary>
        private void CollectGraphics(IEnumerable<IGraphicModel> orderedControlList)
        {
            foreach (var hmiControl in orderedControlList)
            {
                // Null entries are skipped at every level.
                if (hmiControl != null)
                {
                    if (hmiControl is GroupGraphicModel)
                    {
                        var controlGroup = hmiControl as GroupGraphicModel;
                        CollectGraphics(controlGroup.Graphics.OrderBy(t => t.Zindex));
                    }
                    else
                    {
                        GetGraphicModels().Add(hmiControl);
                    }
                }
            }
        }
    }
}
