/*
 * Converts a PLC control model into a PlcCtrLog build record, packing the chosen action, backlight
 * options and window-open condition into one uint flag word. ToPlcCtrLog is the entry point: it
 * casts both arguments, lets BuildControlFlags pick the action code and set the trigger and
 * per-action fields, then adds the open-window bit and window id. Trigger and capture addresses go
 * through CreateVar, which passes the address object to RegisterAddressBuilder along with services
 * taken from the build context. ToSndInf, ToPrintScreenInf and ToCaptureScreenInf are also public
 * extension methods, taking model and context as object and casting them internally.
 */
using System;

using FenviDor.Build.Common.Structs;

using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;

using BuildContexts;
using VarConversion;
using PlcTriggerConditions;
using VariableFactories;

namespace FenviDor.Build.Hmi
{
    /// <summary>
    /// PLC控制模型的扩展函数集合
    /// </summary>
    internal static class PlcControlBuildMapper
    {
        /// <summary>
        /// Action codes are small values, not independent bits (3 equals 1|2, 7 equals 1|2|4), so
        /// only one may be ORed in per log; ChangeWindow is 0 and adds nothing.
        /// </summary>
        private const uint PLC_CTR_CHANGE_WINDOW = 0u;
        private const uint PLC_CTR_WRITE_WINDOW_NO = 1u;
        private const uint PLC_CTR_BG_LT = 2u;
        private const uint PLC_CTR_MACRO = 3u;
        private const uint PLC_CTR_SOUND = 4u;
        private const uint PLC_CTR_WINDOW_OPERATION = 6u;
        private const uint PLC_CTR_PRINT = 7u;
        private const uint PLC_CTR_CAPTURE = 8u;
        /// <summary>
        /// From here on each constant is a single bit above the action code range, so these can be
        /// combined freely with one action code.
        /// </summary>
        private const uint PLC_CTR_ON = 64u;
        private const uint PLC_CTR_CLR_ADDR = 128u;
        private const uint PLC_CTR_BG_LT_Y = 256u;
        private const uint PLC_CTR_BG_LT_N = 512u;
        private const uint PLC_CTR_BG_LT_ON = 2048u;

        private const uint TRIG_NONE = 0u;
        private const uint TRIG_ON_VALUE = 1u;

        /// <summary>
        /// Trigger modes share a two-bit field: Period (48) is Onetime|Always, so
        /// GetTriggerModeFlags sets only one of them.
        /// </summary>
        private const uint WT_TM_Onetime = 16u;
        private const uint WT_TM_Always = 32u;
        private const uint WT_TM_Period = 48u;

        /// <summary>
        /// Ored into the capture trigger flag next to the mode bits; NNoPrtOp being 0 leaves the
        /// flag unchanged.
        /// </summary>
        private const uint AUTORST = 128u;
        private const uint NNoPrtOp = 0u;

        private const int SND_BUZZER = 1;
        private const int SND_BUZZER_NO_TIME = 2;

        /// <summary>
        /// Screen print and capture flags: storage target in the low bits, save, current window,
        /// vertical and a high bit for selecting the window by number.
        /// </summary>
        private const uint SCRPRT_NUll = 0u;
        private const uint SCRPRT_UDISK = 1u;
        private const uint SCRPRT_SDCARD = 2u;
        private const uint SCRPRT_SAVE = 8u;
        private const uint SCRPRT_THIS = 16u;
        private const uint SCRPRT_VERTICAL = 64u;
        private const uint SCRPRT_BY_NO = 0x40000000u;

        /// <summary>
        /// 從存放有建置資訊的建置上下文中建立一個 <see cref="PlcCtrLog" /> 資料結構
        /// </summary>
        /// <param name="plcCtrlModel">PLC控制模型</param>
        /// <param name="buildContext">建置上下文</param>
        /// <returns></returns>
        public static PlcCtrLog ToPlcCtrLog(this object plcCtrlModel, object buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // Both casts throw InvalidCastException if the arguments are of other types.
            PLCControlModel model = (PLCControlModel)plcCtrlModel;
            BuildContext context = (BuildContext)buildContext;
            PlcCtrLog value = new PlcCtrLog();
            uint flag = 0;

            // The flag starts at zero; BuildControlFlags returns it with the action bits and sets
            // the trigger and per-action fields on the value it receives.
            flag = BuildControlFlags(model, context, flag, value);

            // Only when the control is limited to an open window is PLC_CTR_ON set and _id filled
            // with the build id of EffectiveWindowsId; otherwise _id keeps its default.
            if (model.IsValidOnOpenWindow)
            {
                flag |= PLC_CTR_ON;
                value._id = context.Services.GetWindowManager().GetWindowBuildId(model.EffectiveWindowsId);
            }

            // The flag is stored last so bits from both steps above are included.
            value._flag = flag;
            return value;
        }

        /// <summary>
        /// 背光控制:設置背光顯示方式
        /// </summary>
        private static uint ApplyBgLightFlags(PLCControlModel plcCtrlModel, uint flag)
        {
            // Default and any unlisted value add no bit; for example, BGLiCtr with On gives 2|256
            // = 258.
            switch (plcCtrlModel.BGLightDisplayType)
            {
                case BGLightDisplay.Default:
                    flag |= 0u;
                    break;
                case BGLightDisplay.On:
                    flag |= PLC_CTR_BG_LT_Y;
                    break;
                case BGLightDisplay.Off:
                    flag |= PLC_CTR_BG_LT_N;
                    break;
                default:
                    break;
            }

            return flag;
        }

        /// <summary>
        /// 依控制類型設置標誌位及觸發條件
        /// </summary>
        private static uint BuildControlFlags(
            PLCControlModel plcCtrlModel,
            BuildContext buildContext,
            uint flag,
            PlcCtrLog value)
        {
            // Exactly one case runs; an unlisted control type leaves the flag as passed in and
            // sets no trigger or sub-record.
            switch (plcCtrlModel.ControlType)
            {
                case PLCControlType.ChangeWindow:
                    flag |= PLC_CTR_CHANGE_WINDOW;
                    // Example: ChangeWindow with backlight on and address clearing gives
                    // 0|2048|128 = 2176.
                    if (plcCtrlModel.IsOpenBGLight)
                    {
                        flag |= PLC_CTR_BG_LT_ON;
                    }

                    if (plcCtrlModel.IsClearAddressWhenChangePage)
                    {
                        flag |= PLC_CTR_CLR_ADDR;
                    }

                    // The trigger fires on a value at TriggerAddress; unlike the later cases, no
                    // model trigger condition is consulted.
                    value._trig = new CondTrig()
                    {
                        _flag = TRIG_ON_VALUE,
                        _x = CreateVar(plcCtrlModel.TriggerAddress, buildContext)
                    };
                    break;
                case PLCControlType.WriteWindowNo:
                    flag |= PLC_CTR_WRITE_WINDOW_NO;
                    // The trigger flag is TRIG_NONE, but the trigger still carries the
                    // TriggerAddress variable.
                    value._trig = new CondTrig()
                    {
                        _flag = TRIG_NONE,
                        _x = CreateVar(plcCtrlModel.TriggerAddress, buildContext)
                    };
                    break;
                case PLCControlType.BGLiCtr:
                    flag |= PLC_CTR_BG_LT;
                    // The action code is ORed first, then the backlight display bits from
                    // ApplyBgLightFlags.
                    flag = ApplyBgLightFlags(plcCtrlModel, flag);
                    value._trig = PlcTriggerConditionBuilder.BuildCondTrig(
                        plcCtrlModel.BGLightControlTriggerCondition,
                        plcCtrlModel.TriggerAddress,
                        buildContext);
                    break;
                case PLCControlType.ScriptMarco:
                    flag |= PLC_CTR_MACRO;
                    value._trig = PlcTriggerConditionBuilder.BuildCondTrig(
                        plcCtrlModel.ProcessMacroTriggerCondition,
                        plcCtrlModel.TriggerAddress,
                        buildContext);
                    // The macro record is looked up by MacroID through the macro password service.
                    value._mac = buildContext.Services.GetMacroPasswordService().GetMacInf(plcCtrlModel.MacroID);
                    break;
                case PLCControlType.HonkCtrl:
                    flag |= PLC_CTR_SOUND;
                    value._trig = PlcTriggerConditionBuilder.BuildCondTrig(
                        plcCtrlModel.SoundControlTriggerCondition,
                        plcCtrlModel.TriggerAddress,
                        buildContext);
                    // Sound parameters come from ToSndInf: either an audio library entry or buzzer
                    // settings.
                    value._snd = plcCtrlModel.ToSndInf(buildContext);
                    break;
                case PLCControlType.PrQuCtrl:
                    flag |= PLC_CTR_PRINT;
                    value._trig = PlcTriggerConditionBuilder.BuildCondTrig(
                        plcCtrlModel.PrintScreenTriggerCondition,
                        plcCtrlModel.TriggerAddress,
                        buildContext);
                    value._prt = plcCtrlModel.ToPrintScreenInf(buildContext);
                    break;
                // Same trigger shape as ChangeWindow, but without the backlight or
                // address-clearing bits.
                case PLCControlType.WindowOperation:
                    flag |= PLC_CTR_WINDOW_OPERATION;
                    value._trig = new CondTrig()
                    {
                        _flag = TRIG_ON_VALUE,
                        _x = CreateVar(plcCtrlModel.TriggerAddress, buildContext)
                    };
                    break;
                case PLCControlType.CaptureScreen:
                    flag |= PLC_CTR_CAPTURE;
                    // Capture reads TriggerBitAddress rather than TriggerAddress, and its trigger
                    // flag comes from the trigger mode instead of TRIG_ON_VALUE.
                    value._trig = new CondTrig()
                    {
                        _flag = GetTriggerModeFlags(plcCtrlModel.TriggerMode),
                        _x = CreateVar(plcCtrlModel.TriggerBitAddress, buildContext)
                    };

                    // Example: Cycle with AutoReset gives 48|128 = 176 in the trigger flag.
                    value._trig._flag |= plcCtrlModel.AutoReset ? AUTORST : NNoPrtOp;
                    value._prt = plcCtrlModel.ToCaptureScreenInf(buildContext);
                    break;
                default:
                    break;
            }

            return flag;
        }

        /// <summary>
        /// 設置觸發模式
        /// </summary>
        /// <param name="mode">觸發模式</param>
        /// <returns></returns>
        private static uint GetTriggerModeFlags(TriggerMode mode)
        {
            // An unlisted mode returns 0, meaning no trigger mode bit.
            uint value = 0u;
            switch (mode)
            {
                case TriggerMode.OnlyOnce:
                    value |= WT_TM_Onetime;
                    break;
                case TriggerMode.Continuous:
                    value |= WT_TM_Always;
                    break;
                case TriggerMode.Cycle:
                    value |= WT_TM_Period;
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// 获取声音控制参数信息
        /// </summary>
        public static SndInf ToSndInf(this object plcCtrlModel, object buildContext)
        {
            PLCControlModel model = (PLCControlModel)plcCtrlModel;
            SndInf sndInf = new SndInf();

            // When an audio entry is selected, only aud is set and the buzzer flag and beep count
            // keep their defaults.
            if (model.SelectedAudioType != AudioType.NoAudio)
            {
                sndInf.aud = ((BuildContext)buildContext).Services.GetAudioLibService().GetAudioInf(model.AudioID);
                return sndInf;
            }

            sndInf._flag |= SND_BUZZER;
            // The buzzer time is scaled by 10 and cast to ushort, e.g. a BuzzerTime of 3 gives 30.
            sndInf._beeps = (ushort)(model.BuzzerTime * 10);
            // A zero buzzer time sets both buzzer bits, giving a flag of 3.
            if (model.BuzzerTime == 0)
            {
                sndInf._flag |= SND_BUZZER_NO_TIME;
            }

            return sndInf;
        }

        /// <summary>
        /// 获取打印参数信息
        /// </summary>
        public static ScrPrtInf ToPrintScreenInf(this object plcCtrlModel, object buildContext)
        {
            ScrPrtInf scrPrtInf = new ScrPrtInf();

            // Only Vertical sets a bit; any other direction leaves the flag at 0 and the rest of
            // the record at defaults.
            switch (((PLCControlModel)plcCtrlModel).SelectedPrintDirection)
            {
                case PrintDirection.Vertical:
                    scrPrtInf._flag |= SCRPRT_VERTICAL;
                    break;
                default:
                    break;
            }

            return scrPrtInf;
        }

        /// <summary>
        /// 获取截图参数信息
        /// </summary>
        public static ScrPrtInf ToCaptureScreenInf(this object plcCtrlModel, object buildContext)
        {
            PLCControlModel model = (PLCControlModel)plcCtrlModel;
            BuildContext context = (BuildContext)buildContext;
            // Storage, save and window-selection bits are set first; the window number is chosen
            // after.
            ScrPrtInf scrPrtInf = new ScrPrtInf
            {
                _flag = GetWindowFlags(model)
            };

            // CurrentWindow matches no case, so _no stays default; GetWindowFlags has already set
            // SCRPRT_THIS for it.
            switch (model.CaptureWindowIdType)
            {
                case CaptureWindowIdType.ByAddress:
                    scrPrtInf._no = CreateVar(model.CaptureWindowAddress, context);
                    break;
                case CaptureWindowIdType.ByWindowId:
                    // The window's build id is converted to uint and wrapped as a constant Var,
                    // unlike ByAddress which resolves a register variable.
                    scrPrtInf._no = ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(context.Services
                        .GetWindowManager().GetWindowBuildId(model.WindowId)));
                    break;
            }

            return scrPrtInf;
        }

        private static uint GetWindowFlags(PLCControlModel plcCtrlModel)
        {
            // Example: SDCard with ByAddress gives 2|8|0x40000000 = 0x4000000A.
            uint flag = SCRPRT_NUll;
            switch (plcCtrlModel.ExtendedMemoryType)
            {
                case SwitchExtendedMemoryType.UDisk:
                    flag |= SCRPRT_UDISK;
                    break;
                case SwitchExtendedMemoryType.SDCard:
                    flag |= SCRPRT_SDCARD;
                    break;
                case SwitchExtendedMemoryType.None:
                    flag |= SCRPRT_NUll;
                    break;
            }

            // The save bit is set for every storage type, including None.
            flag |= SCRPRT_SAVE;

            if (plcCtrlModel.CaptureWindowIdType == CaptureWindowIdType.CurrentWindow)
            {
                flag |= SCRPRT_THIS;
            }
            else
            {
                // Both ByAddress and ByWindowId get SCRPRT_BY_NO, matching the branches in
                // ToCaptureScreenInf that fill _no.
                flag |= SCRPRT_BY_NO;
            }

            return flag;
        }

        /// <summary>
        /// 获得变量对象的Var变量
        /// </summary>
        /// <param name="variableObject">变量对象</param>
        /// <param name="buildContext">建置上下文</param>
        private static Var CreateVar(object variableObject, BuildContext buildContext)
        {
            // Every trigger and capture address in this mapper is resolved through this one call,
            // with the temp store, project builder, label service, resolver and tag library
            // updater all taken from the same context.
            var services = buildContext.Services;
            return RegisterAddressBuilder.BuildVar(
                variableObject,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetAddressResolver(),
                services.GetTagLibraryUpdater());
        }
    }
}
