/*
 * Turns one spreadsheet row of an alarm-and-event export into an AlarmAndEventDetailInfo by
 * reading cells at fixed column positions. Columns 0 to 89 hold the texts, the group, three
 * trigger conditions, the trigger, confirm and recover actions and the text-library settings.
 * Columns 154 to 168 add per-condition type, bit and word offsets, negative-logic and
 * byte-reference flags, and columns 90 to 153 are not read. Text fields tolerate absent cells, and
 * most numeric and flag fields fall back to 0 or false on unparsable text. Any exception raised
 * while reading is logged and turns the whole row into a null result, so callers must check for
 * null.
 */
using FenviDor.DBModel;
using FenviDor.Services.Fs;
using NPOI.SS.UserModel;
using System;

namespace FenviDor.HMI.ImportExportNew
{
    /// <summary>
    /// The V1 row layout, chosen by AlarmAndEventImportBodyParser when the version text is exactly
    /// "V1".
    /// </summary>
    public class AlarmAndEventBodyParserStrategyV1 : IAlarmAndEventBodyParserStrategy
    {
        /// <summary>
        /// Fills a new object column by column in one try block and returns either the complete
        /// object or null, never a partly filled one.
        /// </summary>
        public AlarmAndEventDetailInfo ParseBodyData(IRow row)
        {
            // Declared outside the try so the catch can reset it and the single return serves both
            // the success and the failure path.
            AlarmAndEventDetailInfo AEInfo = new AlarmAndEventDetailInfo();
            try
            {
                // A fresh id is made on every call and not read from the sheet, so parsing the
                // same row twice gives two different ids.
                AEInfo.Id = Guid.NewGuid();
                // Cells read with ToString() and no null check must exist: an absent cell raises
                // an exception that sends the whole row to the catch. Present text such as "12"
                // gives 12, while "12.5" or "abc" gives 0.
                AEInfo.SN = Int32.TryParse(row.GetCell(0).ToString(), out var tmpSN) ? tmpSN : 0;
                // Text fields give "" for an absent cell and otherwise NPOI's display text of the
                // cell.
                AEInfo.LanguageTextA = row.GetCell(1)!=null?row.GetCell(1).ToString():"";
                AEInfo.LanguageTextB = row.GetCell(2) != null?row.GetCell(2).ToString():"";
                // The group must be an integer from 1 to 64 inclusive; "0", "65" or a blank cell
                // makes CellToInt throw, and the row comes back null instead of falling back to a
                // default.
                AEInfo.GroupId = Convert.ToInt32(AlarmAndEventImportHelper.CellToInt(1, 64, row.GetCell(3)));
                AEInfo.UrgencyLevel = row.GetCell(4) != null ? row.GetCell(4).ToString() : "";
                AEInfo.FirstConditionAddressType = row.GetCell(5) != null ? row.GetCell(5).ToString() : "";
                AEInfo.FirstDataType = row.GetCell(6) != null ? row.GetCell(6).ToString() : "";
                AEInfo.FirstConditionMainAddress = row.GetCell(7) != null ? row.GetCell(7).ToString() : "";
                // Sub-addresses parse as unsigned, so "-1" or "2.0" fail the TryParse and become
                // 0.
                AEInfo.FirstConditionSubAddress = UInt32.TryParse(row.GetCell(8).ToString(), out var tmpFirstConditionSubAddress) ? tmpFirstConditionSubAddress : 0;
                AEInfo.FirstConditionLogic = row.GetCell(9) != null ? row.GetCell(9).ToString() : "";
                // Condition constants go through CellToString, so an absent cell gives "" and a
                // numeric cell keeps its invariant-culture text.
                AEInfo.FirstConditionA = AlarmAndEventImportHelper.CellToString(row.GetCell(10));
                AEInfo.FirstConditionASubAddress = UInt32.TryParse(row.GetCell(11).ToString(), out var tmpFirstConditionASubAddress) ? tmpFirstConditionASubAddress : 0;
                AEInfo.FirstConditionB = AlarmAndEventImportHelper.CellToString(row.GetCell(12));
                AEInfo.FirstConditionBSubAddress = UInt32.TryParse(row.GetCell(13).ToString(), out var tmpFirstConditionBSubAddress) ? tmpFirstConditionBSubAddress : 0;
                AEInfo.FirstCombineLogic = row.GetCell(14) != null ? row.GetCell(14).ToString() : "";
                AEInfo.SecondConditionAddressType = row.GetCell(15) !=null?row.GetCell(15).ToString():"";
                AEInfo.SecondDataType = row.GetCell(16) != null ? row.GetCell(16).ToString() : "";
                AEInfo.SecondConditionMainAddress = row.GetCell(17) != null ? row.GetCell(17).ToString() : "";
                AEInfo.SecondConditionSubAddress = UInt32.TryParse(row.GetCell(18).ToString(), out var tmpSecondConditionSubAddress) ? tmpSecondConditionSubAddress : 0;
                AEInfo.SecondConditionLogic = row.GetCell(19) != null ? row.GetCell(19).ToString() : "";
                AEInfo.SecondConditionA = AlarmAndEventImportHelper.CellToString(row.GetCell(20));
                AEInfo.SecondConditionASubAddress = UInt32.TryParse(row.GetCell(21).ToString(), out var tmpSecondConditionASubAddress) ? tmpSecondConditionASubAddress : 0;
                AEInfo.SecondConditionB = AlarmAndEventImportHelper.CellToString(row.GetCell(22));
                AEInfo.SecondConditionBSubAddress = UInt32.TryParse(row.GetCell(23).ToString(), out var tmpSecondConditionBSubAddress) ? tmpSecondConditionBSubAddress : 0;
                AEInfo.SecondCombineLogic = row.GetCell(24) != null ? row.GetCell(24).ToString() : "";
                AEInfo.ThirdConditionAddressType = row.GetCell(25) != null ? row.GetCell(25).ToString() : "";
                AEInfo.ThirdDataType = row.GetCell(26) != null ? row.GetCell(26).ToString() : "";
                AEInfo.ThirdConditionMainAddress = row.GetCell(27) != null ? row.GetCell(27).ToString() : "";
                AEInfo.ThirdConditionSubAddress = UInt32.TryParse(row.GetCell(28).ToString(), out var tmpThirdConditionSubAddress) ? tmpThirdConditionSubAddress : 0;
                AEInfo.ThirdConditionLogic = row.GetCell(29) != null ? row.GetCell(29).ToString() : "";
                AEInfo.ThirdConditionA = AlarmAndEventImportHelper.CellToString(row.GetCell(30));
                AEInfo.ThirdConditionASubAddress = UInt32.TryParse(row.GetCell(31).ToString(), out var tmpThirdConditionASubAddress) ? tmpThirdConditionASubAddress : 0;
                AEInfo.ThirdConditionB = AlarmAndEventImportHelper.CellToString(row.GetCell(32));
                AEInfo.ThirdConditionBSubAddress = UInt32.TryParse(row.GetCell(33).ToString(), out var tmpThirdConditionBSubAddress) ? tmpThirdConditionBSubAddress : 0;
                // Boolean.TryParse accepts "true" or "false" in any letter case; "1", "yes" or
                // blank text gives false.
                AEInfo.IsBuzzer = Boolean.TryParse(row.GetCell(34).ToString(), out var tmpIsBuzzer) ? tmpIsBuzzer : false;
                AEInfo.IsOverTime = Boolean.TryParse(row.GetCell(35).ToString(), out var tmpIsOverTime) ? tmpIsOverTime : false;
                // Duration uses Convert.ToInt32, so blank text or a non-integer such as "2.5"
                // throws and rejects the row rather than becoming 0.
                AEInfo.Duration = Convert.ToInt32(row.GetCell(36).ToString());
                AEInfo.LanguageTextC = row.GetCell(37) != null ? row.GetCell(37).ToString() : ""; 
                AEInfo.LanguageTextD = row.GetCell(38) != null ? row.GetCell(38).ToString() : "";
                AEInfo.LanguageTextE = row.GetCell(39) != null ? row.GetCell(39).ToString() : "";
                AEInfo.LanguageTextF = row.GetCell(40) != null ? row.GetCell(40).ToString() : "";
                AEInfo.LanguageTextG = row.GetCell(41) != null ? row.GetCell(41).ToString() : "";
                AEInfo.LanguageTextH = row.GetCell(42) != null ? row.GetCell(42).ToString() : "";
                AEInfo.TriggerUseMacro = Boolean.TryParse(row.GetCell(43).ToString(), out var tmpTriggerUseMacro) ? tmpTriggerUseMacro : false;                 
                AEInfo.TriggerMacro = row.GetCell(44) != null ? row.GetCell(44).ToString() : "";
                AEInfo.TriggerUsePopupWindow = Boolean.TryParse(row.GetCell(45).ToString(), out var tmpTriggerUsePopupWindow) ? tmpTriggerUsePopupWindow : false;
                AEInfo.TriggerPopupWindow = row.GetCell(46) != null ? row.GetCell(46).ToString() : "";
                AEInfo.TriggerUseBitAddress = Boolean.TryParse(row.GetCell(47).ToString(), out var tmpTriggerUseBitAddress) ? tmpTriggerUseBitAddress : false;
                AEInfo.TriggerBitMainAddress = row.GetCell(48) != null ? row.GetCell(48).ToString() : "";
                AEInfo.TriggerBitSubAddress = (UInt32.TryParse(row.GetCell(49).ToString(), out var tmpTriggerBitSubAddress) ? tmpTriggerBitSubAddress : 0);
                AEInfo.TriggerBitValue = row.GetCell(50) != null ? row.GetCell(50).ToString() : ""; 
                AEInfo.TriggerUseWordAddress = Boolean.TryParse(row.GetCell(51).ToString(), out var tmpTriggerUseWordAddress) ? tmpTriggerUseWordAddress : false;
                AEInfo.TriggerDataType = row.GetCell(52) != null ? row.GetCell(52).ToString() : "";
                AEInfo.TriggerWordMainAddress = row.GetCell(53) != null ? row.GetCell(53).ToString() : "";
                AEInfo.TriggerWordSubAddress = (UInt32.TryParse(row.GetCell(54).ToString(), out var tmpTriggerWordSubAddress) ? tmpTriggerWordSubAddress : 0);
                // The word value is parsed with the current culture's number format and falls back
                // to 0 on failure.
                AEInfo.TriggerWordValue = double.TryParse(row.GetCell(55).ToString(), out var tmpTriggerWordValue) ? tmpTriggerWordValue : 0;
                AEInfo.ConfirmUseMacro = Boolean.TryParse(row.GetCell(56).ToString(), out var tmpConfirmUseMacro) ? tmpConfirmUseMacro : false;
                AEInfo.ConfirmMacro = row.GetCell(57) != null ? row.GetCell(57).ToString() : "";
                AEInfo.ConfirmUsePopupWindow = Boolean.TryParse(row.GetCell(58).ToString(), out var tmpConfirmUsePopupWindow) ? tmpConfirmUsePopupWindow : false;
                AEInfo.ConfirmPopupWindow = row.GetCell(59) != null ? row.GetCell(59).ToString() : "";
                AEInfo.ConfirmUseBitAddress = Boolean.TryParse(row.GetCell(60).ToString(), out var tmpConfirmUseBitAddress) ? tmpConfirmUseBitAddress : false;
                AEInfo.ConfirmBitMainAddress = row.GetCell(61) != null ? row.GetCell(61).ToString() : "";
                AEInfo.ConfirmBitSubAddress = (UInt32.TryParse(row.GetCell(62).ToString(), out var tmpConfirmBitSubAddress) ? tmpConfirmBitSubAddress : 0);
                AEInfo.ConfirmBitValue = row.GetCell(63) != null ? row.GetCell(63).ToString() : "";
                AEInfo.ConfirmUseWordAddress = Boolean.TryParse(row.GetCell(64).ToString(), out var tmpConfirmUseWordAddress) ? tmpConfirmUseWordAddress : false;
                AEInfo.ConfirmDataType = row.GetCell(65) != null ? row.GetCell(65).ToString() : "";
                AEInfo.ConfirmWordMainAddress = row.GetCell(66) != null ? row.GetCell(66).ToString() : "";
                AEInfo.ConfirmWordSubAddress = (UInt32.TryParse(row.GetCell(67).ToString(), out var tmpConfirmWordSubAddress) ? tmpConfirmWordSubAddress : 0);
                AEInfo.ConfirmWordValue = Double.TryParse(row.GetCell(68).ToString(), out var tmpConfirmWordValue) ? tmpConfirmWordValue : 0;
                AEInfo.RecoverUseMacro = Boolean.TryParse(row.GetCell(69).ToString(), out var tmpRecoverUseMacro) ? tmpRecoverUseMacro : false;
                AEInfo.RecoverMacro = row.GetCell(70) != null ? row.GetCell(70).ToString() : "";
                AEInfo.RecoverUsePopupWindow = Boolean.TryParse(row.GetCell(71).ToString(), out var tmpRecoverUsePopupWindow) ? tmpRecoverUsePopupWindow : false;
                AEInfo.RecoverPopupWindow = row.GetCell(72) != null ? row.GetCell(72).ToString() : "";
                AEInfo.RecoverUseBitAddress = Boolean.TryParse(row.GetCell(73).ToString(), out var tmpRecoverUseBitAddress) ? tmpRecoverUseBitAddress : false;
                AEInfo.RecoverBitMainAddress = row.GetCell(74) != null ? row.GetCell(74).ToString() : "";
                AEInfo.RecoverBitSubAddress = (UInt32.TryParse(row.GetCell(75).ToString(), out var tmpRecoverBitSubAddress) ? tmpRecoverBitSubAddress : 0);
                AEInfo.RecoverBitValue = row.GetCell(76) != null ? row.GetCell(76).ToString() : "";
                AEInfo.RecoverUseWordAddress = Boolean.TryParse(row.GetCell(77).ToString(), out var tmpRecoverUseWordAddress) ? tmpRecoverUseWordAddress : false;
                AEInfo.RecoverDataType = row.GetCell(78) != null ? row.GetCell(78).ToString() : "";
                AEInfo.RecoverWordMainAddress = row.GetCell(79) != null ? row.GetCell(79).ToString() : "";
                AEInfo.RecoverWordSubAddress = (UInt32.TryParse(row.GetCell(80).ToString(), out var tmpRecoverWordSubAddress) ? tmpRecoverWordSubAddress : 0);
                AEInfo.RecoverWordValue = Double.TryParse(row.GetCell(81).ToString(), out var tmpRecoverWordValue) ? tmpRecoverWordValue : 0;
                // A missing cell falls back to Tag, but a present cell whose text names no
                // TextUsingType member makes Enum.Parse throw.
                AEInfo.UsingType = row.GetCell(82) != null ? AlarmAndEventImportHelper.CellToEnum<Hmi.Components.Text.TextUsingType>(row.GetCell(82)) : Hmi.Components.Text.TextUsingType.Tag;
                // An absent cell gives Guid.Empty, but present text that is not a GUID makes
                // Guid.Parse throw and rejects the row.
                AEInfo.TextLibId = row.GetCell(83) != null ? Guid.Parse(row.GetCell(83).ToString()) : Guid.Empty;
                // TextStatusId, TableId and StringId follow the same rule as Duration: blank or
                // non-integer text rejects the row.
                AEInfo.TextStatusId = Convert.ToInt32(row.GetCell(84).ToString());
                AEInfo.TableId = Convert.ToInt32(row.GetCell(85).ToString());
                // Same rule as UsingType: an absent cell defaults to Variable, and an unknown name
                // throws.
                AEInfo.StringIdType = row.GetCell(86) != null ? AlarmAndEventImportHelper.CellToEnum<Hmi.Components.Common.VariableType>(row.GetCell(86)) : Hmi.Components.Common.VariableType.Variable;
                AEInfo.StringId = Convert.ToInt32(row.GetCell(87).ToString());
                AEInfo.StringIdAddress = row.GetCell(88) != null ? row.GetCell(88).ToString() : "";
                AEInfo.BackgroundColor = row.GetCell(89) != null ? row.GetCell(89).ToString() : "";

                // Each condition has three entries in this block: condition type, bit offset and
                // negative-logic flag, at 154–156, 157–159 and 160–162.
                AEInfo.FirstConditionType = row.GetCell(154) != null ? row.GetCell(154).ToString() : "";
                AEInfo.FirstBitOffset = Int32.TryParse(row.GetCell(155).ToString(), out var tmpFirstBitOffset) ? tmpFirstBitOffset : 0;
                AEInfo.FirstIsNegativeLogic = Boolean.TryParse(row.GetCell(156).ToString(), out var tmpFirstIsNegativeLogic) ? tmpFirstIsNegativeLogic : false;

                AEInfo.SecondConditionType = row.GetCell(157) != null ? row.GetCell(157).ToString() : "";
                AEInfo.SecondBitOffset = Int32.TryParse(row.GetCell(158).ToString(), out var tmpSecondBitOffset) ? tmpSecondBitOffset : 0;
                AEInfo.SecondIsNegativeLogic = Boolean.TryParse(row.GetCell(159).ToString(), out var tmpSecondIsNegativeLogic) ? tmpSecondIsNegativeLogic : false;
                AEInfo.ThirdConditionType = row.GetCell(160) != null ? row.GetCell(160).ToString() : "";
                AEInfo.ThirdBitOffset = Int32.TryParse(row.GetCell(161).ToString(), out var tmpThirdBitOffset) ? tmpThirdBitOffset : 0;
                AEInfo.ThirdIsNegativeLogic = Boolean.TryParse(row.GetCell(162).ToString(), out var tmpThirdIsNegativeLogic) ? tmpThirdIsNegativeLogic : false;

                // Byte-reference flag and word offset alternate per condition: 163/164 for the
                // first, 165/166 for the second and 167/168 for the third.
                AEInfo.FirstUseByteReference = Boolean.TryParse(row.GetCell(163).ToString(), out var tmpFirstUseByteReference) ? tmpFirstUseByteReference : false;
                AEInfo.FirstWordOffset = Int32.TryParse(row.GetCell(164).ToString(), out var tmpFirstWordOffset) ? tmpFirstWordOffset : 0;
                AEInfo.SecondUseByteReference = Boolean.TryParse(row.GetCell(165).ToString(), out var tmpSecondUseByteReference) ? tmpSecondUseByteReference : false;
                AEInfo.SecondWordOffset = Int32.TryParse(row.GetCell(166).ToString(), out var tmpSecondWordOffset) ? tmpSecondWordOffset : 0;
                AEInfo.ThirdUseByteReference = Boolean.TryParse(row.GetCell(167).ToString(), out var tmpThirdUseByteReference) ? tmpThirdUseByteReference : false;
                AEInfo.ThirdWordOffset = Int32.TryParse(row.GetCell(168).ToString(), out var tmpThirdWordOffset) ? tmpThirdWordOffset : 0;
            }
            catch (Exception ex)
            {
                // Whatever had been filled before the failure is discarded, so callers see only
                // null and must rely on the log for the cause.
                AEInfo = null;
                LoggingService.Error("AlarmAndEventBodyParserStrategyV1: Failed to parse the data", ex);
            }
            return AEInfo;
        }
    }
}
