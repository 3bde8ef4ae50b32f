/*
 * Builds, edits and queries the tree of MQTT publish variables behind a data configuration screen.
 * PublishJsonConfig turns the tree into sample JSON and opens a dialog on it. It first snapshots
 * each node's settings so that, if the dialog is accepted, those settings can be copied back onto
 * the returned tree by MQTT name, level by level. ParseJObject goes the other way: it turns JSON
 * properties into child nodes and infers each node's attribute type from its token type. The
 * remaining methods create root variables, remove selected nodes at any depth, check whether any
 * publish or subscribe node is selected, and show the selected node's combination type name.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    using Caliburn.Micro;

    using FenviDor;
    using FenviDor.Components.Parts.IOT.MQTT.Common;
    using FenviDor.Services;
    using FenviDor.View;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
    using ICSharpCode.SharpDevelop;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>,
       Torvoto.Services.IHandle<IotPublishMessage>
    {
        /// <summary>
        /// 发布JSON配置
        /// </summary>
        public void PublishJsonConfig()
        {
            // Builds a parallel tree of PublishSubscribJsonData from the current variables,
            // holding only name, attribute type and children, as the input for the JSON conversion
            // below.
            List<PublishSubscribJsonData> publishDatas = new List<PublishSubscribJsonData>();
            BuildPublishJsonData(publishDatas, Model.ConfigPublishInfoData.ConfigPublishVariableData);
            var jsons = tree_to_json_object_converter(publishDatas);
            // The converted text can hold nested arrays and objects as quoted strings. These
            // replacements drop the quotes around them, so for example "a":"[1]" becomes "a":[1]
            // and "b":"{...}" becomes "b":{...}. Every backslash is removed, wherever it appears.
            // JsonConfig is set here before the dialog opens, so it keeps this value even if the
            // dialog is cancelled.
            Model.ConfigPublishInfoData.JsonConfig = jsons.Replace("\"[", "[").
                Replace("]\"", "]").Replace("\\", "").Replace("\"{", "{").Replace("}\"", "}");

            IWindowManager windowManager = IoC.Get<IWindowManager>();

            // The snapshot must be taken before the dialog opens, because the dialog receives the
            // live info object and hands back its own variable collection. The snapshot is a
            // separate tree of helper objects, so later edits to the nodes do not alter the saved
            // values.
            List<ConfigVariableInfoHelpModel> previousPublishData = new List<ConfigVariableInfoHelpModel>();
            previousPublishData = SavePreviousPubLishdata(Model.ConfigPublishInfoData.ConfigPublishVariableData);
            JsonConfigPublishViewModel vm = new JsonConfigPublishViewModel(Model.ConfigPublishInfoData, CombinationTypes, this.ConnId);
            // ShowDialog returns a nullable bool. Only an explicit true applies the dialog's
            // results; false or null leaves the variable collection as it was.
            var result = windowManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                // Settings are restored onto the dialog's collection before that collection
                // replaces the model's. If the order were reversed, the snapshot would be matched
                // against nodes already in the model, and the restore would make no difference to
                // what ends up bound.
                UpdateConfigPublishVariableData(previousPublishData, vm.ConfigPublishVariableData);
                Model.ConfigPublishInfoData.JsonConfig = vm.Model.JsonConfig;
                Model.ConfigPublishInfoData.ConfigPublishVariableData = vm.ConfigPublishVariableData;

                // Setting ItemsSource to null before reassigning it makes the grid drop and
                // rebuild its rows, even when the collection reference is unchanged.
                dataConfigure.DaPublish.ItemsSource = null;
                dataConfigure.DaPublish.ItemsSource = Model.ConfigPublishInfoData.ConfigPublishVariableData;
            } 
            // The variable count is recomputed on both paths, whether the dialog was accepted or
            // not.
            Model.ConfigPublishInfoData.VariablesCount = PublishNumberReleases();
        }

        /// <summary>
        /// 重解析后更新之前传入的数据
        /// </summary>
        /// <param name="configVariableInfoHelps"></param>
        /// <param name="ConfigPublishVariableData"></param>
        private void UpdateConfigPublishVariableData(List<ConfigVariableInfoHelpModel> configVariableInfoHelps,
           ObservableCollection<ConfigPublishVariableInfo> ConfigPublishVariableData)
        {
            // Only the root level is walked here. Each root is matched against the snapshot's
            // roots, and deeper levels are matched inside the recursive call.
            foreach (ConfigPublishVariableInfo item in ConfigPublishVariableData)
            {
                UpdateConfigPublishVariableDataRecursive(configVariableInfoHelps, item);
            }
        }

        /// <summary>
        /// 重解析后更新之前传入的数据
        /// </summary>
        /// <param name="configVariableInfoHelps"></param>
        /// <param name="item"></param>
        private void UpdateConfigPublishVariableDataRecursive(List<ConfigVariableInfoHelpModel> configVariableInfoHelps,
            ConfigPublishVariableInfo item)
        {
            // Matching uses MQTTName at the current level only. With duplicate names, the first
            // snapshot entry wins. A node with no match keeps the values it had from parsing, and
            // its children are not visited.
            var historyitem = configVariableInfoHelps.FirstOrDefault(x => x.MQTTName == item.MQTTName);
            if (historyitem != null)
            {
                item.AttributeData = historyitem.AttributeData;
                item.BinationTypeId = historyitem.BinationTypeId;
                item.IntergerPlace = historyitem.IntergerPlace;
                item.DecimalPlace = historyitem.DecimalPlace;
                item.VariableName = historyitem.VariableName;
                item.DefaultValue = historyitem.DefaultValue;
                // The restored monitor type is overwritten a few lines below, so every matched
                // node ends up Internal whatever its snapshot held.
                item.MoniInterType = historyitem.MoniInterType;
                item.VariableId = historyitem.VariableId;

                //当前不开放确定,用默认试试
                item.MoniInterType = MonitorInternalType.Internal;

                // Children are matched only against the children of the matched snapshot node. A
                // property that moved under a different parent in the edited JSON therefore gets
                // no restored settings.
                foreach (ConfigPublishVariableInfo childitem in item.ConfigPublishArrarData)
                {
                    UpdateConfigPublishVariableDataRecursive(historyitem.ConfigPublishArrarData, childitem);
                }
            }
        }

        /// <summary>
        /// Produces one helper per root, in the same order. Each helper carries its full subtree
        /// copied by GetConfigVariableInfoHelpModel.
        /// </summary>
        private List<ConfigVariableInfoHelpModel> SavePreviousPubLishdata(ObservableCollection<ConfigPublishVariableInfo> ConfigPublishVariableData)
        {
            List<ConfigVariableInfoHelpModel> configVariableInfoHelps = new List<ConfigVariableInfoHelpModel>();
            //历史数据重解析前进行的保存
            foreach (ConfigPublishVariableInfo item in ConfigPublishVariableData)
            {
                ConfigVariableInfoHelpModel helper = GetConfigVariableInfoHelpModel(item);
                configVariableInfoHelps.Add(helper);
            }
            return configVariableInfoHelps;
        }

        /// <summary>
        /// Copies exactly the fields that UpdateConfigPublishVariableDataRecursive later restores,
        /// plus MQTTName, which serves as the match key. A node with a null child list produces a
        /// helper with no children.
        /// </summary>
        private ConfigVariableInfoHelpModel GetConfigVariableInfoHelpModel(ConfigPublishVariableInfo item)
        {
            ConfigVariableInfoHelpModel helpModel = new ConfigVariableInfoHelpModel();
            helpModel.MQTTName = item.MQTTName;
            helpModel.AttributeData = item.AttributeData;
            helpModel.BinationTypeId = item.BinationTypeId;
            helpModel.IntergerPlace = item.IntergerPlace;
            helpModel.DecimalPlace = item.DecimalPlace;
            helpModel.VariableName = item.VariableName;
            helpModel.DefaultValue = item.DefaultValue;
            helpModel.MoniInterType = item.MoniInterType;
            helpModel.VariableId = item.VariableId;

            if (item.ConfigPublishArrarData != null)
            {
                foreach (ConfigPublishVariableInfo childitem in item.ConfigPublishArrarData)
                {
                    ConfigVariableInfoHelpModel helper = GetConfigVariableInfoHelpModel(childitem);
                    helpModel.ConfigPublishArrarData.Add(helper);
                }
            }

            return helpModel;
        }

        /// <summary>
        /// Called recursively to mirror the variable tree. The caller's list receives one entry per
        /// kept node, in collection order.
        /// </summary>
        private void BuildPublishJsonData(List<PublishSubscribJsonData> configPublishes,
            ObservableCollection<ConfigPublishVariableInfo> variableData)
        {
            foreach (ConfigPublishVariableInfo item in variableData)
            {
                // A node whose Id is Guid.Empty is skipped together with its whole subtree.
                if (item.Id != Guid.Empty)
                {
                    var pubJson = new PublishSubscribJsonData();
                    pubJson.MQTTName = item.MQTTName;
                    pubJson.AttributeData = item.AttributeData;
                    // Every emitted node gets a non-null child list, even an empty one.
                    // ModelListToJson and ModesToJsons read PublishJsonDatas.Count without a null
                    // check.
                    pubJson.PublishJsonDatas = new List<PublishSubscribJsonData>();
                    if (item.ConfigPublishArrarData != null &&
                        item.ConfigPublishArrarData.Count > 0)
                    {
                        BuildPublishJsonData(pubJson.PublishJsonDatas, item.ConfigPublishArrarData);
                    }
                    configPublishes.Add(pubJson);
                }
            }
        }


        /// <summary>
        /// 发布
        /// </summary>
        /// <param name="data"></param>
        private static string ModelListToJson(
         List<PublishSubscribJsonData> data)
        {
            // Writes the list as one JSON object with a fixed placeholder value per attribute
            // type. Array and Comb entries recurse into their children.
            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("{");
            var count = 0;
            foreach (var item in data)
            {
                // A comma is written before every entry after the first; count tracks how many
                // entries have been processed.
                if (count > 0)
                {
                    jsonBuilder.Append(",");
                }

                switch (item.AttributeData)
                {
                    case AttributeDataType.YC:
                    case AttributeDataType.YX:
                    case AttributeDataType.Int:
                    case AttributeDataType.Float:
                    case AttributeDataType.LeiJiLiang:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":0");
                        break;
                    case AttributeDataType.String:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":\"\"");
                        break;
                    case AttributeDataType.Boolean:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":\"false\"");
                        break;
                    case AttributeDataType.Array:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":");
                        jsonBuilder.Append("[");

                        var subcount = 0;
                        bool isonlyseton = false;
                        // An Array whose only child is a Comb is written with that Comb's members
                        // as the single element. For example, Array "p" holding Comb {"a": Int}
                        // gives "p":[{"a":0}]. Any other child list is written as one object
                        // inside the brackets, so children a (Int) and b (String) give
                        // "p":[{"a":0,"b":""}].
                        if (item.PublishJsonDatas.Count == 1 && item.PublishJsonDatas.FirstOrDefault().AttributeData == AttributeDataType.Comb)
                        {
                            isonlyseton = true;
                            foreach (var vtem in item.PublishJsonDatas)
                            {
                                if (subcount > 0)
                                {
                                    jsonBuilder.Append(",");
                                }
                                jsonBuilder.Append(ModelListToJson(vtem.PublishJsonDatas));
                                subcount++;
                            }
                        }
                        if (isonlyseton == false)
                        {
                            jsonBuilder.Append(ModelListToJson(item.PublishJsonDatas));
                        }
                        jsonBuilder.Append("]");
                        break;
                    // A Comb writes its children as a nested object under its own name, for
                    // example "c":{"a":0}.
                    case AttributeDataType.Comb:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":");
                        jsonBuilder.Append(ModelListToJson(item.PublishJsonDatas));
                        break;
                    case AttributeDataType.Byte:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":255");
                        break;
                    case AttributeDataType.WORD:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":\"FFFF\"");
                        break;
                    case AttributeDataType.Time:
                        jsonBuilder.Append("\"" + item.MQTTName + "\":1111");
                        break;
                }
                count++;
            }
            jsonBuilder.Append("}");
            return jsonBuilder.ToString();
        }

        /// <summary>
        /// Writes sample JSON with a fixed sample value per attribute type. _isarr tells whether
        /// the items are array elements: if so, values are written bare, without names. The result
        /// is always wrapped in braces, and an array caller strips them after the recursive call.
        /// </summary>
        private static string ModesToJsons(List<PublishSubscribJsonData> data,bool _isarr)
        {
            try
            {
                Dictionary<string, string> keyAndValue = new Dictionary<string, string>();
                StringBuilder jsonBuilder = new StringBuilder();
                jsonBuilder.Append("{");
                var count = 0;
                // Only _index controls the commas between items; it rises once for every item,
                // whatever its type.
                var _index = 0;
                // A working copy of the flag. The Array case can switch it to true for its
                // children and later put back the caller's value, while _isarr itself stays
                // unchanged.
                var _isarrs = _isarr;
                foreach (var item in data)
                {
                    if (_index > 0)
                    {
                        jsonBuilder.Append(",");
                    }

                    switch (item.AttributeData)
                    {
                        case AttributeDataType.YC:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("-129");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":-129");
                            }
                            break;
                        case AttributeDataType.YX:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("4294967296");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":4294967296");
                            }
                            break;
                        case AttributeDataType.Int:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("256");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":256");
                            }
                            break;
                        case AttributeDataType.Float:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("0.100000001");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":0.100000001");
                            }
                            break;
                        case AttributeDataType.LeiJiLiang:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("0.200000001");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":0.200000001");
                            }
                            break;
                        case AttributeDataType.String:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("\"\"");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":\"\"");
                            }
                            break;
                        case AttributeDataType.Boolean:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("\"false\"");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":\"false\"");
                            }
                            break;
                        case AttributeDataType.Array:
                            if (!_isarrs)
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":");
                            }
                            // Children of an array are written as bare values. The flag is restored
                            // to the value passed in afterwards.
                            _isarrs = true;
                            jsonBuilder.Append("[");
                            // For example, Array "v" outside an array with Int and Float children:
                            // the recursive call returns {256,0.100000001}, the braces are
                            // stripped, and the result is "v":[256,0.100000001].
                            if (item.PublishJsonDatas.Count > 0)
                            {
                                var str = ModesToJsons(item.PublishJsonDatas, _isarrs);
                                jsonBuilder.Append(str.RemoveStart("{").RemoveEnd("}"));
                            }
                            else
                            {
                                // An array with no children is written with one sample element, so
                                // it is never emitted as [].
                                jsonBuilder.Append("-129");
                                count++;
                            }
                            jsonBuilder.Append("]");
                            _isarrs = _isarr;
                            break;
                        case AttributeDataType.Comb:
                            // Inside an array, a Comb is written as its own braced object. Outside an
                            // array, it is written with its quoted name as key.
                            if (!_isarrs)
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":");
                            }
                            if (item.PublishJsonDatas.Count > 0)
                            {
                                // The child call receives the current flag. Inside an array, the
                                // Comb's members are therefore written without their names;
                                // outside one, they keep their quoted names.
                                var comstr = ModesToJsons(item.PublishJsonDatas, _isarrs);
                                jsonBuilder.Append(comstr);
                            }
                            else
                            {
                                // A Comb with no children still yields an object. Its one member
                                // is keyed by the Comb's own name and holds the sample value.
                                jsonBuilder.Append("{\"" + item.MQTTName + "\":-129}");
                            }
                            break;
                        case AttributeDataType.Byte:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("255");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":255");
                            }
                            break;
                        case AttributeDataType.WORD:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("\"FFFF\"");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":\"FFFF\"");
                            }
                            break;
                        case AttributeDataType.Time:
                            if (_isarrs)
                            {
                                jsonBuilder.Append("1111");
                            }
                            else
                            {
                                jsonBuilder.Append("\"" + item.MQTTName + "\":1111");
                            }
                            break;
                    }
                    _index++;
                }
                jsonBuilder.Append("}");
                return jsonBuilder.ToString();
            }
            catch (Exception ex)
            {
                // Any exception thrown while building is caught here. The caller then receives an
                // empty string instead of a partial result.
                return "";
            }
        }

        /// <summary>
        /// Each property of data becomes a new child node, appended to parentVariableInfo after the
        /// node's own subtree is built. Objects and arrays recurse. Every node gets a fresh Id,
        /// this view model's connId and the Internal monitor type. When any combination types
        /// exist, it also gets the Id of the first one.
        /// </summary>
        public void ParseJObject(JObject data, ConfigPublishVariableInfo parentVariableInfo)
        {
            var properties = data.Properties();
            foreach (var item in properties)
            {
                ConfigPublishVariableInfo configPublishVariableInfo = ConfigPublishVariableInfo.CreateAsChild();
                configPublishVariableInfo.Id = Guid.NewGuid();
                configPublishVariableInfo.MQTTName = item.Name;
                configPublishVariableInfo.ConnId = this.connId;
                configPublishVariableInfo.MoniInterType = MonitorInternalType.Internal;
                if (CombinationTypes.Any())
                {
                    configPublishVariableInfo.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                }

                JToken jToken = item.Value;
                // Integer maps to YC with default "0", Float maps to Float with "0.1", and Boolean
                // maps to Boolean with false.ToString(), which is "False". Objects and arrays are
                // handled below. Strings and the other token kinds listed become String with an
                // empty default.
                switch (item.Value.Type)
                {
                    case JTokenType.String:
                    case JTokenType.None:
                    case JTokenType.Raw:
                    case JTokenType.Bytes:
                    case JTokenType.Guid:
                    case JTokenType.Uri:
                    case JTokenType.TimeSpan:
                    case JTokenType.Date:
                    case JTokenType.Constructor:
                    case JTokenType.Property:
                    case JTokenType.Null:
                    case JTokenType.Undefined:
                        configPublishVariableInfo.AttributeData = AttributeDataType.String;
                        configPublishVariableInfo.DefaultValue = "";
                        break;
                    case JTokenType.Object:
                        configPublishVariableInfo.AttributeData = AttributeDataType.Comb;
                        // The object token is parsed again from its own text to get a JObject. Its
                        // properties are attached beneath this node before this node is attached
                        // to the parent.
                        JObject tempObject = JObject.Parse(jToken.ToString());
                        //遍历子节点
                        ParseJObject(tempObject, configPublishVariableInfo);
                        break;
                    case JTokenType.Array:
                        configPublishVariableInfo.AttributeData = AttributeDataType.Array;
                        // Makes sure the array node has a child list before any elements are added
                        // to it.
                        if (configPublishVariableInfo.ConfigPublishArrarData == null || configPublishVariableInfo.ConfigPublishArrarData.Count < 0)
                        {
                            configPublishVariableInfo.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                        }
                        // Object elements are parsed with JObject.Parse. Other elements are added
                        // as single values with their type inferred from the token.
                        for (var i = 0; i < jToken.Children().Count(); i++)
                        {
                            if (jToken[i].Type != JTokenType.Object)
                            {
                                // A non-object element is wrapped in a one-property object named
                                // after the array and its index, and parsed with the array node as
                                // parent. For example, "tags":[1,"x"] yields children tags_0 of
                                // type YC and tags_1 of type String. A nested array element
                                // becomes an Array child in the same way.
                                ParseJObject(new JObject(new JProperty(configPublishVariableInfo.MQTTName + string.Format("_{0}", i), jToken[i])), configPublishVariableInfo);
                                continue;
                            }
                            var tempObjects = JObject.Parse(jToken[i].ToString());
                            ConfigPublishVariableInfo configPublishArray = ConfigPublishVariableInfo.CreateAsChild();
                            configPublishArray.Id = Guid.NewGuid();
                            // Elements are named from the array name plus their index, for example
                            // readings_0 and readings_1. Each object element becomes a Comb that
                            // holds that element's properties.
                            configPublishArray.MQTTName = configPublishVariableInfo.MQTTName + string.Format("_{0}", i);
                            configPublishArray.ConnId = this.connId;
                            configPublishArray.MoniInterType = MonitorInternalType.Internal;
                            if (CombinationTypes.Any())
                            {
                                configPublishArray.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                            }
                            configPublishArray.AttributeData = AttributeDataType.Comb;
                            // The element's properties are parsed under the new Comb before it is
                            // appended, so array children stay in element order.
                            ParseJObject(tempObjects, configPublishArray);
                            configPublishVariableInfo.ConfigPublishArrarData.Add(configPublishArray);
                        }

                        break;
                    case JTokenType.Integer:
                        configPublishVariableInfo.AttributeData = AttributeDataType.YC;
                        configPublishVariableInfo.DefaultValue = "0";
                        break;
                    case JTokenType.Float:
                        configPublishVariableInfo.AttributeData = AttributeDataType.Float;
                        configPublishVariableInfo.DefaultValue = "0.1";
                        break;
                    case JTokenType.Boolean:
                        configPublishVariableInfo.AttributeData = AttributeDataType.Boolean;
                        configPublishVariableInfo.DefaultValue = false.ToString();
                        break;

                }

                // The parent's child list is created on demand, so a parent that arrives without
                // one can still receive children.
                if (parentVariableInfo.ConfigPublishArrarData == null)
                    parentVariableInfo.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                parentVariableInfo.ConfigPublishArrarData.Add(configPublishVariableInfo);
            }
        }

        /// <summary>
        ///  监听树选中项
        /// </summary>
        /// <param name="obj"></param>
        public void PublishSelectCheck(object obj, bool selected)
        {
            // Does nothing when obj is not a ConfigPublishVariableInfo. The selected argument is
            // not read here.
            var wscViewModel = obj as ConfigPublishVariableInfo;
            if (wscViewModel != null)
            {
               
                    // Raises change notification for IsPubDelEnabled, so bindings re-read it after
                    // the selection changes.
                    NotifyOfPropertyChange(() => IsPubDelEnabled);
                    BinationTypePublishDescribe = "";
                    // The description starts empty. It is filled with the name of the combination
                    // type whose Id matches the clicked item's BinationTypeId, but only when
                    // selectItemPublishItem is set and combination types exist.
                    if (selectItemPublishItem != null && combinationTypes.Any())
                    {

                        var combinationType = combinationTypes.FirstOrDefault(x => x.Id == wscViewModel.BinationTypeId);
                        if (combinationType != null)
                        {
                            BinationTypePublishDescribe = combinationType.Name;
                        }
                    }
            }
        }

        /// <summary>
        /// 判断发布是否选择有子级选内子级
        /// </summary>
        /// <returns></returns>
        private bool PublishDelCheck()
        {
            // A null root collection is replaced with an empty one, so this check also initializes
            // the data it reads. The method then returns false, because an empty collection has no
            // items.
            if (Model.ConfigPublishInfoData.ConfigPublishVariableData == null)
            {
                Model.ConfigPublishInfoData.ConfigPublishVariableData =
                    new ObservableCollection<ConfigPublishVariableInfo>();
            }
            // Depth-first search that returns true at the first selected node, whether a root or
            // any descendant.
            foreach (var item in Model.ConfigPublishInfoData.ConfigPublishVariableData)
            {
                if (item.IsSelected)
                {
                    return true;
                }
                if (PublishDelCheckRecursive(item.ConfigPublishArrarData))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断订阅是否选择有子级选内子级
        /// </summary>
        /// <returns></returns>
        private bool SublishDelCheck()
        {
            // Unlike the publish check, this returns false as soon as it creates the empty
            // collection. It also gives a root item an empty child list before recursing, so it
            // can change the data it inspects.
            if (Model.ConfigSubscribeData.ConfigSubscribeVariableData == null)
            {
                Model.ConfigSubscribeData.ConfigSubscribeVariableData =
                    new ObservableCollection<ConfigSubscribeVariableInfo>();
                return false;
            }
            foreach (var item in Model.ConfigSubscribeData.ConfigSubscribeVariableData)
            {
                if (item.IsSelected)
                {
                    return true;
                }
                if (item.ConfigSubscribeArrarData == null)
                {
                    item.ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                }
                if (SubscribeDelCheckRecursive(item.ConfigSubscribeArrarData))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 递归判断发布删除周期对象
        /// </summary>
        /// <param name="PublishVariableInfo"></param>
        private bool PublishDelCheckRecursive(ObservableCollection<ConfigPublishVariableInfo> PublishVariableInfo)
        {
            // Returns on the first selected node. It descends only into child lists that are
            // non-null and non-empty.
            foreach (ConfigPublishVariableInfo di in PublishVariableInfo)
            {
                if (di.IsSelected)
                {
                    return true;
                }
                if (di.ConfigPublishArrarData != null && di.ConfigPublishArrarData.Count > 0)
                {
                    if (PublishDelCheckRecursive(di.ConfigPublishArrarData))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 递归判断订阅删除周期对象
        /// </summary>
        /// <param name="PublishVariableInfo"></param>
        private bool SubscribeDelCheckRecursive(ObservableCollection<ConfigSubscribeVariableInfo> PublishVariableInfo)
        {
            // Mirrors PublishDelCheckRecursive for subscribe nodes: it stops at the first selected
            // node and skips null or empty child lists.
            foreach (ConfigSubscribeVariableInfo di in PublishVariableInfo)
            {
                if (di.IsSelected)
                {
                    return true;
                }
                if (di.ConfigSubscribeArrarData != null && di.ConfigSubscribeArrarData.Count > 0)
                {
                    if (SubscribeDelCheckRecursive(di.ConfigSubscribeArrarData))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 发布创建
        /// </summary>
        public void PublishCreate()
        {
            // Creates a new root publish variable with 4 integer places and 0 decimal places.
            ConfigPublishVariableInfo configPublishVariableInfo = ConfigPublishVariableInfo.CreateAsChild();
            configPublishVariableInfo.Id = Guid.NewGuid();
            configPublishVariableInfo.MoniInterType = MonitorInternalType.Internal;
            if (CombinationTypes.Any())
            {
                configPublishVariableInfo.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
            }

            configPublishVariableInfo.ConnId = ConnId;
            configPublishVariableInfo.IntergerPlace = "4";
            configPublishVariableInfo.DecimalPlace = "0";
            // The BinationTypeId assigned above is replaced here by the system combination type
            // named exactly "KV". Its name is also stored, so the first-type assignment never
            // survives for a new node.
            var kv = CombinationTypes.FirstOrDefault(x => x.IsSystem == true && x.Name == "KV");
            configPublishVariableInfo.BinationTypeId = kv.Id;
            configPublishVariableInfo.BinationTypeName = kv.Name;
            Model.ConfigPublishInfoData.ConfigPublishVariableData.Add(configPublishVariableInfo);
            // The count and IsPubDelEnabled are refreshed after the add, so bound views reflect
            // the new root.
            Model.ConfigPublishInfoData.VariablesCount = PublishNumberReleases();

            NotifyOfPropertyChange(() => IsPubDelEnabled);
        }

        /// <summary>
        /// 发布删除
        /// </summary>
        public void PublishDelete()
        {
            // Removes every selected node at any depth, then refreshes the count and the
            // delete-enabled state.
            DeleteSelectedItems(Model.ConfigPublishInfoData.ConfigPublishVariableData);
            Model.ConfigPublishInfoData.VariablesCount = PublishNumberReleases();
            NotifyOfPropertyChange(() => IsPubDelEnabled);
        }

        private void DeleteSelectedItems(ObservableCollection<ConfigPublishVariableInfo> variableData)
        {
            // Walks backwards, so RemoveAt does not shift the indexes of items not yet visited. A
            // selected node is removed together with its whole subtree, without looking inside it.
            // An unselected node has its children searched in turn.
            for (int i = variableData.Count - 1; i >= 0; i--)
            {
                if (variableData[i].IsSelected)
                {
                    variableData.RemoveAt(i);
                }
                else
                {
                    DeleteSelectedItems(variableData[i].ConfigPublishArrarData);
                    // When its child list is empty after the pass, whether emptied by deletion or
                    // already empty, a new empty collection is assigned to the node in place of
                    // the old one.
                    if (variableData[i].ConfigPublishArrarData.Count == 0)
                    {
                        variableData[i].ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                    }
                }
            }
        }
    }
}
