/*
 * Holds the bindable state of a dialog that configures an MQTT publish or subscribe data entry,
 * and decides whether its buttons may be used. Simple properties store lookup tables, selected
 * rows and combination descriptions, and each setter raises a change notice. Selecting a publish
 * or subscribe row looks its combination id up in CombinationTypes to fill the matching
 * description text. IsOkEnabled runs EnabledCheck, which checks the general settings and then the
 * publish or subscribe section of Model, stopping at the first failing rule. Digit counts of each
 * variable row are checked by IntergerPlaceDecimalPlace, which asks the static
 * DataTypeToMinMaxLength for the allowed range of one count given the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torvoto.Services;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.Hmi.Common;
using FenviDor.View;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// 视图模型
    /// </summary>
    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>,
        IHandle<IotPublishMessage>
    {
        #region 字段

        private int subscribeBinationTypeId;

        private int publishBinationTypeId;

        private CombinationTypeInfo combinationTypeSelectedItem;

        private string binationTypePublishDescribe;

        private string binationTypeSubscribeDescribe;

        private ConfigPublishVariableInfo selectItemPublishItem;
        private ConfigSubscribeVariableInfo selectItemSubscribeItem;
        private Dictionary<FunctionType, string> functionTypes;
        private Dictionary<PushCycleType, string> pushCycleType;
        private Dictionary<TimiUnitType, string> timiUnitType;
        private Dictionary<string, string> attributeType;
        /// <summary>
        /// The row setters below search this collection by Id to build the description text, so it
        /// must be assigned before a publish or subscribe row is selected.
        /// </summary>
        private ObservableCollection<CombinationTypeInfo> combinationTypes;
        private ObservableCollection<CombinationTypeInfo> modifyCombination;

        private DataConfigureView dataConfigure;
        private string cacheTopicVisibility;
        private int connId;
        private const string IOTMQTTCONNID = "IOTMQTTCONNID";
        private bool mqBool;
        private ICommand combinTypeEditCommand;

        #endregion

        #region 属性

        /// <summary>
        /// 是否能够操作删除按钮
        /// </summary>
        public bool IsDelEnabled
        {
            get
            {
                // Recounted on every read rather than cached; any number of selected entries above
                // zero enables delete.
                var combi = Model.CombinationTypeDatas.Count(x => x.IsSelected);
                if (combi > 0) return true;
                return false;
            }
        }

        /// <summary>
        /// 是否能够操作修改按钮
        /// </summary>
        public bool IsUpdateEnabled
        {
            get
            {
                // Exactly one selected entry enables edit; zero, or two or more, disable it,
                // unlike delete, which accepts several.
                var combi = Model.CombinationTypeDatas.Count(x => x.IsSelected);
                if (combi != 1) return false;
                return true;
            }
        }

        /// <summary>
        /// 订阅功能Id
        /// </summary>
        public int SubscribeBinationTypeId
        {
            get
            {
                return subscribeBinationTypeId;
            }
            set
            {
                // The notice goes out on every assignment, even when the value has not changed;
                // the other setters in this class behave the same way.
                subscribeBinationTypeId = value;
                NotifyOfPropertyChange(() => SubscribeBinationTypeId);
            }
        }


        /// <summary>
        /// 发布功能Id
        /// </summary>
        public int PublishBinationTypeId
        {
            get
            {
                return publishBinationTypeId;
            }
            set
            {
                publishBinationTypeId = value;
                NotifyOfPropertyChange(() => PublishBinationTypeId);
            }
        }

        /// <summary>
        /// 发布
        /// </summary>
        private void UpdatePublishBinationType(ObservableCollection<ConfigPublishVariableInfo> configPublishVariableInfos, int binationTypeId)
        {
            // Walks the publish rows depth-first and writes binationTypeId into every selected row
            // at any depth. A row whose Id is Guid.Empty is skipped together with all of its child
            // rows, so neither it nor its children get the id, even when they are selected.
            foreach (var item in configPublishVariableInfos)
            {
                if (item.Id != Guid.Empty)
                {
                    if (item.IsSelected) { item.BinationTypeId = binationTypeId; }
                    // Children are visited whether or not the parent is selected, so a selected
                    // child under an unselected parent is still updated.
                    if (item.ConfigPublishArrarData.Count > 0)
                    {
                        UpdatePublishBinationType(item.ConfigPublishArrarData, binationTypeId);
                    }
                }
            }
        }


        /// <summary>
        /// 订阅
        /// </summary>
        private void UpdateSubscribeBinationType(ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeArrarData, int binationTypeId)
        {
            // Same depth-first walk as the publish version, over subscribe rows and their
            // ConfigSubscribeArrarData children, with the same skipping of Guid.Empty rows.
            foreach (var item in configSubscribeArrarData)
            {
                if (item.Id != Guid.Empty)
                {
                    if (item.IsSelected) { item.BinationTypeId = binationTypeId; }
                    if (item.ConfigSubscribeArrarData.Count > 0)
                    {
                        UpdateSubscribeBinationType(item.ConfigSubscribeArrarData, binationTypeId);
                    }
                }
            }
        }

        /// <summary>
        /// 功能组合
        /// </summary>
        public CombinationTypeInfo CombinationTypeSelectedItem
        {
            get { return combinationTypeSelectedItem; }
            set
            {
                combinationTypeSelectedItem = value;
                NotifyOfPropertyChange(() => CombinationTypeSelectedItem);
            }
        }


        /// <summary>
        /// 发布功能组合描述
        /// </summary>
        public string BinationTypePublishDescribe
        {
            get { return binationTypePublishDescribe; }
            set
            {
                binationTypePublishDescribe = value;
                NotifyOfPropertyChange(() => BinationTypePublishDescribe);
            }
        }

        /// <summary>
        /// 订阅功能组合描述
        /// </summary>
        public string BinationTypeSubscribeDescribe
        {
            get { return binationTypeSubscribeDescribe; }
            set
            {
                binationTypeSubscribeDescribe = value;
                NotifyOfPropertyChange(() => BinationTypeSubscribeDescribe);
            }
        }


        /// <summary>
        /// 发布功能组合
        /// </summary>
        public ConfigPublishVariableInfo SelectItemPublishItem
        {
            get { return selectItemPublishItem; }
            set
            {
                selectItemPublishItem = value;
                NotifyOfPropertyChange(() => SelectItemPublishItem);
                // Cleared first so that a null row, or a row with no matching combination, leaves
                // the description empty rather than showing the previous row's name.
                BinationTypePublishDescribe = "";
                if (selectItemPublishItem != null && combinationTypes.Any())
                {
                    // Matched by BinationTypeId; if several combinations share an Id, the first
                    // one in CombinationTypes wins. An id of 0, which EnabledCheck treats as
                    // unset, shows nothing unless some combination has Id 0.
                    var item = combinationTypes.FirstOrDefault(x => x.Id == selectItemPublishItem.BinationTypeId);
                    if (item != null)
                        BinationTypePublishDescribe = item.Name;
                }
            }
        }


        /// <summary>
        /// 订阅功能组合
        /// </summary>
        public ConfigSubscribeVariableInfo SelectItemSubscribeItem
        {
            get { return selectItemSubscribeItem; }
            set
            {
                selectItemSubscribeItem = value;
                NotifyOfPropertyChange(() => SelectItemSubscribeItem);
                // Same clear-then-lookup order as the publish setter, so a row without a match
                // shows an empty description.
                BinationTypeSubscribeDescribe = "";
                if (selectItemSubscribeItem != null && combinationTypes.Any())
                {
                    var item = combinationTypes.FirstOrDefault(x => x.Id == selectItemSubscribeItem.BinationTypeId);
                    if (item != null)
                        BinationTypeSubscribeDescribe = item.Name;
                }
            }
        }

        /// <summary>
        /// 功能
        /// </summary>
        public Dictionary<FunctionType, string> FunctionTypes
        {
            get { return functionTypes; }
            set
            {
                functionTypes = value;
                NotifyOfPropertyChange(() => FunctionTypes);
            }
        }


        /// <summary>
        /// 推送方式类型
        /// </summary>
        public Dictionary<PushCycleType, string> PushCycleTypes
        {
            get { return pushCycleType; }
            set
            {
                pushCycleType = value;
                NotifyOfPropertyChange(() => PushCycleTypes);
            }
        }


        /// <summary>
        /// 推送时间单位
        /// </summary>
        public Dictionary<TimiUnitType, string> TimiUnitTypes
        {
            get { return timiUnitType; }
            set
            {
                timiUnitType = value;
                NotifyOfPropertyChange(() => TimiUnitTypes);
            }
        }


        /// <summary>
        /// 属性数据类型
        /// </summary>
        public Dictionary<string, string> AttributeDataTypes
        {
            get { return attributeType; }
            set
            {
                attributeType = value;
                NotifyOfPropertyChange(() => AttributeDataTypes);
            }
        }





        /// <summary>
        /// 功能组合
        /// </summary>
        public ObservableCollection<CombinationTypeInfo> CombinationTypes
        {
            // Assigning a new collection does not refresh descriptions already shown; they are
            // rebuilt only when a publish or subscribe row is selected again.
            get { return combinationTypes; }
            set
            {
                combinationTypes = value;
                NotifyOfPropertyChange(() => CombinationTypes);
            }
        }


        /// <summary>
        /// 功能组合中的 修改的
        /// </summary>
        public ObservableCollection<CombinationTypeInfo> ModifyCombination
        {
            get { return modifyCombination; }
            set
            {
                modifyCombination = value;
                NotifyOfPropertyChange(() => ModifyCombination);
            }
        }

        /// <summary>
        /// 是否启用发布删除按钮
        /// </summary>
        public bool IsPubDelEnabled
        {
            get { return PublishDelCheck(); }
        }


        /// <summary>
        /// 是否启用订阅删除按钮
        /// </summary>
        public bool IsSubDelEnabled
        {
            get { return SublishDelCheck(); }
        }


        /// <summary>
        /// 是否启用OK按钮
        /// </summary>
        public bool IsOkEnabled
        {
            // Evaluated anew on every read by running the full EnabledCheck, and the read can
            // change the model; see the subscribe section of EnabledCheck.
            get { return EnabledCheck(); }
        }


        #endregion

        #region 方法


        /// <summary>
        /// Returns true only when every rule for the current Function passes, and returns false at
        /// the first failure. The description must contain visible text. Only Publishmonitorin and
        /// WriteMonitorin add further rules; any other function is judged on the description alone.
        /// </summary>
        private bool EnabledCheck()
        {
            //名称
            if (string.IsNullOrWhiteSpace(Model.DataConfigureNormalInfo.ConfigDesc.Trim()))
            {
                return false;
            }
            // Length is taken on the untrimmed text, so leading and trailing spaces count toward
            // the 200-character limit.
            if (Model.DataConfigureNormalInfo.ConfigDesc.Length > 200)
            {
                return false;
            }
            //推送方式
            if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin && Model.DataConfigureNormalInfo.PushStrategy)
            {
                //周期
                if (Model.DataConfigureNormalInfo.PushMethod == PushCycleType.PeriodicPush)
                {
                    // Periodic push needs a whole number of time units: for example 10 passes,
                    // while 0, 70000 and blank text fail.
                    if (string.IsNullOrWhiteSpace(Model.DataConfigureNormalInfo.PushCycleTime.Trim()))
                    {
                        return false;
                    }
                    decimal val;
                    if (decimal.TryParse(Model.DataConfigureNormalInfo.PushCycleTime, out val))
                    {
                        // Decimal keeps the written scale, so with a period as the separator both
                        // 10.5 and 10.0 give text containing a period and are rejected; this is
                        // what limits the cycle to whole numbers.
                        if (val.ToString().Contains("."))
                        {
                            return false;
                        }
                        // Both bounds are inclusive, so 1 and 65535 themselves pass.
                        if (val < Convert.ToDecimal(1) || val > Convert.ToDecimal(65535))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                //值变化
                if (Model.DataConfigureNormalInfo.PushMethod == PushCycleType.VariableChangePush && Model.DataConfigureNormalInfo.TagId == 0)
                {
                    return false;
                }
            }

            #region 发布
            //发布
            if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
            {
                // A constant topic is the literal Topic text, which must be non-blank. Otherwise
                // the topic comes from a variable address, which must exist and point at a device.
                if (Model.ConfigPublishInfoData.VariableType == VariableType.Constant)
                {
                    if (string.IsNullOrEmpty(Model.ConfigPublishInfoData.Topic.Trim()))
                    {
                        return false;
                    }
                    // The same 200-character limit, also counted before trimming.
                    if (Model.ConfigPublishInfoData.Topic.Length > 200)
                    {
                        return false;
                    }
                }
                else
                {
                    if (Model.ConfigPublishInfoData.VariableTypeAddress == null || Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        return false;
                    }
                }
                // Rows whose Id is Guid.Empty have no variable chosen and are skipped entirely, so
                // empty rows never block OK. Every other row needs an MQTT key name, a combination
                // id other than 0, valid digit counts for its data type and valid array child
                // rows.
                foreach (var item in Model.ConfigPublishInfoData.ConfigPublishVariableData)
                {
                    //选择变量或不选变量
                    if (item.Id != Guid.Empty)
                    {
                        //MQTT Key值
                        if (string.IsNullOrEmpty(item.MQTTName.Trim()))
                        {
                            return false;
                        }
                        //功能组合
                        if (item.BinationTypeId == 0)
                        {
                            return false;
                        }
                        //整数、小数位数
                        if (!IntergerPlaceDecimalPlace(item.DecimalPlace, item.IntergerPlace, item.AttributeData))
                        {
                            return false;
                        }
                        //是否通过数组下标

                        if (!PublishInIsEnable(item.ConfigPublishArrarData))
                        {
                            return false;
                        }
                    }
                }

                //启用离线缓存
                if (IsEnableOfflineCache &&
                    Model.ConfigPublishInfoData.CacheVariableType == VariableType.Variable)
                {
                    if (Model.ConfigPublishInfoData.CacheVariableTypeAddress == null ||
                           Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        return false;
                    }
                }
            }

            #endregion 发布
            #region 订阅
            //订阅
            if (Model.DataConfigureNormalInfo.Function == FunctionType.WriteMonitorin)
            {
                // Applies the publish side's topic rules to the subscribe data: a constant needs
                // non-blank text of at most 200 characters, and a variable needs an address with a
                // device.
                if (Model.ConfigSubscribeData.VariableType == VariableType.Constant)
                {
                    if (string.IsNullOrEmpty(Model.ConfigSubscribeData.Topic.Trim()))
                    {
                        return false;
                    }
                    if (Model.ConfigSubscribeData.Topic.Length > 200)
                    {
                        return false;
                    }
                }
                else
                {
                    if (Model.ConfigSubscribeData.VariableTypeAddress == null || Model.ConfigSubscribeData.VariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        return false;
                    }
                }
                // Rows are filtered and checked as on the publish side: rows with an empty Id are
                // skipped, and all others need a key name, a combination id, valid digit counts
                // and valid child rows.
                foreach (var item in Model.ConfigSubscribeData.ConfigSubscribeVariableData)
                {
                    //选择变量或不选变量
                    if (item.Id != Guid.Empty)
                    {
                        //MQTT Key值
                        if (string.IsNullOrEmpty(item.MQTTName.Trim()))
                        {
                            return false;
                        }

                        //功能组合
                        if (item.BinationTypeId == 0)
                        {
                            return false;
                        }
                        // Reading IsOkEnabled can therefore change the model: a null child
                        // collection is replaced by an empty one before the array check, so
                        // SubscribeIsEnable receives a collection. Rows that fail the key name or
                        // combination check return earlier and keep their null collection.
                        if (item.ConfigSubscribeArrarData == null)
                        {
                            item.ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                        }

                        //整数、小数位数
                        if (!IntergerPlaceDecimalPlace(item.DecimalPlace, item.IntergerPlace, item.AttributeData))
                        {
                            return false;
                        }
                        //是否通过下标
                        if (!SubscribeIsEnable(item.ConfigSubscribeArrarData))
                        {
                            return false;
                        }

                    }
                }

                //启用离线缓存
                if (IsEnableOfflineCache &&
                    Model.ConfigSubscribeData.CacheVariableType == VariableType.Variable)
                {
                    if (Model.ConfigSubscribeData.CacheVariableTypeAddress == null ||
                           Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        return false;
                    }
                }
            }

            #endregion 订阅


            // Reached only when no rule failed, including when Function is neither publish nor
            // subscribe.
            return true;
        }


        /// <summary>
        /// 判断整数位、小数位
        /// </summary>
        /// <param name="decimalPlace">小数位数</param>
        /// <param name="intergerPlace">整数位数</param>
        /// <param name="attributeData">类型</param>
        private bool IntergerPlaceDecimalPlace(string decimalPlace, string intergerPlace, AttributeDataType attributeData)
        {
            // This is the result when the type has no digit rules or when both range checks pass.
            bool bol = true;

            // Convert.ToInt32 throws on text that is not an integer or that exceeds the Int32
            // range. Both cases are caught below and turned into false, so bad input makes the
            // check fail instead of escaping from the property getter.
            try
            {
            switch (attributeData)
            {
                case AttributeDataType.Float:
                    // A blank count is treated as 0 decimals and 1 integer digit, so an untouched
                    // row passes. A non-numeric or too large, non-blank string makes the check
                    // return false.
                    if (string.IsNullOrWhiteSpace(decimalPlace)) { decimalPlace = "0"; }
                    if (string.IsNullOrWhiteSpace(intergerPlace)) { intergerPlace = "1"; }
                    // Both checks pass MinDec and MaxDec, never MinInt or MaxInt. For Float, 4
                    // decimals give an integer range of 0 to 6, and then 6 integer digits give a
                    // decimal range of 0 to 4, so 6 and 4 pass. 7 and 4 fail, and 0 and 0 fail
                    // because a zero other count raises the minimum to 1. In effect the two counts
                    // add up to at most 10 and are not both zero.
                    var min = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(decimalPlace));
                    var max = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(decimalPlace));
                    // Any negative count fails in one of the two checks, since every minimum
                    // returned here is 0 or 1.
                    if (Convert.ToInt32(intergerPlace) < min || Convert.ToInt32(intergerPlace) > max)
                    {
                        return false;
                    }

                    // The second pass swaps roles: the integer count now bounds the decimal count.
                    min = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(intergerPlace));
                    max = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(intergerPlace));
                    if (Convert.ToInt32(decimalPlace) < min || Convert.ToInt32(decimalPlace) > max)
                    {
                        return false;
                    }
                    break;
                // REAL gets a minimum of 0 from MinDec whatever the other count is, and a total of
                // 19, so both counts may be 0. For example, 10 and 9 pass, while 10 and 10 fail
                // because the integer maximum becomes 9.
                case AttributeDataType.REAL:
                    if (string.IsNullOrWhiteSpace(decimalPlace)) { decimalPlace = "0"; }
                    if (string.IsNullOrWhiteSpace(intergerPlace)) { intergerPlace = "1"; }
                    var realMinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(decimalPlace));
                    var realMaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(decimalPlace));
                    if (Convert.ToInt32(intergerPlace) < realMinLength || Convert.ToInt32(intergerPlace) > realMaxLength)
                    {
                        return false;
                    }
                    realMinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(intergerPlace));
                    realMaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(intergerPlace));
                    if (Convert.ToInt32(decimalPlace) < realMinLength || Convert.ToInt32(decimalPlace) > realMaxLength)
                    {
                        return false;
                    }
                    break;
                // UInt16 receives the same bounds as Float: the counts may total 10 and may not
                // both be 0.
                case AttributeDataType.UInt16:
                    if (string.IsNullOrWhiteSpace(decimalPlace)) { decimalPlace = "0"; }
                    if (string.IsNullOrWhiteSpace(intergerPlace)) { intergerPlace = "1"; }
                    var uint16MinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(decimalPlace));
                    var uint16MaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(decimalPlace));
                    if (Convert.ToInt32(intergerPlace) < uint16MinLength || Convert.ToInt32(intergerPlace) > uint16MaxLength)
                    {
                        return false;
                    }
                    uint16MinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(intergerPlace));
                    uint16MaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(intergerPlace));
                    if (Convert.ToInt32(decimalPlace) < uint16MinLength || Convert.ToInt32(decimalPlace) > uint16MaxLength)
                    {
                        return false;
                    }
                    break;
                // Uint also ends up with the Float limits, because its MinDec and MaxDec bounds
                // match Float; its different MinInt bound is never requested by this method.
                case AttributeDataType.Uint:
                    if (string.IsNullOrWhiteSpace(decimalPlace)) { decimalPlace = "0"; }
                    if (string.IsNullOrWhiteSpace(intergerPlace)) { intergerPlace = "1"; }
                    var uintMinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(decimalPlace));
                    var uintMaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(decimalPlace));
                    if (Convert.ToInt32(intergerPlace) < uintMinLength || Convert.ToInt32(intergerPlace) > uintMaxLength)
                    {
                        return false;
                    }
                    uintMinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(intergerPlace));
                    uintMaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(intergerPlace));
                    if (Convert.ToInt32(decimalPlace) < uintMinLength || Convert.ToInt32(decimalPlace) > uintMaxLength)
                    {
                        return false;
                    }
                    break;
                // Int allows a total of 19 digits, with at least one count above 0. For example,
                // 12 and 7 pass, while 12 and 8 fail because the integer maximum becomes 11.
                case AttributeDataType.Int:
                    if (string.IsNullOrWhiteSpace(decimalPlace)) { decimalPlace = "0"; }
                    if (string.IsNullOrWhiteSpace(intergerPlace)) { intergerPlace = "1"; }
                    var intMinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(decimalPlace));
                    var intMaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(decimalPlace));
                    if (Convert.ToInt32(intergerPlace) < intMinLength || Convert.ToInt32(intergerPlace) > intMaxLength)
                    {
                        return false;
                    }
                    intMinLength = DataTypeToMinMaxLength(MinMaxLength.MinDec, attributeData, Convert.ToInt32(intergerPlace));
                    intMaxLength = DataTypeToMinMaxLength(MinMaxLength.MaxDec, attributeData, Convert.ToInt32(intergerPlace));
                    if (Convert.ToInt32(decimalPlace) < intMinLength || Convert.ToInt32(decimalPlace) > intMaxLength)
                    {
                        return false;
                    }
                    break;
                // Types without a case, including Int16, which DataTypeToMinMaxLength does handle,
                // are not range-checked and the method returns true.
                default:
                    break;
            }
            }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }

            return bol;
        }


        //判断输入框数据
        public static int DataTypeToMinMaxLength(MinMaxLength parameter, AttributeDataType type, int sub)
        {
            // Returns one bound for a digit count, given sub, the other count of the same value.
            // MinInt and MaxInt bound the integer digits, and MinDec and MaxDec bound the decimal
            // digits. Each type caps the sum of both counts, and most require at least one digit
            // in total. A parameter or type with no matching branch leaves the result at 0.
            int value = 0;
            MinMaxLength temp = parameter;

            switch (type)
            {
                case AttributeDataType.Float:
                    // For Float the sum may reach 10, and a count may be 0 only when the other is
                    // not: sub 3 gives bounds 0 and 7, and sub 0 gives 1 and 10.
                    if (temp == MinMaxLength.MinInt)
                    {
                        value = sub != 0 ? 0 : 1;
                    }

                    if (temp == MinMaxLength.MaxInt)
                    {
                        value = 10 - sub;
                    }

                    if (temp == MinMaxLength.MinDec)
                    {
                        value = sub != 0 ? 0 : 1;
                    }

                    if (temp == MinMaxLength.MaxDec)
                    {
                        value = 10 - sub;
                    }
                    break;
                // Int16 caps the sum at 4, so sub 1 allows 0 to 3 and sub 0 allows 1 to 4.
                case AttributeDataType.Int16:
                    if (temp == MinMaxLength.MinInt)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxInt)
                    {
                        value = 4 - sub;
                    }

                    if (temp == MinMaxLength.MinDec)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxDec)
                    {
                        value = 4 - sub;
                    }
                    break;
                // UInt16 gives the same bounds as Float.
                case AttributeDataType.UInt16:
                    if (temp == MinMaxLength.MinInt)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxInt)
                    {
                        value = 10 - sub;
                    }

                    if (temp == MinMaxLength.MinDec)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxDec)
                    {
                        value = 10 - sub;
                    }
                    break;
                // Uint always demands at least one integer digit, while its decimal minimum
                // follows the Float rule; both maxima are 10 minus sub.
                case AttributeDataType.Uint:
                    if (temp == MinMaxLength.MinInt)
                    {
                        value = 1;
                    }
                    if (temp == MinMaxLength.MaxInt)
                    {
                        value = 10 - sub;
                    }
                    if (temp == MinMaxLength.MinDec)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxDec)
                    {
                        value = 10 - sub;
                    }
                    break;
                // For REAL there must be at least one integer digit, decimals may be 0 whatever
                // sub is, and the sum may reach 19, so sub 4 gives a maximum of 15.
                case AttributeDataType.REAL:
                    if (temp == MinMaxLength.MinInt)
                    {
                        value = 1;
                    }

                    if (temp == MinMaxLength.MaxInt)
                    {
                        value = 19 - sub;
                    }
                    if (temp == MinMaxLength.MinDec)
                    {
                        value = 0;
                    }
                    if (temp == MinMaxLength.MaxDec)
                    {
                        value = 19 - sub;
                    }
                    break;
                // String has no digit counts, so every bound is 0.
                case AttributeDataType.String:
                    value = 0;
                    break;
                // Int uses Float's minima with a sum of 19, so sub 0 gives 1 to 19 and sub 5 gives
                // 0 to 14.
                case AttributeDataType.Int:
                    if (temp == MinMaxLength.MinInt)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxInt)
                    {
                        value = 19 - sub;
                    }
                    if (temp == MinMaxLength.MinDec)
                    {
                        value = sub != 0 ? 0 : 1;
                    }
                    if (temp == MinMaxLength.MaxDec)
                    {
                        value = 19 - sub;
                    }
                    break;
                // Unlisted types return 0 for every bound.
                default:
                    break;
            }

            // A maximum of 10 minus sub, or 19 minus sub, turns negative once sub exceeds the
            // total, so an oversized other count leaves no valid range.
            return value;
        }


        #endregion
    }
}
