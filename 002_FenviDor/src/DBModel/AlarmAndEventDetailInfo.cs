/*
 * Holds one alarm or event definition as a flat set of auto-properties with no logic, no
 * validation and no defaults beyond the language's own: null strings, zero numbers, false flags
 * and Guid.Empty. The members come in repeating groups. There are three condition blocks prefixed
 * First, Second and Third, and three action blocks prefixed Trigger, Confirm and Recover. There
 * are also three print-and-email blocks prefixed BeforeAction, AfterAction and RestoreAction,
 * eight language text slots lettered A to H, and text, audio and address-reference settings.
 * Nothing in the class ties a Use or Is flag to the values next to it, so a value is kept even
 * while its flag is false.
 */
using System;
using System.Data.SQLite;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Components.Common;
namespace FenviDor.DBModel
{
    public class AlarmAndEventDetailInfo
    {
        /// <summary>
        /// Id is a Guid and SN is an int. Neither is derived from the other, so the caller must
        /// assign both.
        /// </summary>
        public Guid Id { get; set; }
        public int SN { get; set; }
        /// <summary>
        /// The eight language text slots are split: A and B sit here, and C to H come after
        /// Duration. Code that maps the slots by position has to follow the letters, not the
        /// declaration order.
        /// </summary>
        public string LanguageTextA { get; set; }
        public string LanguageTextB { get; set; }
        public int GroupId { get; set; }
        public string UrgencyLevel { get; set; }
        /// <summary>
        /// In each condition block the main address is a string and every sub address is a uint, so
        /// a sub address cannot be negative. Operands A and B each carry their own sub address
        /// besides the condition's own.
        /// </summary>
        public string FirstConditionAddressType { get; set; }
        //此处为数据类型 ，没有修改属性及数据库字段名
        public string FirstDataType { get; set; }
        public string FirstConditionMainAddress { get; set; }
        public uint FirstConditionSubAddress { get; set; }
        public string FirstConditionLogic { get; set; }
        public string FirstConditionA { get; set; }
        public uint FirstConditionASubAddress { get; set; }
        public string FirstConditionB { get; set; }
        public uint FirstConditionBSubAddress { get; set; }
        /// <summary>
        /// Only the First and Second blocks have a CombineLogic string. The Third block ends
        /// without one, so three conditions carry at most two combine values.
        /// </summary>
        public string FirstCombineLogic { get; set; }
        public string SecondConditionAddressType { get; set; }
        public string SecondDataType { get; set; }
        public string SecondConditionMainAddress { get; set; }
        public uint SecondConditionSubAddress { get; set; }
        public string SecondConditionLogic { get; set; }
        public string SecondConditionA { get; set; }
        public uint SecondConditionASubAddress { get; set; }
        public string SecondConditionB { get; set; }
        public uint SecondConditionBSubAddress { get; set; }
        public string SecondCombineLogic { get; set; }
        public string ThirdConditionAddressType { get; set; }
        public string ThirdDataType { get; set; }
        public string ThirdConditionMainAddress { get; set; }
        public uint ThirdConditionSubAddress { get; set; }
        public string ThirdConditionLogic { get; set; }
        public string ThirdConditionA { get; set; }
        public uint ThirdConditionASubAddress { get; set; }
        public string ThirdConditionB { get; set; }
        public uint ThirdConditionBSubAddress { get; set; }

        /// <summary>
        /// IsBuzzer, IsOverTime and Duration are independent plain values. Duration is an int with
        /// no unit or range enforced here, so zero or negative values are stored as given.
        /// </summary>
        public bool IsBuzzer { get; set; }
        public bool IsOverTime { get; set; }
        public int Duration { get; set; }
        public string LanguageTextC { get; set; }
        public string LanguageTextD { get; set; }
        public string LanguageTextE { get; set; }
        public string LanguageTextF { get; set; }
        public string LanguageTextG { get; set; }
        public string LanguageTextH { get; set; }
        /// <summary>
        /// The Trigger, Confirm and Recover blocks share one shape: a macro, a popup window, a bit
        /// address with a string value, and a word address with its own data type and a double
        /// value. Bit values and word values therefore cannot be copied into each other without
        /// conversion.
        /// </summary>
        public bool TriggerUseMacro { get; set; }
        public string TriggerMacro { get; set; }
        public bool TriggerUsePopupWindow { get; set; }
        public string TriggerPopupWindow { get; set; }
        public bool TriggerUseBitAddress { get; set; }
        public string TriggerBitMainAddress { get; set; }
        public uint TriggerBitSubAddress { get; set; }
        public string TriggerBitValue { get; set; }
        public bool TriggerUseWordAddress { get; set; }
        public string TriggerDataType { get; set; }
        public string TriggerWordMainAddress { get; set; }
        public uint TriggerWordSubAddress { get; set; }
        public double TriggerWordValue { get; set; }
        public bool ConfirmUseMacro { get; set; }
        public string ConfirmMacro { get; set; }
        public bool ConfirmUsePopupWindow { get; set; }
        public string ConfirmPopupWindow { get; set; }
        public bool ConfirmUseBitAddress { get; set; }
        public string ConfirmBitMainAddress { get; set; }
        public uint ConfirmBitSubAddress { get; set; }
        public string ConfirmBitValue { get; set; }
        public bool ConfirmUseWordAddress { get; set; }
        public string ConfirmDataType { get; set; }
        public string ConfirmWordMainAddress { get; set; }
        public uint ConfirmWordSubAddress { get; set; }
        public double ConfirmWordValue { get; set; }
        public bool RecoverUseMacro { get; set; }
        public string RecoverMacro { get; set; }
        public bool RecoverUsePopupWindow { get; set; }
        public string RecoverPopupWindow { get; set; }
        public bool RecoverUseBitAddress { get; set; }
        public string RecoverBitMainAddress { get; set; }
        public uint RecoverBitSubAddress { get; set; }
        public string RecoverBitValue { get; set; }
        public bool RecoverUseWordAddress { get; set; }
        public string RecoverDataType { get; set; }
        public string RecoverWordMainAddress { get; set; }
        public uint RecoverWordSubAddress { get; set; }
        public double RecoverWordValue { get; set; }
        /// <summary>
        /// UsingType is an enum, TextLibId is a Guid, and TextStatusId and TableId are ints.
        /// StringIdType sits beside both a fixed StringId and a StringIdAddress string, and the
        /// class itself does not choose between them.
        /// </summary>
        public TextUsingType UsingType { get; set; }
        public Guid TextLibId { get; set; }
        public int TextStatusId { get; set; }
        public int TableId { get; set; }
        public VariableType StringIdType { get; set; }
        public int StringId { get; set; }
        public string StringIdAddress { get; set; }
        public string BackgroundColor { get; set; }
        /// <summary>
        /// The BeforeAction, AfterAction and RestoreAction blocks repeat one shape: a print flag,
        /// an email flag, a group serial id, a flag for using the content as the title, and
        /// separate title and content strings.
        /// </summary>
        public bool BeforeActionIsPrint { get; set; }
        public bool BeforeActionIsTriggerEmail { get; set; }
        public int BeforeActionGroupSerialId { get; set; }
        public bool BeforeActionUseContentAsTitle { get; set; }
        public string BeforeActionEmailTitle { get; set; }
        public string BeforeActionEmailContent { get; set; }
        public bool AfterActionIsPrint { get; set; }
        public bool AfterActionIsTriggerEmail { get; set; }
        public int AfterActionGroupSerialId { get; set; }
        public bool AfterActionUseContentAsTitle { get; set; }
        public string AfterActionEmailTitle { get; set; }
        public string AfterActionEmailContent { get; set; }
        public bool RestoreActionIsPrint { get; set; }
        public bool RestoreActionIsTriggerEmail { get; set; }
        public int RestoreActionGroupSerialId { get; set; }
        public bool RestoreActionUseContentAsTitle { get; set; }
        public string RestoreActionEmailTitle { get; set; }
        public string RestoreActionEmailContent { get; set; }
        public bool CloseWindowWhenRestore { get; set; }
        /// <summary>
        /// AudioFileId stays Guid.Empty until it is assigned, whatever IsSong and IsLoop hold.
        /// </summary>
        public bool IsSong { get; set; }
        public Guid AudioFileId { get; set; }
        public bool IsLoop { get; set; }
        /// <summary>
        /// The First, Second and Third conditions each get an address-reference flag, an index
        /// string, a use-offset flag and an int offset. An offset may therefore be negative, and
        /// its flag is stored separately.
        /// </summary>
        public bool FirstUseAddressReference { get; set; }
        public string FirstIndexInformation { get; set; }
        public bool FirstUseOffset { get; set; }
        public int FirstOffset { get; set; }
        public bool SecondUseAddressReference { get; set; }
        public string SecondIndexInformation { get; set; }
        public bool SecondUseOffset { get; set; }
        public int SecondOffset { get; set; }
        public bool ThirdUseAddressReference { get; set; }
        public string ThirdIndexInformation { get; set; }
        public bool ThirdUseOffset { get; set; }
        public int ThirdOffset { get; set; }
        /// <summary>
        /// The bit and word addresses of Trigger, Confirm and Recover get the same reference and
        /// offset fields as the conditions, one set per address.
        /// </summary>
        public bool TriggerBitUseAddressReference { get; set; }
        public string TriggerBitIndexInformation { get; set; }
        public bool TriggerWordUseAddressReference { get; set; }
        public string TriggerWordIndexInformation { get; set; }
        public bool TriggerBitUseOffset { get; set; }
        public int TriggerBitOffset { get; set; }
        public bool TriggerWordUseOffset { get; set; }
        public int TriggerWordOffset { get; set; }
        public bool ConfirmBitUseAddressReference { get; set; }
        public string ConfirmBitIndexInformation { get; set; }
        public bool ConfirmWordUseAddressReference { get; set; }
        public string ConfirmWordIndexInformation { get; set; }
        public bool ConfirmBitUseOffset { get; set; }
        public int ConfirmBitOffset { get; set; }
        public bool ConfirmWordUseOffset { get; set; }
        public int ConfirmWordOffset { get; set; }
        public bool RecoverBitUseAddressReference { get; set; }
        public string RecoverBitIndexInformation { get; set; }
        public bool RecoverWordUseAddressReference { get; set; }
        public string RecoverWordIndexInformation { get; set; }
        public bool RecoverBitUseOffset { get; set; }
        public int RecoverBitOffset { get; set; }
        public bool RecoverWordUseOffset { get; set; }
        public int RecoverWordOffset { get; set; }
        /// <summary>
        /// The StringId address has the same reference and offset fields plus an IndexPosition int
        /// that no other address group carries.
        /// </summary>
        public bool StringIdUseAddressReference { get; set; }
        public string StringIdAddressIndexInformation { get; set; }
        public bool StringIdAddressUseOffset { get; set; }
        public int StringIdAddressOffset { get; set; }
        public int StringIdAddressIndexPosition { get; set; }
        //文字变量 是否多语言无关
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// This is a further per-condition set made of a type string, an int bit offset and a
        /// negative-logic flag, repeated for First, Second and Third.
        /// </summary>
        public string FirstConditionType { get; set; }
        public int FirstBitOffset { get; set; }
        public bool FirstIsNegativeLogic { get; set; }

        public string SecondConditionType { get; set; }
        public int SecondBitOffset { get; set; }
        public bool SecondIsNegativeLogic { get; set; }


        public string ThirdConditionType { get; set; }
        public int ThirdBitOffset { get; set; }
        public bool ThirdIsNegativeLogic { get; set; }
        /// <summary>
        /// The byte-reference flag and WordOffset are separate fields from FirstOffset and
        /// FirstBitOffset, so setting one leaves the others unchanged.
        /// </summary>
        public bool FirstUseByteReference { get; set; }
        public int FirstWordOffset { get; set; }


        public bool SecondUseByteReference { get; set; }
        public int SecondWordOffset { get; set; }



        public bool ThirdUseByteReference { get; set; }
        public int ThirdWordOffset { get; set; }
    }
}
