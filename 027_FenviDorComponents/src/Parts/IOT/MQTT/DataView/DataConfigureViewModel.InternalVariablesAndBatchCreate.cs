/*
 * Handles the row-editing commands of the MQTT data configuration screen: adding child rows under
 * the nested subscribe tree, binding a publish or subscribe row to a tag picked in a
 * MqttAddressMonitorPointViewModel dialog, creating many rows at once from that dialog's
 * selections, and refreshing the combination-type label when a row is clicked. Every binding and
 * batch command builds the same dialog and reads its selections only when ShowDialog returns true.
 * GetDataTypeSync turns a tag's HMI data type into an AttributeDataType, and GteAttbuitData then
 * limits which attribute types the bound row may keep, using the monitor point's stored
 * AddressType. Commands that change the number of subscribe or publish rows end by refreshing the
 * model's VariablesCount and raising change notification for the matching delete-enabled property.
 */
using Caliburn.Micro;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.HMI.Controls;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>, Torvoto.Services.IHandle<IotPublishMessage>
    {
        #region 新增订阅行
        /// <summary>
        /// Adds one default child row under the subscribe row whose Id equals the clicked row's Id.
        /// The match may be a top-level row or a row nested at any depth of
        /// ConfigSubscribeArrarData. A non-subscribe argument does nothing, and thisObj is not
        /// read.
        /// </summary>
        public void SubscribeAddRowCheck(object obj, object thisObj)
        {
            if (obj is ConfigSubscribeVariableInfo _configSubscribeVariableInfo)
            {
                // Walks top-level rows from first to last. A row that does not match has its whole
                // subtree searched before the next top-level row is checked. The loop stops only
                // when a top-level row matches, so a match found deeper in the tree does not end
                // it.
                for (int i = 0; i < this.Model.ConfigSubscribeData.ConfigSubscribeVariableData.Count; i++)
                {
                    if (_configSubscribeVariableInfo.Id == this.Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].Id)
                    {
                        // New rows get a fresh Guid, so later add and delete lookups by Id can
                        // tell them apart from every existing row.
                        ConfigSubscribeVariableInfo configSubscribeVariableInfo = ConfigSubscribeVariableInfo.CreateAsChild();
                        configSubscribeVariableInfo.Id = Guid.NewGuid();
                        configSubscribeVariableInfo.ConnId = this.ConnId;
                        configSubscribeVariableInfo.MoniInterType = MonitorInternalType.Monitor;
                        // Any() guards the FirstOrDefault() below, which would be null on an empty
                        // list. The id set here is replaced a few lines down.
                        if (this.CombinationTypes.Any())
                        {
                            configSubscribeVariableInfo.BinationTypeId = this.CombinationTypes.FirstOrDefault().Id;
                        }
                        // Integer and decimal places are kept as strings. A new row starts with 4
                        // integer places and 0 decimal places.
                        configSubscribeVariableInfo.IntergerPlace = "4";
                        configSubscribeVariableInfo.DecimalPlace = "0";
                        // The system combination type named KV supplies the row's final
                        // BinationTypeId and BinationTypeName. It replaces the first-entry id set
                        // above.
                        var result = this.CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                        configSubscribeVariableInfo.BinationTypeId = result.Id;
                        configSubscribeVariableInfo.BinationTypeName = result.Name;
                        // A row that has never had children has a null child collection, so it is
                        // created on first use.
                        if (this.Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].ConfigSubscribeArrarData == null)
                        {
                            this.Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();

                        }
                        this.Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].ConfigSubscribeArrarData.Add(configSubscribeVariableInfo);
                        break;
                    }
                    else
                    {
                        // Searches this row's subtree. A null child collection returns at once, so
                        // leaf rows cost nothing here.
                        AddSubscribeRowIdItems(_configSubscribeVariableInfo.Id, this.Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].ConfigSubscribeArrarData);
                    }
                }
                // Runs whether or not a match was found, so the shown count and the delete
                // button's enabled state follow the tree after every call.
                this.Model.ConfigSubscribeData.VariablesCount = SubscribeNumberReleases();
                this.NotifyOfPropertyChange(() => this.IsSubDelEnabled);
            }
        }

        /// <summary>
        /// Depth-first search of one level, walking from the last row to the first. The child is
        /// added to the first matching row found, and the return ends only this level of recursion.
        /// A null collection has no rows, so that level ends at once.
        /// </summary>
        private void AddSubscribeRowIdItems(Guid delId, ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeArrarData)
        {
            if (configSubscribeArrarData == null)
            {
                return;
            }
            for (int i = configSubscribeArrarData.Count - 1; i >= 0; i--)
            {
                if (configSubscribeArrarData[i].Id == delId)
                {
                    // The new child gets the same defaults as a top-level insert: fresh Id, this
                    // connection, Monitor type, 4 integer and 0 decimal places, and the system KV
                    // combination type.
                    ConfigSubscribeVariableInfo configSubscribeVariableInfo = ConfigSubscribeVariableInfo.CreateAsChild();
                    configSubscribeVariableInfo.Id = Guid.NewGuid();
                    configSubscribeVariableInfo.ConnId = this.ConnId;
                    configSubscribeVariableInfo.MoniInterType = MonitorInternalType.Monitor;
                    if (this.CombinationTypes.Any())
                    {
                        configSubscribeVariableInfo.BinationTypeId = this.CombinationTypes.FirstOrDefault().Id;
                    }
                    configSubscribeVariableInfo.IntergerPlace = "4";
                    configSubscribeVariableInfo.DecimalPlace = "0";
                    var result = this.CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                    configSubscribeVariableInfo.BinationTypeId = result.Id;
                    configSubscribeVariableInfo.BinationTypeName = result.Name;
                    // A nested row has a null child list until its first child is added.
                    if (configSubscribeArrarData[i].ConfigSubscribeArrarData == null)
                    {
                        configSubscribeArrarData[i].ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                    }
                    configSubscribeArrarData[i].ConfigSubscribeArrarData.Add(configSubscribeVariableInfo);
                    return;
                }
                else
                {
                    // Descends into the non-matching row's children before moving on to the
                    // earlier sibling.
                    AddSubscribeRowIdItems(delId, configSubscribeArrarData[i].ConfigSubscribeArrarData);
                }
            }
        }

        #endregion 新增订阅行

        #region 绑定变量
        /// <summary>
        /// Lets the user pick one tag in the address dialog and copies it onto the given publish
        /// row. The row's type, places, combination type, names and default value are all updated.
        /// Nothing changes if the dialog is cancelled or the argument is not a publish row, and
        /// selected is not read.
        /// </summary>
        public void PublishRelatedInternalVariables(object obj, bool selected)
        {
            if (obj is ConfigPublishVariableInfo _configPublishVariableInfo)
            {
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                // The dialog is opened for this screen's Function, read as an Int32, and for this
                // connection. The publish, subscribe and batch commands all pass the same
                // remaining arguments.
                var mqttAddressMonitorPointViewModel = new MqttAddressMonitorPointViewModel(Convert.ToInt32(this.Model.DataConfigureNormalInfo.Function), 1, true, this.ConnId, true, false, false);
                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null (closed without a result) as cancel.
                if (windowManager.ShowDialog(mqttAddressMonitorPointViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
                {
                    _configPublishVariableInfo.VariableId = "-1";
                    _configPublishVariableInfo.VariableId = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.TagId.ToString();
                    _configPublishVariableInfo.TagName = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.Name.ToString();
                    // A Monitor tag takes its attribute type from the tag's data type. An Internal
                    // tag is always bound as String. Any other kind leaves the row's current
                    // MoniInterType and AttributeData in place.
                    switch (mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.MonitorInternalTagType)
                    {
                        case MqttMonitorInternalTypeInfo.Monitor:
                            _configPublishVariableInfo.MoniInterType = MonitorInternalType.Monitor;
                            _configPublishVariableInfo.AttributeData = GetDataTypeSync(mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.DataTypes);

                            // Only numeric attribute types carry integer and decimal places. For
                            // Boolean or String, the row keeps the places it already had.
                            switch (_configPublishVariableInfo.AttributeData)
                            {
                                case AttributeDataType.Int:
                                case AttributeDataType.Byte:
                                case AttributeDataType.UInt16:
                                case AttributeDataType.Uint:
                                case AttributeDataType.Float:
                                case AttributeDataType.Double:
                                case AttributeDataType.Long:
                                case AttributeDataType.UInt64:
                                    _configPublishVariableInfo.IntergerPlace = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.IntergerPlace.ToString();
                                    _configPublishVariableInfo.DecimalPlace = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.DecimalPlace.ToString();
                                    break;
                            }

                            break;

                        case MqttMonitorInternalTypeInfo.Internal:
                            _configPublishVariableInfo.MoniInterType = MonitorInternalType.Internal;
                            _configPublishVariableInfo.AttributeData = AttributeDataType.String;
                            break;

                        default:
                            break;
                    }

                    // The combination type comes from the dialog, not from the tag, so it applies
                    // even when the tag kind matches no case above.
                    _configPublishVariableInfo.BinationTypeId = mqttAddressMonitorPointViewModel.BinationTypeId;
                    _configPublishVariableInfo.VariableName = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.Name;
                    _configPublishVariableInfo.DefaultValue = "";
                    // A name the user already typed is kept. The tag name is copied only into an
                    // empty MQTTName, and only when the dialog's IsChecked flag is set.
                    if (string.IsNullOrEmpty(_configPublishVariableInfo.MQTTName) && mqttAddressMonitorPointViewModel.IsChecked)
                    {
                        _configPublishVariableInfo.MQTTName = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.Name;
                    }
                    // Asks which attribute types this tag allows. For example, a Monitor tag whose
                    // stored AddressType is Bit allows only Boolean and String, so a Float chosen
                    // above would be replaced here.
                    var attributeData = GteAttbuitData(_configPublishVariableInfo.MoniInterType, _configPublishVariableInfo.VariableId);
                    if (!attributeData.ContainsKey(_configPublishVariableInfo.AttributeData.ToString()))
                    {
                        // When the current type is not allowed, the row falls back to the first
                        // allowed key. If the dictionary is empty or that key does not parse,
                        // TryParse leaves t at the enum's zero value.
                        AttributeDataType t = 0;
                        Enum.TryParse<AttributeDataType>(attributeData.FirstOrDefault().Key, out t);
                        _configPublishVariableInfo.AttributeData = t;
                    }
                    // Selecting the row only after a confirmed bind lets the bound values show in
                    // the selection-driven parts of the screen.
                    SelectItemPublishItem = _configPublishVariableInfo;
                }
            }
        }

        /// <summary>
        /// Maps an HMI tag data type to the attribute type used in MQTT payload configuration.
        /// Several source types share one target: Int16 and UInt16 become UInt16, Int32 and UInt32
        /// become Uint, Int64 and DateTime become Long, UInt64 and BCD32 become UInt64, SByte and
        /// Byte become Byte, and Int and BCD16 become Int.
        /// </summary>
        private AttributeDataType GetDataTypeSync(Hmi.DataType dataType)
        {
            AttributeDataType attributeDataType = AttributeDataType.Int;
            switch (dataType)
            {
                case Hmi.DataType.Int16:
                    attributeDataType = AttributeDataType.UInt16;
                    break;

                case Hmi.DataType.Int:
                    attributeDataType = AttributeDataType.Int;
                    break;

                case Hmi.DataType.UInt16:
                    attributeDataType = AttributeDataType.UInt16;
                    break;

                case Hmi.DataType.BCD16:
                    attributeDataType = AttributeDataType.Int;
                    break;

                case Hmi.DataType.Int32:
                    attributeDataType = AttributeDataType.Uint;
                    break;

                case Hmi.DataType.UInt32:
                    attributeDataType = AttributeDataType.Uint;
                    break;

                case Hmi.DataType.Float:
                    attributeDataType = AttributeDataType.Float;
                    break;

                case Hmi.DataType.Double:
                    attributeDataType = AttributeDataType.Double;
                    break;

                case Hmi.DataType.String:
                    attributeDataType = AttributeDataType.String;
                    break;

                case Hmi.DataType.Int64:
                    attributeDataType = AttributeDataType.Long;
                    break;

                case Hmi.DataType.DateTime:
                    attributeDataType = AttributeDataType.Long;
                    break;

                case Hmi.DataType.UInt64:
                    attributeDataType = AttributeDataType.UInt64;
                    break;

                case Hmi.DataType.BCD32:
                    attributeDataType = AttributeDataType.UInt64;
                    break;

                case Hmi.DataType.SByte:
                    attributeDataType = AttributeDataType.Byte;
                    break;

                case Hmi.DataType.Byte:
                    attributeDataType = AttributeDataType.Byte;
                    break;

                case Hmi.DataType.Bool:
                    attributeDataType = AttributeDataType.Boolean;
                    break;
                // Any HMI type not listed keeps the Int starting value.
                default:
                    break;
            }
            return attributeDataType;
        }

        /// <summary>
        /// Returns the attribute types allowed for a bound variable, as key/value pairs taken from
        /// AttributeDataTypes. Only Monitor variables with a usable id are narrowed. Internal
        /// variables, unknown kinds, missing rows and unlisted address types all get the full
        /// AttributeDataTypes.
        /// </summary>
        public Dictionary<string, string> GteAttbuitData(MonitorInternalType moniInterType, string variableId)
        {
            //关联类型
            switch (moniInterType)
            {
                case MonitorInternalType.Monitor://关联创建IOT变量
                    // An empty id or "0" means no monitor point is bound, so the switch breaks and
                    // the full set is returned.
                    if (string.IsNullOrEmpty(variableId))
                        break;
                    if (variableId == "0")
                        break;
                    // The id must parse as an Int32, because Convert.ToInt32 throws on other text.
                    // Only the first returned row's AddressType is read.
                    var dataTable = IotMqttDAL.GetIotMqttMonitorPointById(Convert.ToInt32(variableId));
                    if (dataTable.Rows.Count > 0)
                    {
                        var addressType = dataTable.Rows[0]["AddressType"].ToString();
                        // An address type other than Bit or Word falls out of this switch to the
                        // break below, which gives the full set.
                        switch (addressType)
                        {
                            // A Bit address can be sent only as Boolean or String.
                            case "Bit":
                                Dictionary<string, string> _Dictionary = new Dictionary<string, string>();
                                foreach (var item in AttributeDataTypes)
                                {
                                    //Boolean String
                                    if (item.Key == "Boolean" || item.Key == "String")
                                    {
                                        _Dictionary.Add(item.Key, item.Value);
                                    }
                                }
                                return _Dictionary;

                            // A Word address may use every type except Boolean, Array and Object.
                            // For example, keys {Boolean, String, Int, Array} would leave {String,
                            // Int}.
                            case "Word":
                                Dictionary<string, string> _Dictionary1 = new Dictionary<string, string>();
                                foreach (var item in AttributeDataTypes)
                                {
                                    if (item.Key == "Boolean" || item.Key == "Array" || item.Key == "Object")
                                    {
                                    }
                                    else
                                    {
                                        _Dictionary1.Add(item.Key, item.Value);
                                    }
                                }

                                return _Dictionary1;
                        }
                    }
                    else
                    {
                        // No stored monitor point for the id leaves the choice unrestricted.
                        return AttributeDataTypes;
                    }

                    break;

                case MonitorInternalType.Internal://关联创建HMI变量
                    // HMI internal variables are not limited by address type.
                    return AttributeDataTypes;

                default:
                    break;
            }

            return AttributeDataTypes;
        }

        /// <summary>
        /// Subscribe counterpart of PublishRelatedInternalVariables: it binds one picked tag onto
        /// the given subscribe row in the same way, including the place copying and the type
        /// fallback.
        /// </summary>
        public void SubscribeRelatedInternalVariables(object obj, bool selected)
        {
            if (obj is ConfigSubscribeVariableInfo _configSubscribeVariableInfo)
            {
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var mqttAddressMonitorPointViewModel = new MqttAddressMonitorPointViewModel(Convert.ToInt32(this.Model.DataConfigureNormalInfo.Function), 1, true, this.ConnId, true, false, false);
                // Only a dialog result of exactly true applies the selection. Both false and null
                // leave the row's binding unchanged.
                if (windowManager.ShowDialog(mqttAddressMonitorPointViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
                {
                    _configSubscribeVariableInfo.VariableId = "-1";
                    _configSubscribeVariableInfo.VariableId = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.TagId.ToString();
                    _configSubscribeVariableInfo.TagName = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.Name;
                    switch (mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.MonitorInternalTagType)
                    {
                        case MqttMonitorInternalTypeInfo.Monitor:
                            _configSubscribeVariableInfo.MoniInterType = MonitorInternalType.Monitor;
                            _configSubscribeVariableInfo.AttributeData = GetDataTypeSync(mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.DataTypes);

                            switch (_configSubscribeVariableInfo.AttributeData)
                            {
                                case AttributeDataType.Int:
                                case AttributeDataType.Byte:
                                case AttributeDataType.UInt16:
                                case AttributeDataType.Uint:
                                case AttributeDataType.Float:
                                case AttributeDataType.Double:
                                case AttributeDataType.Long:
                                case AttributeDataType.UInt64:
                                    _configSubscribeVariableInfo.IntergerPlace = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.IntergerPlace.ToString();
                                    _configSubscribeVariableInfo.DecimalPlace = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.DecimalPlace.ToString();
                                    break;
                            }
                            break;

                        case MqttMonitorInternalTypeInfo.Internal:
                            _configSubscribeVariableInfo.MoniInterType = MonitorInternalType.Internal;
                            _configSubscribeVariableInfo.AttributeData = AttributeDataType.String;
                            break;

                        default:
                            break;
                    }

                    _configSubscribeVariableInfo.BinationTypeId = mqttAddressMonitorPointViewModel.BinationTypeId;
                    _configSubscribeVariableInfo.VariableName = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.Name;
                    _configSubscribeVariableInfo.DefaultValue = "";
                    if (string.IsNullOrEmpty(_configSubscribeVariableInfo.MQTTName) && mqttAddressMonitorPointViewModel.IsChecked)
                    {
                        _configSubscribeVariableInfo.MQTTName = mqttAddressMonitorPointViewModel.SelectedMqttTagInfo.Name;
                    }
                    var attributeData = GteAttbuitData(_configSubscribeVariableInfo.MoniInterType, _configSubscribeVariableInfo.VariableId);
                    if (!attributeData.ContainsKey(_configSubscribeVariableInfo.AttributeData.ToString()))
                    {
                        AttributeDataType t = 0;
                        Enum.TryParse<AttributeDataType>(attributeData.FirstOrDefault().Key, out t);
                        _configSubscribeVariableInfo.AttributeData = t;
                    }
                }
                // Unlike the publish version, this line is outside the dialog check, so the row
                // becomes the selected subscribe item even when the dialog is cancelled.
                SelectItemSubscribeItem = _configSubscribeVariableInfo;
            }
        }
        #endregion 绑定变量

        #region 批量创建
        /// <summary>
        /// Opens the address dialog and appends one publish row for each selected monitor point and
        /// each checked internal variable, in that order, at the top level of
        /// ConfigPublishVariableData. Rows already in the list are not checked, so a tag already
        /// present can be added again.
        /// </summary>
        public void PublishBatchCreate()
        {
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var mqttAddressMonitorPointViewModel = new MqttAddressMonitorPointViewModel(Convert.ToInt32(this.Model.DataConfigureNormalInfo.Function), 1, true, this.ConnId, true, false, false);
            if (windowManager.ShowDialog(mqttAddressMonitorPointViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                // Monitor points use IsSelected as their pick flag, while internal variables below
                // use IsChecked.
                foreach (var item in mqttAddressMonitorPointViewModel.MonitorPointInfo)
                {
                    if (item.IsSelected)
                    {
                        ConfigPublishVariableInfo configPublishVariable = ConfigPublishVariableInfo.CreateAsChild();
                        configPublishVariable.Id = Guid.NewGuid();
                        configPublishVariable.ConnId = this.ConnId;
                        configPublishVariable.AttributeData = GetDataTypeSync(item.DataType);
                        // Of all these cases, only Boolean sets a default value.
                        // Convert.ToBoolean("False").ToString() gives the text "False". Every
                        // other type leaves DefaultValue as CreateAsChild produced it.
                        switch (configPublishVariable.AttributeData)
                        {
                            case AttributeDataType.Boolean:
                                configPublishVariable.DefaultValue = Convert.ToBoolean("False").ToString();
                                break;

                            case AttributeDataType.String:
                                break;

                            case AttributeDataType.Byte:
                                break;

                            case AttributeDataType.UInt16:
                                break;

                            case AttributeDataType.Uint:
                                break;

                            case AttributeDataType.Long:
                                break;

                            case AttributeDataType.Float:
                                break;

                            case AttributeDataType.Double:
                                break;

                            case AttributeDataType.UInt64:
                                break;

                            case AttributeDataType.Int:
                                break;

                            case AttributeDataType.Array:
                                break;

                            case AttributeDataType.Object:
                                break;
                        }

                        configPublishVariable.MoniInterType = MonitorInternalType.Monitor;
                        configPublishVariable.VariableId = item.TagId.ToString();
                        configPublishVariable.TagName = item.Name.ToString();
                        configPublishVariable.BinationTypeId = mqttAddressMonitorPointViewModel.BinationTypeId;
                        // The dialog's IsChecked flag decides whether each new row's MQTTName
                        // starts as the tag name. Left unchecked, the name stays as CreateAsChild
                        // produced it.
                        if (mqttAddressMonitorPointViewModel.IsChecked)
                        {
                            configPublishVariable.MQTTName = item.Name;
                        }
                        // Numeric types copy the point's integer and decimal places as strings.
                        // Boolean and String rows keep the places from CreateAsChild.
                        switch (configPublishVariable.AttributeData)
                        {
                            case AttributeDataType.Int:
                            case AttributeDataType.Byte:
                            case AttributeDataType.UInt16:
                            case AttributeDataType.Uint:
                            case AttributeDataType.Float:
                            case AttributeDataType.Double:
                            case AttributeDataType.Long:
                            case AttributeDataType.UInt64:
                                configPublishVariable.IntergerPlace = item.IntergerPlace.ToString();
                                configPublishVariable.DecimalPlace = item.DecimalPlace.ToString();
                                break;
                        }

                        this.Model.ConfigPublishInfoData.ConfigPublishVariableData.Add(configPublishVariable);
                    }
                }

                // Internal variables are always created as String with MoniInterType Internal.
                // Their VariableId holds the internal variable's own Id rather than a monitor
                // TagId.
                foreach (var item in mqttAddressMonitorPointViewModel.InternalVariableData)
                {
                    if (item.IsChecked)
                    {
                        ConfigPublishVariableInfo configPublishVariable = ConfigPublishVariableInfo.CreateAsChild();
                        configPublishVariable.Id = Guid.NewGuid();
                        configPublishVariable.AttributeData = AttributeDataType.String;
                        configPublishVariable.MoniInterType = MonitorInternalType.Internal;
                        configPublishVariable.VariableId = item.Id.ToString();
                        configPublishVariable.TagName = item.Name.ToString();
                        configPublishVariable.BinationTypeId = mqttAddressMonitorPointViewModel.BinationTypeId;
                        if (mqttAddressMonitorPointViewModel.IsChecked)
                        {
                            configPublishVariable.MQTTName = item.Name;
                        }
                        this.Model.ConfigPublishInfoData.ConfigPublishVariableData.Add(configPublishVariable);
                    }
                }
            }
            // Runs after the dialog check, so a cancelled dialog still refreshes the count and the
            // delete button state.
            this.Model.ConfigPublishInfoData.VariablesCount = PublishNumberReleases();
            this.NotifyOfPropertyChange(() => this.IsPubDelEnabled);
        }

        /// <summary>
        /// Subscribe counterpart of PublishBatchCreate. It appends one top-level subscribe row per
        /// selected monitor point and per checked internal variable. Unlike the publish version, it
        /// sets no TagName and no Boolean default value on the new rows.
        /// </summary>
        public void SubscribeBatchCreate()
        {
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var mqttAddressMonitorPointViewModel = new MqttAddressMonitorPointViewModel(Convert.ToInt32(this.Model.DataConfigureNormalInfo.Function), 1, true, this.ConnId, true, false, false);
            if (windowManager.ShowDialog(mqttAddressMonitorPointViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                foreach (var item in mqttAddressMonitorPointViewModel.MonitorPointInfo)
                {
                    if (item.IsSelected)
                    {
                        ConfigSubscribeVariableInfo configSubscribeVariableInfo = ConfigSubscribeVariableInfo.CreateAsChild();
                        configSubscribeVariableInfo.Id = Guid.NewGuid();
                        configSubscribeVariableInfo.ConnId = this.ConnId;
                        // The attribute type comes from GetDataTypeSync, so, for example, an Int32
                        // monitor point becomes a Uint row with that point's integer and decimal
                        // places copied below.
                        configSubscribeVariableInfo.AttributeData = GetDataTypeSync(item.DataType);
                        configSubscribeVariableInfo.MoniInterType = MonitorInternalType.Monitor;
                        configSubscribeVariableInfo.VariableId = item.TagId.ToString();
                        configSubscribeVariableInfo.BinationTypeId = mqttAddressMonitorPointViewModel.BinationTypeId;
                        if (mqttAddressMonitorPointViewModel.IsChecked)
                        {
                            configSubscribeVariableInfo.MQTTName = item.Name;
                        }
                        // Only numeric attribute types take places from the monitor point. Other
                        // types keep the places CreateAsChild gave them.
                        switch (configSubscribeVariableInfo.AttributeData)
                        {
                            case AttributeDataType.Int:
                            case AttributeDataType.Byte:
                            case AttributeDataType.UInt16:
                            case AttributeDataType.Uint:
                            case AttributeDataType.Float:
                            case AttributeDataType.Double:
                            case AttributeDataType.Long:
                            case AttributeDataType.UInt64:
                                configSubscribeVariableInfo.IntergerPlace = item.IntergerPlace.ToString();
                                configSubscribeVariableInfo.DecimalPlace = item.DecimalPlace.ToString();
                                break;
                        }
                        this.Model.ConfigSubscribeData.ConfigSubscribeVariableData.Add(configSubscribeVariableInfo);
                    }
                }
                // Each checked internal variable becomes a String row of type Internal, keyed by
                // the variable's Id.
                foreach (var item in mqttAddressMonitorPointViewModel.InternalVariableData)
                {
                    if (item.IsChecked)
                    {
                        ConfigSubscribeVariableInfo configSubscribeVariableInfo = ConfigSubscribeVariableInfo.CreateAsChild();
                        configSubscribeVariableInfo.Id = Guid.NewGuid();
                        configSubscribeVariableInfo.AttributeData = AttributeDataType.String;
                        configSubscribeVariableInfo.MoniInterType = MonitorInternalType.Internal;
                        configSubscribeVariableInfo.VariableId = item.Id.ToString();
                        configSubscribeVariableInfo.BinationTypeId = mqttAddressMonitorPointViewModel.BinationTypeId;
                        if (mqttAddressMonitorPointViewModel.IsChecked)
                        {
                            configSubscribeVariableInfo.MQTTName = item.Name;
                        }
                        this.Model.ConfigSubscribeData.ConfigSubscribeVariableData.Add(configSubscribeVariableInfo);
                    }
                }
            }
            // Runs even when the dialog is cancelled, keeping the shown count and delete
            // enablement current.
            this.Model.ConfigSubscribeData.VariablesCount = SubscribeNumberReleases();
            this.NotifyOfPropertyChange(() => this.IsSubDelEnabled);
        }
        #endregion 批量创建

        #region 选择行点击
        /// <summary>
        /// Shows the combination type name of the clicked subscribe row. The text is updated only
        /// when a subscribe row is already selected and a combination type with that row's
        /// BinationTypeId exists.
        /// </summary>
        public void SelectItemSubscribeItemClick(object obj)
        {
            if (obj is ConfigSubscribeVariableInfo _configSubscribeVariableInfo)
            {
                // The check uses the selection field, not the clicked row, so the first click
                // before any selection changes nothing.
                if (selectItemSubscribeItem != null)
                {
                    if (this.CombinationTypes.Any())
                    {
                        var result = this.CombinationTypes.FirstOrDefault(x => x.Id == _configSubscribeVariableInfo.BinationTypeId);
                        if (result != null)
                        {
                            // When no combination type matches, the previous description stays,
                            // because this method never clears it.
                            BinationTypeSubscribeDescribe = result.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Publish counterpart of SelectItemSubscribeItemClick. It also refreshes the publish
        /// delete button and always clears the description first.
        /// </summary>
        public void SelectItemPublishItemClick(object obj)
        {
            if (obj is ConfigPublishVariableInfo _configPublishVariableInfo)
            {
                this.NotifyOfPropertyChange(() => this.IsPubDelEnabled);

                // Clearing first means a row whose BinationTypeId matches no combination type
                // shows an empty description instead of the previous row's name.
                BinationTypePublishDescribe = "";
                if (selectItemPublishItem != null)
                {
                    if (this.CombinationTypes.Any())
                    {
                        var result = this.CombinationTypes.FirstOrDefault(x => x.Id == _configPublishVariableInfo.BinationTypeId);
                        if (result != null)
                        {
                            BinationTypePublishDescribe = result.Name;
                        }
                    }
                }
            }
        }
        #endregion 选择行点击
    }
}
