/*
 * Turns one spreadsheet row into an alarm-and-event detail record by reading the fixed column
 * positions 0 to 66 in order, from the serial number to the recover word value. Plain text columns
 * become empty strings when the cell is missing, and flag columns go through bool.TryParse. Each
 * address column goes through ParseAddressString, which splits a '#'-separated address into a main
 * address string and a numeric sub-address. Any exception while reading or converting cells is
 * logged and turns the whole result into null, so callers must check for null rather than expect a
 * partly filled record.
 */
using System;
using NPOI.SS.UserModel;

namespace FenviDor.HMI.ImportExportNew
{
    public class AlarmAndEventBodyParserStrategy: IAlarmAndEventBodyParserStrategy
    {
        /// <summary>
        /// Column layout: 0 serial number, 1 and 2 texts A and B, 3 group, 4 urgency, 5–11 first
        /// condition, 12–18 second condition, 19–24 third condition, 25–27 buzzer, overtime and
        /// duration, 28–33 texts C to H, then the trigger (34–44), confirm (45–55) and recover
        /// (56–66) blocks of eleven columns each.
        /// </summary>
        public DBModel.AlarmAndEventDetailInfo ParseBodyData(IRow row)
        {
            // The record is created before the try so that the catch can replace it with null.
            var dbModel = new DBModel.AlarmAndEventDetailInfo();

            try
            {
                // Every parsed row gets a fresh Guid, so importing the same sheet twice yields
                // distinct records.
                dbModel.Id = Guid.NewGuid();
                // A serial number whose text is not an integer, for example "12a", falls back to 0
                // instead of failing the row.
                dbModel.SN = int.TryParse(row.GetCell(0).ToString(), out var rsn) ? rsn : 0;

                // Text columns read this way turn a missing cell into "" and a present cell into
                // its NPOI text form.
                dbModel.LanguageTextA = row.GetCell(1) == null ? "" : row.GetCell(1).ToString();
                // The usage type is set to Tag only when text A is non-empty; otherwise it keeps
                // whatever default the new record has.
                if (!String.IsNullOrEmpty(dbModel.LanguageTextA)) dbModel.UsingType =
                    FenviDor.Hmi.Components.Text.TextUsingType.Tag;

                dbModel.LanguageTextB = row.GetCell(2) == null ? "" : row.GetCell(2).ToString();

                // The group cell is read through the import helper with the bounds 1 and 64, and
                // the result is converted to int.
                dbModel.GroupId = Convert.ToInt32(AlarmAndEventImportHelper.CellToInt(1, 64, row.GetCell(3)));
                dbModel.UrgencyLevel = row.GetCell(4) == null ? "" : row.GetCell(4).ToString();

                dbModel.FirstConditionAddressType = row.GetCell(5) == null ? "" : row.GetCell(5).ToString();
                dbModel.FirstDataType = row.GetCell(6) == null ? "" : row.GetCell(6).ToString();

                // These two locals are reused for every address column below; ParseAddressString
                // overwrites both on every call, so no value carries over from one column to the
                // next.
                var returnAddrStr = "";
                var returnSubAddr = (uint)0;
                ParseAddressString(row.GetCell(7), out returnAddrStr, out returnSubAddr);

                dbModel.FirstConditionMainAddress = returnAddrStr;
                dbModel.FirstConditionSubAddress = returnSubAddr;

                dbModel.FirstConditionLogic = row.GetCell(8) == null ? "" : row.GetCell(8).ToString();

                ParseAddressString(row.GetCell(9), out returnAddrStr, out returnSubAddr);
                dbModel.FirstConditionA = returnAddrStr;
                dbModel.FirstConditionASubAddress = returnSubAddr;

                ParseAddressString(row.GetCell(10), out returnAddrStr, out returnSubAddr);
                dbModel.FirstConditionB = returnAddrStr;
                dbModel.FirstConditionBSubAddress = returnSubAddr;

                dbModel.FirstCombineLogic = row.GetCell(11) == null ? "" : row.GetCell(11).ToString();

                dbModel.SecondConditionAddressType = row.GetCell(12) == null ? "" : row.GetCell(12).ToString();
                dbModel.SecondDataType = row.GetCell(13) == null ? "" : row.GetCell(13).ToString();

                ParseAddressString(row.GetCell(14), out returnAddrStr, out returnSubAddr);
                dbModel.SecondConditionMainAddress = returnAddrStr;
                dbModel.SecondConditionSubAddress = returnSubAddr;

                dbModel.SecondConditionLogic = row.GetCell(15) == null ? "" : row.GetCell(15).ToString();

                ParseAddressString(row.GetCell(16), out returnAddrStr, out returnSubAddr);
                dbModel.SecondConditionA = returnAddrStr;
                dbModel.SecondConditionASubAddress = returnSubAddr;

                ParseAddressString(row.GetCell(17), out returnAddrStr, out returnSubAddr);
                dbModel.SecondConditionB = returnAddrStr;
                dbModel.SecondConditionBSubAddress = returnSubAddr;

                dbModel.SecondCombineLogic = row.GetCell(18) == null ? "" : row.GetCell(18).ToString();

                dbModel.ThirdConditionAddressType = row.GetCell(19) == null ? "" : row.GetCell(19).ToString();
                dbModel.ThirdDataType = row.GetCell(20) == null ? "" : row.GetCell(20).ToString();

                ParseAddressString(row.GetCell(21), out returnAddrStr, out returnSubAddr);
                dbModel.ThirdConditionMainAddress = returnAddrStr;
                dbModel.ThirdConditionSubAddress = returnSubAddr;

                dbModel.ThirdConditionLogic = row.GetCell(22) == null ? "" : row.GetCell(22).ToString();

                ParseAddressString(row.GetCell(23), out returnAddrStr, out returnSubAddr);
                dbModel.ThirdConditionA = returnAddrStr;
                dbModel.ThirdConditionASubAddress = returnSubAddr;

                ParseAddressString(row.GetCell(24), out returnAddrStr, out returnSubAddr);
                dbModel.ThirdConditionB = returnAddrStr;
                dbModel.ThirdConditionBSubAddress = returnSubAddr;



                // Flag columns accept text that bool.TryParse recognises, such as "True" or
                // "false" in any letter case; anything else, including "1" or "yes", is read as
                // false.
                dbModel.IsBuzzer = bool.TryParse(row.GetCell(25).ToString(), out var risBuzzer) ? risBuzzer : false;
                dbModel.IsOverTime = bool.TryParse(row.GetCell(26).ToString(), out var rrisOverTime) ? rrisOverTime : false;
                // Duration uses Convert.ToInt32 rather than TryParse, so non-numeric text such as
                // "5s" throws and the whole row comes back null through the catch below.
                dbModel.Duration = Convert.ToInt32(row.GetCell(27).ToString());

                dbModel.LanguageTextC = row.GetCell(28) == null ? "" : row.GetCell(28).ToString();
                dbModel.LanguageTextD = row.GetCell(29) == null ? "" : row.GetCell(29).ToString();
                dbModel.LanguageTextE = row.GetCell(30) == null ? "" : row.GetCell(30).ToString();
                dbModel.LanguageTextF = row.GetCell(31) == null ? "" : row.GetCell(31).ToString();
                dbModel.LanguageTextG = row.GetCell(32) == null ? "" : row.GetCell(32).ToString();
                dbModel.LanguageTextH = row.GetCell(33) == null ? "" : row.GetCell(33).ToString();

                dbModel.TriggerUseMacro = bool.TryParse(row.GetCell(34).ToString(), out var rtriggerUseMacro)
                    ? rtriggerUseMacro : false;
                dbModel.TriggerMacro = row.GetCell(35) == null ? "" : row.GetCell(35).ToString();

                dbModel.TriggerUsePopupWindow = bool.TryParse(row.GetCell(36).ToString(), out var rtriggerUseWindow)
                    ? rtriggerUseWindow : false;
                dbModel.TriggerPopupWindow = row.GetCell(37) == null ? "" : row.GetCell(37).ToString();

                dbModel.TriggerUseBitAddress = bool.TryParse(row.GetCell(38).ToString(), out var rtriggerUseBitAddr)
                    ? rtriggerUseBitAddr : false;

                ParseAddressString(row.GetCell(39), out returnAddrStr, out returnSubAddr);
                dbModel.TriggerBitMainAddress = returnAddrStr;
                dbModel.TriggerBitSubAddress = returnSubAddr;

                dbModel.TriggerBitValue = row.GetCell(40) == null ? "" : row.GetCell(40).ToString();

                dbModel.TriggerUseWordAddress = bool.TryParse(row.GetCell(41).ToString(), out var rtriggerUseWordAddr)
                    ? rtriggerUseWordAddr : false;

                dbModel.TriggerDataType = row.GetCell(42) == null ? "" : row.GetCell(42).ToString();

                ParseAddressString(row.GetCell(43), out returnAddrStr, out returnSubAddr);
                dbModel.TriggerWordMainAddress = returnAddrStr;
                dbModel.TriggerWordSubAddress = returnSubAddr;

                // The word value is parsed as a double using the current culture's number format
                // and falls back to 0 when parsing fails.
                dbModel.TriggerWordValue =  double.TryParse(row.GetCell(44).ToString(), out var rtriggerWordValue)
                    ? rtriggerWordValue : 0 ;

                dbModel.ConfirmUseMacro = bool.TryParse(row.GetCell(45).ToString(), out var rconfirmUseMacro)
                    ? rconfirmUseMacro : false;

                dbModel.ConfirmMacro = row.GetCell(46) == null ? "" :  row.GetCell(46).ToString();

                dbModel.ConfirmUsePopupWindow = bool.TryParse(row.GetCell(47).ToString(), out var rconfirmUseWindow)
                    ? rconfirmUseWindow : false;

                dbModel.ConfirmPopupWindow = row.GetCell(48) == null ? "" : row.GetCell(48).ToString();

                dbModel.ConfirmUseBitAddress = bool.TryParse(row.GetCell(49).ToString(), out var rconfirmUseBitAddr)
                    ? rconfirmUseBitAddr : false;

                ParseAddressString(row.GetCell(50), out returnAddrStr, out  returnSubAddr);
                dbModel.ConfirmBitMainAddress = returnAddrStr;
                dbModel.ConfirmBitSubAddress = returnSubAddr;

                dbModel.ConfirmBitValue = row.GetCell(51) == null ? "" :row.GetCell(51).ToString();

                dbModel.ConfirmUseWordAddress = bool.TryParse(row.GetCell(52).ToString(), out var rconfirmUseWordAddr)
                    ? rconfirmUseWordAddr : false;

                dbModel.ConfirmDataType = row.GetCell(53) == null ? "" : row.GetCell(53).ToString();

                ParseAddressString(row.GetCell(54), out returnAddrStr, out returnSubAddr);
                dbModel.ConfirmWordMainAddress = returnAddrStr;
                dbModel.ConfirmWordSubAddress = returnSubAddr;
                dbModel.ConfirmWordValue = double.TryParse(row.GetCell(55).ToString(), out var rconfirmWordValue)
                    ? rconfirmWordValue : 0 ;

                 dbModel.RecoverUseMacro = bool.TryParse(row.GetCell(56).ToString(), out var rrecoverUseMacro)
                    ? rrecoverUseMacro : false;

                dbModel.RecoverMacro = row.GetCell(57) == null ? "" :row.GetCell(57).ToString();

                dbModel.RecoverUsePopupWindow = bool.TryParse(row.GetCell(58).ToString(), out var rrecoverUseWindow)
                    ? rrecoverUseWindow : false;

                dbModel.RecoverPopupWindow = row.GetCell(59) == null ? "" :row.GetCell(59).ToString();

                dbModel.RecoverUseBitAddress = bool.TryParse(row.GetCell(60).ToString(), out var rrecorverUseBitAddr)
                    ? rrecorverUseBitAddr : false;

                ParseAddressString(row.GetCell(61), out returnAddrStr, out  returnSubAddr);
                dbModel.RecoverBitMainAddress = returnAddrStr;
                dbModel.RecoverBitSubAddress = returnSubAddr;

                dbModel.RecoverBitValue = row.GetCell(62) == null ? "" :row.GetCell(62).ToString();

                dbModel.RecoverUseWordAddress = bool.TryParse(row.GetCell(63).ToString(), out var rrecorverUseWordAddr)
                    ? rrecorverUseWordAddr : false;

                dbModel.RecoverDataType = row.GetCell(64) == null ? "" : row.GetCell(64).ToString();

                ParseAddressString(row.GetCell(65), out returnAddrStr, out returnSubAddr);
                dbModel.RecoverWordMainAddress = returnAddrStr;
                dbModel.RecoverWordSubAddress = returnSubAddr;
                dbModel.RecoverWordValue = double.TryParse(row.GetCell(66).ToString(), out var rrecoverWordValue)
                    ? rrecoverWordValue : 0 ;
            }
            catch (Exception ex)
            {
                // A failure drops the whole record rather than returning the fields filled so far;
                // the exception is only logged, not rethrown.
                dbModel = null;
                FenviDor.Services.Fs.LoggingService.Error("AlarmAndEventBodyParserStrategy: Failed to parse the data",ex);
            }

            return dbModel;
        }
        
        /// <summary>
        /// Splits an address cell on '#'. Fewer than four parts are returned whole as the main
        /// address. With five or six parts, the part at index 4 is split on '.' to extract the
        /// sub-address. Exactly four parts, more than six, or an index-4 part holding more than one
        /// '.' leave the outputs at "" and 0.
        /// </summary>
        private void ParseAddressString(ICell input, out string mainAddrStr,out uint subAddr)
        {
            mainAddrStr = "";
            subAddr = 0;
            // An empty or missing cell text leaves the outputs at "" and 0.
            var text = AlarmAndEventImportHelper.CellToString(input);
            if (string.IsNullOrEmpty(text))
                return;
            var strs = text.Split('#');
            //如果拆分元素个数小于4 即不是位信息 非位地址即内部 或者M位
            if (strs.Length < 4)
            {
                mainAddrStr = text;
                return;
            }
            switch (strs.Length)
            {
                // Five parts: "a#b#c#d#100.7" gives main address "a#b#c#d#100" and sub-address 7,
                // while "a#b#c#d#100" gives the same main address and sub-address 0.
                case 5:
                {
                    var indext = strs[4].Split('.');
                    if (indext.Length == 2)
                    {
                        strs[4] = indext[0];
                        mainAddrStr = string.Join("#", strs);
                        // Convert.ToUInt32 throws on text such as "x" or "-1"; that exception
                        // propagates to ParseBodyData's catch and nulls the row.
                        subAddr = Convert.ToUInt32(indext[1]);
                    }
                    else if (indext.Length == 1)
                    {
                        strs[4] = indext[0];
                        mainAddrStr = string.Join("#", strs);
                        subAddr = 0;
                    }
                    break;
                }
                // Six parts: the part at index 4 loses its '.' suffix and trades places with the
                // last part, so "a#b#c#d#100.7#e" gives main address "a#b#c#d#e#100" and
                // sub-address 7.
                case 6:
                {
                    var indext = strs[4].Split('.');
                    if (indext.Length == 2)
                    {
                        strs[4] = strs[5].ToString();
                        strs[5] = indext[0];
                        mainAddrStr = string.Join("#", strs);
                        subAddr = Convert.ToUInt32(indext[1]);
                    }
                    else if (indext.Length == 1)
                    {
                        strs[4] = strs[5].ToString();
                        strs[5] = indext[0];
                        mainAddrStr = string.Join("#", strs);
                        subAddr = 0;
                    }

                    break;
                }
                // Exactly four parts, or more than six, end here with an empty main address.
                default:
                    mainAddrStr = "";
                    subAddr =0;
                    break;



            }
        }
    }
}
