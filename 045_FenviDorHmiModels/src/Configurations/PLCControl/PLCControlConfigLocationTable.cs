/*
 * Defines the location frames that name the parts of a PLC control configuration. PLCControlInfos
 * selects the entry list, an index frame picks one entry from it, and the remaining identity
 * frames name fields within an entry, such as trigger addresses, window, macro and audio
 * identifiers, and trigger conditions. The checker, the address provider and the location manager
 * all build or compare paths against these shared static fields. Changing a frame's name or order
 * therefore changes how every stored or searched location is read.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    ///<summary>
    ///  PLCControl配置定位表
    /// </summary>
    public static class PLCControlConfigLocationTable
    {
        /// <summary>
        /// 获取Index定位针
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            // Each call creates a new frame. For example, index 0 names the first entry in
            // PLCControlInfos, which matches the zero-based loop counters in the checker and the
            // address provider.
            return new IndexLocationFrame(index);
        }

        /// <summary>
        /// PLCControlInfos
        /// </summary>
        public static IdentityLocationFrame PLCControlInfos = new IdentityLocationFrame("PLCControlInfos");

        /// <summary>
        /// 触发地址。
        /// </summary>
        public static IdentityLocationFrame TriggerAddress = new IdentityLocationFrame("TriggerAddress");
        /// <summary>
        /// 有效窗口ID。
        /// </summary>
        public static IdentityLocationFrame EffectiveWindowsId = new IdentityLocationFrame("EffectiveWindowsId");
        /// <summary>
        /// 触发条件。
        /// </summary>
        public static IdentityLocationFrame TriggerCondition = new IdentityLocationFrame("TriggerCondition");


        /// <summary>
        /// 背景灯控制触发条件。
        /// </summary>
        public static IdentityLocationFrame BGLightControlTriggerCondition = new IdentityLocationFrame("BGLightControlTriggerCondition");

        /// <summary>
        /// 宏ID。
        /// </summary>
        public static IdentityLocationFrame MacroID = new IdentityLocationFrame("MacroID");
        /// <summary>
        /// 执行宏的触发条件。
        /// </summary>
        public static IdentityLocationFrame ProcessMacroTriggerCondition = new IdentityLocationFrame("ProcessMacroTriggerCondition");


        /// <summary>
        /// 音响ID。
        /// </summary>
        public static IdentityLocationFrame AudioID = new IdentityLocationFrame("AudioID");
        /// <summary>
        /// 音响控制触发条件。
        /// </summary>
        public static IdentityLocationFrame SoundControlTriggerCondition = new IdentityLocationFrame("SoundControlTriggerCondition");
        /// <summary>
        /// 触发地址。
        /// </summary>
        public static IdentityLocationFrame TriggerBitAddress = new IdentityLocationFrame("TriggerBitAddress");
        /// <summary>
        /// 截图窗口触发地址。
        /// </summary>
        public static IdentityLocationFrame CaptureWindowAddress = new IdentityLocationFrame("CaptureWindowAddress");
        /// <summary>
        /// 截图窗口Id。
        /// </summary>
        public static IdentityLocationFrame CaptureWindowId = new IdentityLocationFrame("CaptureWindowId");
    }
}
