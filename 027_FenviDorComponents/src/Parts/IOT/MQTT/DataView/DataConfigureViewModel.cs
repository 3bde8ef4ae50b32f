/*
 * Handles the tree-editing actions of the MQTT data configuration screen: picking a monitor point,
 * picking a combination type for a publish or subscribe node, selecting or clearing every node,
 * and building a sample JSON payload from a publish/subscribe tree. The dialog actions show a
 * MqttAddressMonitorPointViewModel through the window manager. Only when the dialog returns true
 * do they write the choice into Model, reload the combination type lists from IotMqttDAL for
 * ConnId, and walk the whole tree. Several steps set an id to a throwaway value and back, so the
 * final value is unchanged but the property is assigned more than once. The JSON builder recurses
 * through nested Object and Array entries and fills leaves from get_default_value.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.DataView {
    using Caliburn.Micro;
    using Torvoto.Services;

    using FenviDor.Components.Parts.IOT.MQTT.Common;
    using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
    using CombinationTypeInfo = FenviDor.Components.Parts.IOT.MQTT.DataConfig.CombinationTypeInfo;
    using ContinuousLinq;
    using FenviDor.DAL;
    using FenviDor.HMI.Controls;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop.Project.Commands;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;

    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>, Torvoto.Services.IHandle<IotPublishMessage> {

        /// <summary>
        /// Lets the user pick a variable as the monitor point. On OK, AddressMonitor becomes
        /// Variable and the tag id and name are copied from the dialog; Convert.ToInt32 throws if
        /// the dialog's TagId isn't numeric. Whatever the dialog returns, TagId is bumped and
        /// restored at the end, so for example 7 becomes 8 and then 7 again.
        /// </summary>
        public void OpenMonitorPoint() {
            MqttAddressMonitorPointViewModel viewModel = new MqttAddressMonitorPointViewModel(-1, 1, false, 0, true, false, false);
            int tagid = -1;
            var kResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (kResult == true) {
                // This bump-and-restore runs before the new id is written, so the old TagId is
                // assigned twice and then replaced.
                tagid = Model.DataConfigureNormalInfo.TagId;
                Model.DataConfigureNormalInfo.TagId += 1;
                Model.DataConfigureNormalInfo.TagId = tagid;
                Model.DataConfigureNormalInfo.AddressMonitor = AddressMonitorInternalType.Variable;
                Model.DataConfigureNormalInfo.TagId = Convert.ToInt32(viewModel.MqttAddressMonitorPoint.TagId);
                Model.DataConfigureNormalInfo.TagName = viewModel.MqttAddressMonitorPoint.Name;
            }
            // Runs even on cancel, so the current TagId is re-assigned whether or not the dialog
            // changed it.
            tagid = Model.DataConfigureNormalInfo.TagId;
            Model.DataConfigureNormalInfo.TagId += 1;
            Model.DataConfigureNormalInfo.TagId = tagid;

        }


        /// <summary>
        /// Opens the combination type dialog for a publish node; an obj that isn't a
        /// ConfigPublishVariableInfo is ignored, and selected is not read. On OK the node takes the
        /// chosen type's id and name, both combination lists are reloaded, and every publish node's
        /// id is cycled.
        /// </summary>
        public void PublishOpenComType(object obj, bool selected) {
            var tree = obj as ConfigPublishVariableInfo;
            if (tree != null) {
                MqttAddressMonitorPointViewModel viewModel = new MqttAddressMonitorPointViewModel(2, 1, false, 0, true, false, true);
                var kResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (kResult == true) {
                    tree.BinationTypeId = viewModel.CombinationTypeSelectedItem.Id;
                    tree.BinationTypeName = viewModel.CombinationTypeSelectedItem.Name;
                    #region 修改下拉框
                    //修改下拉框
                    var iDefaculId = PublishBinationTypeId;
                    PublishBinationTypeId = -100;

                    DataTable dtt = IotMqttDAL.GetBinationType(ConnId);
                    this.ModifyCombination = new ObservableCollection<CombinationTypeInfo>();
                    // ModifyCombination always starts with an Id -1 placeholder, so LastOrDefault
                    // below is never null, even when the query returns no rows.
                    ModifyCombination.Add(new CombinationTypeInfo { Id = -1, Name = StringParser.Parse("${res:iotmqtt.data.configuration.Please.select.a.combination.type}") });

                    foreach (DataRow bindate in dtt.Rows) {
                        CombinationTypeInfo comit = CombinationTypeInfo.CreateAsChild();
                        // Each cell is read through ToString and parsed; a database null gives an
                        // empty string and the parse throws.
                        comit.Id = Convert.ToInt32(bindate["Id"].ToString());
                        comit.Name = bindate["Name"].ToString();
                        comit.IsSystem = Convert.ToBoolean(bindate["IsSystem"].ToString());
                        ModifyCombination.Add(comit);
                    }

                    PublishBinationTypeId = this.ModifyCombination.LastOrDefault().Id;
                    PublishBinationTypeId = iDefaculId;



                    // CombinationTypes is rebuilt without the placeholder and must be filled
                    // before PublishSetBintype, which reads its last Id. If the query returns no
                    // rows, that last item is null and any node with a nonzero id makes the walk
                    // throw.
                    CombinationTypes = new ObservableCollection<CombinationTypeInfo>();
                    DataTable dt = IotMqttDAL.GetBinationType(ConnId);
                    foreach (DataRow bindate in dt.Rows) {
                        CombinationTypeInfo comit = CombinationTypeInfo.CreateAsChild();
                        comit.Id = Convert.ToInt32(bindate["Id"].ToString());
                        comit.Name = bindate["Name"].ToString();
                        comit.IsSystem = Convert.ToBoolean(bindate["IsSystem"].ToString());
                        CombinationTypes.Add(comit);
                    }
                    #endregion
                    // Re-assigns BinationTypeId on every publish node at every depth, including
                    // the node just changed above.
                    PublishSetBintype(Model.ConfigPublishInfoData.ConfigPublishVariableData);

                }
            }
        }
        
       
        /// <summary>
        /// Walks the tree depth-first and cycles each node's BinationTypeId through other values so
        /// a change is raised on every node. Example: 5 goes to -100, -99, the last id, the last id
        /// + 1, then back to 5. An id of 0 goes to -100, -99, then back to 0.
        /// </summary>
        private void PublishSetBintype(ObservableCollection<ConfigPublishVariableInfo> ConfigPublishVariableData) {
            foreach (var index in ConfigPublishVariableData) {
                int defaultNumber = index.BinationTypeId;
                index.BinationTypeId = -100;
                index.BinationTypeId++;
                if (defaultNumber != 0) {
                    index.BinationTypeId = this.CombinationTypes.LastOrDefault().Id;
                    index.BinationTypeId++;
                }
                index.BinationTypeId = defaultNumber;
                // Children are walked only after the parent's id is restored; recursion depth
                // follows the tree depth.
                if (index.ConfigPublishArrarData.Count > 0) {
                    this.PublishSetBintype(index.ConfigPublishArrarData);
                }

            }
        }

        /// <summary>
        /// 选择订阅下拉框
        /// </summary>
        public void SubscribeOpenComType(object obj, bool selected) {
            // Same flow as PublishOpenComType, but for subscribe nodes and
            // SubscribeBinationTypeId; an obj of another type is ignored.
            var tree = obj as ConfigSubscribeVariableInfo;
            if (tree != null) {
                MqttAddressMonitorPointViewModel viewModel = new MqttAddressMonitorPointViewModel(2, 1, false, 0, true, false, true);
                var kResult = IoC.Get<IWindowManager>().ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                if (kResult == true) {
                    tree.BinationTypeId = viewModel.CombinationTypeSelectedItem.Id;
                    tree.BinationTypeName = viewModel.CombinationTypeSelectedItem.Name;
                    #region 修改下拉框
                    //修改下拉框
                    var iDefaculId = SubscribeBinationTypeId;
                    SubscribeBinationTypeId = -100;

                    DataTable dtt = IotMqttDAL.GetBinationType(ConnId);
                    this.ModifyCombination = new ObservableCollection<CombinationTypeInfo>();
                    ModifyCombination.Add(new CombinationTypeInfo { Id = -1, Name = StringParser.Parse("${res:iotmqtt.data.configuration.Please.select.a.combination.type}") });

                    foreach (DataRow bindate in dtt.Rows) {
                        CombinationTypeInfo comit = CombinationTypeInfo.CreateAsChild();
                        comit.Id = Convert.ToInt32(bindate["Id"].ToString());
                        comit.Name = bindate["Name"].ToString();
                        comit.IsSystem = Convert.ToBoolean(bindate["IsSystem"].ToString());
                        ModifyCombination.Add(comit);
                    }

                    SubscribeBinationTypeId = this.ModifyCombination.LastOrDefault().Id;
                    SubscribeBinationTypeId = iDefaculId;



                    CombinationTypes = new ObservableCollection<CombinationTypeInfo>();
                    DataTable dt = IotMqttDAL.GetBinationType(ConnId);
                    foreach (DataRow bindate in dt.Rows) {
                        CombinationTypeInfo comit = CombinationTypeInfo.CreateAsChild();
                        comit.Id = Convert.ToInt32(bindate["Id"].ToString());
                        comit.Name = bindate["Name"].ToString();
                        comit.IsSystem = Convert.ToBoolean(bindate["IsSystem"].ToString());
                        CombinationTypes.Add(comit);
                    }
                    #endregion
                    // This resolves to the ConfigSubscribeVariableInfo overload by parameter type,
                    // so the subscribe tree is the one walked.
                    PublishSetBintype(Model.ConfigSubscribeData.ConfigSubscribeVariableData);

                }
            }

        }
        /// <summary>
        /// Subscribe-tree twin of the publish walk. Each id goes to -100 and -99; if it is nonzero,
        /// it also goes to the last CombinationTypes id and that id + 1. It is then restored, and
        /// its ConfigSubscribeArrarData children are walked.
        /// </summary>
        private void PublishSetBintype(ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariables) {
            foreach (var index in configSubscribeVariables) {
                int defaultNumber = index.BinationTypeId;
                index.BinationTypeId = -100;
                index.BinationTypeId++;
                if (defaultNumber != 0) {
                    index.BinationTypeId = this.CombinationTypes.LastOrDefault().Id;
                    index.BinationTypeId++;
                }
                index.BinationTypeId = defaultNumber;
                if (index.ConfigSubscribeArrarData.Count > 0) {
                    this.PublishSetBintype(index.ConfigSubscribeArrarData);
                }

            }
        }
        /// <summary>
        /// 发布全选
        /// </summary>
        public void PubLishSelectAll(bool selected) {
            // Sets IsSelected on every publish node at every depth, then raises a change for
            // IsPubDelEnabled so bound controls re-read it after the selection changed.
            this.SelectedPublish(selected);
            this.NotifyOfPropertyChange(() => IsPubDelEnabled);
        }
        /// <summary>
        /// Loops over the top level only; nested levels go to SelectedPublishData, which recurses
        /// until a node has no ConfigPublishArrarData.
        /// </summary>
        private void SelectedPublish(bool selected) {
            foreach (var data in Model.ConfigPublishInfoData.ConfigPublishVariableData) {
                data.IsSelected = selected;
                if (data.ConfigPublishArrarData.Count > 0) {
                    this.SelectedPublishData(data.ConfigPublishArrarData, selected);
                }
            }
        }
        private void SelectedPublishData(ObservableCollection<ConfigPublishVariableInfo> configPublishVariables, bool selected) {
            foreach (var config in configPublishVariables) {
                config.IsSelected = selected;
                if (config.ConfigPublishArrarData.Count > 0) {
                    this.SelectedPublishData(config.ConfigPublishArrarData, selected);
                }
            }
        }

        /// <summary>
        /// 订阅全选
        /// </summary>
        public void SubscribeSelectAll(bool selected) {
            // Subscribe counterpart: marks every subscribe node at every depth and then raises a
            // change for IsSubDelEnabled.
            this.SelectedSubscribe(selected);
            this.NotifyOfPropertyChange(() => IsSubDelEnabled);
        }
        private void SelectedSubscribe(bool selected) {
            foreach (var data in Model.ConfigSubscribeData.ConfigSubscribeVariableData) {
                data.IsSelected = selected;
                if (data.ConfigSubscribeArrarData.Count > 0) {
                    this.SelectedSubscribeData(data.ConfigSubscribeArrarData, selected);
                }
            }
        }
        private void SelectedSubscribeData(ObservableCollection<ConfigSubscribeVariableInfo> ConfigSubscribeVariableData, bool selected) {
            foreach (var config in ConfigSubscribeVariableData) {
                config.IsSelected = selected;
                if (config.ConfigSubscribeArrarData.Count > 0) {
                    this.SelectedSubscribeData(config.ConfigSubscribeArrarData, selected);
                }
            }
        }

        private class TreeItem {
            public string name { get; set; }
            public TreeItem prop { get; set; }
            public List<TreeItem> children { get; set; }
            public int rel_id { get; set; }
            public string rel_name { get; set; }
            public string defaultValue { get; set; }
            public string dmonName { get; set; }
            public string t { get; set; }
            public bool composite { get; set; }
        }
        private class CacheItem {
            public string name { get; set; }
            public int rel_id { get; set; }
            public string rel_name { get; set; }
            public string defaultValue { get; set; }
            public string dmonName { get; set; }
            public string t { get; set; }
            public bool composite { get; set; }
        }

        /// <summary>
        /// Returns a fixed sample value per leaf type for the generated JSON. String, DINT_ARRAY
        /// and any unlisted type give strings, BOOL_ARRAY gives false, and the rest give numbers.
        /// Object and Array fall to the default case, but the callers recurse for those instead of
        /// calling here.
        /// </summary>
        private object get_default_value(AttributeDataType type) {
            switch (type) {
                case AttributeDataType.Boolean:
                    return -129;
                case AttributeDataType.DINT:
                    return 4294967296;
                case AttributeDataType.Int:
                    return 256;
                case AttributeDataType.Float:
                    return 0.100000001;
                case AttributeDataType.Double:
                    return 0.200000001;
                case AttributeDataType.String:
                    return "";
                case AttributeDataType.BOOL_ARRAY:
                    return false;
                case AttributeDataType.INT_ARRAY:
                    return 255;
                case AttributeDataType.DINT_ARRAY:
                    return "FFFF";
                case AttributeDataType.SINT_ARRAY:
                    return 1111;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds single-line JSON with one property per top-level item, keyed by MQTTName. For
        /// example, items a:Int and b:String give {"a":256,"b":""}. A repeated MQTTName overwrites
        /// the earlier property.
        /// </summary>
        private string tree_to_json_object_converter(List<PublishSubscribJsonData> publishSubscribJsons) {
            JObject Object_Json = new JObject();

            foreach (PublishSubscribJsonData item in publishSubscribJsons) {
                if (item.AttributeData == AttributeDataType.Object) {
                    // The dynamic cast defers binding to runtime, where the returned JObject or
                    // JArray is stored as the property's token.
                    Object_Json[item.MQTTName] = (dynamic)this.children_to_json_converter(item.PublishJsonDatas, item.AttributeData, item.MQTTName);
                } else if (item.AttributeData == AttributeDataType.Array) {
                    Object_Json[item.MQTTName] = (dynamic)this.children_to_json_converter(item.PublishJsonDatas, item.AttributeData, item.MQTTName);
                } else {
                    dynamic obj = this.get_default_value(item.AttributeData);
                    Object_Json[item.MQTTName] = obj;
                }

            }


            return Object_Json.ToString(Formatting.None);
        }

        /// <summary>
        /// Builds a JObject or a JArray for the given type from items, recursing into nested Object
        /// and Array children. For any other type, Object_Json stays null, the loop writes nothing,
        /// and null is returned. If an exception is thrown, whatever had been built so far is
        /// returned.
        /// </summary>
        private object children_to_json_converter(List<PublishSubscribJsonData> items, AttributeDataType type, string key) {
            dynamic Object_Json = null;
            #region
            try {
                Object_Json = null;
                if (type == AttributeDataType.Object) {
                    Object_Json = new JObject();
                }
                else if (type == AttributeDataType.Array) {
                    Object_Json = new JArray();
                }

                if (items == null || items.Count < 0) {
                    return Object_Json;
                }


                for (int j = 0; j < items.Count; j++) {
                    PublishSubscribJsonData item = items[j];
                    if (item.AttributeData == AttributeDataType.Object || item.AttributeData == AttributeDataType.Array) {

                        // key carries a path down the recursion: an Object child appends its index
                        // and an Array child appends its MQTTName. For example, key "cfg" with an
                        // Object at j = 2 gives "cfg|2".
                        string itemKey = key;
                        if (item.AttributeData == AttributeDataType.Object) {
                            itemKey = key + "|" + j.ToString();
                        }
                        else {
                            itemKey = key + "|" + item.MQTTName;
                        }


                        object data = this.children_to_json_converter(item.PublishJsonDatas, item.AttributeData, itemKey);
                        if (type == AttributeDataType.Object) {
                            // Inside an Object parent, a nested Object or Array is stored as its
                            // compact JSON text, a string value rather than a nested token; inside
                            // an Array parent it is added as a token. Example: an Object holding
                            // child x of type Array with one Int gives {"x":"[256]"}.
                            Object_Json[item.MQTTName] = (data as JToken).ToString(Formatting.None);
                        }
                        else if (type == AttributeDataType.Array) {
                            (Object_Json as JArray).Add(data);
                        }
                    }
                    else {
                        // Leaf entries get get_default_value. In an Object they are set by
                        // MQTTName; in an Array they are appended in item order and their names
                        // are dropped.
                        if (type == AttributeDataType.Object) {
                            dynamic obj = this.get_default_value(item.AttributeData);
                            Object_Json[item.MQTTName] = obj;
                        }
                        else if (type == AttributeDataType.Array) {
                            object obj = this.get_default_value(item.AttributeData);
                            (Object_Json as JArray).Add(obj);
                        }
                    }
                }

                return Object_Json;
            }
            catch (Exception ex) {
                return Object_Json;
            }
            #endregion
        }

    }


    /// <summary>
    /// Plain key/value pair, with both sides typed object.
    /// </summary>
    public class JsonConfigModel {
        public object Key { get; set; }
        public object Value { get; set; }
    }
}
