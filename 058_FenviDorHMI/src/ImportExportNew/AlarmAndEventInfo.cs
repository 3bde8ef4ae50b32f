/*
 * Holds one alarm or event definition as a flat row of public get/set properties. It has no logic
 * of its own, so callers read and write every value directly. Conditions and actions are spread
 * into parallel First/Second/Third and Trigger/Confirm/Recover copies rather than nested objects,
 * which keeps every value at the top level. Most properties carry a ResourceKey attribute naming a
 * localized label, and each copy reuses the same key as its siblings, so a key alone does not
 * identify one property. The block from BeforeActionIsPrint to IsLanguageIndependent carries no
 * ResourceKey attribute.
 */
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.HMI.ImportExportNew
{
    using System;
    using Torvoto.Obdetor.Commons.Windows;

    /// <summary>
    /// 报警事件信息
    /// </summary>
    public class AlarmAndEventInfo
    {
        /// <summary>
        /// 序号
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Sn")]
        public int Sn { get; set; }

        /// <summary>
        /// 语言A
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang1")]
        public string LanguageTextA { get; set; }

        /// <summary>
        /// 语言B
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang2")]
        public string LanguageTextB { get; set; }

        /// <summary>
        /// 分类
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_GroupId")]
        public int GroupId { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_UrgencyLevel")]
        public string UrgencyLevel { get; set; }

        /// <summary>
        /// 条件1模式类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_RegisterType")]
        public string FirstConditionMode { get; set; }

        /// <summary>
        /// 条件1数据类型
        /// </summary>
        [ResourceKey("FenviDor.HMIControls.AddressLabel.DataType")]
        public string FirstDataType { get; set; }

        /// <summary>
        /// 条件1主地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionMainAddress")]
        public string FirstConditionMainAddress { get; set; }

        /// <summary>
        /// 条件1次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionSubAddress")]
        public UInt32 FirstConditionSubAddress { get; set; }

        /// <summary>
        /// 条件1逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_LogicAB")]
        public string FirstConditionLogic { get; set; }

        /// <summary>
        /// 条件1 A
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionA")]
        public string FirstConditionA { get; set; }

        /// <summary>
        /// 条件1 A的次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionASubAddress")]
        public UInt32 FirstConditionASubAddress { get; set; }

        /// <summary>
        /// 条件1 B
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionB")]
        public string FirstConditionB { get; set; }

        /// <summary>
        /// 条件1 B的次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionBSubAddress")]
        public UInt32 FirstConditionBSubAddress { get; set; }

        /// <summary>
        /// 条件1组合逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Operator")]
        public string FirstCombineLogic { get; set; }

        /// <summary>
        /// 条件2模式类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_RegisterType")]
        public string SecondConditionMode { get; set; }

        /// <summary>
        /// 条件2数据类型
        /// </summary>
        [ResourceKey("FenviDor.HMIControls.AddressLabel.DataType")]
        public string SecondDataType { get; set; }

        /// <summary>
        /// 条件2主地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionMainAddress")]
        public string SecondConditionMainAddress { get; set; }

        /// <summary>
        /// 条件2次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionSubAddress")]
        public UInt32 SecondConditionSubAddress { get; set; }

        /// <summary>
        /// 条件2逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_LogicAB")]
        public string SecondConditionLogic { get; set; }

        /// <summary>
        /// 条件2 A
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionA")]
        public string SecondConditionA { get; set; }

        /// <summary>
        /// 条件2 A的次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionASubAddress")]
        public UInt32 SecondConditionASubAddress { get; set; }

        /// <summary>
        /// 条件2 B
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionB")]
        public string SecondConditionB { get; set; }

        /// <summary>
        /// 条件2 B的次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionBSubAddress")]
        public UInt32 SecondConditionBSubAddress { get; set; }

        /// <summary>
        /// 条件2组合逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Operator")]
        public string SecondCombineLogic { get; set; }

        /// <summary>
        /// 条件3模式类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_RegisterType")]
        public string ThirdConditionMode { get; set; }

        /// <summary>
        /// 条件3数据类型
        /// </summary>
        [ResourceKey("FenviDor.HMIControls.AddressLabel.DataType")]
        public string ThirdDataType { get; set; }

        /// <summary>
        /// 条件3主地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionMainAddress")]
        public string ThirdConditionMainAddress { get; set; }

        /// <summary>
        /// 条件3次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionSubAddress")]
        public UInt32 ThirdConditionSubAddress { get; set; }

        /// <summary>
        /// 条件3逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_LogicAB")]
        public string ThirdConditionLogic { get; set; }

        /// <summary>
        /// 条件3 A
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionA")]
        public string ThirdConditionA { get; set; }

        /// <summary>
        /// 条件3 A的次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionASubAddress")]
        public UInt32 ThirdConditionASubAddress { get; set; }

        /// <summary>
        /// 条件3 B
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionB")]
        public string ThirdConditionB { get; set; }

        /// <summary>
        /// 条件3 B的次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_ConditionBSubAddress")]
        public UInt32 ThirdConditionBSubAddress { get; set; }

        /// <summary>
        /// 是否触发蜂鸣
        /// </summary>
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_TriggerBuzzer")]
        public bool IsBuzzer { get; set; }

        /// <summary>
        /// 是否超时
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_IsBuzzerTimeOut")]
        public bool IsOverTime { get; set; }

        /// <summary>
        /// 蜂鸣器超时
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BuzzerTimeOut")]
        public Int32? Duration { get; set; }

        /// <summary>
        /// 语言C
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang3")]
        public string LanguageTextC { get; set; }

        /// <summary>
        /// 语言D
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang4")]
        public string LanguageTextD { get; set; }

        /// <summary>
        /// 语言E
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang5")]
        public string LanguageTextE { get; set; }

        /// <summary>
        /// 语言F
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang6")]
        public string LanguageTextF { get; set; }

        /// <summary>
        /// 语言G
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang7")]
        public string LanguageTextG { get; set; }

        /// <summary>
        /// 语言H
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Lang8")]
        public string LanguageTextH { get; set; }

        #region 触发动作

        /// <summary>
        /// 是否使用宏指令
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_UseMarco")]
        public bool TriggerUseMacro { get; set; }

        /// <summary>
        /// 宏指令
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Marco")]
        public string TriggerMacro { get; set; }

        /// <summary>
        /// 是否使用弹出窗口
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_PopWindows")]
        public bool TriggerUsePopupWindow { get; set; }

        /// <summary>
        /// 弹出窗口
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Window")]
        public string TriggerPopupWindow { get; set; }

        /// <summary>
        /// 是否使用位地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_NotifyBitAddress")]
        public bool TriggerUseBitAddress { get; set; }

        /// <summary>
        /// 位主地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitMainAddress")]
        public string TriggerBitMainAddress { get; set; }

        /// <summary>
        /// 位次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitSubAddress")]
        public uint TriggerBitSubAddress { get; set; }

        /// <summary>
        /// 位值
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitValue")]
        public string TriggerBitValue { get; set; }

        /// <summary>
        /// 是否使用字地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_NotifyWordAddress")]
        public bool TriggerUseWordAddress { get; set; }

        /// <summary>
        /// 字数据类型
        /// </summary>
        [ResourceKey("FenviDor.HMIControls.AddressLabel.DataType")]
        public string TriggerDataType { get; set; }

        /// <summary>
        /// 字主地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordMainAddress")]
        public string TriggerWordMainAddress { get; set; }

        /// <summary>
        /// 字次地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordSubAddress")]
        public uint TriggerWordSubAddress { get; set; }

        /// <summary>
        /// 字值
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordValue")]
        public double TriggerWordValue { get; set; }

        #endregion

        #region 确认动作

        /// <summary>
        /// The confirm group mirrors the trigger group property for property, in the same order,
        /// with the same types and the same resource keys. Only the Confirm prefix distinguishes,
        /// for example, ConfirmUseMacro from TriggerUseMacro, so anything that maps these groups by
        /// key rather than by name will see three identical sets.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_UseMarco")]
        public bool ConfirmUseMacro { get; set; }

        /// <summary>
        /// Nothing in this class ties ConfirmMacro to ConfirmUseMacro. Either can be set without
        /// the other, and the string stays null until assigned.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Marco")]
        public string ConfirmMacro { get; set; }

        /// <summary>
        /// This flag and ConfirmPopupWindow below are stored independently, as with the macro pair.
        /// A true flag with a null window name is representable.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_PopWindows")]
        public bool ConfirmUsePopupWindow { get; set; }

        /// <summary>
        /// The window is held as a plain string, so any check that it names an existing window
        /// happens outside this class.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Window")]
        public string ConfirmPopupWindow { get; set; }

        /// <summary>
        /// Notification targets come in two parallel shapes: a bit target (main address, sub
        /// address and value) and a word target (data type, main address, sub address and value).
        /// Each shape is switched on by its own flag, so both, one or neither may be set at once.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_NotifyBitAddress")]
        public bool ConfirmUseBitAddress { get; set; }

        /// <summary>
        /// The main address is a string while the sub address below is a uint. A full bit address
        /// is therefore split across two properties of different types.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitMainAddress")]
        public string ConfirmBitMainAddress { get; set; }

        /// <summary>
        /// A uint sub address cannot hold a negative number and defaults to 0 when never assigned.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitSubAddress")]
        public uint ConfirmBitSubAddress { get; set; }

        /// <summary>
        /// The bit value is kept as a string, unlike ConfirmWordValue, which is a double. Code that
        /// converts between the two targets has to handle that difference.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitValue")]
        public string ConfirmBitValue { get; set; }

        /// <summary>
        /// Enables the word-address notification described by ConfirmDataType,
        /// ConfirmWordMainAddress, ConfirmWordSubAddress and ConfirmWordValue.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_NotifyWordAddress")]
        public bool ConfirmUseWordAddress { get; set; }

        /// <summary>
        /// This property uses the same resource key, FenviDor.HMIControls.AddressLabel.DataType, as
        /// every condition data type and the trigger and recover data types. All of them resolve to
        /// the same label text.
        /// </summary>
        [ResourceKey("FenviDor.HMIControls.AddressLabel.DataType")]
        public string ConfirmDataType { get; set; }

        /// <summary>
        /// Like the bit main address, this is free text, and it pairs with the uint sub address
        /// that follows.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordMainAddress")]
        public string ConfirmWordMainAddress { get; set; }

        /// <summary>
        /// Defaults to 0 for a newly created instance, the same as the bit sub address.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordSubAddress")]
        public uint ConfirmWordSubAddress { get; set; }

        /// <summary>
        /// A double, so a word value such as 12.5 fits, and it defaults to 0.0 when unset.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordValue")]
        public double ConfirmWordValue { get; set; }

        #endregion

        #region 恢复动作

        /// <summary>
        /// The recover group repeats the trigger and confirm layout once more, with identical
        /// resource keys and types. Adding or retyping a member in one of the three action groups
        /// leaves the other two unchanged unless they are edited as well.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_UseMarco")]
        public bool RecoverUseMacro { get; set; }

        /// <summary>
        /// Independent of RecoverUseMacro, as in the other groups, and null until assigned.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Marco")]
        public string RecoverMacro { get; set; }

        /// <summary>
        /// Flag for the recover popup. It is paired with RecoverPopupWindow only by name, not by
        /// any check.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_PopWindows")]
        public bool RecoverUsePopupWindow { get; set; }

        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_Window")]
        public string RecoverPopupWindow { get; set; }

        /// <summary>
        /// Switches on the recover bit target, which is the main address, sub address and string
        /// value below.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_NotifyBitAddress")]
        public bool RecoverUseBitAddress { get; set; }

        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitMainAddress")]
        public string RecoverBitMainAddress { get; set; }

        /// <summary>
        /// Unsigned, so it defaults to 0 and never holds a negative sub address.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitSubAddress")]
        public uint RecoverBitSubAddress { get; set; }

        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BitValue")]
        public string RecoverBitValue { get; set; }

        /// <summary>
        /// Switches on the recover word target, which is the data type, main address, sub address
        /// and double value that follow.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_NotifyWordAddress")]
        public bool RecoverUseWordAddress { get; set; }

        [ResourceKey("FenviDor.HMIControls.AddressLabel.DataType")]
        public string RecoverDataType { get; set; }

        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordMainAddress")]
        public string RecoverWordMainAddress { get; set; }

        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordSubAddress")]
        public uint RecoverWordSubAddress { get; set; }

        /// <summary>
        /// A double like the other two word values, defaulting to 0.0.
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_WordValue")]
        public double RecoverWordValue { get; set; }

        #endregion

        #region 手动确认文字

        /// <summary>
        /// 文本使用类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_UsingType")]
        public TextUsingType UsingType { get; set; }

        /// <summary>
        /// 文本库id
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_TextLibId")]
        public Guid TextLibId { get; set; }

        /// <summary>
        /// 文本状态id
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_TextStatusId")]
        public Int32 TextStatusId { get; set; }

        /// <summary>
        /// 表格编号
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_TableId")]
        public Int32 TableId { get; set; }

        /// <summary>
        /// 文本的数据类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_StringIdType")]
        public VariableType StringIdType { get; set; }

        /// <summary>
        /// 字符ID
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_StringId")]
        public Int32 StringId { get; set; }

        /// <summary>
        /// 变量地址
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_StringIdAddress")]
        public string StringIdAddress { get; set; }

        #endregion

        /// <summary>
        /// 背景颜色
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.AlertAndEvent_Export_BackgroundColor")]
        public string BackgroundColor { get; set; }


        /// <summary>
        /// Print and email options are grouped by phase: Before, After and Restore. Each group has
        /// the same six members: print flag, email flag, group serial id, use-content-as-title
        /// flag, title and content. Restore adds one extra member at the end.
        /// </summary>
        public bool BeforeActionIsPrint { get; set; }
        public bool BeforeActionIsTriggerEmail { get; set; }
        /// <summary>
        /// Int32 with no attribute or range check here, so it defaults to 0 and accepts any
        /// integer, including negatives.
        /// </summary>
        public Int32 BeforeActionGroupSerialId { get; set; }
        /// <summary>
        /// The title flag and BeforeActionEmailTitle are both stored. This class does not choose
        /// between the title and the content, so either may hold a value regardless of the flag.
        /// </summary>
        public bool BeforeActionUseContentAsTitle { get; set; }
        /// <summary>
        /// Title and content are plain strings that stay null on a fresh instance until set.
        /// </summary>
        public String BeforeActionEmailTitle { get; set; }
        public String BeforeActionEmailContent { get; set; }

        /// <summary>
        /// The After group has the same six members and types as the Before group.
        /// </summary>
        public bool AfterActionIsPrint { get; set; }
        public bool AfterActionIsTriggerEmail { get; set; }
        public Int32 AfterActionGroupSerialId { get; set; }
        public bool AfterActionUseContentAsTitle { get; set; }
        public String AfterActionEmailTitle { get; set; }
        public String AfterActionEmailContent { get; set; }

        /// <summary>
        /// This group uses the Restore prefix, while the action group above uses Recover. Search
        /// for both words when tracing the same phase.
        /// </summary>
        public bool RestoreActionIsPrint { get; set; }
        public bool RestoreActionIsTriggerEmail { get; set; }
        public Int32 RestoreActionGroupSerialId { get; set; }
        public bool RestoreActionUseContentAsTitle { get; set; }
        public String RestoreActionEmailTitle { get; set; }
        public String RestoreActionEmailContent { get; set; }
        /// <summary>
        /// Has no Before or After counterpart. It is the only member added beyond the shared
        /// six-member pattern.
        /// </summary>
        public bool CloseWindowWhenRestore { get; set; }
        /// <summary>
        /// 是否是曲
        /// </summary>
        public bool IsSong { get; set; }

        /// <summary>
        /// 音频文件ID
        /// </summary>
        public Guid AudioFileId { get; set; }

        /// <summary>
        /// 是否循环
        /// </summary>
        public bool IsLoop { get; set; }

        /// <summary>
        /// Each condition has four extra address options: an address-reference flag, an
        /// index-information string, an offset flag and an Int32 offset. The Second and Third
        /// copies below repeat the same four members in the same order.
        /// </summary>
        public bool FirstUseAddressReference { get; set; }
        public String FirstIndexInformation { get; set; }
        public bool FirstUseOffset { get; set; }
        /// <summary>
        /// Signed, so a negative offset such as -4 is representable. The flag above and this value
        /// are stored independently.
        /// </summary>
        public Int32 FirstOffset { get; set; }

        /// <summary>
        /// Second-condition copy of the reference and offset options.
        /// </summary>
        public bool SecondUseAddressReference { get; set; }
        public String SecondIndexInformation { get; set; }
        public bool SecondUseOffset { get; set; }
        public Int32 SecondOffset { get; set; }

        /// <summary>
        /// Third-condition copy of the reference and offset options.
        /// </summary>
        public bool ThirdUseAddressReference { get; set; }
        public String ThirdIndexInformation { get; set; }
        public bool ThirdUseOffset { get; set; }
        public Int32 ThirdOffset { get; set; }

        /// <summary>
        /// For the trigger action, the reference pairs for the bit and word targets come first, and
        /// the offset pairs follow as a separate block. The per-condition blocks above interleave
        /// them instead.
        /// </summary>
        public bool TriggerBitUseAddressReference { get; set; }
        public String TriggerBitIndexInformation { get; set; }
        public bool TriggerWordUseAddressReference { get; set; }
        public String TriggerWordIndexInformation { get; set; }


        /// <summary>
        /// Trigger offset options for the bit and word targets. Each offset has its own enabling
        /// flag.
        /// </summary>
        public bool TriggerBitUseOffset { get; set; }
        public Int32 TriggerBitOffset { get; set; }
        public bool TriggerWordUseOffset { get; set; }
        public Int32 TriggerWordOffset { get; set; }

        /// <summary>
        /// Confirm-action reference options, in the same order as the trigger ones.
        /// </summary>
        public bool ConfirmBitUseAddressReference { get; set; }
        public String ConfirmBitIndexInformation { get; set; }
        public bool ConfirmWordUseAddressReference { get; set; }
        public String ConfirmWordIndexInformation { get; set; }


        /// <summary>
        /// Confirm-action offset options for the bit and word targets.
        /// </summary>
        public bool ConfirmBitUseOffset { get; set; }
        public Int32 ConfirmBitOffset { get; set; }
        public bool ConfirmWordUseOffset { get; set; }
        public Int32 ConfirmWordOffset { get; set; }



        /// <summary>
        /// Recover-action reference options, matching the trigger and confirm layout.
        /// </summary>
        public bool RecoverBitUseAddressReference { get; set; }
        public String RecoverBitIndexInformation { get; set; }
        public bool RecoverWordUseAddressReference { get; set; }
        public String RecoverWordIndexInformation { get; set; }

        /// <summary>
        /// Recover-action offset options, again one flag and one Int32 per target.
        /// </summary>
        public bool RecoverBitUseOffset { get; set; }
        public Int32 RecoverBitOffset { get; set; }
        public bool RecoverWordUseOffset { get; set; }
        public Int32 RecoverWordOffset { get; set; }

        /// <summary>
        /// Address options for StringIdAddress. They have the same reference-and-offset shape as
        /// the condition and action targets.
        /// </summary>
        public bool StringIdUseAddressReference { get; set; }
        public String StringIdAddressIndexInformation { get; set; }
        public bool StringIdAddressUseOffset { get; set; }
        public Int32 StringIdAddressOffset { get; set; }
        /// <summary>
        /// Has no counterpart in any other option set in this class. It belongs only to the
        /// string-id address.
        /// </summary>
        public Int32 StringIdAddressIndexPosition { get; set; }
        /// <summary>
        /// Stored alongside the string-id options with no ResourceKey attribute. Like every bool
        /// here, it defaults to false.
        /// </summary>
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 条件1断言类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Condition")]
        public Double FirstConditionType { get; set; }

        /// <summary>
        /// 条件1位偏移
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Bit_offset")]
        public Int32 FirstBitOffset { get; set; }

        /// <summary>
        /// 条件1是否是负逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Isit_Positive_Logic")]
        public Boolean FirstIsNegativeLogic { get; set; }


        /// <summary>
        /// 条件2断言类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Condition")]
        public String SecondConditionType { get; set; }

        /// <summary>
        /// 条件2位偏移
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Bit_offset")]
        public Int32 SecondBitOffset { get; set; }

        /// <summary>
        /// 条件2是否是负逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Isit_Positive_Logic")]
        public Boolean SecondIsNegativeLogic { get; set; }


        /// <summary>
        /// 条件3断言类型
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Condition")]
        public String ThirdConditionType { get; set; }

        /// <summary>
        /// 条件3位偏移
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Bit_offset")]
        public Int32 ThirdBitOffset { get; set; }

        /// <summary>
        /// 条件3是否是负逻辑
        /// </summary>
        [ResourceKey("FenviDor.HMIConfiguration.Isit_Positive_Logic")]
        public Boolean ThirdIsNegativeLogic { get; set; }


        /// <summary>
        /// 是否使用字位引用
        /// </summary>
        [ResourceKey("FenviDor.Variable.tags.use.bitwise.indexing.of.word.registers")]
        public Boolean FirstUseByteReference { get; set; }
        /// <summary>
        /// 字位偏移
        /// </summary>
        [ResourceKey("FenviDor.Variable.label.bit.offset")]
        public Int32 FirstWordOffset { get; set; }
        /// <summary>
        /// 是否使用字位引用
        /// </summary>
        [ResourceKey("FenviDor.Variable.tags.use.bitwise.indexing.of.word.registers")]
        public Boolean SecondUseByteReference { get; set; }
        /// <summary>
        /// 字位偏移
        /// </summary>
        [ResourceKey("FenviDor.Variable.label.bit.offset")]
        public Int32 SecondWordOffset { get; set; }
        /// <summary>
        /// 是否使用字位引用
        /// </summary>
        [ResourceKey("FenviDor.Variable.tags.use.bitwise.indexing.of.word.registers")]
        public Boolean ThirdUseByteReference { get; set; }
        /// <summary>
        /// 字位偏移
        /// </summary>
        [ResourceKey("FenviDor.Variable.label.bit.offset")]
        public Int32 ThirdWordOffset { get; set; }

    }
}
