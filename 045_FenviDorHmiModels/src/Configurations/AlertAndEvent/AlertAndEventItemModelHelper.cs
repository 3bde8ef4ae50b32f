/*
 * Converts alarm-and-event items between the editor model (AlertAndEventItemModel) and database
 * rows, and rewrites the address strings stored in those rows. Loading goes from DataRow through
 * DataRowToInfo into an AlarmAndEventDetailInfo and then through ConvertAlarmAndEventInfoToItem.
 * Saving runs ConvertAlarmAndEventItemToInfo on each model and then makes one bulk update through
 * AlarmAndEventInfoDAL. Addresses are stored as '#'-separated text: GetAddressStr builds it from
 * device and register names, and StringToAddress parses it back, mapping names to ids through
 * static caches of the current project's services filled on first use.
 * ReplaceAlertAndEventItemAddress, UpdateStationNo and UpdateDeviceAlias patch the stored text
 * when an address, station number or device name changes elsewhere; except UpdateDeviceAlias and
 * GetWordCount, the public methods log exceptions instead of rethrowing them.
 */
using Torvoto.Obdetor.Commons.Collections;
using FenviDor;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Device.Configurations;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    /// <summary>
    /// All members are static and work against whatever project HmiServices reports as current; the
    /// only state kept between calls is the service and device caches declared near the end.
    /// </summary>
    public static class AlertAndEventItemModelHelper
    {
        /// <summary>
        /// Display texts of the data types, indexed by the numeric value of DataType. SetInfoAction
        /// and GetConditionDataType index it with (int)DataType, and StringToDataType turns a
        /// position back into a DataType, so the order must match the enum. These texts are what
        /// gets saved, so changing one makes older rows fall back to UInt16 on load. The getter
        /// builds a new array on each access.
        /// </summary>
        private static string[] DataTypeArray
        {
            get { return new string[] { "16-bit Unsigned", "16-bit Signed", "32-bit Unsigned", "32-bit Signed", "16-bit BCD", "32-bit BCD", "Single precison floating point number", "Double precison floating point number" }; }
        }

        /// <summary>
        /// Column names of every address-holding field that UpdateStationNo and UpdateDeviceAlias
        /// read and rewrite. Each name must match a column of the alarm table and becomes a key in
        /// the dictionary passed to BulkUpdateAddrColumns. The operand columns (FirstConditionA and
        /// the like) may hold a plain constant instead of an address; such values have too few '#'
        /// parts for the station update and do not match a device name, so they are left alone.
        /// </summary>
        private static List<string> AddrFieldList = new List<string>()
        {
            "FirstConditionMainAddress","FirstConditionA","FirstConditionB",
            "SecondConditionMainAddress","SecondConditionA","SecondConditionB",
            "ThirdConditionMainAddress","ThirdConditionA","ThirdConditionB",
            "TriggerBitMainAddress",
            "TriggerWordMainAddress",
            "ConfirmBitMainAddress",
            "ConfirmWordMainAddress",
            "RecoverBitMainAddress",
            "RecoverWordMainAddress"
        };

        #region Get data from database

        /// <summary>
        /// Returns a new, empty model rather than null when no row has the id; when rows come back,
        /// only the first one is converted. Errors here are not caught, so a bad Id value in the
        /// row reaches the caller.
        /// </summary>
        public static AlertAndEventItemModel GetAlertAndEventItemById(Guid id)
        {
            var itemDetail = new AlertAndEventItemModel();
            var alarmAndEventTables = AlarmAndEventInfoDAL.GetInfoById(id);
            if (alarmAndEventTables != null && alarmAndEventTables.Rows.Count > 0)
            {
                var infoModel = new AlarmAndEventDetailInfo();
                DataRowToInfo(infoModel, alarmAndEventTables.Rows[0]);
                itemDetail = ConvertAlarmAndEventInfoToItem(infoModel);
            }
            return itemDetail;
        }

        /// <summary>
        /// Appends one model per row to the caller's list, reading the DAL's cached table when it
        /// is set and otherwise querying with group id 0. An exception, such as a bad value in
        /// DataRowToInfo, ends the loop and is only logged, so models added before it stay in the
        /// list and the remaining rows are missing.
        /// </summary>
        public static void LoadAlertAndEventItems(List<AlertAndEventItemModel> itemList)
        {
            try
            {
                DataTable dataTable;
                if (AlarmAndEventInfoDAL.AlarmAndEventDataCache != null)
                {
                    dataTable = AlarmAndEventInfoDAL.AlarmAndEventDataCache;
                }
                else
                {
                    dataTable = AlarmAndEventInfoDAL.GetListByGroupId(0);
                }
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        var info = new AlarmAndEventDetailInfo();
                        DataRowToInfo(info, row);
                        // ConvertAlarmAndEventInfoToItem swallows its own errors, so a row that
                        // fails partway through conversion still adds a partly filled model here.
                        itemList.Add(ConvertAlarmAndEventInfoToItem(info));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("AlertAndEventItemModelHelper: Failed to load item details.", ex);
            }
        }

        #endregion

        #region Save data to database

        /// <summary>
        /// Converts every model and writes them all with one BulkUpdateInfo call; a null or empty
        /// list does nothing. Models whose conversion throws come back as null and are left out, so
        /// one bad item does not block the others. An error in the bulk update itself is only
        /// logged.
        /// </summary>
        public static void SaveAlertAndEventItems(List<AlertAndEventItemModel> itemList)
        {
            try
            {
                if (itemList?.Count > 0)
                {
                    var infoList = new List<AlarmAndEventDetailInfo>();
                    itemList.ForEach(item =>
                    {
                        // A null entry in the list is not skipped: ConvertAlarmAndEventItemToInfo
                        // returns a blank info for it, which is then added.
                        var info = ConvertAlarmAndEventItemToInfo(item);
                        if (info != null)
                        {
                            infoList.Add(info);
                        }
                    });
                    if (infoList.Count > 0)
                    {
                        AlarmAndEventInfoDAL.BulkUpdateInfo(infoList);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("AlertAndEventItemModelHelper: Failed to save item details.", ex);
            }
        }

        #endregion

        #region Update other struct's address replace case

        /// <summary>
        /// Writes a replaced address into the single item column it belongs to, working out the
        /// item id and column names from the location frames of the editor path. Frames[3] carries
        /// the item id and Frames[4] separates actions from trigger conditions. A path of 7 frames
        /// points at an action address, 8 at a condition's main address and 10 at a condition's A
        /// or B operand. Nothing is written unless the id, both column names and the address text
        /// are all non-empty.
        /// </summary>
        public static void ReplaceAlertAndEventItemAddress(IAddress addr, LocatingContext locatingContext)
        {
            try
            {
                //According to locatingContext and some address information, to decided which item to update address by addr
                var itemId = Guid.Empty;
                // GetAddressStr returns an empty string when the device or register of addr cannot
                // be resolved, and that blocks the update at the end.
                var addrStr = GetAddressStr(addr);
                var subAddress = addr.SubAddress;
                var mainFieldName = "";
                var subFieldName = "";

                // Seven frames: item id, the Actions branch, the action tab and whether the bit or
                // the word address was edited.
                if (locatingContext != null && locatingContext.Location?.Frames?.Count == 7)
                {
                    //MessageSystem Action Address,for example:FirstMessageSystem\Actions Guid.IdentityLocationFrame.BitAddress
                    var mainFrame = locatingContext.Location.Frames[3] as GuidIdentityLocationFrame;
                    var typeFrame = locatingContext.Location.Frames[4] as IdentityLocationFrame;
                    var tabFrame = locatingContext.Location.Frames[5] as TabItemLocationFrame;
                    var configFrame = locatingContext.Location.Frames[6] as IdentityLocationFrame;
                    // All four frames must have the expected types and Frames[4] must be the
                    // Actions entry; otherwise no column is chosen and nothing is written.
                    if (mainFrame != null && typeFrame != null && tabFrame != null && configFrame != null
                        && mainFrame.Id != Guid.Empty && typeFrame == AlertAndEventConfigLocationTable.Actions)
                    {
                        itemId = mainFrame.Id;
                        var tabPath = "";
                        // Tab and address kind combine into the column prefix: for example the
                        // after-action tab with a word address gives ConfirmWordMainAddress and
                        // ConfirmWordSubAddress.
                        if (tabFrame == AlertAndEventConfigLocationTable.BeforeAction)
                        {
                            tabPath = "Trigger";
                        }
                        else if (tabFrame == AlertAndEventConfigLocationTable.AfterAction)
                        {
                            tabPath = "Confirm";
                        }
                        else if (tabFrame == AlertAndEventConfigLocationTable.RestoreAction)
                        {
                            tabPath = "Recover";
                        }
                        if (configFrame == AlertAndEventConfigLocationTable.BitAddress)
                        {
                            tabPath += "Bit";
                        }
                        else
                        {
                            tabPath += "Word";
                        }
                        mainFieldName = tabPath + "MainAddress";
                        subFieldName = tabPath + "SubAddress";
                    }
                }
                else if ((locatingContext != null && locatingContext.Location?.Frames?.Count == 8)
                    || (locatingContext != null && locatingContext.Location?.Frames?.Count == 10))
                {
                    //For example:FirstMessageSystem\TriggerConditionCollection Guid.IdentityLocationFrame.GraphicsConditionSetting.WordCondition.ConditionA
                    var id = "";
                    // Frames[5] is the condition's position in TriggerConditionCollection; index
                    // 0, 1 and 2 give the prefixes First, Second and Third, matching the three
                    // condition column groups.
                    var mainFrame = locatingContext.Location.Frames[3] as GuidIdentityLocationFrame;
                    var typeFrame = locatingContext.Location.Frames[4] as IdentityLocationFrame;
                    var indexFrame = locatingContext.Location.Frames[5] as IndexLocationFrame;
                    var configFrame = locatingContext.Location.Frames[6] as IdentityLocationFrame;
                    // Besides the frame types, Frames[4] must be the trigger condition collection
                    // and Frames[6] the graphics condition setting.
                    if (mainFrame != null && typeFrame != null && typeFrame != null && indexFrame != null
                        && mainFrame.Id != Guid.Empty
                        && typeFrame == AlertAndEventConfigLocationTable.TriggerConditionCollection
                        && configFrame == GraphicsConditionLocationTable.GraphicsConditionSetting)
                    {
                        itemId = mainFrame.Id;

                        if (indexFrame.Index == 0)
                        {
                            id = "First";
                        }
                        else if (indexFrame.Index == 1)
                        {
                            id = "Second";
                        }
                        else if (indexFrame.Index == 2)
                        {
                            id = "Third";
                        }

                        // Eight frames target the condition's own address, so the columns are for
                        // example SecondConditionMainAddress and SecondConditionSubAddress.
                        if (locatingContext?.Location?.Frames?.Count == 8)
                        {
                            mainFieldName = id + "ConditionMainAddress";
                            subFieldName = id + "ConditionSubAddress";
                        }
                        else if (locatingContext?.Location?.Frames?.Count == 10)
                        {
                            // Ten frames target an operand: Frames[8] equal to NumberAValue picks
                            // A, anything else picks B. Operand columns have no MainAddress
                            // suffix, so index 1 with operand A gives SecondConditionA and
                            // SecondConditionASubAddress.
                            if (locatingContext.Location.Frames[8] as IdentityLocationFrame == WordConditionLocationTable.NumberAValue)
                            {
                                id += "ConditionA";
                                mainFieldName = id;
                                subFieldName = id + "SubAddress";
                            }
                            else
                            {
                                id += "ConditionB";
                                mainFieldName = id;
                                subFieldName = id + "SubAddress";
                            }
                        }
                    }
                }
                // The sub address is taken from addr unchanged; only the main column receives the
                // rebuilt '#' text.
                if (itemId != Guid.Empty && !string.IsNullOrEmpty(mainFieldName)
                    && !string.IsNullOrEmpty(subFieldName)
                    && !string.IsNullOrEmpty(addrStr))
                {
                    //Update infoModel's related value
                    AlarmAndEventInfoDAL.Update(itemId, mainFieldName, addrStr, subFieldName, subAddress);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("AlertAndEventItemModelHelper: Failed to replace item details address.", ex);
            }
        }
        #endregion

        #region Update itemDetail address stationNo replace by device changes

        /// <summary>
        /// Rewrites the station number inside every stored address of one device. A negative
        /// station number, an empty device id or an id that the device service does not list makes
        /// the call do nothing. Rows are matched by the device name before ':' in the device's full
        /// name, which is also the first '#' part written by GetAddressStr.
        /// </summary>
        public static void UpdateStationNo(int newStationNo, Guid deviceId)
        {
            try
            {
                if (newStationNo >= 0 && deviceId != Guid.Empty)
                {
                    var devCoreInfo = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().ToList().FirstOrDefault(d => d.Id == deviceId);
                    if (devCoreInfo != null)
                    {
                        string deviceName = devCoreInfo.Name.Split(':')[0];
                        //1.Get DB Tables
                        //2.Update all address by using DeviceName,RegisterName and replace stationNo
                        var dic = GetAlarmAndEventInfoAddrByDevice(new List<string> { deviceName }, AddrFieldList);
                        // dic maps each matching item id to its non-empty address columns.
                        if (dic?.Count > 0)
                        {
                            var newDic = new Dictionary<Guid, Dictionary<string, string>>();
                            foreach (var kv in dic)
                            {
                                var newAddrDic = new Dictionary<string, string>();
                                foreach (var item in kv.Value)
                                {
                                    if (!string.IsNullOrEmpty(item.Value))
                                    {
                                        // Only texts with at least four parts carry a station
                                        // number at index 2; shorter ones are left as they are.
                                        // Example: 'Dev#Reg#1#0#100' with newStationNo 3 becomes
                                        // 'Dev#Reg#3#0#100'.
                                        var dinfos = item.Value.Split('#');
                                        if (dinfos.Length > 3)
                                        {
                                            dinfos[2] = newStationNo.ToString();
                                            newAddrDic.Add(item.Key, string.Join("#", dinfos));
                                        }
                                    }
                                }
                                // Every item found is added, even when none of its columns
                                // qualified; its dictionary is then empty.
                                newDic.Add(kv.Key, newAddrDic);
                            }
                            AlarmAndEventInfoDAL.BulkUpdateAddrColumns(newDic);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("AlertAndEventItemModelHelper: Failed to update stationNo for item details address.", ex);
            }
        }

        /// <summary>
        /// Renames devices inside every stored address: keys of deviceAliasDic are old device names
        /// and values the new ones. A text's first '#' part is replaced only when it is exactly a
        /// key, so {Old → New} turns 'Old#Reg#0#0#5' into 'New#Reg#0#0#5'. A null or empty
        /// dictionary does nothing. Unlike most public methods here there is no try/catch, so
        /// errors from the DAL reach the caller.
        /// </summary>
        public static void UpdateDeviceAlias(Dictionary<string, string> deviceAliasDic)
        {
            if (deviceAliasDic != null && deviceAliasDic.Count > 0)
            {
                var oldNames = deviceAliasDic.Keys;

                //1.Get Db Tables
                //2.Use oldNames and FieldNames to get all update address info Dic<id,Dic<column,value>>
                //3.Update all address by using oldNames and replace it with newNames,if the same,no need to update
                var dic = GetAlarmAndEventInfoAddrByDevice(oldNames, AddrFieldList);
                if (dic?.Count > 0)
                {
                    var newDic = new Dictionary<Guid, Dictionary<string, string>>();
                    foreach (var kv in dic)
                    {
                        var newAddrDic = new Dictionary<string, string>();
                        foreach (var item in kv.Value)
                        {
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                var dinfos = item.Value.Split('#');
                                if (dinfos.Length > 0
                                    && deviceAliasDic.ContainsKey(dinfos[0]))
                                {
                                    dinfos[0] = deviceAliasDic[dinfos[0]];
                                    // Only rewritten columns go into the dictionary, so addresses
                                    // of other devices in the same row are not written back.
                                    newAddrDic.Add(item.Key, string.Join("#", dinfos));
                                }
                            }
                        }
                        newDic.Add(kv.Key, newAddrDic);
                    }
                    AlarmAndEventInfoDAL.BulkUpdateAddrColumns(newDic);
                }
            }
        }

        /// <summary>
        /// Reads the rows returned by GetListByDevice for the given device names and builds a map
        /// from item id to {column name → non-empty value} over fieldList. Null database values
        /// come back as DBNull, whose ToString is empty, so the emptiness check drops them. Each
        /// name in fieldList and 'Id' must exist in the returned table, since the DataRow indexer
        /// throws for an unknown column, and a repeated Id makes Add throw.
        /// </summary>
        private static Dictionary<Guid, Dictionary<string, string>> GetAlarmAndEventInfoAddrByDevice(IEnumerable<string> deviceNameList, List<string> fieldList)
        {
            var dic = new Dictionary<Guid, Dictionary<string, string>>();
            DataTable dt = AlarmAndEventInfoDAL.GetListByDevice(deviceNameList, fieldList);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    var addrDic = new Dictionary<string, string>();
                    fieldList.ForEach(field =>
                    {
                        var addrStr = row[field] != null ? row[field].ToString() : "";
                        if (!string.IsNullOrEmpty(addrStr))
                        {
                            addrDic.Add(field, addrStr);
                        }
                    });
                    var id = Guid.Parse(row["Id"].ToString());
                    dic.Add(id, addrDic);
                }
            }
            return dic;
        }
        #endregion

        #region Convert item model to info model

        //Convert AlarmAndEventAVItemModel as dbColumn Value
        private static AlarmAndEventDetailInfo ConvertAlarmAndEventItemToInfo(AlertAndEventItemModel itemModel)
        {
            // Starts from a blank info, so a null model returns that blank info rather than null.
            // When any setter below throws, the whole result becomes null and
            // SaveAlertAndEventItems leaves it out. Each setter fills its own group of columns.
            AlarmAndEventDetailInfo retInfo = new AlarmAndEventDetailInfo();
            if (itemModel != null)
            {
                try
                {
                    retInfo.Id = itemModel.Id;
                    retInfo.SN = itemModel.SN;
                    retInfo.GroupId = itemModel.GroupSerialId;
                    // Stored as the enum name; ConvertAlarmAndEventInfoToItem parses it back with
                    // Enum.Parse.
                    retInfo.UrgencyLevel = itemModel.UrgencyLevelType.ToString();
                    SetInfoLanguageText(itemModel, retInfo);
                    SetInfoTriggerCondition(itemModel, retInfo);
                    SetInfoVoice(itemModel, retInfo);
                    SetInfoAction(itemModel, retInfo);
                    SetInfoAudio(itemModel, retInfo);
                }
                catch (Exception)
                {
                    retInfo = null;
                }
            }
            return retInfo;
        }

        /// <summary>
        /// Fills the eight language slots A to H. With the text library, the texts come from
        /// TextLibService for the item's text id and status; otherwise they are the Value of each
        /// LableTextCollection entry. Slots beyond the number of texts, or every slot when the
        /// source is null, get empty strings.
        /// </summary>
        private static void SetInfoLanguageText(AlertAndEventItemModel itemModel, AlarmAndEventDetailInfo infoModel)
        {
            if (itemModel.UsingType == TextUsingType.TextLib)
            {
                var textLibraryTexts = HmiServices.ProjectService.CurrentProject.Services.TextLibService.GetLanguageTextsByTextItemGuid(itemModel.TextItemID, itemModel.TextItemStatusID)?.ToList();
                infoModel.LanguageTextA = textLibraryTexts != null && textLibraryTexts.Count > 0 ? textLibraryTexts[0] : string.Empty;
                infoModel.LanguageTextB = textLibraryTexts != null && textLibraryTexts.Count > 1 ? textLibraryTexts[1] : string.Empty;
                infoModel.LanguageTextC = textLibraryTexts != null && textLibraryTexts.Count > 2 ? textLibraryTexts[2] : string.Empty;
                infoModel.LanguageTextD = textLibraryTexts != null && textLibraryTexts.Count > 3 ? textLibraryTexts[3] : string.Empty;
                infoModel.LanguageTextE = textLibraryTexts != null && textLibraryTexts.Count > 4 ? textLibraryTexts[4] : string.Empty;
                infoModel.LanguageTextF = textLibraryTexts != null && textLibraryTexts.Count > 5 ? textLibraryTexts[5] : string.Empty;
                infoModel.LanguageTextG = textLibraryTexts != null && textLibraryTexts.Count > 6 ? textLibraryTexts[6] : string.Empty;
                infoModel.LanguageTextH = textLibraryTexts != null && textLibraryTexts.Count > 7 ? textLibraryTexts[7] : string.Empty;
            }
            else
            {
                // Entries are taken by list position, not by their Key.
                infoModel.LanguageTextA = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 0) ? itemModel.LableTextCollection[0].Value : string.Empty;
                infoModel.LanguageTextB = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 1) ? itemModel.LableTextCollection[1].Value : string.Empty;
                infoModel.LanguageTextC = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 2) ? itemModel.LableTextCollection[2].Value : string.Empty;
                infoModel.LanguageTextD = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 3) ? itemModel.LableTextCollection[3].Value : string.Empty;
                infoModel.LanguageTextE = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 4) ? itemModel.LableTextCollection[4].Value : string.Empty;
                infoModel.LanguageTextF = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 5) ? itemModel.LableTextCollection[5].Value : string.Empty;
                infoModel.LanguageTextG = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 6) ? itemModel.LableTextCollection[6].Value : string.Empty;
                infoModel.LanguageTextH = (itemModel.LableTextCollection != null && itemModel.LableTextCollection.Count > 7) ? itemModel.LableTextCollection[7].Value : string.Empty;
            }
        }

        /// <summary>
        /// Writes at most three conditions into the First, Second and Third column groups and stops
        /// at the first missing index; a fourth condition is not stored. The LogicType of the
        /// second and third conditions is saved as FirstCombineLogic and SecondCombineLogic.
        /// SetItemTriggerConditions reads a later group only when that combine text is non-empty,
        /// so these columns also mark how many conditions exist.
        /// </summary>
        private static void SetInfoTriggerCondition(AlertAndEventItemModel itemModel, AlarmAndEventDetailInfo infoModel)
        {
            for (int i = 0; i < 3; i++)
            {
                if (itemModel.TriggerConditionCollection.Count > i)
                {
                    var condition = itemModel.TriggerConditionCollection[i];
                    if (i == 0)
                    {
                        // Saved as the enum name, Bit or Word, which SetItemTriggerCondition
                        // parses back.
                        infoModel.FirstConditionAddressType = condition.ConditionModel.ToString();
                        infoModel.FirstDataType = GetConditionDataType(condition);
                        infoModel.FirstConditionLogic = GetConditionLogicStr(condition);
                        if (condition.ConditionModel == AddressType.Word)
                        {
                            // Operands are saved as text: a constant as its invariant-culture
                            // number and a variable as an address string. Their sub addresses are
                            // written only for variables.
                            infoModel.FirstConditionA = GetWordConditionMainAddressAStr(condition);
                            infoModel.FirstConditionB = GetWordConditionMainAddressBStr(condition);
                            if (condition.ConditionModel == AddressType.Word)
                            {
                                if (condition.ConditionValue.AValue.Type != NumberType.Constant)
                                {
                                    infoModel.FirstConditionASubAddress = condition.ConditionValue.AValue.Variable.SubAddress;
                                }
                                if (condition.ConditionValue.BValue.Type != NumberType.Constant)
                                {
                                    infoModel.FirstConditionBSubAddress = condition.ConditionValue.BValue.Variable.SubAddress;
                                }
                            }
                        }
                        infoModel.FirstConditionMainAddress = GetConditionAddressStr(condition);
                        // The condition's own sub address comes from whichever address info
                        // matches its kind.
                        infoModel.FirstConditionSubAddress = condition.ConditionModel == AddressType.Bit ? condition.BitAddressInfo.SubAddress : condition.WordAddressInfo.SubAddress;
                    }
                    else if (i == 1)
                    {
                        // The second condition's LogicType joins it to the first, hence the First
                        // prefix on the column.
                        infoModel.FirstCombineLogic = condition.LogicType.ToString();
                        infoModel.SecondConditionAddressType = condition.ConditionModel.ToString();
                        infoModel.SecondDataType = GetConditionDataType(condition);
                        infoModel.SecondConditionLogic = GetConditionLogicStr(condition);
                        if (condition.ConditionModel == AddressType.Word)
                        {
                            infoModel.SecondConditionA = GetWordConditionMainAddressAStr(condition);
                            infoModel.SecondConditionB = GetWordConditionMainAddressBStr(condition);
                            if (condition.ConditionModel == AddressType.Word)
                            {
                                if (condition.ConditionValue.AValue.Type != NumberType.Constant)
                                {
                                    infoModel.SecondConditionASubAddress = condition.ConditionValue.AValue.Variable.SubAddress;
                                }
                                if (condition.ConditionValue.BValue.Type != NumberType.Constant)
                                {
                                    infoModel.SecondConditionBSubAddress = condition.ConditionValue.BValue.Variable.SubAddress;
                                }
                            }
                        }
                        infoModel.SecondConditionMainAddress = GetConditionAddressStr(condition);
                        infoModel.SecondConditionSubAddress = condition.ConditionModel == AddressType.Bit ? condition.BitAddressInfo.SubAddress : condition.WordAddressInfo.SubAddress;
                    }
                    else if (i == 2)
                    {
                        infoModel.SecondCombineLogic = condition.LogicType.ToString();
                        infoModel.ThirdConditionAddressType = condition.ConditionModel.ToString();
                        infoModel.ThirdDataType = GetConditionDataType(condition);
                        infoModel.ThirdConditionLogic = GetConditionLogicStr(condition);
                        if (condition.ConditionModel == AddressType.Word)
                        {
                            infoModel.ThirdConditionA = GetWordConditionMainAddressAStr(condition);
                            infoModel.ThirdConditionB = GetWordConditionMainAddressBStr(condition);
                            if (condition.ConditionValue.AValue.Type != NumberType.Constant)
                            {
                                infoModel.ThirdConditionASubAddress = condition.ConditionValue.AValue.Variable.SubAddress;
                            }
                            if (condition.ConditionValue.BValue.Type != NumberType.Constant)
                            {
                                infoModel.ThirdConditionBSubAddress = condition.ConditionValue.BValue.Variable.SubAddress;
                            }
                        }
                        infoModel.ThirdConditionMainAddress = GetConditionAddressStr(condition);
                        infoModel.ThirdConditionSubAddress = condition.ConditionModel == AddressType.Bit ? condition.BitAddressInfo.SubAddress : condition.WordAddressInfo.SubAddress;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// IsOverTime is stored as the inverse of IsSustain; SetItemVoice inverts it back.
        /// </summary>
        private static void SetInfoVoice(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            infoModel.IsBuzzer = item.IsBuzzer;
            infoModel.IsOverTime = !item.IsSustain;
            infoModel.Duration = item.Duration;
        }

        private static void SetInfoAudio(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            infoModel.IsSong = item.IsSong;
            infoModel.AudioFileId = item.AudioFileId;
            infoModel.IsLoop = item.IsLoop;
        }

        /// <summary>
        /// Copies the trigger, confirm and recover actions into their column groups. For each
        /// action that is present, the flags, macro id and window id are always copied, but the bit
        /// and word address details only when that address is enabled, so disabled ones stay at the
        /// info's defaults. A word address's data type is saved as its DataTypeArray text.
        /// </summary>
        private static void SetInfoAction(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            var dataTypeArr = DataTypeArray;
            if (item.BeforeAction != null)
            {
                // Only the trigger action carries the close-window-on-restore flag.
                infoModel.CloseWindowWhenRestore = item.BeforeAction.IsCloseWindowWhenRestore;
                infoModel.TriggerUseMacro = item.BeforeAction.IsMacro;
                // Ids are saved as Guid text; SetItemAction parses them back with Guid.Parse only
                // when the matching flag is set.
                infoModel.TriggerMacro = item.BeforeAction.MacroID.ToString();
                infoModel.TriggerUsePopupWindow = item.BeforeAction.IsPopupWindow;
                infoModel.TriggerPopupWindow = item.BeforeAction.WindowId.ToString();
                infoModel.TriggerUseBitAddress = item.BeforeAction.IsBitAddr;
                if (item.BeforeAction.IsBitAddr)
                {
                    infoModel.TriggerBitMainAddress = GetAddressStr(item.BeforeAction.BitAddress);
                    infoModel.TriggerBitSubAddress = item.BeforeAction.BitAddress.SubAddress;
                    // BitValue is saved as its enum name for Enum.Parse on load.
                    infoModel.TriggerBitValue = item.BeforeAction.BitValue.ToString();
                }
                infoModel.TriggerUseWordAddress = item.BeforeAction.IsWordAddr;
                if (item.BeforeAction.IsWordAddr)
                {
                    infoModel.TriggerDataType = dataTypeArr[(int)item.BeforeAction.WordAddress.DataType];
                    infoModel.TriggerWordMainAddress = GetAddressStr(item.BeforeAction.WordAddress);
                    infoModel.TriggerWordSubAddress = item.BeforeAction.WordAddress.SubAddress;
                    infoModel.TriggerWordValue = item.BeforeAction.WordValue;
                }
            }

            if (item.AfterAction != null)
            {
                infoModel.ConfirmUseMacro = item.AfterAction.IsMacro;
                infoModel.ConfirmMacro = item.AfterAction.MacroID.ToString();
                infoModel.ConfirmUsePopupWindow = item.AfterAction.IsPopupWindow;
                infoModel.ConfirmPopupWindow = item.AfterAction.WindowId.ToString();
                infoModel.ConfirmUseBitAddress = item.AfterAction.IsBitAddr;
                if (item.AfterAction.IsBitAddr)
                {
                    infoModel.ConfirmBitMainAddress = GetAddressStr(item.AfterAction.BitAddress);
                    infoModel.ConfirmBitSubAddress = item.AfterAction.BitAddress.SubAddress;
                    infoModel.ConfirmBitValue = item.AfterAction.BitValue.ToString();
                }
                infoModel.ConfirmUseWordAddress = item.AfterAction.IsWordAddr;
                if (item.AfterAction.IsWordAddr)
                {
                    infoModel.ConfirmDataType = dataTypeArr[(int)item.AfterAction.WordAddress.DataType];
                    infoModel.ConfirmWordMainAddress = GetAddressStr(item.AfterAction.WordAddress);
                    infoModel.ConfirmWordSubAddress = item.AfterAction.WordAddress.SubAddress;
                    infoModel.ConfirmWordValue = item.AfterAction.WordValue;
                }
            }

            if (item.RestoreAction != null)
            {
                infoModel.RecoverUseMacro = item.RestoreAction.IsMacro;
                infoModel.RecoverMacro = item.RestoreAction.MacroID.ToString();
                infoModel.RecoverUsePopupWindow = item.RestoreAction.IsPopupWindow;
                infoModel.RecoverPopupWindow = item.RestoreAction.WindowId.ToString();
                infoModel.RecoverUseBitAddress = item.RestoreAction.IsBitAddr;
                if (item.RestoreAction.IsBitAddr)
                {
                    infoModel.RecoverBitMainAddress = GetAddressStr(item.RestoreAction.BitAddress);
                    infoModel.RecoverBitSubAddress = item.RestoreAction.BitAddress.SubAddress;
                    infoModel.RecoverBitValue = item.RestoreAction.BitValue.ToString();
                }
                infoModel.RecoverUseWordAddress = item.RestoreAction.IsWordAddr;
                if (item.RestoreAction.IsWordAddr)
                {
                    infoModel.RecoverDataType = dataTypeArr[(int)item.RestoreAction.WordAddress.DataType];
                    infoModel.RecoverWordMainAddress = GetAddressStr(item.RestoreAction.WordAddress);
                    infoModel.RecoverWordSubAddress = item.RestoreAction.WordAddress.SubAddress;
                    infoModel.RecoverWordValue = item.RestoreAction.WordValue;
                }
            }
        }

        /// <summary>
        /// Builds the logic text saved with a condition. A bit condition gives 'ON' or 'OFF'. A
        /// word condition gives the symbol of ComparatorA and, when a relationship is set, the
        /// relationship name and the symbol of ComparatorB, so Greater AND Less gives '&gt; AND
        /// &lt;'. StringToWordCondition and ValidWordConditionLogic read this format back.
        /// </summary>
        private static string GetConditionLogicStr(GraphicsConditionSettingModel condition)
        {
            if (condition.ConditionModel == AddressType.Bit)
            {
                return condition.IsConditionOn ? "ON" : "OFF";
            }
            var logicStr = ComparatorTypeToSymbol(condition.ConditionValue.ComparatorA);
            if (condition.ConditionValue.RelationshipAB != RelationshipType.None)
            {
                var logicStrB = ComparatorTypeToSymbol(condition.ConditionValue.ComparatorB);
                logicStr = logicStr + " " + condition.ConditionValue.RelationshipAB.ToString() + " " + logicStrB;
            }
            return logicStr;
        }

        /// <summary>
        /// Picks the bit or the word address info by condition kind and formats it with
        /// GetAddressStr.
        /// </summary>
        private static string GetConditionAddressStr(GraphicsConditionSettingModel condition)
        {
            if (condition.ConditionModel == AddressType.Bit)
            {
                return GetAddressStr(condition.BitAddressInfo);
            }
            return GetAddressStr(condition.WordAddressInfo);
        }

        /// <summary>
        /// Returns the DataTypeArray text for the data type of the condition's address, using the
        /// DataType value as the array index.
        /// </summary>
        private static string GetConditionDataType(GraphicsConditionSettingModel condition)
        {
            var dataTypeArr = DataTypeArray;
            int index;
            if (condition.ConditionModel == AddressType.Bit)
            {
                index = (int)condition.BitAddressInfo.DataType;
            }
            else
            {
                index = (int)condition.WordAddressInfo.DataType;
            }
            return dataTypeArr[index];
        }

        /// <summary>
        /// Text for operand A of a word condition: empty for a bit condition, otherwise the
        /// constant in invariant culture (always a '.' decimal point) or the variable's address
        /// text.
        /// </summary>
        private static string GetWordConditionMainAddressAStr(GraphicsConditionSettingModel condition)
        {
            if (condition.ConditionModel != AddressType.Word)
            {
                return string.Empty;
            }
            if (condition.ConditionValue.AValue.Type == NumberType.Constant)
            {
                return condition.ConditionValue.AValue.Constant.ToString(CultureInfo.InvariantCulture);
            }
            return GetAddressStr(condition.ConditionValue.AValue.Variable);
        }

        /// <summary>
        /// Same as for operand A, except that the text is also empty when no relationship joins A
        /// and B, since B then plays no part.
        /// </summary>
        private static string GetWordConditionMainAddressBStr(GraphicsConditionSettingModel condition)
        {
            if (condition.ConditionModel != AddressType.Word || condition.ConditionValue.RelationshipAB == RelationshipType.None)
            {
                return string.Empty;
            }
            if (condition.ConditionValue.BValue.Type == NumberType.Constant)
            {
                return condition.ConditionValue.BValue.Constant.ToString(CultureInfo.InvariantCulture);
            }
            return GetAddressStr(condition.ConditionValue.BValue.Variable);
        }

        /// <summary>
        /// Maps a comparator to the symbol saved in the logic text. LessOrEqual is written as
        /// '=&lt;', which ValidWordConditionLogic also accepts. An unlisted value gives an empty
        /// string, which ValidWordConditionLogic reads back as Equal.
        /// </summary>
        private static string ComparatorTypeToSymbol(ComparatorType type)
        {
            switch (type)
            {
                case ComparatorType.Equal:
                    return "==";
                case ComparatorType.Greater:
                    return ">";
                case ComparatorType.GreaterOrEqual:
                    return ">=";
                case ComparatorType.Less:
                    return "<";
                case ComparatorType.LessOrEqual:
                    return "=<";
                case ComparatorType.NotEqual:
                    return "!=";
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats an address as '#'-separated text from the device name before ':' and the
        /// register name. A label address reuses its stored Abbreviation with the first two parts
        /// replaced by the current names. A tag on a variable-tag device gives
        /// device#register#station#subIndex#tag#main, and anything else gives
        /// device#register#station#subIndex#main, such as 'Dev#Reg#1#0#100'. The result is empty
        /// for a null address, an unresolved device or register, or a label abbreviation with fewer
        /// than three parts.
        /// </summary>
        private static string GetAddressStr(IAddress address)
        {
            var addrStr = "";
            string deviceName, registerName;
            if (address != null && TryGetDeviceNameAndRegisterName(address.DeviceId, address.RegisterId, out deviceName, out registerName))
            {
                var isVariableTagDevice = false;
                // The tag form applies only when the device's PLC is a variable-tag device in the
                // tag library service; a device without a PLC id is treated as not being one.
                var plcId = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetPLCIdByDeviceId(address.DeviceId);
                if (plcId.HasValue)
                {
                    isVariableTagDevice = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value);
                }
                if (address.AddressLabelId != Guid.Empty)
                {
                    var parts = address.Abbreviation.Split('#');
                    if (parts.Length > 2)
                    {
                        parts[0] = deviceName;
                        parts[1] = registerName;
                        addrStr = string.Join("#", parts);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(address.TagName) && isVariableTagDevice)
                {
                    // Example: tag 'Temp' at main 100 gives 'Dev#Reg#1#0#Temp#100', which
                    // StringToAddress reads back through its six-part case.
                    addrStr = deviceName + "#" + registerName + "#" + address.StationNo.ToString() + "#" + address.SubAddressIndex.ToString() + "#" + address.TagName + "#" + address.MainAddress.ToString();
                }
                else
                {
                    addrStr = deviceName + "#" + registerName + "#" + address.StationNo.ToString() + "#" + address.SubAddressIndex.ToString() + "#" + address.MainAddress.ToString();
                }
            }
            return addrStr;
        }

        #endregion

        #region Convert info model to item model

        /// <summary>
        /// Rebuilds the text settings of the item. The item's UsingType turns None into Tag, and
        /// the switch, which reads info.UsingType, sends None to the default branch, so both treat
        /// None as Tag. Text library items keep only their ids; string-table items get the table
        /// name and either a constant string id or a string-id address; tag items get the eight
        /// language texts.
        /// </summary>
        private static void SetItemLanaguageTexts(AlertAndEventItemModel item, AlarmAndEventDetailInfo info)
        {
            item.UsingType = info.UsingType;
            if (item.UsingType == TextUsingType.None)
            {
                item.UsingType = TextUsingType.Tag;
            }
            switch (info.UsingType)
            {
                case TextUsingType.TextLib:
                    item.TextItemID = info.TextLibId;
                    item.TextItemStatusID = info.TextStatusId;
                    break;
                case TextUsingType.StringTable:
                    // The table is stored by id, but the model holds its name, looked up through
                    // StringTableDAL.
                    item.SelectedStringTableName = StringTableDAL.GetStringTableNameById(info.TableId);
                    item.StringIdType = info.StringIdType;
                    if (info.StringIdType == VariableType.Constant)
                    {
                        item.SelectedStringId = info.StringId;
                    }
                    else
                    {
                        // Offset settings are placed on the new address first; StringToAddress
                        // does not touch them, and it applies the reference flag and JSON index
                        // information itself.
                        item.SelectedStringIdAddress = new AddressModel() { UseOffset = info.StringIdAddressUseOffset, Offset = info.StringIdAddressOffset, IndexPosition = info.StringIdAddressIndexPosition };
                        StringToAddress(info.StringIdAddress, (AddressModel)item.SelectedStringIdAddress, AddressType.Word, 0, info.StringIdUseAddressReference, info.StringIdAddressIndexInformation);
                    }
                    break;
                case TextUsingType.Tag:
                default:
                    item.LableTextCollection = new List<LableTextModel>();
                    // Keys 1 to 8 follow slots A to H; SetInfoLanguageText reads the entries back
                    // by position.
                    item.LableTextCollection.Add(new LableTextModel() { Key = 1, Value = info.LanguageTextA });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 2, Value = info.LanguageTextB });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 3, Value = info.LanguageTextC });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 4, Value = info.LanguageTextD });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 5, Value = info.LanguageTextE });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 6, Value = info.LanguageTextF });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 7, Value = info.LanguageTextG });
                    item.LableTextCollection.Add(new LableTextModel() { Key = 8, Value = info.LanguageTextH });
                    break;
            }
            //if background color exists, set true
            if (!string.IsNullOrEmpty(info.BackgroundColor))
            {
                item.UseBackground = true;
                item.BackgroundColor = info.BackgroundColor;
            }
        }

        /// <summary>
        /// Rebuilds TriggerConditionCollection from scratch. The first condition is always read, so
        /// an empty or unknown FirstConditionAddressType makes Enum.Parse throw, which
        /// ConvertAlarmAndEventInfoToItem catches. The second and third are read only when
        /// FirstCombineLogic or SecondCombineLogic is non-empty, and that text becomes the new
        /// condition's LogicType. The first condition gets a null logic and keeps the model's
        /// default LogicType.
        /// </summary>
        private static void SetItemTriggerConditions(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            item.TriggerConditionCollection = new List<GraphicsConditionSettingModel>();
            SetItemTriggerCondition(item, infoModel.FirstConditionAddressType,
                infoModel.FirstDataType,
                infoModel.FirstConditionMainAddress,
                infoModel.FirstConditionSubAddress,
                infoModel.FirstConditionLogic,
                infoModel.FirstConditionA,
                infoModel.FirstConditionASubAddress,
                infoModel.FirstConditionB,
                infoModel.FirstConditionBSubAddress,
                logic: null,
                stateConditionType: infoModel.FirstConditionType,
                bitOffset: infoModel.FirstBitOffset,
                isNegativeLogic: infoModel.FirstIsNegativeLogic,
                useByteReference: infoModel.FirstUseByteReference,
                wordOffset: infoModel.FirstWordOffset);
            if (!string.IsNullOrEmpty(infoModel.FirstCombineLogic))
            {
                SetItemTriggerCondition(item, infoModel.SecondConditionAddressType,
                    infoModel.SecondDataType,
                    infoModel.SecondConditionMainAddress,
                    infoModel.SecondConditionSubAddress,
                    infoModel.SecondConditionLogic,
                    infoModel.SecondConditionA,
                    infoModel.SecondConditionASubAddress,
                    infoModel.SecondConditionB,
                    infoModel.SecondConditionBSubAddress,
                    logic: infoModel.FirstCombineLogic,
                    stateConditionType: infoModel.SecondConditionType,
                    bitOffset: infoModel.SecondBitOffset,
                    isNegativeLogic: infoModel.SecondIsNegativeLogic,
                    useByteReference: infoModel.SecondUseByteReference,
                    wordOffset: infoModel.SecondWordOffset);
            }
            if (!string.IsNullOrEmpty(infoModel.SecondCombineLogic))
            {
                SetItemTriggerCondition(item, infoModel.ThirdConditionAddressType,
                    infoModel.ThirdDataType,
                    infoModel.ThirdConditionMainAddress,
                    infoModel.ThirdConditionSubAddress,
                    infoModel.ThirdConditionLogic,
                    infoModel.ThirdConditionA,
                    infoModel.ThirdConditionASubAddress,
                    infoModel.ThirdConditionB,
                    infoModel.ThirdConditionBSubAddress,
                    logic: infoModel.SecondCombineLogic,
                    stateConditionType: infoModel.ThirdConditionType,
                    bitOffset: infoModel.ThirdBitOffset,
                    isNegativeLogic: infoModel.ThirdIsNegativeLogic,
                    useByteReference: infoModel.ThirdUseByteReference,
                    wordOffset: infoModel.ThirdWordOffset);
            }
        }

        /// <summary>
        /// Builds one condition from its stored columns and appends it; addrType must be an
        /// AddressType name. A word condition starts from Greater and Less, no relationship and
        /// constant operands of 1, and StringToWordCondition then overwrites these from the stored
        /// logic and operand texts. An empty logic text or an empty operand A throws.
        /// stateConditionType 'Bit' selects StateConditionType.Bit; any other text, or null,
        /// selects Range.
        /// </summary>
        private static void SetItemTriggerCondition(AlertAndEventItemModel item,
                                    string addrType,
                                    string dataType,
                                    string conditionMainAddress,
                                    uint conditionSubAddress,
                                    string conditionLogic,
                                    string conditionA,
                                    uint conditionASubAddress,
                                    string conditionB,
                                    uint conditionBSubAddress,
                                    string logic,
                                    string stateConditionType,
                                    int bitOffset,
                                    bool isNegativeLogic,
                                    bool useByteReference,
                                    int wordOffset)
        {
            var mainConditionModel = (AddressType)Enum.Parse(typeof(AddressType), addrType);
            GraphicsConditionSettingModel condition = new GraphicsConditionSettingModel();
            if (!string.IsNullOrEmpty(logic))
            {
                // logic is the combine text saved with the previous condition and must be a
                // LogicType name.
                condition.LogicType = (LogicType)Enum.Parse(typeof(LogicType), logic);
            }
            condition.ConditionModel = mainConditionModel;
            if (condition.ConditionModel == AddressType.Bit)
            {
                condition.BitAddressInfo = new AddressModel();
                condition.BitAddressInfo.NewSubAddressIndexType = NumberType.Constant;
                StringToAddress(conditionMainAddress, condition.BitAddressInfo, condition.ConditionModel, conditionSubAddress);
                // Exact, case-sensitive match with the 'ON' written by GetConditionLogicStr; any
                // other text, including 'OFF', means off.
                condition.IsConditionOn = conditionLogic.Equals("ON");
                condition.BitAddressInfo.UseTagByteReference = useByteReference;
                condition.BitAddressInfo.WordOffset = wordOffset;
            }
            else
            {
                condition.WordAddressInfo = new AddressModel();
                condition.WordAddressInfo.NewSubAddressIndexType = NumberType.Constant;
                // DataType must be set before StringToAddress, which derives WordCount from it.
                condition.WordAddressInfo.DataType = StringToDataType(dataType);
                StringToAddress(conditionMainAddress, condition.WordAddressInfo, condition.ConditionModel, conditionSubAddress);
                condition.ConditionValue = new WordConditionModel();
                condition.ConditionValue.ComparatorA = ComparatorType.Greater;
                condition.ConditionValue.ComparatorB = ComparatorType.Less;
                condition.ConditionValue.RelationshipAB = RelationshipType.None;
                condition.ConditionValue.AValue = new NumberModel();
                condition.ConditionValue.AValue.Enable = true;
                condition.ConditionValue.AValue.Type = NumberType.Constant;
                condition.ConditionValue.AValue.Constant = 1;
                condition.ConditionValue.BValue = new NumberModel();
                condition.ConditionValue.BValue.Enable = true;
                condition.ConditionValue.BValue.Type = NumberType.Constant;
                condition.ConditionValue.BValue.Constant = 1;
                if (stateConditionType != null)
                {
                    switch (stateConditionType)
                    {
                        case "Range":
                        default:
                            condition.StateConditionType = StateConditionType.Range;
                            break;
                        case "Bit":
                            condition.StateConditionType = StateConditionType.Bit;
                            break;
                    }
                }
                else
                {
                    condition.StateConditionType = StateConditionType.Range;
                }
                condition.BitOffset = bitOffset;
                condition.IsNegativeLogic = isNegativeLogic;
                StringToWordCondition(conditionLogic, conditionA, conditionASubAddress, conditionB, conditionBSubAddress, condition.ConditionValue);
                // A variable operand on a real device takes the condition's data type so both
                // sides compare as the same type. Example: with the condition set to 32-bit Signed
                // and operand A read as a Word address, A becomes 32-bit Signed and its WordCount
                // is recomputed by GetWordCount for a word-wide unit.
                if (condition.ConditionValue != null)
                {
                    if (condition.ConditionValue.AValue != null
                        && condition.ConditionValue.AValue.Type == NumberType.Variable
                        && condition.ConditionValue.AValue.Variable != null
                        && condition.ConditionValue.AValue.Variable.DeviceId != Guid.Empty
                        && condition.ConditionValue.AValue.Variable.DataType != condition.WordAddressInfo.DataType)
                    {
                        condition.ConditionValue.AValue.Variable.DataType = condition.WordAddressInfo.DataType;
                        if (condition.ConditionValue.AValue.Variable.AddressType == AddressType.Word)
                        {
                            condition.ConditionValue.AValue.Variable.WordCount = GetWordCount(AddressWidthType.Word, condition.ConditionValue.AValue.Variable.DataType);
                        }
                    }
                    if (condition.ConditionValue.BValue != null
                        && condition.ConditionValue.BValue.Type == NumberType.Variable
                        && condition.ConditionValue.BValue.Variable != null
                        && condition.ConditionValue.BValue.Variable.DeviceId != Guid.Empty
                        && condition.ConditionValue.BValue.Variable.DataType != condition.WordAddressInfo.DataType)
                    {
                        condition.ConditionValue.BValue.Variable.DataType = condition.WordAddressInfo.DataType;
                        if (condition.ConditionValue.BValue.Variable.AddressType == AddressType.Word)
                        {
                            condition.ConditionValue.BValue.Variable.WordCount = GetWordCount(AddressWidthType.Word, condition.ConditionValue.BValue.Variable.DataType);
                        }
                    }
                }
                condition.WordAddressInfo.UseTagByteReference = useByteReference;
                condition.WordAddressInfo.WordOffset = wordOffset;
            }
            item.TriggerConditionCollection.Add(condition);
        }

        #region Count needed wordCount by comparing from AddressWidth to DataType

        //Count needed wordCount
        public static int GetWordCount(AddressWidthType addrWidth, DataType dataType)
        {
            // Number of address units of width addrWidth needed to hold dataType, by integer
            // division. If the width counts 1 word and the type needs 2, the result is 2. If the
            // type needs fewer words than the width holds, the result is 1. A type of 3 words on a
            // 2-word width also gives 1, because the division truncates.
            var intCount = addrWidth.GetWordCount();
            var needCount = dataType.GetWordCount();
            if (needCount >= intCount)
            {
                return needCount / intCount;
            }
            return 1;
        }
        #endregion

        /// <summary>
        /// Inverse of SetInfoVoice: IsSustain is the negation of the stored IsOverTime.
        /// </summary>
        private static void SetItemVoice(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            item.IsBuzzer = infoModel.IsBuzzer;
            item.IsSustain = !infoModel.IsOverTime;
            item.Duration = infoModel.Duration;
        }

        private static void SetItemAudio(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            item.IsSong = infoModel.IsSong;
            item.AudioFileId = infoModel.AudioFileId;
            item.IsLoop = infoModel.IsLoop;
        }

        /// <summary>
        /// Always gives the item three non-null action models, but fills one only when its row
        /// enables at least one of macro, popup window, bit address, word address, print or email;
        /// otherwise it keeps the model's defaults. Only the trigger action reads
        /// CloseWindowWhenRestore. The flags are set before SetItemAction because that method
        /// decides from them which columns to parse.
        /// </summary>
        private static void SetItemActions(AlertAndEventItemModel item, AlarmAndEventDetailInfo infoModel)
        {
            item.BeforeAction = new AlertAndEventActionModel();
            item.AfterAction = new AlertAndEventActionModel();
            item.RestoreAction = new AlertAndEventActionModel();
            if (infoModel.TriggerUseMacro || infoModel.TriggerUsePopupWindow || infoModel.TriggerUseBitAddress || infoModel.TriggerUseWordAddress || infoModel.BeforeActionIsPrint || infoModel.BeforeActionIsTriggerEmail)
            {
                item.BeforeAction.IsCloseWindowWhenRestore = infoModel.CloseWindowWhenRestore;
                item.BeforeAction.IsMacro = infoModel.TriggerUseMacro;
                item.BeforeAction.IsPopupWindow = infoModel.TriggerUsePopupWindow;
                item.BeforeAction.IsBitAddr = infoModel.TriggerUseBitAddress;
                item.BeforeAction.IsWordAddr = infoModel.TriggerUseWordAddress;
                item.BeforeAction.IsPrint = infoModel.BeforeActionIsPrint;
                item.BeforeAction.IsTriggerEmail = infoModel.BeforeActionIsTriggerEmail;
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
                    infoModel.BeforeActionGroupSerialId,
                    infoModel.BeforeActionUseContentAsTitle,
                    infoModel.BeforeActionEmailTitle,
                    infoModel.BeforeActionEmailContent,
                    BitUseReference: infoModel.TriggerBitUseAddressReference,
                    BitInformation: infoModel.TriggerBitIndexInformation,
                    WordUseReference: infoModel.TriggerWordUseAddressReference,
                    WordInformation: infoModel.TriggerWordIndexInformation,
                    infoModel.TriggerBitUseOffset,
                    infoModel.TriggerBitOffset,
                    infoModel.TriggerWordUseOffset,
                    infoModel.TriggerWordOffset);
            }
            if (infoModel.ConfirmUseMacro || infoModel.ConfirmUsePopupWindow || infoModel.ConfirmUseBitAddress || infoModel.ConfirmUseWordAddress || infoModel.AfterActionIsPrint || infoModel.AfterActionIsTriggerEmail)
            {
                item.AfterAction.IsMacro = infoModel.ConfirmUseMacro;
                item.AfterAction.IsPopupWindow = infoModel.ConfirmUsePopupWindow;
                item.AfterAction.IsBitAddr = infoModel.ConfirmUseBitAddress;
                item.AfterAction.IsWordAddr = infoModel.ConfirmUseWordAddress;
                item.AfterAction.IsPrint = infoModel.AfterActionIsPrint;
                item.AfterAction.IsTriggerEmail = infoModel.AfterActionIsTriggerEmail;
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
                    infoModel.AfterActionGroupSerialId,
                    infoModel.AfterActionUseContentAsTitle,
                    infoModel.AfterActionEmailTitle,
                    infoModel.AfterActionEmailContent,
                    BitUseReference: infoModel.ConfirmBitUseAddressReference,
                    BitInformation: infoModel.ConfirmBitIndexInformation,
                    WordUseReference: infoModel.ConfirmWordUseAddressReference,
                    WordInformation: infoModel.ConfirmWordIndexInformation,
                    infoModel.ConfirmBitUseOffset,
                    infoModel.ConfirmBitOffset,
                    infoModel.ConfirmWordUseOffset,
                    infoModel.ConfirmWordOffset);
            }
            if (infoModel.RecoverUseMacro || infoModel.RecoverUsePopupWindow || infoModel.RecoverUseBitAddress || infoModel.RecoverUseWordAddress || infoModel.RestoreActionIsPrint || infoModel.RestoreActionIsTriggerEmail)
            {
                item.RestoreAction.IsMacro = infoModel.RecoverUseMacro;
                item.RestoreAction.IsPopupWindow = infoModel.RecoverUsePopupWindow;
                item.RestoreAction.IsBitAddr = infoModel.RecoverUseBitAddress;
                item.RestoreAction.IsWordAddr = infoModel.RecoverUseWordAddress;
                item.RestoreAction.IsPrint = infoModel.RestoreActionIsPrint;
                item.RestoreAction.IsTriggerEmail = infoModel.RestoreActionIsTriggerEmail;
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
                    infoModel.RestoreActionGroupSerialId,
                    infoModel.RestoreActionUseContentAsTitle,
                    infoModel.RestoreActionEmailTitle,
                    infoModel.RestoreActionEmailContent,
                    BitUseReference: infoModel.RecoverBitUseAddressReference,
                    BitInformation: infoModel.RecoverBitIndexInformation,
                    WordUseReference: infoModel.RecoverWordUseAddressReference,
                    WordInformation: infoModel.RecoverWordIndexInformation,
                    infoModel.RecoverBitUseOffset,
                    infoModel.RecoverBitOffset,
                    infoModel.RecoverWordUseOffset,
                    infoModel.RecoverWordOffset);
            }
        }

        /// <summary>
        /// Parses the stored action columns into actionModel for each part whose flag is already
        /// set. Macro and window ids must be valid Guid text and bitValue a SwitchType name, or
        /// Guid.Parse and Enum.Parse throw. Each address is parsed by StringToAddress first, which
        /// turns the reference off; the reference flag and the AddressReference loaded from the
        /// JSON index information come afterwards, then the offset settings. Email settings are
        /// copied only when the email flag is on.
        /// </summary>
        private static void SetItemAction(AlertAndEventActionModel actionModel,
        string macroId,
        string popupWindowId,
        string bitMainAddress,
        uint bitSubAddress,
        string bitValue,
        string dataType,
        string wordMainAddress,
        uint wordSubAddress,
        double wordValue, int groupSerialId, bool useContentAsTitle,
        string emailTitle, string emailContent, bool BitUseReference, string BitInformation, bool WordUseReference, string WordInformation, bool BitUseOffset, int BitOffset, bool WordUseOffset, int WordOffset)
        {
            if (actionModel.IsMacro)
            {
                actionModel.MacroID = Guid.Parse(macroId);
            }
            if (actionModel.IsPopupWindow)
            {
                actionModel.WindowId = Guid.Parse(popupWindowId);
            }
            if (actionModel.IsBitAddr)
            {
                actionModel.BitAddress = new AddressModel();
                actionModel.BitAddress.NewSubAddressIndexType = NumberType.Constant;
                StringToAddress(bitMainAddress, actionModel.BitAddress, AddressType.Bit, bitSubAddress);
                if (BitUseReference)
                {
                    actionModel.BitAddress.UseAddressReference = BitUseReference;
                    // The index information is the JSON of an AddressInfoDto, turned into an
                    // address model by AddressModel.Load.
                    actionModel.BitAddress.AddressReference = AddressModel.Load(JsonConvert.DeserializeObject<AddressInfoDto>(BitInformation));
                }
                actionModel.BitAddress.UseOffset = BitUseOffset;
                actionModel.BitAddress.Offset = BitOffset;
                actionModel.BitValue = (SwitchType)Enum.Parse(typeof(SwitchType), bitValue);
            }
            if (actionModel.IsWordAddr)
            {
                actionModel.WordAddress = new AddressModel();
                actionModel.WordAddress.NewSubAddressIndexType = NumberType.Constant;
                // DataType comes before StringToAddress for the same reason as in
                // SetItemTriggerCondition: WordCount is derived from it.
                actionModel.WordAddress.DataType = StringToDataType(dataType);
                StringToAddress(wordMainAddress, actionModel.WordAddress, AddressType.Word, wordSubAddress);
                if (WordUseReference)
                {
                    actionModel.WordAddress.UseAddressReference = WordUseReference;
                    actionModel.WordAddress.AddressReference = AddressModel.Load(JsonConvert.DeserializeObject<AddressInfoDto>(WordInformation));
                }
                actionModel.WordAddress.UseOffset = WordUseOffset;
                actionModel.WordAddress.Offset = WordOffset;
                actionModel.WordValue = wordValue;
            }
            if (actionModel.IsTriggerEmail)
            {
                actionModel.GroupSerialId = groupSerialId;
                actionModel.UseContentAsTitle = useContentAsTitle;
                actionModel.EmailTitle = emailTitle;
                actionModel.EmailContent = emailContent;
            }
        }

        /// <summary>
        /// Builds an item model from an info and returns null only for a null info. Id, SN and
        /// group are copied first, so when a later step throws, for example Enum.Parse on an empty
        /// UrgencyLevel, the catch returns a partly filled model instead of null.
        /// </summary>
        private static AlertAndEventItemModel ConvertAlarmAndEventInfoToItem(AlarmAndEventDetailInfo info)
        {
            AlertAndEventItemModel item = null;
            if (info != null)
            {
                try
                {
                    item = new AlertAndEventItemModel();
                    item.Id = info.Id;
                    item.SN = info.SN;
                    item.GroupSerialId = info.GroupId;
                    item.UrgencyLevelType = (UrgencyLevelType)Enum.Parse(typeof(UrgencyLevelType), info.UrgencyLevel);
                    SetItemLanaguageTexts(item, info);
                    SetItemTriggerConditions(item, info);
                    SetItemVoice(item, info);
                    SetItemActions(item, info);
                    SetItemAudio(item, info);
                    // Set last, so a failure in any earlier step leaves it at the model's default.
                    item.IsLanguageIndependent = info.IsLanguageIndependent;
                }
                catch (Exception)
                {
                    //Last resort processing. If Item Generate fail. do nothing to blank
                }
            }
            return item;
        }
        #endregion

        #region DataTable DataRow to InfoModel

        /// <summary>
        /// Copies every column of an alarm row into info by name; each listed column must exist in
        /// the table, or the DataRow indexer throws. Each read has a fallback of empty text, 0,
        /// false or Guid.Empty when the value compares equal to null. TextLibId, TextStatusId,
        /// TableId, StringIdType, StringId, AudioFileId and the three action group serial ids also
        /// treat empty text as that fallback before parsing.
        /// </summary>
        private static void DataRowToInfo(AlarmAndEventDetailInfo info, DataRow row)
        {
            // Id must be Guid text; Guid.Parse throws otherwise, and LoadAlertAndEventItems then
            // stops at this row.
            info.Id = Guid.Parse(row["Id"].ToString());
            info.SN = row["SN"] != null ? Convert.ToInt32(row["SN"]) : 0;
            info.LanguageTextA = row["LanguageTextA"] != null ? row["LanguageTextA"].ToString() : "";
            info.LanguageTextB = row["LanguageTextB"] != null ? row["LanguageTextB"].ToString() : "";
            info.LanguageTextC = row["LanguageTextC"] != null ? row["LanguageTextC"].ToString() : "";
            info.LanguageTextD = row["LanguageTextD"] != null ? row["LanguageTextD"].ToString() : "";
            info.LanguageTextE = row["LanguageTextE"] != null ? row["LanguageTextE"].ToString() : "";
            info.LanguageTextF = row["LanguageTextF"] != null ? row["LanguageTextF"].ToString() : "";
            info.LanguageTextG = row["LanguageTextG"] != null ? row["LanguageTextG"].ToString() : "";
            info.LanguageTextH = row["LanguageTextH"] != null ? row["LanguageTextH"].ToString() : "";
            info.GroupId = row["GroupId"] != null ? Convert.ToInt32(row["GroupId"]) : 0;
            info.UrgencyLevel = row["UrgencyLevel"] != null ? row["UrgencyLevel"].ToString() : "";
            info.FirstConditionAddressType = row["FirstConditionAddressType"] != null ? row["FirstConditionAddressType"].ToString() : "";
            info.FirstDataType = row["FirstDataType"] != null ? row["FirstDataType"].ToString() : "";
            info.FirstConditionMainAddress = row["FirstConditionMainAddress"] != null ? row["FirstConditionMainAddress"].ToString() : "";
            info.FirstConditionSubAddress = row["FirstConditionSubAddress"] != null ? Convert.ToUInt32(row["FirstConditionSubAddress"]) : 0;
            info.FirstConditionLogic = row["FirstConditionLogic"] != null ? row["FirstConditionLogic"].ToString() : "";
            info.FirstConditionA = row["FirstConditionA"] != null ? row["FirstConditionA"].ToString() : "";
            info.FirstConditionASubAddress = row["FirstConditionASubAddress"] != null ? Convert.ToUInt32(row["FirstConditionASubAddress"]) : 0;
            info.FirstConditionB = row["FirstConditionB"] != null ? row["FirstConditionB"].ToString() : "";
            info.FirstConditionBSubAddress = row["FirstConditionBSubAddress"] != null ? Convert.ToUInt32(row["FirstConditionBSubAddress"]) : 0;
            info.FirstCombineLogic = row["FirstCombineLogic"] != null ? row["FirstCombineLogic"].ToString() : "";
            info.SecondConditionAddressType = row["SecondConditionAddressType"] != null ? row["SecondConditionAddressType"].ToString() : "";
            info.SecondDataType = row["SecondDataType"] != null ? row["SecondDataType"].ToString() : "";
            info.SecondConditionMainAddress = row["SecondConditionMainAddress"] != null ? row["SecondConditionMainAddress"].ToString() : "";
            info.SecondConditionSubAddress = row["SecondConditionSubAddress"] != null ? Convert.ToUInt32(row["SecondConditionSubAddress"]) : 0;
            info.SecondConditionLogic = row["SecondConditionLogic"] != null ? row["SecondConditionLogic"].ToString() : "";
            info.SecondConditionA = row["SecondConditionA"] != null ? row["SecondConditionA"].ToString() : "";
            info.SecondConditionASubAddress = row["SecondConditionASubAddress"] != null ? Convert.ToUInt32(row["SecondConditionASubAddress"]) : 0;
            info.SecondConditionB = row["SecondConditionB"] != null ? row["SecondConditionB"].ToString() : "";
            info.SecondConditionBSubAddress = row["SecondConditionBSubAddress"] != null ? Convert.ToUInt32(row["SecondConditionBSubAddress"]) : 0;
            info.SecondCombineLogic = row["SecondCombineLogic"] != null ? row["SecondCombineLogic"].ToString() : "";
            info.ThirdConditionAddressType = row["ThirdConditionAddressType"] != null ? row["ThirdConditionAddressType"].ToString() : "";
            info.ThirdDataType = row["ThirdDataType"] != null ? row["ThirdDataType"].ToString() : "";
            info.ThirdConditionMainAddress = row["ThirdConditionMainAddress"] != null ? row["ThirdConditionMainAddress"].ToString() : "";
            info.ThirdConditionSubAddress = row["ThirdConditionSubAddress"] != null ? Convert.ToUInt32(row["ThirdConditionSubAddress"]) : 0;
            info.ThirdConditionLogic = row["ThirdConditionLogic"] != null ? row["ThirdConditionLogic"].ToString() : "";
            info.ThirdConditionA = row["ThirdConditionA"] != null ? row["ThirdConditionA"].ToString() : "";
            info.ThirdConditionASubAddress = row["ThirdConditionASubAddress"] != null ? Convert.ToUInt32(row["ThirdConditionASubAddress"]) : 0;
            info.ThirdConditionB = row["ThirdConditionB"] != null ? row["ThirdConditionB"].ToString() : "";
            info.ThirdConditionBSubAddress = row["ThirdConditionBSubAddress"] != null ? Convert.ToUInt32(row["ThirdConditionBSubAddress"]) : 0;
            info.IsBuzzer = row["IsBuzzer"] != null ? Convert.ToBoolean(row["IsBuzzer"]) : false;
            info.IsOverTime = row["IsOverTime"] != null ? Convert.ToBoolean(row["IsOverTime"]) : false;
            info.Duration = row["Duration"] != null ? Convert.ToInt32(row["Duration"]) : 0;
            info.TriggerUseMacro = row["TriggerUseMacro"] != null ? Convert.ToBoolean(row["TriggerUseMacro"]) : false;
            info.TriggerMacro = row["TriggerMacro"] != null ? row["TriggerMacro"].ToString() : "";
            info.TriggerUsePopupWindow = row["TriggerUsePopupWindow"] != null ? Convert.ToBoolean(row["TriggerUsePopupWindow"]) : false;
            info.TriggerPopupWindow = row["TriggerPopupWindow"] != null ? row["TriggerPopupWindow"].ToString() : "";
            info.TriggerUseBitAddress = row["TriggerUseBitAddress"] != null ? Convert.ToBoolean(row["TriggerUseBitAddress"]) : false;
            info.TriggerBitMainAddress = row["TriggerBitMainAddress"] != null ? row["TriggerBitMainAddress"].ToString() : "";
            info.TriggerBitSubAddress = row["TriggerBitSubAddress"] != null ? Convert.ToUInt32(row["TriggerBitSubAddress"]) : 0;
            info.TriggerBitValue = row["TriggerBitValue"] != null ? row["TriggerBitValue"].ToString() : "";
            info.TriggerUseWordAddress = row["TriggerUseWordAddress"] != null ? Convert.ToBoolean(row["TriggerUseWordAddress"]) : false;
            info.TriggerDataType = row["TriggerDataType"] != null ? row["TriggerDataType"].ToString() : "";
            info.TriggerWordMainAddress = row["TriggerWordMainAddress"] != null ? row["TriggerWordMainAddress"].ToString() : "";
            info.TriggerWordSubAddress = row["TriggerWordSubAddress"] != null ? Convert.ToUInt32(row["TriggerWordSubAddress"]) : 0;
            info.TriggerWordValue = row["TriggerWordValue"] != null ? Convert.ToDouble(row["TriggerWordValue"]) : 0;
            info.ConfirmUseMacro = row["ConfirmUseMacro"] != null ? Convert.ToBoolean(row["ConfirmUseMacro"]) : false;
            info.ConfirmMacro = row["ConfirmMacro"] != null ? row["ConfirmMacro"].ToString() : "";
            info.ConfirmUsePopupWindow = row["ConfirmUsePopupWindow"] != null ? Convert.ToBoolean(row["ConfirmUsePopupWindow"]) : false;
            info.ConfirmPopupWindow = row["ConfirmPopupWindow"] != null ? row["ConfirmPopupWindow"].ToString() : "";
            info.ConfirmUseBitAddress = row["ConfirmUseBitAddress"] != null ? Convert.ToBoolean(row["ConfirmUseBitAddress"]) : false;
            info.ConfirmBitMainAddress = row["ConfirmBitMainAddress"] != null ? row["ConfirmBitMainAddress"].ToString() : "";
            info.ConfirmBitSubAddress = row["ConfirmBitSubAddress"] != null ? Convert.ToUInt32(row["ConfirmBitSubAddress"]) : 0;
            info.ConfirmBitValue = row["ConfirmBitValue"] != null ? row["ConfirmBitValue"].ToString() : "";
            info.ConfirmUseWordAddress = row["ConfirmUseWordAddress"] != null ? Convert.ToBoolean(row["ConfirmUseWordAddress"]) : false;
            info.ConfirmDataType = row["ConfirmDataType"] != null ? row["ConfirmDataType"].ToString() : "";
            info.ConfirmWordMainAddress = row["ConfirmWordMainAddress"] != null ? row["ConfirmWordMainAddress"].ToString() : "";
            info.ConfirmWordSubAddress = row["ConfirmWordSubAddress"] != null ? Convert.ToUInt32(row["ConfirmWordSubAddress"]) : 0;
            info.ConfirmWordValue = row["ConfirmWordValue"] != null ? Convert.ToDouble(row["ConfirmWordValue"]) : 0;
            info.RecoverUseMacro = row["RecoverUseMacro"] != null ? Convert.ToBoolean(row["RecoverUseMacro"]) : false;
            info.RecoverMacro = row["RecoverMacro"] != null ? row["RecoverMacro"].ToString() : "";
            info.RecoverUsePopupWindow = row["RecoverUsePopupWindow"] != null ? Convert.ToBoolean(row["RecoverUsePopupWindow"]) : false;
            info.RecoverPopupWindow = row["RecoverPopupWindow"] != null ? row["RecoverPopupWindow"].ToString() : "";
            info.RecoverUseBitAddress = row["RecoverUseBitAddress"] != null ? Convert.ToBoolean(row["RecoverUseBitAddress"]) : false;
            info.RecoverBitMainAddress = row["RecoverBitMainAddress"] != null ? row["RecoverBitMainAddress"].ToString() : "";
            info.RecoverBitSubAddress = row["RecoverBitSubAddress"] != null ? Convert.ToUInt32(row["RecoverBitSubAddress"]) : 0;
            info.RecoverBitValue = row["RecoverBitValue"] != null ? row["RecoverBitValue"].ToString() : "";
            info.RecoverUseWordAddress = row["RecoverUseWordAddress"] != null ? Convert.ToBoolean(row["RecoverUseWordAddress"]) : false;
            info.RecoverDataType = row["RecoverDataType"] != null ? row["RecoverDataType"].ToString() : "";
            info.RecoverWordMainAddress = row["RecoverWordMainAddress"] != null ? row["RecoverWordMainAddress"].ToString() : "";
            info.RecoverWordSubAddress = row["RecoverWordSubAddress"] != null ? Convert.ToUInt32(row["RecoverWordSubAddress"]) : 0;
            info.RecoverWordValue = row["RecoverWordValue"] != null ? Convert.ToDouble(row["RecoverWordValue"]) : 0;
            // A missing text-using type falls back to Tag; otherwise the stored text must be a
            // TextUsingType name.
            info.UsingType = row["TextUsingType"] == null ? TextUsingType.Tag : ((TextUsingType)Enum.Parse(typeof(TextUsingType), row["TextUsingType"].ToString()));
            info.TextLibId = row["TextLibId"] == null || string.Empty.Equals(row["TextLibId"].ToString()) ? Guid.Empty : new Guid(row["TextLibId"].ToString());
            info.TextStatusId = row["TextStatusId"] == null || string.Empty.Equals(row["TextStatusId"].ToString()) ? 0 : int.Parse(row["TextStatusId"].ToString());
            info.TableId = row["TableId"] == null || string.Empty.Equals(row["TableId"].ToString()) ? 0 : int.Parse(row["TableId"].ToString());
            // An empty StringIdType means a constant string id.
            info.StringIdType = row["StringIdType"] == null || string.Empty.Equals(row["StringIdType"].ToString()) ? VariableType.Constant : (VariableType)Enum.Parse(typeof(VariableType), row["StringIdType"].ToString());
            info.StringId = row["StringId"] == null || string.Empty.Equals(row["StringId"].ToString()) ? 0 : int.Parse(row["StringId"].ToString());
            // StringIdAddress and BackgroundColor can stay null; SetItemLanaguageTexts treats an
            // empty color as no background.
            info.StringIdAddress = row["StringIdAddress"]?.ToString();
            info.BackgroundColor = row["BackgroundColor"]?.ToString();
            info.BeforeActionIsPrint = row["BeforeActionIsPrint"] != null ? Convert.ToBoolean(row["BeforeActionIsPrint"]) : false;
            info.BeforeActionIsTriggerEmail = row["BeforeActionIsTriggerEmail"] != null ? Convert.ToBoolean(row["BeforeActionIsTriggerEmail"]) : false;
            info.BeforeActionGroupSerialId = row["BeforeActionGroupSerialId"] == null || string.Empty.Equals(row["BeforeActionGroupSerialId"].ToString()) ? 0 : int.Parse(row["BeforeActionGroupSerialId"].ToString());
            info.BeforeActionUseContentAsTitle = row["BeforeActionUseContentAsTitle"] != null ? Convert.ToBoolean(row["BeforeActionUseContentAsTitle"]) : false;
            info.BeforeActionEmailTitle = row["BeforeActionEmailTitle"] != null ? row["BeforeActionEmailTitle"].ToString() : "";
            info.BeforeActionEmailContent = row["BeforeActionEmailContent"] != null ? row["BeforeActionEmailContent"].ToString() : "";
            info.AfterActionIsPrint = row["AfterActionIsPrint"] != null ? Convert.ToBoolean(row["AfterActionIsPrint"]) : false;
            info.AfterActionIsTriggerEmail = row["AfterActionIsTriggerEmail"] != null ? Convert.ToBoolean(row["AfterActionIsTriggerEmail"]) : false;
            info.AfterActionGroupSerialId = row["AfterActionGroupSerialId"] == null || string.Empty.Equals(row["AfterActionGroupSerialId"].ToString()) ? 0 : int.Parse(row["AfterActionGroupSerialId"].ToString());
            info.AfterActionUseContentAsTitle = row["AfterActionUseContentAsTitle"] != null ? Convert.ToBoolean(row["AfterActionUseContentAsTitle"]) : false;
            info.AfterActionEmailTitle = row["AfterActionEmailTitle"] != null ? row["AfterActionEmailTitle"].ToString() : "";
            info.AfterActionEmailContent = row["AfterActionEmailContent"] != null ? row["AfterActionEmailContent"].ToString() : "";
            info.RestoreActionIsPrint = row["RestoreActionIsPrint"] != null ? Convert.ToBoolean(row["RestoreActionIsPrint"]) : false;
            info.RestoreActionIsTriggerEmail = row["RestoreActionIsTriggerEmail"] != null ? Convert.ToBoolean(row["RestoreActionIsTriggerEmail"]) : false;
            info.RestoreActionGroupSerialId = row["RestoreActionGroupSerialId"] == null || string.Empty.Equals(row["RestoreActionGroupSerialId"].ToString()) ? 0 : int.Parse(row["RestoreActionGroupSerialId"].ToString());
            info.RestoreActionUseContentAsTitle = row["RestoreActionUseContentAsTitle"] != null ? Convert.ToBoolean(row["RestoreActionUseContentAsTitle"]) : false;
            info.RestoreActionEmailTitle = row["RestoreActionEmailTitle"] != null ? row["RestoreActionEmailTitle"].ToString() : "";
            info.RestoreActionEmailContent = row["RestoreActionEmailContent"] != null ? row["RestoreActionEmailContent"].ToString() : "";
            info.CloseWindowWhenRestore = row["CloseWindowWhenRestore"] != null ? Convert.ToBoolean(row["CloseWindowWhenRestore"]) : false;
            info.IsSong = row["IsSong"] != null ? Convert.ToBoolean(row["IsSong"]) : false;
            info.AudioFileId = row["AudioFileId"] == null || string.Empty.Equals(row["AudioFileId"].ToString()) ? Guid.Empty : new Guid(row["AudioFileId"].ToString());
            info.IsLoop = row["IsLoop"] != null ? Convert.ToBoolean(row["IsLoop"]) : false;
            info.FirstUseAddressReference = row["FirstUseAddressReference"] != null ? Convert.ToBoolean(row["FirstUseAddressReference"]) : false;
            info.FirstIndexInformation = row["FirstIndexInformation"] != null ? row["FirstIndexInformation"].ToString() : "";
            info.SecondUseAddressReference = row["SecondUseAddressReference"] != null ? Convert.ToBoolean(row["SecondUseAddressReference"]) : false;
            info.SecondIndexInformation = row["SecondIndexInformation"] != null ? row["SecondIndexInformation"].ToString() : "";
            info.ThirdUseAddressReference = row["ThirdUseAddressReference"] != null ? Convert.ToBoolean(row["ThirdUseAddressReference"]) : false;
            info.ThirdIndexInformation = row["ThirdIndexInformation"] != null ? row["ThirdIndexInformation"].ToString() : "";
            info.TriggerBitUseAddressReference = row["TriggerBitUseAddressReference"] != null ? Convert.ToBoolean(row["TriggerBitUseAddressReference"]) : false;
            info.TriggerBitIndexInformation = row["TriggerBitIndexInformation"] != null ? row["TriggerBitIndexInformation"].ToString() : "";
            info.ConfirmBitUseAddressReference = row["ConfirmBitUseAddressReference"] != null ? Convert.ToBoolean(row["ConfirmBitUseAddressReference"]) : false;
            info.ConfirmBitIndexInformation = row["ConfirmBitIndexInformation"] != null ? row["ConfirmBitIndexInformation"].ToString() : "";
            info.RecoverBitUseAddressReference = row["RecoverBitUseAddressReference"] != null ? Convert.ToBoolean(row["RecoverBitUseAddressReference"]) : false;
            info.RecoverBitIndexInformation = row["RecoverBitIndexInformation"] != null ? row["RecoverBitIndexInformation"].ToString() : "";
            info.TriggerWordUseAddressReference = row["TriggerWordUseAddressReference"] != null ? Convert.ToBoolean(row["TriggerWordUseAddressReference"]) : false;
            info.TriggerWordIndexInformation = row["TriggerWordIndexInformation"] != null ? row["TriggerWordIndexInformation"].ToString() : "";
            info.ConfirmWordUseAddressReference = row["ConfirmWordUseAddressReference"] != null ? Convert.ToBoolean(row["ConfirmWordUseAddressReference"]) : false;
            info.ConfirmWordIndexInformation = row["ConfirmWordIndexInformation"] != null ? row["ConfirmWordIndexInformation"].ToString() : "";
            info.RecoverWordUseAddressReference = row["RecoverWordUseAddressReference"] != null ? Convert.ToBoolean(row["RecoverWordUseAddressReference"]) : false;
            info.RecoverWordIndexInformation = row["RecoverWordIndexInformation"] != null ? row["RecoverWordIndexInformation"].ToString() : "";
            info.TriggerBitUseOffset = row["TriggerBitUseOffset"] != null ? Convert.ToBoolean(row["TriggerBitUseOffset"]) : false;
            info.TriggerBitOffset = row["TriggerBitOffset"] != null ? Convert.ToInt32(row["TriggerBitOffset"]) : 0;
            info.TriggerWordUseOffset = row["TriggerWordUseOffset"] != null ? Convert.ToBoolean(row["TriggerWordUseOffset"]) : false;
            info.TriggerWordOffset = row["TriggerWordOffset"] != null ? Convert.ToInt32(row["TriggerWordOffset"]) : 0;
            info.ConfirmBitUseOffset = row["ConfirmBitUseOffset"] != null ? Convert.ToBoolean(row["ConfirmBitUseOffset"]) : false;
            info.ConfirmBitOffset = row["ConfirmBitOffset"] != null ? Convert.ToInt32(row["ConfirmBitOffset"]) : 0;
            info.ConfirmWordUseOffset = row["ConfirmWordUseOffset"] != null ? Convert.ToBoolean(row["ConfirmWordUseOffset"]) : false;
            info.ConfirmWordOffset = row["ConfirmWordOffset"] != null ? Convert.ToInt32(row["ConfirmWordOffset"]) : 0;
            info.RecoverBitUseOffset = row["RecoverBitUseOffset"] != null ? Convert.ToBoolean(row["RecoverBitUseOffset"]) : false;
            info.RecoverBitOffset = row["RecoverBitOffset"] != null ? Convert.ToInt32(row["RecoverBitOffset"]) : 0;
            info.RecoverWordUseOffset = row["RecoverWordUseOffset"] != null ? Convert.ToBoolean(row["RecoverWordUseOffset"]) : false;
            info.RecoverWordOffset = row["RecoverWordOffset"] != null ? Convert.ToInt32(row["RecoverWordOffset"]) : 0;
            info.FirstUseOffset = row["FirstUseOffset"] != null ? Convert.ToBoolean(row["FirstUseOffset"]) : false;
            info.FirstOffset = row["FirstOffset"] != null ? Convert.ToInt32(row["FirstOffset"]) : 0;
            info.SecondUseOffset = row["SecondUseOffset"] != null ? Convert.ToBoolean(row["SecondUseOffset"]) : false;
            info.SecondOffset = row["SecondOffset"] != null ? Convert.ToInt32(row["SecondOffset"]) : 0;
            info.ThirdUseOffset = row["ThirdUseOffset"] != null ? Convert.ToBoolean(row["ThirdUseOffset"]) : false;
            info.ThirdOffset = row["ThirdOffset"] != null ? Convert.ToInt32(row["ThirdOffset"]) : 0;
            info.StringIdUseAddressReference = row["StringIdUseAddressReference"] != null ? Convert.ToBoolean(row["StringIdUseAddressReference"]) : false;
            info.StringIdAddressIndexInformation = row["StringIdAddressIndexInformation"] != null ? row["StringIdAddressIndexInformation"].ToString() : string.Empty;
            info.StringIdAddressUseOffset = row["StringIdAddressUseOffset"] != null ? Convert.ToBoolean(row["StringIdAddressUseOffset"]) : false;
            info.StringIdAddressOffset = row["StringIdAddressOffset"] != null ? Convert.ToInt32(row["StringIdAddressOffset"]) : 0;
            info.StringIdAddressIndexPosition = row["StringIdAddressIndexPosition"] != null ? Convert.ToInt32(row["StringIdAddressIndexPosition"]) : 0;
            info.IsLanguageIndependent = row["IsLanguageIndependent"] != null ? Convert.ToBoolean(row["IsLanguageIndependent"]) : false;
            info.FirstConditionType = row["FirstConditionType"] != null ? row["FirstConditionType"].ToString() : string.Empty;
            info.FirstBitOffset = row["FirstBitOffset"] != null ? Convert.ToInt32(row["FirstBitOffset"]) : 0;
            info.FirstIsNegativeLogic = row["FirstIsNegativeLogic"] != null ? Convert.ToBoolean(row["FirstIsNegativeLogic"]) : false;
            info.SecondConditionType = row["SecondConditionType"] != null ? row["SecondConditionType"].ToString() : string.Empty;
            info.SecondBitOffset = row["SecondBitOffset"] != null ? Convert.ToInt32(row["SecondBitOffset"]) : 0;
            info.SecondIsNegativeLogic = row["SecondIsNegativeLogic"] != null ? Convert.ToBoolean(row["SecondIsNegativeLogic"]) : false;
            info.ThirdConditionType = row["ThirdConditionType"] != null ? row["ThirdConditionType"].ToString() : string.Empty;
            info.ThirdBitOffset = row["ThirdBitOffset"] != null ? Convert.ToInt32(row["ThirdBitOffset"]) : 0;
            info.ThirdIsNegativeLogic = row["ThirdIsNegativeLogic"] != null ? Convert.ToBoolean(row["ThirdIsNegativeLogic"]) : false;
            info.FirstUseByteReference = row["FirstUseByteReference"] != null ? Convert.ToBoolean(row["FirstUseByteReference"]) : false;
            info.FirstWordOffset = row["FirstWordOffset"] != null ? Convert.ToInt32(row["FirstWordOffset"]) : 0;
            info.SecondUseByteReference = row["SecondUseByteReference"] != null ? Convert.ToBoolean(row["SecondUseByteReference"]) : false;
            info.SecondWordOffset = row["SecondWordOffset"] != null ? Convert.ToInt32(row["SecondWordOffset"]) : 0;
            info.ThirdUseByteReference = row["ThirdUseByteReference"] != null ? Convert.ToBoolean(row["ThirdUseByteReference"]) : false;
            info.ThirdWordOffset = row["ThirdWordOffset"] != null ? Convert.ToInt32(row["ThirdWordOffset"]) : 0;
        }
        #endregion

        #region Convert other type to other type method

        #region Convert other type to dataType

        /// <summary>
        /// Turns a DataTypeArray text back into DataType by its position. Text not in the array,
        /// including empty text, gives UInt16.
        /// </summary>
        private static DataType StringToDataType(string strInput)
        {
            if (DataTypeArray.Contains(strInput))
            {
                return (DataType)DataTypeArray.IndexOf(p => p == strInput);
            }
            return DataType.UInt16;
        }
        #endregion

        #region Convert string address to address

        /// <summary>
        /// Parses a '#'-separated address into address, the inverse of GetAddressStr. Part 0 is the
        /// device name and part 1 the register name. Three parts hold main[.sub]; four hold
        /// station, then main[.sub]; five hold station, sub-address index and main; six or seven
        /// hold station, sub-address index, a label or tag name, and main. With fewer than three
        /// parts only AddressType is set. WordCount follows the DataType already on address, so
        /// callers set DataType first.
        /// </summary>
        private static void StringToAddress(string addrStr, AddressModel address, AddressType addressType, uint subAddr, bool useReference = false, string information = null)
        {
            address.AddressType = addressType;
            var ds = addrStr.ToString().Split('#');
            if (ds.Length < 3)
            {
                return;
            }
            Guid deviceId;
            // An unknown device name leaves deviceId as Guid.Empty and address.DeviceId as it was.
            if (TryGetDeviceIdByDeviceAlias(ds[0], out deviceId))
            {
                address.DeviceId = deviceId;
            }
            uint registerId;
            bool isUseWordResgisterAsBit;
            // TryGetRegisterId reads deviceServiceObj, which TryGetDeviceIdByDeviceAlias has just
            // set if needed. An unknown register name gives RegisterId 0.
            TryGetRegisterId(deviceId, ds[1], addressType, out registerId, out isUseWordResgisterAsBit);

            //For BitAddress,if isUseWordResgisterAsBit,it means this bit address is constructed by WordResgister,UseByteReference should be true
            if (isUseWordResgisterAsBit)
            {
                address.UseByteReference = true;
            }
            // UseAddressReference is always overwritten here, so a caller that needs a reference
            // sets it after this call.
            address.UseAddressReference = useReference;
            if (!string.IsNullOrEmpty(information))
            {
                address.AddressReference = AddressModel.Load(JsonConvert.DeserializeObject<AddressInfoDto>(information));
            }
            address.RegisterId = registerId;
            switch (ds.Length)
            {
                // Example: 'Dev#Reg#100.3' gives main 100 and sub 3; for this form and the
                // four-part one the sub address comes from the text, not from subAddr.
                case 3:
                    SetMainSubAddress(ds[2], address);
                    break;
                case 4:
                    SetMainSubAddress(ds[3], address);
                    address.StationNo = Convert.ToInt32(ds[2]);
                    break;
                // Example: 'Dev#Reg#2#0#100' gives station 2, sub-address index 0 and main 100,
                // with SubAddress taken from subAddr.
                case 5:
                    address.MainAddress = Convert.ToUInt32(ds[4]);
                    address.StationNo = Convert.ToInt32(ds[2]);
                    address.SubAddressIndex = Convert.ToUInt32(ds[3]);
                    address.SubAddress = subAddr;
                    break;
                // Part 4 is first looked up as an address label of the device and otherwise taken
                // as a tag name. Example: 'Dev#Reg#2#0#Temp#100' gives station 2, index 0, main
                // 100 and 'Temp' as label or tag.
                case 6:
                case 7:
                    address.StationNo = Convert.ToInt32(ds[2]);
                    address.SubAddressIndex = Convert.ToUInt32(ds[3]);
                    address.MainAddress = Convert.ToUInt32(ds[5]);
                    if (addressLabelServiceObj == null)
                    {
                        addressLabelServiceObj = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
                    }
                    var addrLabelid = addressLabelServiceObj.GetAddressLabelIdByDeviceIdAndLableName(address.DeviceId, ds[4]);
                    if (addrLabelid != null && addrLabelid.Value != Guid.Empty)
                    {
                        address.AddressLabelId = addrLabelid.Value;
                        address.IsLabelAddress = true;
                    }
                    else
                    {
                        //PLC variable
                        address.TagName = ds[4];
                        address.SubAddress = subAddr;
                    }
                    break;
            }
            // The full input text is kept as Abbreviation, which GetAddressStr reuses for label
            // addresses when saving.
            address.Abbreviation = addrStr;
            address.WordCount = address.DataType.GetWordCount();
        }
        #endregion

        #region String to compare

        /// <summary>
        /// Reads a saved logic text into wordCondition. Text containing 'AND' (checked before 'OR')
        /// is split around that word ignoring case, each side is trimmed and mapped to a
        /// comparator, and both operands are parsed. Any other text is a single comparator with
        /// operand A only, so B and RelationshipAB keep what the caller preset. Empty text throws
        /// InvalidCastException.
        /// </summary>
        private static void StringToWordCondition(string conditionLogic, string conditionA, uint conditionASubAddress, string conditionB, uint conditionBSubAddress, WordConditionModel wordCondition)
        {
            if (string.IsNullOrEmpty(conditionLogic))
            {
                throw (new InvalidCastException("转换失败"));
            }
            else if (conditionLogic.Contains(RelationshipType.AND.ToString()))
            {
                // Example: '>= AND <' splits into '>= ' and ' <', trimmed to '>=' and '<', giving
                // GreaterOrEqual and Less.
                string[] tempArr = Regex.Split(conditionLogic, RelationshipType.AND.ToString(), RegexOptions.IgnoreCase);
                wordCondition.ComparatorA = ValidWordConditionLogic(tempArr[0].Trim());
                wordCondition.ComparatorB = ValidWordConditionLogic(tempArr[1].Trim());
                wordCondition.RelationshipAB = RelationshipType.AND;
                StringToVariable(conditionA, conditionASubAddress, wordCondition.AValue);
                StringToVariable(conditionB, conditionBSubAddress, wordCondition.BValue);
            }
            else if (conditionLogic.Contains(RelationshipType.OR.ToString()))
            {
                string[] tempArr = Regex.Split(conditionLogic, RelationshipType.OR.ToString(), RegexOptions.IgnoreCase);
                wordCondition.ComparatorA = ValidWordConditionLogic(tempArr[0].Trim());
                wordCondition.ComparatorB = ValidWordConditionLogic(tempArr[1].Trim());
                wordCondition.RelationshipAB = RelationshipType.OR;
                StringToVariable(conditionA, conditionASubAddress, wordCondition.AValue);
                StringToVariable(conditionB, conditionBSubAddress, wordCondition.BValue);
            }
            else
            {
                wordCondition.ComparatorA = ValidWordConditionLogic(conditionLogic);
                StringToVariable(conditionA, conditionASubAddress, wordCondition.AValue);
            }
        }

        /// <summary>
        /// Text without '#' is a constant and must parse as a double in the invariant culture. Text
        /// with '#' is read as a word address.
        /// </summary>
        private static void StringToVariable(string conditionValue, uint conditionSubAddress, NumberModel info)
        {
            if (string.IsNullOrEmpty(conditionValue))
            {
                throw (new InvalidCastException("转换失败"));
            }
            else if (!conditionValue.Contains("#"))
            {
                info.Type = NumberType.Constant;
                info.Constant = Convert.ToDouble(conditionValue, CultureInfo.InvariantCulture);
            }
            else
            {
                // The operand's DataType is left at the AddressModel default here;
                // SetItemTriggerCondition then aligns it with the condition's data type when the
                // operand has a device.
                info.Type = NumberType.Variable;
                info.Variable = new AddressModel();
                StringToAddress(conditionValue, info.Variable, AddressType.Word, conditionSubAddress);
            }
        }
        #endregion

        #region DeviceName convert to deviceId, RegisterName convert to RegisterId
        /// <summary>
        /// Address label service used by the six- and seven-part address form. Like the two members
        /// below, it is set on first use from the project current at that time and is not reset
        /// anywhere in this class.
        /// </summary>
        public static IAddressLabelService addressLabelServiceObj = null;

        /// <summary>
        /// Device service shared by the lookups below. TryGetRegisterId reads it without a null
        /// check, so an earlier lookup must have set it.
        /// </summary>
        public static IDeviceService deviceServiceObj = null;

        /// <summary>
        /// Map from the device name before ':' to its device info. TryGetDeviceIdByDeviceAlias
        /// fills it once while it is empty, so devices added or renamed later are not found until
        /// it is cleared.
        /// </summary>
        public static Dictionary<string, IDeviceCoreInfo> DeviceCoreInfoDic = new Dictionary<string, IDeviceCoreInfo>();

        /// <summary>
        /// Finds a device id from the name before ':'. On first use it fills DeviceCoreInfoDic from
        /// the device service. That pass skips Ethernet service devices whose name matches one of a
        /// fixed set of service names or the localized resource text, and keeps the first device
        /// when two share a name. Returns false with Guid.Empty when the name is not in the map.
        /// </summary>
        private static bool TryGetDeviceIdByDeviceAlias(string name, out Guid id)
        {
            id = Guid.Empty;
            if (deviceServiceObj == null)
            {
                deviceServiceObj = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            }
            if (DeviceCoreInfoDic.Count <= 0)
            {
                foreach (var coreInfo in deviceServiceObj.GetDeviceCoreInfos().ToList())
                {
                    if (coreInfo.Name.Split(':').Length > 0)
                    {
                        if (coreInfo.DeviceType == DeviceType.EthernetService)
                        {
                            var devMainName = coreInfo.Name.Split(':')[0];
                            if (devMainName == "服务" || devMainName == "Servicio" || devMainName == "سرویس" || devMainName == "서브" || devMainName == "Service" || devMainName == "Сервисы" || devMainName == "Servis" || devMainName == "Servis" || devMainName == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Service}"))
                            {
                                continue;
                            }
                        }
                        // Example: a device named 'Dev:1' is stored under 'Dev'.
                        var pureKey = coreInfo.Name.Split(':')[0];
                        if (!DeviceCoreInfoDic.ContainsKey(pureKey))
                        {
                            DeviceCoreInfoDic.Add(pureKey, coreInfo);
                        }
                    }
                }
            }
            IDeviceCoreInfo info = null;
            if (DeviceCoreInfoDic.ContainsKey(name))
            {
                info = DeviceCoreInfoDic[name];
            }
            if (info != null)
            {
                id = info.Id;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the device name before ':' and a register's name for a device id and register id
        /// by scanning the device's register list. Returns false with empty names when the id is
        /// empty or the device, its register list or the register is not found. The device list is
        /// searched linearly on every call.
        /// </summary>
        private static bool TryGetDeviceNameAndRegisterName(Guid deviceId, uint registerId, out string deviceName, out string registerName)
        {
            deviceName = registerName = "";
            if (deviceId != Guid.Empty)
            {
                if (deviceServiceObj == null)
                {
                    deviceServiceObj = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                }
                var coreInfo = deviceServiceObj.GetDeviceCoreInfos().ToList().FirstOrDefault(d => d.Id == deviceId);
                if (coreInfo != null)
                {
                    var registerList = deviceServiceObj.Devices.TryGetValue(deviceId).GetConfiguration() as IHasRegisters;
                    if (registerList?.Registers != null)
                    {
                        var tempList = registerList.Registers.ToList();
                        for (int i = 0; i < tempList.Count(); i++)
                        {
                            var temp = tempList[i] as IRegisterInfo;
                            if (temp != null && temp.Id == registerId)
                            {
                                deviceName = coreInfo.Name.Split(':')[0];
                                registerName = temp.Name;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a register by name on the device and returns its id combined with its address
        /// width by AddressHelper.CombineRegisterId. Recipe devices are searched through their
        /// RecipeConfiguration and all others through IHasRegisters. The out flag reports a bit
        /// address built on a word-wide register. Returns false with id 0 when no register has the
        /// name.
        /// </summary>
        private static bool TryGetRegisterId(Guid deviceId, string name, AddressType addressType, out uint id, out bool isUseWordResgisterAsBit)
        {
            id = 0;
            isUseWordResgisterAsBit = false;
            var device = deviceServiceObj.Devices.TryGetValue(deviceId);
            if (device.DeviceType == DeviceType.Recipe)
            {
                IRecipeConfiguration formulaDevice = device.GetConfiguration() as RecipeConfiguration;
                if (formulaDevice != null)
                {
                    var temRt = formulaDevice.Registers.FirstOrDefault(p => p.Name == name);
                    if (temRt != null)
                    {
                        id = AddressHelper.CombineRegisterId(temRt.RegisterId, temRt.AddressWidth);
                        isUseWordResgisterAsBit = IsUseWordResgisterAsBit(temRt, addressType);
                        return true;
                    }
                }
            }
            else
            {
                var registerList = device.GetConfiguration() as IHasRegisters;
                var temRt = registerList.Registers.FirstOrDefault(p => p.Name == name);
                if (temRt != null)
                {
                    id = AddressHelper.CombineRegisterId(temRt.RegisterId, temRt.AddressWidth);
                    isUseWordResgisterAsBit = IsUseWordResgisterAsBit(temRt, addressType);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A Bit address on a Word or DWord register returns true; a Word address on a Bit register
        /// throws InvalidCastException; every other pairing returns false.
        /// </summary>
        private static bool IsUseWordResgisterAsBit(IRegister register, AddressType addressType)
        {
            var addrWidth = register.AddressWidth;
            switch (addressType)
            {
                case AddressType.Bit:
                    if (addrWidth == AddressWidthType.DWord || addrWidth == AddressWidthType.Word)
                    {
                        return true;
                    }
                    break;
                case AddressType.Word:
                    if (addrWidth == AddressWidthType.Bit)
                    {
                        throw (new InvalidCastException("转换失败"));
                    }
                    break;
            }
            return false;
        }
        #endregion

        #region Set Main And SubAddress

        /// <summary>
        /// Splits 'main.sub' text: with a dot, the two parts become MainAddress and SubAddress, and
        /// parts after a second dot are ignored. Without a dot only MainAddress is set and
        /// SubAddress keeps its value. Non-numeric text makes Convert.ToUInt32 throw.
        /// </summary>
        private static void SetMainSubAddress(string addressStr, AddressModel address)
        {
            var parts = addressStr.Split('.');
            if (parts.Length > 1)
            {
                address.MainAddress = Convert.ToUInt32(parts[0]);
                address.SubAddress = Convert.ToUInt32(parts[1]);
            }
            else if (parts.Length == 1)
            {
                address.MainAddress = Convert.ToUInt32(parts[0]);
            }
            else
            {
                throw (new InvalidCastException("转换失败"));
            }
        }
        #endregion

        /// <summary>
        /// Maps a comparator symbol back to ComparatorType. '=&lt;', as written by
        /// ComparatorTypeToSymbol, is read as LessOrEqual, and unknown or empty text gives Equal.
        /// </summary>
        private static ComparatorType ValidWordConditionLogic(string logic)
        {
            ComparatorType result = ComparatorType.Equal;
            if (logic.Equals("=<")) { logic = "<="; }
            switch (logic)
            {
                case "<":
                    result = ComparatorType.Less;
                    break;
                case ">":
                    result = ComparatorType.Greater;
                    break;
                case "<=":
                case "=<":
                    result = ComparatorType.LessOrEqual;
                    break;
                case ">=":
                    result = ComparatorType.GreaterOrEqual;
                    break;
                case "==":
                    result = ComparatorType.Equal;
                    break;
                case "!=":
                    result = ComparatorType.NotEqual;
                    break;
            }
            return result;
        }
        #endregion
    }
}
