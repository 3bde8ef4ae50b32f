/*
 * Converts a PLC control model into a PlcCtrLog record for the build output. BuildControlLog
 * checks the context, then FillControlLog chooses a type code, option bits and a trigger condition
 * according to the control type. BuildControlLog then adds the open-window bit and the window
 * build id. Per-type helpers fill the sound, print and capture sub-records. Trigger addresses are
 * compiled by RegisterCompiler.BuildAddressValue or TriggerConditionBuilder.ToCondTrig, using
 * services taken from the context. The flag word is passed by value through the helpers and
 * returned, so bits build up only through the returned value.
 */
using System;
using AddressCompiler;
using BuildContexts;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using PlcTriggerConditions;
using TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode;
using SwitchExtendedMemoryType = FenviDor.Hmi.Components.Parts.SwitchPart.SwitchExtendedMemoryType;

namespace PlcControlBuilder {
    /// <summary>PLC控件转换器</summary>
    internal static class PlcControlHelpers {
        /// <summary>转换</summary>
        ///<param name="pClt">PLC控件模型对象</param>
        ///<param name="pCtx">生成上下文</param>
        public static PlcCtrLog BuildControlLog(this PLCControlModel pClt, IBuildContext pCtx) {
            // Checks the context before any service is looked up through it.
            if (pCtx == null) throw new ArgumentNullException("buildContext");

            // 初始化
            var rRes = new PlcCtrLog();
            // Starts at zero so the only bits set are the ones the steps below OR in.
            uint rFlag = 0;

            // 触发指令
            rFlag = FillControlLog(pClt, pCtx, rFlag, rRes);

            // 识别窗口Id
            if (pClt.IsValidOnOpenWindow) {
                // 0x40 marks the control as valid only on one window, and _id is set only in that
                // case.
                rFlag |= 0x40U;
                rRes._id = pCtx.Services.WindowManager().GetWindowBuildId(pClt.EffectiveWindowsId);
            }

            // The flag is written last so it includes both the type bits and the window bit.
            rRes._flag = rFlag;
            return rRes;
        }

        /// <summary>按控件类型填充触发条件等信息</summary>
        private static uint FillControlLog(PLCControlModel pClt, IBuildContext pCtx, uint rFlag, PlcCtrLog rRes) {
            // Type codes go in the low bits: basic window 0, report window 1, backlight 2, macro
            // 3, sound 4, previous page 6, print 7, capture 8. Any other type leaves the flag and
            // trigger untouched. For example, BGLightControl with display On gives 0x02 | 0x100 =
            // 0x102.
            switch (pClt.ControlType) {
                case PLCControlType.SwitchBasicWindow:
                    // ORing zero keeps type code 0, so this type is marked by having no low type
                    // bits.
                    rFlag |= 0x00U;
                    // 开启背光灯
                    if (pClt.IsOpenBGLight) {
                        rFlag |= 0x800U;
                    }
                    if (pClt.IsClearAddressWhenChangePage) {
                        rFlag |= 0x80U;
                    }
                    // Trigger flag 1 with a directly compiled trigger address, in contrast to flag
                    // 0 used for reporting the current window.
                    rRes._trig = new CondTrig {
                        _flag = 1U,
                        _x = RegisterCompiler.BuildAddressValue(pClt.TriggerAddress, pCtx.Services.RegisterTableService(), pCtx.Services.HmiProjectService(), pCtx.Services.AddressLabelService(), pCtx.Services.DeviceTagLibraryService(), pCtx.Services.SessionCache())
                    };
                    break;
                case PLCControlType.ReportCurWindowID:
                    rFlag |= 0x01U;
                    rRes._trig = new CondTrig {
                        _flag = 0U,
                        _x = RegisterCompiler.BuildAddressValue(pClt.TriggerAddress, pCtx.Services.RegisterTableService(), pCtx.Services.HmiProjectService(), pCtx.Services.AddressLabelService(), pCtx.Services.DeviceTagLibraryService(), pCtx.Services.SessionCache())
                    };
                    break;
                case PLCControlType.BGLightControl:
                    rFlag |= 0x02U;
                    rFlag = ApplyBgLightFlags(pClt, rFlag);
                    // Here the trigger comes from the control's own condition model, not from a
                    // fixed flag.
                    rRes._trig = TriggerConditionBuilder.ToCondTrig(pClt.BGLightControlTriggerCondition, pClt.TriggerAddress, pCtx);
                    break;
                case PLCControlType.ProcessMacro:
                    rFlag |= 0x03U;
                    rRes._trig = TriggerConditionBuilder.ToCondTrig(pClt.ProcessMacroTriggerCondition, pClt.TriggerAddress, pCtx);
                    // 宏指令
                    rRes._mac = pCtx.Services.MacroPasswordService().GetMacInf(pClt.MacroID);
                    break;
                case PLCControlType.SoundControl:
                    rFlag |= 0x04U;
                    rRes._trig = TriggerConditionBuilder.ToCondTrig(pClt.SoundControlTriggerCondition, pClt.TriggerAddress, pCtx);
                    rRes._snd = BuildSoundInf(pClt, pCtx);
                    break;
                case PLCControlType.PrintScreen:
                    rFlag |= 0x07U;
                    rRes._trig = TriggerConditionBuilder.ToCondTrig(pClt.PrintScreenTriggerCondition, pClt.TriggerAddress, pCtx);
                    rRes._prt = BuildPrintScreenInf(pClt, pCtx);
                    break;
                case PLCControlType.JumpToPreviousPage:
                    rFlag |= 0x06U;
                    rRes._trig = new CondTrig {
                        _flag = 1U,
                        _x = RegisterCompiler.BuildAddressValue(pClt.TriggerAddress, pCtx.Services.RegisterTableService(), pCtx.Services.HmiProjectService(), pCtx.Services.AddressLabelService(), pCtx.Services.DeviceTagLibraryService(), pCtx.Services.SessionCache())
                    };
                    break;
                case PLCControlType.CaptureScreen:
                    rFlag |= 0x08U;
                    // Capture uses TriggerBitAddress rather than TriggerAddress, and it takes the
                    // trigger flag from the trigger mode.
                    rRes._trig = new CondTrig {
                        _flag = ToTriggerFlags(pClt.TriggerMode),
                        _x = RegisterCompiler.BuildAddressValue(pClt.TriggerBitAddress, pCtx.Services.RegisterTableService(), pCtx.Services.HmiProjectService(), pCtx.Services.AddressLabelService(), pCtx.Services.DeviceTagLibraryService(), pCtx.Services.SessionCache())
                    };
                    if (pClt.AutoReset) {
                        // 128 (0x80) is added on top of the mode bits, so OnOff with auto reset
                        // gives 0x30 | 0x80 = 0xB0.
                        rRes._trig._flag |= Convert.ToUInt32(128);
                    }
                    rRes._prt = BuildCaptureInf(pClt, pCtx);
                    break;
            }
            return rFlag;
        }

        /// <summary>背光灯显示方式标志</summary>
        private static uint ApplyBgLightFlags(PLCControlModel pClt, uint rFlag) {
            // Unchanged adds nothing, On adds 0x100 and Off adds 0x200. Any other value leaves the
            // flag as it is.
            switch (pClt.BGLightDisplayType) {
                case BGLightDisplay.Unchanged:
                    rFlag |= 0x000U;
                    break;
                case BGLightDisplay.On:
                    rFlag |= 0x100U;
                    break;
                case BGLightDisplay.Off:
                    rFlag |= 0x200U;
                    break;
            }
            return rFlag;
        }

        /// <summary>触发方式标志</summary>
        private static uint ToTriggerFlags(TriggerMode pMode) {
            uint rFlag = 0;
            // OnToOff gives 0x10, OffToOn gives 0x20, and OnOff sets both bits (0x30). Any other
            // mode returns 0.
            switch (pMode) {
                case TriggerMode.OnToOff:
                    rFlag |= 0x10U;
                    break;
                case TriggerMode.OffToOn:
                    rFlag |= 0x20U;
                    break;
                case TriggerMode.OnOff:
                    rFlag |= 0x30U;
                    break;
            }
            return rFlag;
        }

        /// <summary>声音信息</summary>
        public static SndInf BuildSoundInf(this PLCControlModel pClt, IBuildContext pCtx) {
            var rSnd = new SndInf();
            // The buzzer sets bit 1 and stores the time times ten in _beeps, so a BuzzerTime of 3
            // gives 30.
            if (pClt.SelectedAudioType == AudioType.Buzzer) {
                rSnd._flag |= 1;
                rSnd._beeps = (ushort)(pClt.BuzzerTime * 10);
                // A zero time also sets bit 2, which gives a flag of 3 and _beeps of 0.
                if (pClt.BuzzerTime == 0) {
                    rSnd._flag |= 2;
                }
            } else {
                // For non-buzzer audio the flag stays 0 and the audio information is looked up by
                // AudioID.
                rSnd.aud = pCtx.Services.AudioLibraryService().GetAudioInf(pClt.AudioID);
            }
            return rSnd;
        }

        /// <summary>打印信息</summary>
        public static ScrPrtInf BuildPrintScreenInf(this PLCControlModel pClt, IBuildContext pCtx) {
            var rPrt = new ScrPrtInf();
            // Only the horizontal direction sets 0x40. Other directions leave the flag at 0.
            if (pClt.SelectedPrintDirection == PrintDirection.Horizontal) {
                rPrt._flag |= 0x40U;
            }
            return rPrt;
        }

        /// <summary>截屏信息</summary>
        public static ScrPrtInf BuildCaptureInf(this PLCControlModel pClt, IBuildContext pCtx) {
            // Storage and window-mode flags are computed first, then the window number source is
            // chosen.
            var rPrt = new ScrPrtInf { _flag = GetScreenFlags(pClt) };
            if (pClt.CaptureWindowIdType == CaptureWindowIdType.PlcWindow) {
                // PlcWindow reads the window number at runtime from the compiled address.
                rPrt._no = RegisterCompiler.BuildAddressValue(pClt.CaptureWindowAddress, pCtx.Services.RegisterTableService(), pCtx.Services.HmiProjectService(), pCtx.Services.AddressLabelService(), pCtx.Services.DeviceTagLibraryService(), pCtx.Services.SessionCache());
            } else if (pClt.CaptureWindowIdType == CaptureWindowIdType.SelectedWindow) {
                // SelectedWindow stores the window's fixed build id as a constant value.
                // CurrentWindow leaves _no unset and relies on flag 0x10 instead.
                rPrt._no = VarFactory.UIntToVar(Convert.ToUInt32(pCtx.Services.WindowManager().GetWindowBuildId(pClt.WindowId)));
            }
            return rPrt;
        }

        /// <summary>截屏标志</summary>
        private static uint GetScreenFlags(PLCControlModel pClt) {
            uint rFlag = 0;
            // USB1 gives 0x01 and SD gives 0x02. None and any other value add nothing.
            switch (pClt.ExtendedMemoryType) {
                case SwitchExtendedMemoryType.USB1:
                    rFlag |= 0x01U;
                    break;
                case SwitchExtendedMemoryType.SD:
                    rFlag |= 0x02U;
                    break;
                case SwitchExtendedMemoryType.None:
                    rFlag |= 0x00U;
                    break;
            }
            // 0x08 is set whatever the storage type is.
            rFlag |= 0x08U;
            // For example, SD with CurrentWindow gives 0x02 | 0x08 | 0x10 = 0x1A, and USB1 with a
            // PLC window gives 0x40000009.
            if (pClt.CaptureWindowIdType == CaptureWindowIdType.CurrentWindow) {
                rFlag |= 0x10U;
            } else {
                rFlag |= 0x40000000U;
            }
            return rFlag;
        }
    }
}
