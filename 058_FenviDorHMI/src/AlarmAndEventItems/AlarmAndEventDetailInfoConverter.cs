/*
 * Converts alarm and event records both ways between the flat stored row (AlarmAndEventDetailInfo)
 * and the editable UI item (AlertAndEventItem). Each public entry point builds its target and then
 * calls one helper per section in a fixed order: language texts, up to three trigger conditions,
 * buzzer, the before/after/restore actions, and audio. Any exception inside a helper is logged and
 * the whole result becomes null. Addresses travel as '#'-joined text written by GetAddressStr and
 * parsed by StringToAddress. Address references travel as JSON of an AddressInfoDto built by
 * ToDto. Both directions must stay in step, since each string format written on one side is parsed
 * on the other.
 */
using System;
using System.Globalization;
using System.Linq;
using FenviDor.Models.HMI;
using FenviDor.Hmi;
using FenviDor.DBModel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.HMI.ImportExportNew;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.AlarmAndEventItems
{
    /// <summary>
    ///     Alarm和Event datatable DetailInfo和UI Item互转
    /// </summary>
    /// <since>3.10.5109</since>
    public static class AlarmAndEventDetailInfoConverter
    {
        /// <summary>
        /// Data type names, indexed by the integer value of the data type enum. The writer looks
        /// names up as array[(int)DataType], and the reader turns them back with StringToDataType.
        /// Each get builds a fresh sixteen-entry array, so changes to a returned array never
        /// persist. A data type value below 0 or above 15 indexes outside the array, and the
        /// IndexOutOfRangeException turns the row conversion into a null result.
        /// </summary>
        public static string[] DataTypeArray
        {
            get
            {
                return new string[]
                {
                    "16-bit Unsigned", "16-bit Signed", "32-bit Unsigned", "32-bit Signed", "16-bit BCD", "32-bit BCD", "Single precison floating point number",
                    "Double precison floating point number", "String", "Hex16", "Hex32", "Binary16", "Binary32", "UInt64","Int64"
                    ,"Bool"
                };
            }
        }
        #region AlarmAndEventDetailInfo to UI item
        /// <summary>
        /// Builds a UI item from a stored row. It returns null both for a null row and when any
        /// step throws, for example on a malformed macro or window GUID, an unknown enum name, a
        /// null bit logic, or empty word condition logic.
        /// </summary>
        public static AlertAndEventItem ConvertAlarmAndEventInfoToItem(AlarmAndEventDetailInfo info)
        {
            AlertAndEventItem item = null;
            // A null row skips everything and falls through to return null, so callers must always
            // check the result.
            if (info != null)
            {
                try
                {
                    // Every later helper writes into this one instance. If one of them fails, the
                    // partly filled item is dropped in the catch below.
                    item = AlertAndEventItem.CreateAsChild(1, false, false);
                    item.Id = info.Id;
                    item.SN = info.SN;
                    item.GroupSerialId = info.GroupId;
                    // Parses the enum name that the reverse conversion writes with
                    // UrgencyLevelType.ToString().
                    item.UrgencyLevelType = info.UrgencyLevel.StringToEnum<UrgencyLevelType>();

                    // The order is fixed, but each helper reads only its own columns of the row.
                    // Reordering these calls changes nothing except which partial state exists
                    // when a later step throws.
                    SetItemLanaguageTexts(item, info);
                    SetItemTriggerConditions(item, info);
                    SetItemVoice(item, info);
                    SetItemActions(item, info);
                    SetItemAudio(item, info);

                    // Copied after the section helpers, and independent of the text source chosen
                    // in SetItemLanaguageTexts.
                    item.IsLanguageIndependent = info.IsLanguageIndependent;
                }
                catch (Exception ex)
                {
                    LoggingService.Error("AlarmAndEventDetailInfoConverter: Failed to convert db info to UI item.", ex);
                    // Reset so the caller never receives a half-filled item; the exception has
                    // already been logged.
                    item = null;
                }
            }

            return item;
        }

        /// <summary>
        /// Restores the text source. Only the fields that belong to the chosen UsingType are read:
        /// a text library keeps item and status ids, and a string table keeps a table name plus
        /// either a constant string id or an address. Every other using type takes the eight inline
        /// language texts. The background colour is handled after the switch, whatever the source.
        /// </summary>
        private static void SetItemLanaguageTexts(AlertAndEventItem item, AlarmAndEventDetailInfo info)
        {
            item.UsingType = info.UsingType;
            switch (info.UsingType)
            {
                case TextUsingType.TextLib:
                    item.TextItemID = info.TextLibId;
                    item.TextItemStatusID = info.TextStatusId;
                    break;
                case TextUsingType.StringTable:
                    // The row stores the table by id, but the item holds it by name.
                    // SetInfoLanguageText turns the name back into an id with
                    // GetStringTableIdByName.
                    item.SelectedStringTableName = FenviDor.DAL.StringTableDAL.GetStringTableNameById(info.TableId);
                    item.StringIdType = info.StringIdType;
                    // A constant id is copied straight across. Any other id type is treated as an
                    // address and parsed from the stored '#'-joined text.
                    if (info.StringIdType == VariableType.Constant)
                        item.SelectedStringId = info.StringId;
                    else
                    {
                        // Parsed as a word address with sub address 0. The reference flag and
                        // reference JSON come from their own columns. Text with fewer than three
                        // '#' fields leaves the address exactly as it was.
                        StringToAddress(info.StringIdAddress, item.SelectedStringIdAddress, AddressType.Word, 0, info.StringIdUseAddressReference, info.StringIdAddressIndexInformation);
                        // These three are restored unconditionally, which is why the writer always
                        // saves them, even without an address reference.
                        item.SelectedStringIdAddress.UseOffset = info.StringIdAddressUseOffset;
                        item.SelectedStringIdAddress.Offset = info.StringIdAddressOffset;
                        item.SelectedStringIdAddress.IndexPosition = info.StringIdAddressIndexPosition;
                    }
                    break;
                default:
                    // Texts A to H go in under keys 1 to 8. The reverse conversion reads the
                    // collection back by positions 0 to 7.
                    item.LableTextCollection.AddDefault(1, info.LanguageTextA);
                    item.LableTextCollection.AddDefault(2, info.LanguageTextB);
                    item.LableTextCollection.AddDefault(3, info.LanguageTextC);
                    item.LableTextCollection.AddDefault(4, info.LanguageTextD);
                    item.LableTextCollection.AddDefault(5, info.LanguageTextE);
                    item.LableTextCollection.AddDefault(6, info.LanguageTextF);
                    item.LableTextCollection.AddDefault(7, info.LanguageTextG);
                    item.LableTextCollection.AddDefault(8, info.LanguageTextH);
                    break;
            }

            // An empty colour means no background. The writer stores an empty string whenever
            // UseBackground is off, so that state survives the round trip. Any non-empty colour
            // switches UseBackground on.
            if (!string.IsNullOrEmpty(info.BackgroundColor))
            {
                item.UseBackground = true;
                item.BackgroundColor = info.BackgroundColor;
            }
        }

        /// <summary>
        /// Rebuilds up to three conditions in order. The first is always added. Each later one is
        /// added only when the combine logic stored under the previous slot's name is non-empty.
        /// SetInfoTriggerCondition writes the logic that joins condition n to the one before it
        /// into that slot, and only when condition n exists.
        /// </summary>
        private static void SetItemTriggerConditions(AlertAndEventItem item, AlarmAndEventDetailInfo info)
        {
            // 第一个触发条件
            SetItemTriggerCondition(item,
                info.FirstConditionAddressType,
                info.FirstDataType,
                info.FirstConditionMainAddress,
                info.FirstConditionSubAddress,
                info.FirstConditionLogic,
                info.FirstConditionA,
                info.FirstConditionASubAddress,
                info.FirstConditionB,
                info.FirstConditionBSubAddress,
                null,
                info.FirstUseAddressReference,
                info.FirstIndexInformation,
                info.FirstUseOffset,
                info.FirstOffset,
                info.FirstConditionType,
                info.FirstBitOffset,
                info.FirstIsNegativeLogic,
                info.FirstUseByteReference,
                info.FirstWordOffset);

            // 第二个触发条件
            if (!string.IsNullOrEmpty(info.FirstCombineLogic))
            {
                // The second condition receives FirstCombineLogic as its own combine logic, so the
                // AND/OR between conditions one and two is held on the second condition.
                SetItemTriggerCondition(item,
                    info.SecondConditionAddressType,
                    info.SecondDataType,
                    info.SecondConditionMainAddress,
                    info.SecondConditionSubAddress,
                    info.SecondConditionLogic,
                    info.SecondConditionA,
                    info.SecondConditionASubAddress,
                    info.SecondConditionB,
                    info.SecondConditionBSubAddress,
                    info.FirstCombineLogic,
                    info.SecondUseAddressReference,
                    info.SecondIndexInformation,
                    info.SecondUseOffset,
                    info.SecondOffset,
                    info.SecondConditionType,
                    info.SecondBitOffset,
                    info.SecondIsNegativeLogic,
                     info.SecondUseByteReference,
                    info.SecondWordOffset);
            }

            // 第三个触发条件
            if (!string.IsNullOrEmpty(info.SecondCombineLogic))
            {
                // Gated by SecondCombineLogic. The writer fills that column only when a third
                // condition exists, and it stores the logic joining the third condition to the
                // second.
                SetItemTriggerCondition(item,
                    info.ThirdConditionAddressType,
                    info.ThirdDataType,
                    info.ThirdConditionMainAddress,
                    info.ThirdConditionSubAddress,
                    info.ThirdConditionLogic,
                    info.ThirdConditionA,
                    info.ThirdConditionASubAddress,
                    info.ThirdConditionB,
                    info.ThirdConditionBSubAddress,
                    info.SecondCombineLogic,
                   info.ThirdUseAddressReference,
                   info.ThirdIndexInformation,
                   info.ThirdUseOffset,
                   info.ThirdOffset,
                   info.ThirdConditionType,
                   info.ThirdBitOffset,
                   info.ThirdIsNegativeLogic,
                    info.ThirdUseByteReference,
                    info.ThirdWordOffset);
            }
        }

        /// <summary>
        /// Builds one condition from its stored columns and appends it to the item. The address
        /// type picks the branch. Bit reads an ON/OFF state; any other type is handled as a word
        /// with a data type and a comparison. A null or empty combineLogic leaves LogicType as
        /// CreateAsChild set it, and that is the case for the first condition.
        /// </summary>
        private static void SetItemTriggerCondition(
            AlertAndEventItem item,
            string addrType,
            string dataType,
            string conditionMainAddress,
            uint conditionSubAddress,
            string conditionLogic,
            string conditionA,
            uint conditionASubAddress,
            string conditionB,
            uint conditionBSubAddress,
            string combineLogic,
            bool UseReference,
            string Information,
            bool UseOffset,
            int Offset,
            string ConditionType,
            int BitOffset,
            bool IsNegativeLogic,
            bool useTagByteReference,
            int wordOffset
         )
        {
            // AddressType
            AddressType addrSrc = addrType.StringToEnum<AddressType>();
            GraphicsVisibilityConditionInfo trigger = GraphicsVisibilityConditionInfo.CreateAsChild(addrSrc, false);

            // Must be a valid LogicType name; an unknown name throws and fails the whole
            // conversion.
            if (!string.IsNullOrEmpty(combineLogic))
                trigger.LogicType = combineLogic.StringToEnum<LogicType>();

            // ConditionModel decides which of the two address infos is filled here and which one
            // the writer later reads back.
            trigger.ConditionModel = addrSrc;
            // A bit condition carries only a bit address and an on/off flag. The word path also
            // parses the data type, the address, and a comparison through StringToWordCondition.
            // That comparison throws on empty logic or an empty A operand.
            if (trigger.ConditionModel == AddressType.Bit)
            {
                // BitAddressInfo
                StringToAddress(conditionMainAddress, trigger.BitAddressInfo, trigger.ConditionModel, conditionSubAddress, UseReference, Information);
                // A case-sensitive match against the name of StatusType.ON, the same text
                // GetConditionLogicStr writes. Any other text, including "OFF", means off. A null
                // logic throws and fails the whole conversion.
                trigger.IsConditionOn = conditionLogic.Equals(ImportExport.Models.StatusType.ON.ToString());
                trigger.BitAddressInfo.UseOffset = UseOffset;
                trigger.BitAddressInfo.Offset = Offset;
                trigger.BitAddressInfo.UseTagByteReference = useTagByteReference;
                // The byte reference flag and word offset go onto whichever address info was
                // filled, mirroring where the writer reads them from.
                trigger.BitAddressInfo.WordOffset = wordOffset;
            }
            else
            {
                // DataType
                trigger.WordAddressInfo.DataType = dataType.StringToDataType();
                // WordAddressInfo
                StringToAddress(conditionMainAddress, trigger.WordAddressInfo, trigger.ConditionModel, conditionSubAddress, UseReference, Information);

                // WordConditionInfo
                StringToWordCondition(conditionLogic, conditionA, conditionASubAddress, conditionB, conditionBSubAddress, trigger.ConditionValue);
                // Offsets are assigned after StringToAddress, so they overwrite anything the
                // address parse set.
                trigger.WordAddressInfo.UseOffset = UseOffset;
                trigger.WordAddressInfo.Offset = Offset;
                trigger.WordAddressInfo.UseTagByteReference = useTagByteReference;
                trigger.WordAddressInfo.WordOffset = wordOffset;
            }

            // Only the exact string "Bit" selects a bit condition. "Range", null and any other
            // value all become Range, matching the writer, which emits "Range" for every non-Bit
            // type.
            if (ConditionType == "Bit")
            {
                trigger.ConditionType = FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Bit;
            }
            else if (ConditionType == "Range")
            {
                trigger.ConditionType = FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Range;
            }
            else
            {
                trigger.ConditionType = FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Range;
            }
            trigger.BitOffset = BitOffset;
            trigger.IsNegativeLogic = IsNegativeLogic;
            // Appended to the collection, so conditions keep the order they were rebuilt in. The
            // writer depends on that order when it maps positions 0 to 2 onto the First, Second
            // and Third columns.
            item.TriggerConditionCollection.Add(trigger);
        }

        private static void SetItemVoice(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            item.IsBuzzer = infoModel.IsBuzzer;
            // The row keeps an over-time flag and the item keeps a sustain flag. Each is the
            // negation of the other, and SetInfoVoice applies the same inversion in reverse.
            item.IsSustain = !infoModel.IsOverTime;
            item.Duration = infoModel.Duration;
        }

        private static void SetItemAudio(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            item.IsSong = infoModel.IsSong;
            item.AudioFileId = infoModel.AudioFileId;
            item.IsLoop = infoModel.IsLoop;
        }

        /// <summary>
        /// Rebuilds the before action (Trigger* columns), the after action (Confirm*) and the
        /// restore action (Recover*). An action is created only when at least one of its six
        /// enabling flags is set; otherwise the property keeps whatever the item was created with.
        /// The Is* flags must be assigned before SetItemAction runs, because that method reads them
        /// to decide which ids and addresses to parse.
        /// </summary>
        private static void SetItemActions(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            //get BeforeAction 
            if (infoModel.TriggerUseMacro || infoModel.TriggerUsePopupWindow ||
                infoModel.TriggerUseBitAddress || infoModel.TriggerUseWordAddress ||
                infoModel.BeforeActionIsPrint || infoModel.BeforeActionIsTriggerEmail)
            {
                // CreateAsChild runs only when the item has no action yet, so an existing action
                // is filled in place.
                if (item.BeforeAction == null)
                    item.BeforeAction = AlertAndEventAction.CreateAsChild();
                item.BeforeAction.IsMacro = infoModel.TriggerUseMacro;
                item.BeforeAction.IsPopupWindow = infoModel.TriggerUsePopupWindow;
                item.BeforeAction.IsBitAddr = infoModel.TriggerUseBitAddress;
                item.BeforeAction.IsWordAddr = infoModel.TriggerUseWordAddress;
                // Passes all the bit and word columns, but SetItemAction reads only the groups
                // whose Is* flag was set just above.
                SetItemAction(item.BeforeAction,
                    infoModel.TriggerMacro,
                    infoModel.TriggerPopupWindow,
                    infoModel.TriggerBitMainAddress,
                     infoModel.TriggerBitSubAddress,
                     infoModel.TriggerBitValue,
                      infoModel.TriggerDataType,
                      infoModel.TriggerWordMainAddress,
                    infoModel.TriggerWordSubAddress,
                    infoModel.TriggerWordValue,
                    infoModel.TriggerBitUseAddressReference,
                    infoModel.TriggerBitIndexInformation,
                    infoModel.TriggerWordUseAddressReference,
                    infoModel.TriggerWordIndexInformation,
                    infoModel.TriggerBitUseOffset,
                    infoModel.TriggerBitOffset,
                    infoModel.TriggerWordUseOffset,
                    infoModel.TriggerWordOffset);
                // The email fields are copied whatever IsTriggerEmail says. The writer fills them
                // only when email is on, so with email off they come back as the row held them.
                item.BeforeAction.IsPrint = infoModel.BeforeActionIsPrint;
                item.BeforeAction.IsTriggerEmail = infoModel.BeforeActionIsTriggerEmail;
                item.BeforeAction.GroupSerialId = infoModel.BeforeActionGroupSerialId;
                item.BeforeAction.UseContentAsTitle = infoModel.BeforeActionUseContentAsTitle;
                item.BeforeAction.EmailTitle = infoModel.BeforeActionEmailTitle;
                item.BeforeAction.EmailContent = infoModel.BeforeActionEmailContent;
                // Only the before action carries the close-window-on-restore flag; the after and
                // restore actions do not copy it.
                item.BeforeAction.IsCloseWindowWhenRestore = infoModel.CloseWindowWhenRestore;
            }
            //get AfterAction
            if (infoModel.ConfirmUseMacro || infoModel.ConfirmUsePopupWindow ||
                            infoModel.ConfirmUseBitAddress || infoModel.ConfirmUseWordAddress ||
                            infoModel.AfterActionIsPrint || infoModel.AfterActionIsTriggerEmail)
            {
                // Same pattern as the before action, using the Confirm* columns and without the
                // close-window flag.
                if (item.AfterAction == null)
                    item.AfterAction = AlertAndEventAction.CreateAsChild();
                item.AfterAction.IsMacro = infoModel.ConfirmUseMacro;
                item.AfterAction.IsPopupWindow = infoModel.ConfirmUsePopupWindow;
                item.AfterAction.IsBitAddr = infoModel.ConfirmUseBitAddress;
                item.AfterAction.IsWordAddr = infoModel.ConfirmUseWordAddress;
                SetItemAction(item.AfterAction,
                    infoModel.ConfirmMacro,
                    infoModel.ConfirmPopupWindow,
                    infoModel.ConfirmBitMainAddress,
                    infoModel.ConfirmBitSubAddress,
                    infoModel.ConfirmBitValue,
                    infoModel.ConfirmDataType,
                    infoModel.ConfirmWordMainAddress,
                    infoModel.ConfirmWordSubAddress,
                    infoModel.ConfirmWordValue,
                     infoModel.ConfirmBitUseAddressReference,
                    infoModel.ConfirmBitIndexInformation,
                    infoModel.ConfirmWordUseAddressReference,
                    infoModel.ConfirmWordIndexInformation,
                    infoModel.ConfirmBitUseOffset,
                    infoModel.ConfirmBitOffset,
                    infoModel.ConfirmWordUseOffset,
                    infoModel.ConfirmWordOffset);
                item.AfterAction.IsPrint = infoModel.AfterActionIsPrint;
                item.AfterAction.IsTriggerEmail = infoModel.AfterActionIsTriggerEmail;
                item.AfterAction.GroupSerialId = infoModel.AfterActionGroupSerialId;
                item.AfterAction.UseContentAsTitle = infoModel.AfterActionUseContentAsTitle;
                item.AfterAction.EmailTitle = infoModel.AfterActionEmailTitle;
                item.AfterAction.EmailContent = infoModel.AfterActionEmailContent;

            }
            //get RestoreAction
            if (infoModel.RecoverUseMacro || infoModel.RecoverUsePopupWindow
                            || infoModel.RecoverUseBitAddress || infoModel.RecoverUseWordAddress
                            || infoModel.RestoreActionIsPrint || infoModel.RestoreActionIsTriggerEmail)
            {
                // Same pattern again, using the Recover* and RestoreAction* columns.
                if (item.RestoreAction == null)
                    item.RestoreAction = AlertAndEventAction.CreateAsChild();
                item.RestoreAction.IsMacro = infoModel.RecoverUseMacro;
                item.RestoreAction.IsPopupWindow = infoModel.RecoverUsePopupWindow;
                item.RestoreAction.IsBitAddr = infoModel.RecoverUseBitAddress;
                item.RestoreAction.IsWordAddr = infoModel.RecoverUseWordAddress;
                SetItemAction(item.RestoreAction,
                    infoModel.RecoverMacro,
                    infoModel.RecoverPopupWindow,
                    infoModel.RecoverBitMainAddress,
                    infoModel.RecoverBitSubAddress,
                    infoModel.RecoverBitValue,
                    infoModel.RecoverDataType,
                    infoModel.RecoverWordMainAddress,
                    infoModel.RecoverWordSubAddress,
                    infoModel.RecoverWordValue,
                    infoModel.RecoverBitUseAddressReference,
                    infoModel.RecoverBitIndexInformation,
                    infoModel.RecoverWordUseAddressReference,
                    infoModel.RecoverWordIndexInformation,
                    infoModel.RecoverBitUseOffset,
                    infoModel.RecoverBitOffset,
                    infoModel.RecoverWordUseOffset,
                    infoModel.RecoverWordOffset);
                item.RestoreAction.IsPrint = infoModel.RestoreActionIsPrint;
                item.RestoreAction.IsTriggerEmail = infoModel.RestoreActionIsTriggerEmail;
                item.RestoreAction.GroupSerialId = infoModel.RestoreActionGroupSerialId;
                item.RestoreAction.UseContentAsTitle = infoModel.RestoreActionUseContentAsTitle;
                item.RestoreAction.EmailTitle = infoModel.RestoreActionEmailTitle;
                item.RestoreAction.EmailContent = infoModel.RestoreActionEmailContent;
            }
        }

        /// <summary>
        /// Fills the macro, popup window, bit-write and word-write parts of one action. Each part
        /// is read only when its flag is already set on the action. Addresses are parsed first
        /// without a reference. The reference JSON is applied afterwards, and only when the
        /// matching UseReference flag is true, so reference JSON is ignored while references are
        /// off.
        /// </summary>
        private static void SetItemAction(
            AlertAndEventAction info,
            string macroId,
            string popupWindowId,
            string bitMainAddress,
            uint bitSubAddress,
            string bitValue,
            string dataType,
            string wordMainAddress,
            uint wordSubAddress,
            double wordValue,
           
            bool BitUseReference, string BitInformation, bool WordUseReference, string WordInformation,
            bool BitUseOffset,
            int BitOffset,
            bool WordUseOffset,
            int WordOffset
            )
        {
            // Guid.Parse throws FormatException on a malformed or null id, which fails the whole
            // conversion. The writer always stores both ids as Guid strings, so rows it wrote
            // parse here.
            if (info.IsMacro)
                info.MacroID = Guid.Parse(macroId);

            if (info.IsPopupWindow)
                info.WindowId = Guid.Parse(popupWindowId);
            if (info.IsBitAddr)
            {
                // Passing an empty Information string stops StringToAddress from deserializing
                // anything; the reference is applied just below instead.
                StringToAddress(bitMainAddress, info.BitAddress, AddressType.Bit, bitSubAddress, false, "");
                if (BitUseReference)
                {
                    info.BitAddress.UseAddressReference = BitUseReference;
                    // Rebuilds the reference address from the DTO JSON that SetInfoAction
                    // serialized with ToDto.
                    info.BitAddress.AddressReference = AddressInfo.FetchAsChild(Newtonsoft.Json.JsonConvert.DeserializeObject<AddressInfoDto>(BitInformation));
                }
                info.BitAddress.UseOffset = BitUseOffset;
                info.BitAddress.Offset = BitOffset;
                // Parses the name that SetInfoAction wrote with BitValue.ToString().
                info.BitValue = bitValue.StringToEnum<Hmi.Configurations.SwitchType>();
            }
            if (info.IsWordAddr)
            {
                // Uses the name the writer took from DataTypeArray. It is set before the address
                // parse, and StringToAddress does not touch DataType.
                info.WordAddress.DataType = dataType.StringToDataType();
                StringToAddress(wordMainAddress, info.WordAddress, AddressType.Word, wordSubAddress, false, "");
                if (WordUseReference)
                {
                    info.WordAddress.UseAddressReference = WordUseReference;
                    info.WordAddress.AddressReference = AddressInfo.FetchAsChild(Newtonsoft.Json.JsonConvert.DeserializeObject<AddressInfoDto>(WordInformation));
                }
                info.WordAddress.UseOffset = WordUseOffset;
                info.WordAddress.Offset = WordOffset;
                info.WordValue = wordValue;
            }
        }
        #endregion

        #region Get AlarmAndEventDetailInfo from UI item
        /// <summary>
        /// Builds a stored row from a UI item. Unlike the opposite direction, a null item yields an
        /// empty new row rather than null. Null is returned only when a step throws, for example
        /// when a data type falls outside DataTypeArray.
        /// </summary>
        public static AlarmAndEventDetailInfo ConvertAlarmAndEventItemToInfo(AlertAndEventItem item)
        {
            AlarmAndEventDetailInfo info = new AlarmAndEventDetailInfo();
            if (item != null)
            {
                try
                {
                    info.Id = item.Id;
                    info.SN = item.SN;
                    info.GroupId = item.GroupSerialId;
                    // Stored as the enum name so the reader can parse it back with StringToEnum.
                    info.UrgencyLevel = item.UrgencyLevelType.ToString();

                    SetInfoLanguageText(item, info);
                    SetInfoTriggerCondition(item, info);
                    SetInfoVoice(item, info);
                    SetInfoAction(item, info);
                    SetInfoAudio(item, info);
                    // Written last, independent of the text source.
                    info.IsLanguageIndependent = item.IsLanguageIndependent;
                }
                catch (Exception ex)
                {
                    LoggingService.Error("AlarmAndEventDetailInfoConverter: Failed to convert UI item to db info.", ex);
                    info = null;
                }
            }

            return info;
        }

        /// <summary>
        /// Produces the text that the reader parses back. A bit condition gives "ON" or "OFF". A
        /// word condition gives the first comparator symbol and, when A and B are related, appends
        /// the relationship name and the second symbol with single spaces. Greater AND LessOrEqual,
        /// for example, becomes "&gt; AND =&lt;", which StringToWordCondition splits on AND into
        /// "&gt;" and "=&lt;".
        /// </summary>
        private static string GetConditionLogicStr(GraphicsVisibilityConditionInfo condition)
        {
            if (condition.ConditionModel == AddressType.Bit)
            {
                return condition.IsConditionOn ? ImportExport.Models.StatusType.ON.ToString() : ImportExport.Models.StatusType.OFF.ToString();
            }

            // An unlisted comparator yields an empty symbol here, and that empty text is passed to
            // ValidWordConditionLogic on read.
            string logicStr = ComparatorTypeToSymbol(condition.ConditionValue.ComparatorA);
            if (condition.ConditionValue.RelationshipAB != RelationshipType.None)
            {
                string comparatorB = ComparatorTypeToSymbol(condition.ConditionValue.ComparatorB);
                // The relationship enum is concatenated by name, giving "AND" or "OR", the same
                // texts StringToWordCondition looks for.
                logicStr = logicStr + " " + condition.ConditionValue.RelationshipAB + " " + comparatorB;
            }

            return logicStr;
        }

        /// <summary>
        /// A bit condition stores its bit address and every other model stores its word address,
        /// matching the branch SetItemTriggerCondition takes.
        /// </summary>
        private static string GetConditionAddressStr(GraphicsVisibilityConditionInfo condition)
        {
            if (condition.ConditionModel == AddressType.Bit)
            {
                return GetAddressStr(condition.BitAddressInfo);
            }

            return GetAddressStr(condition.WordAddressInfo);
        }

        private static string GetConditionDataType(GraphicsVisibilityConditionInfo condition)
        {
            // The cast requires the data type's integer value to be its position in DataTypeArray.
            // A bit condition reads the data type held on its bit address.
            int index = (int)(condition.ConditionModel == AddressType.Bit ? condition.BitAddressInfo.DataType : condition.WordAddressInfo.DataType);
            return DataTypeArray[index];
        }

        /// <summary>
        /// Returns the A operand as text. A constant is formatted with the invariant culture, so
        /// 2.5 is written "2.5" in any locale and parsed back by StringToVariable with the same
        /// culture. A variable is written as a '#'-joined address. Constants never contain '#', so
        /// the reader tells the two apart by that character. Non-word conditions give an empty
        /// string.
        /// </summary>
        private static string GetWordConditionMainAddressAStr(GraphicsVisibilityConditionInfo condition)
        {
            if (condition.ConditionModel != AddressType.Word)
                return string.Empty;

            if (condition.ConditionValue.AValue.Type == NumberType.Constant)
                return condition.ConditionValue.AValue.Constant.ToString(CultureInfo.InvariantCulture);
            return GetAddressStr(condition.ConditionValue.AValue.Variable);
        }

        /// <summary>
        /// Also empty when there is no relationship. This matches the reader, where
        /// StringToWordCondition parses B only when the logic contains AND or OR.
        /// </summary>
        private static string GetWordConditionMainAddressBStr(GraphicsVisibilityConditionInfo condition)
        {
            if (condition.ConditionModel != AddressType.Word || condition.ConditionValue.RelationshipAB == RelationshipType.None)
                return string.Empty;

            if (condition.ConditionValue.BValue.Type == NumberType.Constant)
                return condition.ConditionValue.BValue.Constant.ToString(CultureInfo.InvariantCulture);
            return GetAddressStr(condition.ConditionValue.BValue.Variable);
        }

        /// <summary>
        /// Builds the '#'-joined address text that StringToAddress reads back. A label address
        /// gives device#register#station#subIndex#label#main, using the fields of the label's own
        /// address. A tag device gives the same six fields with the tag name fifth. Anything else
        /// gives five fields and no name. The device name is cut at its first ':', so "Dev:1"
        /// becomes "Dev". The sub address is not included; callers store it in a separate column.
        /// </summary>
        private static string GetAddressStr(AddressInfo address)
        {
            // Both a non-empty label id and a loaded label address are required. If either is
            // missing, the address falls through to the tag or plain form below.
            if (address.AddressLabelId != Guid.Empty && address.AddressLabelInfo?.AddressInfo != null)
            {
                AddressInfo addressForShow = address.AddressLabelInfo.AddressInfo;
                return addressForShow.DeviceInfo.Name.Split(':')[0] + "#" + addressForShow.RegInfo.Name + "#" + addressForShow.StationNO + "#" + addressForShow.SubAddressIndex + "#" + address.AddressLabelInfo.Name + "#" + addressForShow.MainAddress;
            }
            // The tag form keeps six fields, so the reader's six-field case tries the name as a
            // label first and uses it as a tag name only when no label of that name exists.
            if (address.IsTagDevice)
            {
                return address.DeviceInfo.Name.Split(':')[0] + "#" + address.RegInfo.Name + "#" + address.StationNO + "#" + address.SubAddressIndex + "#" + address.TagName + "#" + address.MainAddress;
            }
            // Five fields here. The reader's five-field case takes field five as the main address.
            return address.DeviceInfo.Name.Split(':')[0] + "#" + address.RegInfo.Name + "#" + address.StationNO + "#" + address.SubAddressIndex + "#" + address.MainAddress;
        }

        /// <summary>
        /// Symbols passed on read to ValidWordConditionLogic. Any comparator not listed gives an
        /// empty string.
        /// </summary>
        private static string ComparatorTypeToSymbol(ComparatorType type)
        {
            switch (type)
            {
                case ComparatorType.Equal: return "==";
                case ComparatorType.Greater: return ">";
                case ComparatorType.GreaterOrEqual: return ">=";
                case ComparatorType.Less: return "<";
                case ComparatorType.LessOrEqual: return "=<";
                case ComparatorType.NotEqual: return "!=";
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the text source. The background colour is written first, as an empty string when
        /// the background is off. A text library entry stores its ids and also copies up to eight
        /// language texts fetched from the current project's text library. A string table stores
        /// its table id, looked up by name. Inline texts are taken by position 0 to 7.
        /// </summary>
        private static void SetInfoLanguageText(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            infoModel.UsingType = item.UsingType;
            infoModel.BackgroundColor = item.UseBackground ? item.BackgroundColor : string.Empty;
            if (item.UsingType == TextUsingType.TextLib)
            {
                infoModel.TextLibId = item.TextItemID;
                infoModel.TextStatusId = item.TextItemStatusID;
                // The lookup result is copied to a list once so the eight slots below can index
                // it, and a null result leaves every slot empty. With three languages, for
                // example, A to C receive texts and D to H receive "".
                var texts = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.TextLibService.GetLanguageTextsByTextItemGuid(item.TextItemID, item.TextItemStatusID)?.ToList();
                infoModel.LanguageTextA = texts != null && texts.Count > 0 ? texts[0] : string.Empty;
                infoModel.LanguageTextB = texts != null && texts.Count > 1 ? texts[1] : string.Empty;
                infoModel.LanguageTextC = texts != null && texts.Count > 2 ? texts[2] : string.Empty;
                infoModel.LanguageTextD = texts != null && texts.Count > 3 ? texts[3] : string.Empty;
                infoModel.LanguageTextE = texts != null && texts.Count > 4 ? texts[4] : string.Empty;
                infoModel.LanguageTextF = texts != null && texts.Count > 5 ? texts[5] : string.Empty;
                infoModel.LanguageTextG = texts != null && texts.Count > 6 ? texts[6] : string.Empty;
                infoModel.LanguageTextH = texts != null && texts.Count > 7 ? texts[7] : string.Empty;
            }
            else if (item.UsingType == TextUsingType.StringTable)
            {
                // The reverse of GetStringTableNameById in SetItemLanaguageTexts; the row stores
                // the id, the item the name.
                infoModel.TableId = FenviDor.DAL.StringTableDAL.GetStringTableIdByName(item.SelectedStringTableName);
                infoModel.StringIdType = item.StringIdType;
                if (item.StringIdType == VariableType.Constant)
                    infoModel.StringId = item.SelectedStringId;
                else
                {
                    // Written with GetAddressStr so the reader's StringToAddress can parse it
                    // back.
                    infoModel.StringIdAddress = GetAddressStr(item.SelectedStringIdAddress);
                    infoModel.StringIdUseAddressReference = item.SelectedStringIdAddress.UseAddressReference;
                    // The offset and index position are always saved, because the reader restores
                    // them unconditionally. The reference JSON is saved only with an address reference.
                    infoModel.StringIdAddressUseOffset = item.SelectedStringIdAddress.UseOffset;
                    infoModel.StringIdAddressOffset = item.SelectedStringIdAddress.Offset;
                    infoModel.StringIdAddressIndexPosition = item.SelectedStringIdAddress.IndexPosition;
                    if (item.SelectedStringIdAddress.UseAddressReference)
                    {
                        infoModel.StringIdAddressIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.SelectedStringIdAddress.AddressReference.ToDto());
                    }
                }
            }
            else
            {
                // A null or short collection gives empty strings for the missing slots. An item
                // with two texts writes A and B and leaves C to H empty.
                infoModel.LanguageTextA = item.LableTextCollection != null && item.LableTextCollection.Count > 0 ? item.LableTextCollection[0].Value : string.Empty;
                infoModel.LanguageTextB = item.LableTextCollection != null && item.LableTextCollection.Count > 1 ? item.LableTextCollection[1].Value : string.Empty;
                infoModel.LanguageTextC = item.LableTextCollection != null && item.LableTextCollection.Count > 2 ? item.LableTextCollection[2].Value : string.Empty;
                infoModel.LanguageTextD = item.LableTextCollection != null && item.LableTextCollection.Count > 3 ? item.LableTextCollection[3].Value : string.Empty;
                infoModel.LanguageTextE = item.LableTextCollection != null && item.LableTextCollection.Count > 4 ? item.LableTextCollection[4].Value : string.Empty;
                infoModel.LanguageTextF = item.LableTextCollection != null && item.LableTextCollection.Count > 5 ? item.LableTextCollection[5].Value : string.Empty;
                infoModel.LanguageTextG = item.LableTextCollection != null && item.LableTextCollection.Count > 6 ? item.LableTextCollection[6].Value : string.Empty;
                infoModel.LanguageTextH = item.LableTextCollection != null && item.LableTextCollection.Count > 7 ? item.LableTextCollection[7].Value : string.Empty;
            }
        }

        /// <summary>
        /// Flattens up to three conditions into the First, Second and Third column sets. The loop
        /// returns as soon as the collection runs out, so with fewer conditions the later sets stay
        /// untouched and their combine logic stays empty. Conditions after the third are not
        /// stored. The AND/OR of condition i goes into the combine logic column of slot i-1, and
        /// the reader uses that column to decide whether condition i exists.
        /// </summary>
        private static void SetInfoTriggerCondition(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            for (int i = 0; i < 3; i++)
            {
                // Receives GetIndexInformation's out value, which is true when the condition's
                // address uses a reference; it is stored as the UseAddressReference column.
                bool isNull = false;

                // 参与条件数量小于3
                if (item.TriggerConditionCollection.Count <= i)
                    return;

                // 触发条件
                GraphicsVisibilityConditionInfo trigger = item.TriggerConditionCollection[i];

                // The first condition has no combine logic column, so its own LogicType is not
                // written.
                if (i == 0)
                {
                    // 第一条件

                    infoModel.FirstConditionAddressType = trigger.ConditionModel.ToString();

                    // DataType
                    infoModel.FirstDataType = GetConditionDataType(trigger);

                    // ConditionLogic
                    infoModel.FirstConditionLogic = GetConditionLogicStr(trigger);
                    // Word conditions store their operand texts and, for each operand that is a
                    // variable, its sub address. Constant operands leave the sub address columns
                    // as they were.
                    if (trigger.ConditionModel == AddressType.Word)
                    {
                        // ConditionA
                        infoModel.FirstConditionA = GetWordConditionMainAddressAStr(trigger);

                        // ConditionB
                        infoModel.FirstConditionB = GetWordConditionMainAddressBStr(trigger);
                        infoModel.FirstUseByteReference = trigger.WordAddressInfo.UseTagByteReference;
                        infoModel.FirstWordOffset = trigger.WordAddressInfo.WordOffset;
                        // SubAddress
                        if (trigger.ConditionModel == AddressType.Word)
                        {
                            if (trigger.ConditionValue.AValue.Type != NumberType.Constant)
                                infoModel.FirstConditionASubAddress = trigger.ConditionValue.AValue.Variable.SubAddress;
                            if (trigger.ConditionValue.BValue.Type != NumberType.Constant)
                                infoModel.FirstConditionBSubAddress = trigger.ConditionValue.BValue.Variable.SubAddress;


                        }
                    }
                    // Bit conditions take the byte reference flag and word offset from the bit
                    // address instead of the word address.
                    if (trigger.ConditionModel == AddressType.Bit)
                    {
                        infoModel.FirstUseByteReference = trigger.BitAddressInfo.UseTagByteReference;
                        infoModel.FirstWordOffset = trigger.BitAddressInfo.WordOffset;
                    }

                    // ConditionAddressType
                    infoModel.FirstConditionMainAddress = GetConditionAddressStr(trigger);
                    infoModel.FirstConditionSubAddress = trigger.ConditionModel == AddressType.Bit ?
                        trigger.BitAddressInfo.SubAddress : trigger.WordAddressInfo.SubAddress;

                    // Yields an empty string and false unless the address uses a reference. In
                    // that case the reference is stored as DTO JSON.
                    infoModel.FirstIndexInformation = trigger.GetIndexInformation(out isNull);
                    infoModel.FirstUseAddressReference = isNull;
                    // A model other than Bit or Word leaves the offset columns unset.
                    switch (trigger.ConditionModel)
                    {
                        case AddressType.Bit:
                            infoModel.FirstUseOffset = trigger.BitAddressInfo.UseOffset;
                            infoModel.FirstOffset = trigger.BitAddressInfo.Offset;
                            break;
                        case AddressType.Word:
                            infoModel.FirstUseOffset = trigger.WordAddressInfo.UseOffset;
                            infoModel.FirstOffset = trigger.WordAddressInfo.Offset;
                            break;
                    }
                    // Every condition type other than Bit is written as "Range", the same default
                    // the reader applies.
                    switch (trigger.ConditionType)
                    {
                        case FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Bit:
                            infoModel.FirstConditionType = "Bit";
                            break;
                        case FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Range:
                            infoModel.FirstConditionType = "Range";
                            break;
                        default:
                            infoModel.FirstConditionType = "Range";
                            break;
                    }
                    infoModel.FirstBitOffset = trigger.BitOffset;
                    infoModel.FirstIsNegativeLogic = trigger.IsNegativeLogic;
                }
                else if (i == 1)
                {
                    // 第二条件

                    // CombineLogic
                    infoModel.FirstCombineLogic = trigger.LogicType.ToString();

                    // This condition's AND/OR was written to FirstCombineLogic just above. Its
                    // presence is what makes the reader rebuild a second condition.
                    infoModel.SecondConditionAddressType = trigger.ConditionModel.ToString();

                    // DataType
                    infoModel.SecondDataType = GetConditionDataType(trigger);

                    // ConditionLogic
                    infoModel.SecondConditionLogic = GetConditionLogicStr(trigger);

                    if (trigger.ConditionModel == AddressType.Word)
                    {
                        // ConditionA
                        infoModel.SecondConditionA = GetWordConditionMainAddressAStr(trigger);

                        // ConditionB
                        infoModel.SecondConditionB = GetWordConditionMainAddressBStr(trigger);
                        infoModel.SecondUseByteReference = trigger.WordAddressInfo.UseTagByteReference;
                        infoModel.SecondWordOffset = trigger.WordAddressInfo.WordOffset;
                        // SubAddress
                        if (trigger.ConditionModel == AddressType.Word)
                        {
                            if (trigger.ConditionValue.AValue.Type != NumberType.Constant)
                                infoModel.SecondConditionASubAddress = trigger.ConditionValue.AValue.Variable.SubAddress;
                            if (trigger.ConditionValue.BValue.Type != NumberType.Constant)
                                infoModel.SecondConditionBSubAddress = trigger.ConditionValue.BValue.Variable.SubAddress;
                        }
                    }
                    if (trigger.ConditionModel == AddressType.Bit)
                    {
                        infoModel.SecondUseByteReference = trigger.BitAddressInfo.UseTagByteReference;
                        infoModel.SecondWordOffset = trigger.BitAddressInfo.WordOffset;
                    }
                    // ConditionAddressType
                    infoModel.SecondConditionMainAddress = GetConditionAddressStr(trigger);
                    infoModel.SecondConditionSubAddress = trigger.ConditionModel == AddressType.Bit ?
                        trigger.BitAddressInfo.SubAddress : trigger.WordAddressInfo.SubAddress;

                    infoModel.SecondIndexInformation = trigger.GetIndexInformation(out isNull);
                    infoModel.SecondUseAddressReference = isNull;
                    switch (trigger.ConditionModel)
                    {
                        case AddressType.Bit:
                            infoModel.SecondUseOffset = trigger.BitAddressInfo.UseOffset;
                            infoModel.SecondOffset = trigger.BitAddressInfo.Offset;
                            break;
                        case AddressType.Word:
                            infoModel.SecondUseOffset = trigger.WordAddressInfo.UseOffset;
                            infoModel.SecondOffset = trigger.WordAddressInfo.Offset;
                            break;
                    }
                    switch (trigger.ConditionType)
                    {
                        case FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Bit:
                            infoModel.SecondConditionType = "Bit";
                            break;
                        case FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Range:
                            infoModel.SecondConditionType = "Range";
                            break;
                        default:
                            infoModel.SecondConditionType = "Range";
                            break;
                    }
                    infoModel.SecondBitOffset = trigger.BitOffset;
                    infoModel.SecondIsNegativeLogic = trigger.IsNegativeLogic;
                }
                else if (i == 2)
                {
                    // 第三条件

                    // CombineLogic
                    infoModel.SecondCombineLogic = trigger.LogicType.ToString();

                    // Same layout as the first two slots. This condition's AND/OR goes to
                    // SecondCombineLogic, which gates the reader's third condition.
                    infoModel.ThirdConditionAddressType = trigger.ConditionModel.ToString();

                    // DataType
                    infoModel.ThirdDataType = GetConditionDataType(trigger);

                    // ConditionLogic
                    infoModel.ThirdConditionLogic = GetConditionLogicStr(trigger);

                    if (trigger.ConditionModel == AddressType.Word)
                    {
                        // ConditionA
                        infoModel.ThirdConditionA = GetWordConditionMainAddressAStr(trigger);

                        // ConditionB
                        infoModel.ThirdConditionB = GetWordConditionMainAddressBStr(trigger);
                        infoModel.ThirdUseByteReference = trigger.WordAddressInfo.UseTagByteReference;
                        infoModel.ThirdWordOffset = trigger.WordAddressInfo.WordOffset;
                        // SubAddress
                        if (trigger.ConditionValue.AValue.Type != NumberType.Constant)
                            infoModel.ThirdConditionASubAddress = trigger.ConditionValue.AValue.Variable.SubAddress;
                        if (trigger.ConditionValue.BValue.Type != NumberType.Constant)
                            infoModel.ThirdConditionBSubAddress = trigger.ConditionValue.BValue.Variable.SubAddress;
                    }
                    if (trigger.ConditionModel == AddressType.Bit)
                    {
                        infoModel.ThirdUseByteReference = trigger.BitAddressInfo.UseTagByteReference;
                        infoModel.ThirdWordOffset = trigger.BitAddressInfo.WordOffset;
                    }
                    // ConditionAddressType
                    infoModel.ThirdConditionMainAddress = GetConditionAddressStr(trigger);
                    infoModel.ThirdConditionSubAddress = trigger.ConditionModel == AddressType.Bit ?
                        trigger.BitAddressInfo.SubAddress : trigger.WordAddressInfo.SubAddress;

                    infoModel.ThirdIndexInformation = trigger.GetIndexInformation(out isNull);
                    infoModel.ThirdUseAddressReference = isNull;
                    switch (trigger.ConditionModel)
                    {
                        case AddressType.Bit:
                            infoModel.ThirdUseOffset = trigger.BitAddressInfo.UseOffset;
                            infoModel.ThirdOffset = trigger.BitAddressInfo.Offset;
                            break;
                        case AddressType.Word:
                            infoModel.ThirdUseOffset = trigger.WordAddressInfo.UseOffset;
                            infoModel.ThirdOffset = trigger.WordAddressInfo.Offset;
                            break;
                    }
                    switch (trigger.ConditionType)
                    {
                        case FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Bit:
                            infoModel.ThirdConditionType = "Bit";
                            break;
                        case FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Range:
                            infoModel.ThirdConditionType = "Range";
                            break;
                        default:
                            infoModel.ThirdConditionType = "Range";
                            break;
                    }

                    infoModel.ThirdBitOffset = trigger.BitOffset;
                    infoModel.ThirdIsNegativeLogic = trigger.IsNegativeLogic;
                }
            }
        }

        private static void SetInfoVoice(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            infoModel.IsBuzzer = item.IsBuzzer;
            // Stored inverted, the mirror of SetItemVoice.
            infoModel.IsOverTime = !item.IsSustain;
            infoModel.Duration = item.Duration;
        }

        private static void SetInfoAudio(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            infoModel.IsSong = item.IsSong;
            infoModel.AudioFileId = item.AudioFileId;
            infoModel.IsLoop = item.IsLoop;
        }

        /// <summary>
        /// Writes the three actions into the Trigger*, Confirm* and Recover* columns, skipping any
        /// null action so its columns keep their defaults. Macro and window ids are always written
        /// as Guid strings, even when unused. Address, data type and email columns are written only
        /// when their flag is on. The reader parses ids and addresses only under the same flags.
        /// </summary>
        private static void SetInfoAction(AlertAndEventItem item, AlarmAndEventDetailInfo infoModel)
        {
            // One copy of the name table serves all three actions, since each get builds a new
            // array.
            string[] dataType = DataTypeArray;
            //BeforeAction
            if (item.BeforeAction != null)
            {
                infoModel.TriggerUseMacro = item.BeforeAction.IsMacro;
                // Written even when IsMacro is false; SetItemAction parses it only when IsMacro is
                // set on read.
                infoModel.TriggerMacro = item.BeforeAction.MacroID.ToString();
                infoModel.TriggerUsePopupWindow = item.BeforeAction.IsPopupWindow;
                infoModel.TriggerPopupWindow = item.BeforeAction.WindowId.ToString();
                #region BitAddress
                infoModel.TriggerUseBitAddress = item.BeforeAction.IsBitAddr;
                // Bit columns are written only for an enabled bit write. The reader parses them
                // only when TriggerUseBitAddress is true.
                if (item.BeforeAction.IsBitAddr)
                {
                    infoModel.TriggerBitMainAddress = GetAddressStr(item.BeforeAction.BitAddress);
                    infoModel.TriggerBitSubAddress = item.BeforeAction.BitAddress.SubAddress;
                    infoModel.TriggerBitValue = item.BeforeAction.BitValue.ToString();
                    infoModel.TriggerBitUseAddressReference = item.BeforeAction.BitAddress.UseAddressReference;
                    // The reference JSON is written only when a reference is used, and the reader
                    // applies it only under the same flag.
                    if (item.BeforeAction.BitAddress.UseAddressReference)
                        infoModel.TriggerBitIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.BeforeAction.BitAddress.AddressReference.ToDto());
                    infoModel.TriggerBitUseOffset = item.BeforeAction.BitAddress.UseOffset;
                    infoModel.TriggerBitOffset = item.BeforeAction.BitAddress.Offset;
                }
                #endregion
                #region WordAddress
                infoModel.TriggerUseWordAddress = item.BeforeAction.IsWordAddr;
                if (item.BeforeAction.IsWordAddr)
                {
                    // The data type name is looked up by enum value. A value past the end of the
                    // table throws, and the whole row becomes null.
                    infoModel.TriggerDataType = dataType[(int)item.BeforeAction.WordAddress.DataType];
                    infoModel.TriggerWordMainAddress = GetAddressStr(item.BeforeAction.WordAddress);
                    infoModel.TriggerWordSubAddress = item.BeforeAction.WordAddress.SubAddress;
                    infoModel.TriggerWordValue = item.BeforeAction.WordValue;
                    infoModel.TriggerWordUseAddressReference = item.BeforeAction.WordAddress.UseAddressReference;
                    if (item.BeforeAction.WordAddress.UseAddressReference)
                        infoModel.TriggerWordIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.BeforeAction.WordAddress.AddressReference.ToDto());
                    infoModel.TriggerWordUseOffset = item.BeforeAction.WordAddress.UseOffset;
                    infoModel.TriggerWordOffset = item.BeforeAction.WordAddress.Offset;
                }
                #endregion
                infoModel.BeforeActionIsPrint = item.BeforeAction.IsPrint;
                infoModel.BeforeActionIsTriggerEmail = item.BeforeAction.IsTriggerEmail;
                // Email settings are written only when email is on, and the title only when the
                // content is not used as the title.
                if (item.BeforeAction.IsTriggerEmail)
                {
                    infoModel.BeforeActionGroupSerialId = item.BeforeAction.GroupSerialId;
                    infoModel.BeforeActionUseContentAsTitle = item.BeforeAction.UseContentAsTitle;
                    if (!item.BeforeAction.UseContentAsTitle)
                        infoModel.BeforeActionEmailTitle = item.BeforeAction.EmailTitle;
                    infoModel.BeforeActionEmailContent = item.BeforeAction.EmailContent;
                }
                // Only the before action has this flag, and it is written even without email.
                infoModel.CloseWindowWhenRestore = item.BeforeAction.IsCloseWindowWhenRestore;
            }
            //AfterAction
            if (item.AfterAction != null)
            {
                // The after action follows the same rules, written to the Confirm* columns.
                infoModel.ConfirmUseMacro = item.AfterAction.IsMacro;
                infoModel.ConfirmMacro = item.AfterAction.MacroID.ToString();
                infoModel.ConfirmUsePopupWindow = item.AfterAction.IsPopupWindow;
                infoModel.ConfirmPopupWindow = item.AfterAction.WindowId.ToString();
                #region BitAddress
                infoModel.ConfirmUseBitAddress = item.AfterAction.IsBitAddr;
                if (item.AfterAction.IsBitAddr)
                {
                    infoModel.ConfirmBitMainAddress = GetAddressStr(item.AfterAction.BitAddress);
                    infoModel.ConfirmBitSubAddress = item.AfterAction.BitAddress.SubAddress;
                    infoModel.ConfirmBitValue = item.AfterAction.BitValue.ToString();
                    infoModel.ConfirmBitUseAddressReference = item.AfterAction.BitAddress.UseAddressReference;
                    if (item.AfterAction.BitAddress.UseAddressReference)
                        infoModel.ConfirmBitIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.AfterAction.BitAddress.AddressReference.ToDto());
                    infoModel.ConfirmBitUseOffset = item.AfterAction.BitAddress.UseOffset;
                    infoModel.ConfirmBitOffset = item.AfterAction.BitAddress.Offset;
                }
                #endregion
                #region WordAddress
                infoModel.ConfirmUseWordAddress = item.AfterAction.IsWordAddr;
                if (item.AfterAction.IsWordAddr)
                {
                    infoModel.ConfirmDataType = dataType[(int)item.AfterAction.WordAddress.DataType];
                    infoModel.ConfirmWordMainAddress = GetAddressStr(item.AfterAction.WordAddress);
                    infoModel.ConfirmWordSubAddress = item.AfterAction.WordAddress.SubAddress;
                    infoModel.ConfirmWordValue = item.AfterAction.WordValue;
                    infoModel.ConfirmWordUseAddressReference = item.AfterAction.WordAddress.UseAddressReference;
                    if (item.AfterAction.WordAddress.UseAddressReference)
                        infoModel.ConfirmWordIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.AfterAction.WordAddress.AddressReference.ToDto());
                    infoModel.ConfirmWordUseOffset = item.AfterAction.WordAddress.UseOffset;
                    infoModel.ConfirmWordOffset = item.AfterAction.WordAddress.Offset;
                }
                #endregion
                infoModel.AfterActionIsPrint = item.AfterAction.IsPrint;
                infoModel.AfterActionIsTriggerEmail = item.AfterAction.IsTriggerEmail;
                if (item.AfterAction.IsTriggerEmail)
                {
                    infoModel.AfterActionGroupSerialId = item.AfterAction.GroupSerialId;
                    infoModel.AfterActionUseContentAsTitle = item.AfterAction.UseContentAsTitle;
                    if (!item.AfterAction.UseContentAsTitle)
                        infoModel.AfterActionEmailTitle = item.AfterAction.EmailTitle;
                    infoModel.AfterActionEmailContent = item.AfterAction.EmailContent;
                }
            }
            //RestoreAction
            if (item.RestoreAction != null)
            {
                // The restore action follows the same rules, written to the Recover* columns.
                infoModel.RecoverUseMacro = item.RestoreAction.IsMacro;
                infoModel.RecoverMacro = item.RestoreAction.MacroID.ToString();
                infoModel.RecoverUsePopupWindow = item.RestoreAction.IsPopupWindow;
                infoModel.RecoverPopupWindow = item.RestoreAction.WindowId.ToString();
                #region BitAddress
                infoModel.RecoverUseBitAddress = item.RestoreAction.IsBitAddr;
                if (item.RestoreAction.IsBitAddr)
                {
                    infoModel.RecoverBitMainAddress = GetAddressStr(item.RestoreAction.BitAddress);
                    infoModel.RecoverBitSubAddress = item.RestoreAction.BitAddress.SubAddress;
                    infoModel.RecoverBitValue = item.RestoreAction.BitValue.ToString();
                    infoModel.RecoverBitUseAddressReference = item.RestoreAction.BitAddress.UseAddressReference;
                    if (item.RestoreAction.BitAddress.UseAddressReference)
                        infoModel.RecoverBitIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.RestoreAction.BitAddress.AddressReference.ToDto());
                    infoModel.RecoverBitUseOffset = item.RestoreAction.BitAddress.UseOffset;
                    infoModel.RecoverBitOffset = item.RestoreAction.BitAddress.Offset;
                }
                #endregion
                #region WordAddress
                infoModel.RecoverUseWordAddress = item.RestoreAction.IsWordAddr;
                if (item.RestoreAction.IsWordAddr)
                {
                    infoModel.RecoverDataType = dataType[(int)item.RestoreAction.WordAddress.DataType];
                    infoModel.RecoverWordMainAddress = GetAddressStr(item.RestoreAction.WordAddress);
                    infoModel.RecoverWordSubAddress = item.RestoreAction.WordAddress.SubAddress;
                    infoModel.RecoverWordValue = item.RestoreAction.WordValue;
                    infoModel.RecoverWordUseAddressReference = item.RestoreAction.WordAddress.UseAddressReference;
                    if (item.RestoreAction.WordAddress.UseAddressReference)
                        infoModel.RecoverWordIndexInformation = Newtonsoft.Json.JsonConvert.SerializeObject(item.RestoreAction.WordAddress.AddressReference.ToDto());
                    infoModel.RecoverWordUseOffset = item.RestoreAction.WordAddress.UseOffset;
                    infoModel.RecoverWordOffset = item.RestoreAction.WordAddress.Offset;
                }
                #endregion
                infoModel.RestoreActionIsPrint = item.RestoreAction.IsPrint;
                infoModel.RestoreActionIsTriggerEmail = item.RestoreAction.IsTriggerEmail;
                if (item.RestoreAction.IsTriggerEmail)
                {
                    infoModel.RestoreActionGroupSerialId = item.RestoreAction.GroupSerialId;
                    infoModel.RestoreActionUseContentAsTitle = item.RestoreAction.UseContentAsTitle;
                    if (!item.RestoreAction.UseContentAsTitle)
                        infoModel.RestoreActionEmailTitle = item.RestoreAction.EmailTitle;
                    infoModel.RestoreActionEmailContent = item.RestoreAction.EmailContent;
                }
            }
        }
        #endregion

        #region Other Human

        /// <summary>
        /// Parses '#'-joined address text into address, changing it in place. Field one is the
        /// device alias and field two the register name, and the field count picks the layout.
        /// Three or four fields hand the last field to SetMainSubAddress, four adding a station.
        /// Five fields read station, sub index and main address. Six or seven also read field five
        /// as a label name, or as a tag name when the device has no label of that name.
        /// "Dev#REG#1#0#Tag#100" gives station 1, sub index 0, main address 100 and, with no label
        /// called Tag, TagName "Tag".
        /// </summary>
        private static void StringToAddress(string addrStr, AddressInfo address, AddressType addressType, uint subAddr, bool UseReference, string Information)
        {
            // A null text throws here, before the local catch, and fails the whole conversion.
            string[] paramArry = addrStr.ToString().Split('#');
            // Fewer than three fields, as with an empty string, leaves the address untouched.
            if (paramArry.Length < 3)
                return;

            // Stays 0 when the device alias is unknown, and is still written to RegisterId below.
            uint registerId = 0;
            bool useByteReference = false;
            Guid deviceId;
            // An unknown alias leaves DeviceId as it was, and the register lookup is skipped.
            if (AlarmAndEventImportHelper.TryGetDeviceIdByDeviceAlias(paramArry[0], out deviceId))
            {
                address.DeviceId = deviceId;
                AlarmAndEventImportHelper.TryGetRegisterId(deviceId, paramArry[1], addressType, out registerId,out useByteReference);
            }
            // Only ever switched on here, so an address that already uses byte reference keeps it.
            if (useByteReference)
            {
                address.UseByteReference = true;
            }
            address.UseAddressReference = UseReference;
            // The reference is deserialized only from non-empty JSON. Callers that apply a
            // reference themselves pass an empty string.
            if (!string.IsNullOrEmpty(Information))
            {
                address.AddressReference = AddressInfo.FetchAsChild(Newtonsoft.Json.JsonConvert.DeserializeObject<AddressInfoDto>(Information));
            }
            // Assigned even when the device lookup failed, so an unresolved register becomes 0.
            address.RegisterId = registerId;
            // Number parsing below may throw, and the catch swallows it. Fields set before the
            // failing conversion keep their new values, later ones keep their old values, and the
            // caller is not told.
            try
            {
                // Field counts outside 3 to 7 set only the device, register and reference fields
                // above.
                switch (paramArry.Length)
                {
                    case 3:
                        AlarmAndEventImportHelper.SetMainSubAddress(paramArry[2], address);
                        break;
                    case 4:
                        AlarmAndEventImportHelper.SetMainSubAddress(paramArry[3], address);
                        address.StationNO = Convert.ToInt32(paramArry[2]);
                        break;
                    case 5:
                        address.MainAddress = Convert.ToUInt32(paramArry[4]);
                        address.StationNO = Convert.ToInt32(paramArry[2]);
                        address.SubAddressIndex = Convert.ToUInt32(paramArry[3]);
                        // The sub address comes from its own column, not from the text.
                        address.SubAddress = subAddr;
                        break;
                    case 6:
                        address.StationNO = Convert.ToInt32(paramArry[2]);
                        address.SubAddressIndex = Convert.ToUInt32(paramArry[3]);
                        address.SubAddress = subAddr;
                        // An empty main address field is read as 0.
                        if (string.IsNullOrEmpty(paramArry[5]))
                            paramArry[5] = "0";
                        address.MainAddress = Convert.ToUInt32(paramArry[5]);
                        // A label found by this name on the device makes this a label address, and
                        // the label's own address info, if loaded, gets the same label id.
                        Guid? addrLabelId = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByDeviceIdAndLableName(address.DeviceId, paramArry[4]);
                        if (addrLabelId != null && addrLabelId != Guid.Empty)
                        {
                            address.IsLabelAddress = true;
                            address.AddressLabelId = addrLabelId.Value;
                            if ((address.AddressLabelInfo?.AddressInfo ) != null)
                            {
                                address.AddressLabelInfo.AddressInfo.AddressLabelId = addrLabelId.Value;
                            }
                        }
                        else
                        {
                            // No label by that name exists, so field five is kept as a tag name.
                            address.TagName = paramArry[4];
                            address.SubAddress = subAddr;
                        }
                        break;
                    // Seven fields follow the six-field layout, except that the sub address is set
                    // only when field five is a tag rather than a label.
                    case 7:
                        address.StationNO = Convert.ToInt32(paramArry[2]);
                        address.SubAddressIndex = Convert.ToUInt32(paramArry[3]);
                        if (string.IsNullOrEmpty(paramArry[5]))
                            paramArry[5] = "0";
                        address.MainAddress = Convert.ToUInt32(paramArry[5]);
                        Guid? addrLabelId7 = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.GetAddressLabelIdByDeviceIdAndLableName(address.DeviceId, paramArry[4]);
                        if (addrLabelId7 != null && addrLabelId7.Value != Guid.Empty)
                        {
                            address.IsLabelAddress = true;
                            address.AddressLabelId = addrLabelId7.Value;
                            if ((address.AddressLabelInfo?.AddressInfo ) != null)
                            {
                                address.AddressLabelInfo.AddressInfo.AddressLabelId = addrLabelId7.Value;
                            }
                        }
                        else
                        {
                            address.TagName = paramArry[4];
                            address.SubAddress = subAddr;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // 地址转换失败
            }
        }

        /// <summary>
        /// Parses a word comparison written by GetConditionLogicStr into wordCondition. Logic
        /// containing AND is checked before OR. For "&gt; AND =&lt;" the case-insensitive Regex
        /// split gives "&gt;" and "=&lt;", each trimmed and turned into a comparator, and both
        /// operands are then parsed. Without AND or OR, only comparator A and operand A are set and
        /// B stays as it was. Empty logic throws InvalidCastException, which the public converter
        /// catches, so the item comes back null.
        /// </summary>
        private static void StringToWordCondition(string conditionLogic, string conditionA, uint conditionASubAddress, string conditionB, uint conditionBSubAddress, WordConditionInfo wordCondition)
        {
            if (string.IsNullOrEmpty(conditionLogic))
                throw new InvalidCastException("转换失败");

            if (conditionLogic.Contains(RelationshipType.AND.ToString()))
            {
                string[] logicArry = System.Text.RegularExpressions.Regex.Split(conditionLogic, RelationshipType.AND.ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                wordCondition.ComparatorA = AlarmAndEventImportHelper.ValidWordConditionLogic(logicArry[0].Trim());
                wordCondition.ComparatorB = AlarmAndEventImportHelper.ValidWordConditionLogic(logicArry[1].Trim());
                wordCondition.RelationshipAB = RelationshipType.AND;

                StringToVariable(conditionA, conditionASubAddress, wordCondition.AValue);
                StringToVariable(conditionB, conditionBSubAddress, wordCondition.BValue);
            }
            else if (conditionLogic.Contains(RelationshipType.OR.ToString()))
            {
                // Same as the AND branch, but with OR as the separator and the relationship.
                string[] logicArry = System.Text.RegularExpressions.Regex.Split(conditionLogic, RelationshipType.OR.ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                wordCondition.ComparatorA = AlarmAndEventImportHelper.ValidWordConditionLogic(logicArry[0].Trim());
                wordCondition.ComparatorB = AlarmAndEventImportHelper.ValidWordConditionLogic(logicArry[1].Trim());
                wordCondition.RelationshipAB = RelationshipType.OR;

                StringToVariable(conditionA, conditionASubAddress, wordCondition.AValue);
                StringToVariable(conditionB, conditionBSubAddress, wordCondition.BValue);
            }
            else
            {
                // The whole logic text is one comparator here; the B side is neither read nor
                // changed.
                wordCondition.ComparatorA = AlarmAndEventImportHelper.ValidWordConditionLogic(conditionLogic);
                StringToVariable(conditionA, conditionASubAddress, wordCondition.AValue);
            }
        }

        /// <summary>
        /// Fills one operand. Text without '#' is a constant parsed with the invariant culture,
        /// matching how the writer formats it, so "2.5" gives 2.5. Text with '#' is a word address
        /// parsed without a reference. Empty text throws InvalidCastException, and a non-numeric
        /// constant throws FormatException; either fails the whole conversion.
        /// </summary>
        private static void StringToVariable(string conditionValue, uint conditionSubAddress, NumberInfo info)
        {
            if (string.IsNullOrEmpty(conditionValue))
                throw new InvalidCastException("转换失败");

            if (!conditionValue.Contains("#"))
            {
                info.Type = NumberType.Constant;
                info.Constant = Convert.ToDouble(conditionValue, CultureInfo.InvariantCulture);
            }
            else
            {
                info.Type = NumberType.Variable;
                // The sub address for the operand comes from its own column and is applied by the
                // five- and six-field layouts of StringToAddress.
                StringToAddress(conditionValue, info.Variable, AddressType.Word, conditionSubAddress,false,"");
            }
        }



        /// <summary>
        /// Chooses the bit or word address by ConditionModel. If that address uses a reference, it
        /// returns the reference's JSON and sets UseAddressReference true; otherwise it returns an
        /// empty string and false. For any other model the freshly created AddressInfo is inspected
        /// instead. The reader deserializes this JSON only when it is non-empty.
        /// </summary>
        private static string GetIndexInformation(this GraphicsVisibilityConditionInfo condition, out bool UseAddressReference)
        {
            AddressInfo address = AddressInfo.CreateAsChild();
            switch (condition.ConditionModel)
            {
                case AddressType.Bit:
                    address = condition.BitAddressInfo;
                    break;
                case AddressType.Word:
                    address = condition.WordAddressInfo;
                    break;
                default:
                    break;
            }
            UseAddressReference = false;
            if (address.UseAddressReference)
            {
                UseAddressReference = true;
                return Newtonsoft.Json.JsonConvert.SerializeObject(address.AddressReference.ToDto());
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Copies an AddressInfo into the AddressInfoDto that is serialized to JSON and turned back
        /// on read by AddressInfo.FetchAsChild. Nested station address, reference and new sub
        /// address index are copied through their own Save, and only when present. Enum-valued
        /// fields go through their own ToDto helpers.
        /// </summary>
        private static AddressInfoDto ToDto(this AddressInfo addressInfo)
        {
            var target = new AddressInfoDto();
            target.Id = addressInfo.Id;
            // Only Bit and Word are mapped, and any other address type leaves the DTO's
            // AddressType as constructed.
            switch (addressInfo.AddressType)
            {
                case AddressType.Bit:
                    target.AddressType = AddressTypeDto.Bit;
                    break;
                case AddressType.Word:
                    target.AddressType = AddressTypeDto.Word;
                    break;
            }
            target.IsLabelAddress = addressInfo.IsLabelAddress;
            target.AddressLabelId = addressInfo.AddressLabelId;
            target.DeviceId = addressInfo.DeviceId;
            target.StationNO = addressInfo.StationNO;
            target.BitCount = addressInfo.BitCount;
            target.UseStationReference = addressInfo.UseStationReference;
            if (addressInfo.StationAddress != null)
            {
                if (target.StationAddress == null)
                    target.StationAddress = new AddressInfoDto();
                addressInfo.StationAddress.Save(target.StationAddress);
            }
            target.UseByteReference = addressInfo.UseByteReference;
            target.RegisterId = addressInfo.RegisterId;
            target.SubAddressIndex = addressInfo.SubAddressIndex;
            target.MainAddress = addressInfo.MainAddress;
            target.SubAddress = addressInfo.SubAddress;
            target.WordCount = addressInfo.WordCount;
            target.Speed = addressInfo.Speed.ToDto();
            target.DataType = addressInfo.DataType.ToDto();
            target.IsCombinedBits = addressInfo.IsCombinedBits;
            target.CombinedBitsCount = addressInfo.CombinedBitsCount;
            target.MultiBitCombineDataType = addressInfo.MultiBitCombineDataType.ToDto();
            target.UseAddressReference = addressInfo.UseAddressReference;
            // The reference's reference, if any, is nested inside this DTO, so a chain of
            // references is carried in one JSON string.
            if (addressInfo.AddressReference != null)
            {
                if (target.AddressReference == null)
                    target.AddressReference = new AddressInfoDto();

                addressInfo.AddressReference.Save(target.AddressReference);
            }
            target.AddressLabelIsVisible = addressInfo.AddressLabelIsVisible;
            target.UseStationReferenceIsVisible = addressInfo.UseStationReferenceIsVisible;
            target.UseAddressReferenceIsVisible = addressInfo.UseAddressReferenceIsVisible;
            target.WordCountIsSet = addressInfo.WordCountIsSet;
            target.WordCountIsVisible = addressInfo.WordCountIsVisible;
            target.SpeedIsVisible = addressInfo.SpeedIsVisible;
            target.DataTypeIsVisible = addressInfo.DataTypeIsVisible;
            target.SysRegIsEnabled = addressInfo.SysRegIsEnabled;
            target.SysRegIsVisible = addressInfo.SysRegIsVisible;
            target.Abbreviation = addressInfo.Abbreviation;
            target.DeviceAndAbbreviation = addressInfo.DeviceAndAbbreviation;
            target.RegCount = addressInfo.RegCount;
            // The formula register id is split into its id and its register type.
            target.FomulaId = addressInfo.FormulaRegisterId.Id;
            target.FormulaRegisterType = addressInfo.FormulaRegisterId.RegisterType.ToDto();
            target.TagName = addressInfo.TagName;
            target.UseOffset = addressInfo.UseOffset;
            target.Offset = addressInfo.Offset;
            if (addressInfo.NewSubAddressIndex != null)
            {
                if (target.NewSubAddressIndex == null)
                    target.NewSubAddressIndex = new AddressInfoDto();
                addressInfo.NewSubAddressIndex.Save(target.NewSubAddressIndex);
            }
            target.NewSubAddressIndexType = addressInfo.NewSubAddressIndexType.ToDto();
            target.Version = 4;
            return target;
        }
        #endregion
    }
}
