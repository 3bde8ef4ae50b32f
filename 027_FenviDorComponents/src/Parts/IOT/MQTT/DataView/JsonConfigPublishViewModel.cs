/*
 * Turns JSON text typed into a dialog into a tree of MQTT publish variables, one
 * ConfigPublishVariableInfo per JSON value. The constructor re-indents the model's JSON and
 * subscribes to its PropertyChanged so the IsOkEnabled guard is re-read after each edit. Ok only
 * goes ahead when the text parses as JSON. It then deserializes the top level into a dictionary
 * and walks it through jsonToTreeObjectToObjevct and jsonObjectAndArray, stores the tree in
 * ConfigPublishVariableData and closes the dialog with true. GetObject, GetArray, GetProperty and
 * ParseJObject are a second set of recursive walkers over JToken trees with their own naming and
 * default-value rules. Every node they create gets the same ConnId, internal monitor type, integer
 * and decimal places and, when types are supplied, the system "KV" combination type.
 */
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// JSON配置逻辑
    /// </summary>
    public class JsonConfigPublishViewModel : ScreenBase<ConfigPublishInfo>
    {
        #region 属性声明
        /// <summary>
        /// Holds the view built by CreateView; it is only assigned there.
        /// </summary>
        private JsonConfigPublishView jsonConfigPublishView;
        #endregion




        #region 属性

        /// <summary>
        /// Computed again on every read by parsing the JSON, so bound controls only see a new value
        /// after NotifyOfPropertyChange for this property is raised.
        /// </summary>
        public bool IsOkEnabled { get { return EnabledCheck(); } }


        /// <summary>
        /// Builds the dialog's view and keeps a reference to it in jsonConfigPublishView.
        /// </summary>
        protected override object CreateView()
        {
            jsonConfigPublishView = new JsonConfigPublishView();
            return jsonConfigPublishView;
        }



        /// <summary>
        /// Gets or sets 类型集合
        /// </summary>
        public ObservableCollection<CombinationTypeInfo> CombinationTypes
        {
            get { return combinationTypes; }
            set { combinationTypes = value; NotifyOfPropertyChange(() => CombinationTypes); }
        }
        /// <summary>
        /// Combination types passed in by the constructor; each node factory assigns the entry that
        /// is marked IsSystem and named "KV".
        /// </summary>
        private ObservableCollection<CombinationTypeInfo> combinationTypes;

        /// <summary>
        /// Empty or null text disables Ok. Any text that JToken.Parse accepts enables it, including
        /// a bare array or scalar. A top-level array passes here, but it later makes the dictionary
        /// deserialization in Ok throw, which shows the format error message.
        /// </summary>
        private bool EnabledCheck()
        {
            if (string.IsNullOrEmpty(Model.JsonConfig))
            {
                return false;
            }
            try
            {
                JToken.Parse(Model.JsonConfig);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copied onto every variable node that this class creates.
        /// </summary>
        public int ConnId { get; set; }

        #endregion

        #region 构造函数

        //构造函数
        public JsonConfigPublishViewModel(ConfigPublishInfo configPublishInfo, ObservableCollection<CombinationTypeInfo> combinationTypes, int connId)
        {
            // The dialog title comes from a resource key resolved by StringParser.
            this.DisplayName = StringParser.Parse("${res:iotmqtt.System.Json.Configuration}");
            Model = configPublishInfo;
            CombinationTypes = combinationTypes;


            ConfigPublishVariableData = new ObservableCollection<ConfigPublishVariableInfo>();
            try
            {
                // Rewrites the JSON indented for display. If the text is null or not valid JSON,
                // the exception is swallowed and the text stays as it was. Because this runs
                // before the handler is attached, the rewrite does not trigger
                // Model_PropertyChanged.
                var jsonFormat = JsonConvert.SerializeObject(JsonConvert.DeserializeObject(Model.JsonConfig), Formatting.Indented);
                Model.JsonConfig = jsonFormat;
            }
            catch (Exception)
            {
            }
            ConnId = connId;
            // Removing the handler before adding it keeps at most one subscription of this
            // instance's handler on the model.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            // Needed because the handler was attached after the JSON was rewritten, so the initial
            // enabled state would otherwise not be announced.
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// Any model property change, not only JsonConfig, makes the UI re-evaluate IsOkEnabled.
        /// </summary>
        private void Model_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        private void Model_ChildChanged(Object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// Gets or sets 变量集合
        /// </summary>
        public ObservableCollection<ConfigPublishVariableInfo> ConfigPublishVariableData
        {
            // Starts as an empty collection in the constructor and is replaced by the tree that Ok
            // builds.
            get { return configPublishVariableData; }
            set { configPublishVariableData = value; NotifyOfPropertyChange(() => ConfigPublishVariableData); }
        }
        private ObservableCollection<ConfigPublishVariableInfo> configPublishVariableData;

        /// <summary>
        /// Depth-first search by MQTTName. Each node is compared before its children, so the first
        /// match in pre-order wins. It returns null when no node in the tree has that name.
        /// </summary>
        private ConfigPublishVariableInfo GetConfigPublishVariable(ObservableCollection<ConfigPublishVariableInfo> data, string name)
        {


            ConfigPublishVariableInfo info = null;

            foreach (ConfigPublishVariableInfo item in data)
            {
                if (item.MQTTName == name)
                {
                    info = item;
                    break;
                }
                else
                {
                    // Only descends into nodes that have children, and stops the outer loop as
                    // soon as a nested search finds a match.
                    if (item.ConfigPublishArrarData.Count > 0)
                    {
                        info = GetConfigPublishVariable(item.ConfigPublishArrarData, name);
                        if (info != null)
                        {
                            break;
                        }
                    }
                }
            }

            return info;

        }



        #endregion
        /// <summary>
        /// 确定
        /// </summary>
        public void Ok()
        {
            // Raises the change first so the button state is refreshed even when the check below
            // fails and the method returns early.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (IsOkEnabled == false)
                return;

            try
            {//需要判断并且把每一层的json创建成每一个数据
                var jsonStr = Model.JsonConfig;
                // Any exception here, for example a top-level value that is not an object, lands
                // in the catch. That shows the error message and leaves the dialog open.
                var varData = JsonToModelVariableInfoSave(jsonStr);

                ConfigPublishVariableData = varData;
            }
            catch (Exception)
            {
                // Both the title and the message text are resource keys resolved by StringParser.
                string title = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:FenviDor.mqtt.Json.format.error.please.re-enter}"), title);
                return;
            }
            // Reached only after ConfigPublishVariableData has been replaced, so the closing
            // result true comes with a fresh tree.
            this.TryClose(true);
        }
        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
           
            // Closes with false and leaves ConfigPublishVariableData and the model untouched.
            this.TryClose(false);
        }

        #region 解析JSON并生成对应的变量集合

     

        /// <summary>
        /// Walks the children of a JObject, which are its JProperty tokens, so items take the
        /// Property case; the remaining cases cover tokens of other types. Nodes are appended to
        /// parentVariableInfo.ConfigPublishArrarData, which must already exist.
        /// </summary>
        public void GetObject(JObject data, ConfigPublishVariableInfo parentVariableInfo)
        {
            var objects = data.Children();
            foreach (var item in objects)
            {
                var itemData = ConfigPublishVariableInfo.CreateAsChild();
                itemData.Id = Guid.NewGuid();
                itemData.ConnId = ConnId;
                itemData.MoniInterType = MonitorInternalType.Internal;
                itemData.IntergerPlace = "4";
                itemData.DecimalPlace = "0";
                // Every node prepared here is named parent name plus "_0". For a parent named
                // "root" that gives "root_0" for every child.
                itemData.MQTTName = parentVariableInfo.MQTTName + string.Format("_{0}", 0);
                itemData.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();

                // The first type's Id is assigned and then overwritten by the system "KV" entry.
                // With an empty list the node gets no combination type.
                if (CombinationTypes.Any())
                {
                    //默认给第一个
                    itemData.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                    //第一步给固定的类型
                    var combinationType = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                    itemData.BinationTypeId = combinationType.Id;
                    itemData.BinationTypeName = combinationType.Name;
                }

                switch (item.Type)
                {
                    case JTokenType.Object:
                        {
                            itemData.AttributeData = AttributeDataType.Array;
                            // The object is re-parsed from its text into a detached JObject before
                            // recursing. The node is added to the parent before its own children
                            // are filled in.
                            var childObject = JObject.Parse(item.ToString());
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            GetObject(childObject, itemData);
                            break;
                        }
                    case JTokenType.Array:
                        {
                            itemData.AttributeData = AttributeDataType.Array;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            var childArray = (JArray)item;
                            GetArray(childArray, itemData);
                            break;
                        }
                    case JTokenType.Property:
                        {
                            var prop = (JProperty)item;
                            string key = prop.Name;
                            JToken valu = prop.Value;
                            itemData.MQTTName = key;
                            // GetProperty builds and adds its own node under the same parent,
                            // named parent name plus "_0" unless the value is an array. The node
                            // prepared above is not added.
                            GetProperty(prop, parentVariableInfo);
                            break;
                        }
                    case JTokenType.Integer:
                        {
                            itemData.AttributeData = AttributeDataType.Int16;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }
                    case JTokenType.Float:
                        {
                            itemData.AttributeData = AttributeDataType.Float;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }

                    case JTokenType.String:
                    case JTokenType.None:
                    case JTokenType.Constructor:
                    case JTokenType.Comment:
                    case JTokenType.Guid:
                    case JTokenType.Undefined:
                    case JTokenType.Date:
                    case JTokenType.Raw:
                    case JTokenType.Uri:
                    case JTokenType.TimeSpan:
                    case JTokenType.Bytes:
                    case JTokenType.Null:
                        {
                            itemData.AttributeData = AttributeDataType.String;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }
                    case JTokenType.Boolean:
                        {
                            itemData.AttributeData = AttributeDataType.Boolean;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }

                }
            }

        }
        /// <summary>
        /// Like GetObject but for array elements. The counter gives positional names: parent "arr"
        /// with [1,"a"] yields "arr_0" as Int16 and "arr_1" as String.
        /// </summary>
        public void GetArray(JArray array, ConfigPublishVariableInfo parentVariableInfo)
        {
            int count = 0;
            foreach (var item in array)
            {
                var itemData = ConfigPublishVariableInfo.CreateAsChild();
                itemData.Id = Guid.NewGuid();
                itemData.ConnId = ConnId;
                itemData.MoniInterType = MonitorInternalType.Internal;
                itemData.IntergerPlace = "4";
                itemData.DecimalPlace = "0";
                // The counter advances for every element, so names stay positional even for
                // elements of a type that no case handles.
                itemData.MQTTName = parentVariableInfo.MQTTName + string.Format("_{0}", count);
                count++;
                itemData.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();

                if (CombinationTypes.Any())
                {
                    //默认给第一个
                    itemData.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                    //第一步给固定的类型
                    var combinationType = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                    itemData.BinationTypeId = combinationType.Id;
                    itemData.BinationTypeName = combinationType.Name;
                }

                switch (item.Type)
                {
                    case JTokenType.Object:
                        {
                            itemData.AttributeData = AttributeDataType.Array;
                            var childObject = JObject.Parse(item.ToString());
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            GetObject(childObject, itemData);
                            break;
                        }
                    case JTokenType.Array:
                        {
                            itemData.AttributeData = AttributeDataType.Array;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            var childArray = (JArray)item;
                            GetArray(childArray, itemData);
                            break;
                        }
                    case JTokenType.Property:
                        {
                            var prop = (JProperty)item;
                            string key = prop.Name;
                            JToken valu = prop.Value;
                            itemData.MQTTName = key;
                            // Unlike GetObject, here the prepared node named after the key is
                            // added, and GetProperty then nests its own node beneath it.
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            GetProperty(prop, itemData);
                            break;
                        }
                    case JTokenType.Integer:
                        {
                            itemData.AttributeData = AttributeDataType.Int16;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }
                    case JTokenType.Float:
                        {
                            itemData.AttributeData = AttributeDataType.Float;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }
                    case JTokenType.String:
                    case JTokenType.None:
                    case JTokenType.Constructor:
                    case JTokenType.Comment:
                    case JTokenType.Guid:
                    case JTokenType.Undefined:
                    case JTokenType.Date:
                    case JTokenType.Raw:
                    case JTokenType.Uri:
                    case JTokenType.TimeSpan:
                    case JTokenType.Bytes:
                    case JTokenType.Null:
                        {
                            itemData.AttributeData = AttributeDataType.String;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }
                    case JTokenType.Boolean:
                        {
                            itemData.AttributeData = AttributeDataType.Boolean;
                            parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                            break;
                        }

                }
            }
        }

        /// <summary>
        /// Adds exactly one node under parentVariableInfo for a single JProperty. For example,
        /// parent "root" with {"p":{"q":1}} gives "root_0" as Array, and the recursion through
        /// GetObject then adds "root_0_0" as Int16 beneath it.
        /// </summary>
        public void GetProperty(JToken data, ConfigPublishVariableInfo parentVariableInfo)
        {
            var itemData = ConfigPublishVariableInfo.CreateAsChild();
            itemData.Id = Guid.NewGuid();
            itemData.ConnId = ConnId;
            itemData.MoniInterType = MonitorInternalType.Internal;
            itemData.IntergerPlace = "4";
            itemData.DecimalPlace = "0";
            // Default name is parent name plus "_0"; only the Array case below replaces it with
            // the property key.
            itemData.MQTTName = parentVariableInfo.MQTTName + string.Format("_{0}", 0);
            itemData.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();

            if (CombinationTypes.Any())
            {
                //默认给第一个
                itemData.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                //第一步给固定的类型
                var combinationType = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                itemData.BinationTypeId = combinationType.Id;
                itemData.BinationTypeName = combinationType.Name;
            }

            // The cast requires a JProperty; any other token type throws InvalidCastException.
            var prop = (JProperty)data;
            string key = prop.Name;
            JToken valu = prop.Value;
            switch (valu.Type)
            {
                case JTokenType.Object:
                    {
                        itemData.AttributeData = AttributeDataType.Array;
                        var childObject = JObject.Parse(valu.ToString());
                        parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                        GetObject(childObject, itemData);
                        break;
                    }
                case JTokenType.Array:
                    {
                        itemData.AttributeData = AttributeDataType.Array;
                        // Arrays keep the property key as their name, so their elements become
                        // key_0, key_1 and so on through GetArray.
                        itemData.MQTTName = key;
                        parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                        var childArray = (JArray)valu;
                        GetArray(childArray, itemData);
                        break;
                    }
                case JTokenType.Integer:
                    {
                        itemData.AttributeData = AttributeDataType.Int16;
                        parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                        break;
                    }
                case JTokenType.Float:
                    {
                        itemData.AttributeData = AttributeDataType.Float;
                        parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                        break;
                    }

                case JTokenType.String:
                case JTokenType.None:
                case JTokenType.Constructor:
                case JTokenType.Comment:
                case JTokenType.Guid:
                case JTokenType.Undefined:
                case JTokenType.Date:
                case JTokenType.Raw:
                case JTokenType.Uri:
                case JTokenType.TimeSpan:
                case JTokenType.Bytes:
                case JTokenType.Null:
                    {
                        itemData.AttributeData = AttributeDataType.String;
                        parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                        break;
                    }
                case JTokenType.Boolean:
                    {
                        itemData.AttributeData = AttributeDataType.Boolean;
                        parentVariableInfo.ConfigPublishArrarData.Add(itemData);
                        break;
                    }
                case JTokenType.Property:
                    {
                        var property = (JProperty)valu;
                        string name = property.Name;
                        JToken value = property.Value;
                        GetProperty(property, itemData);
                        break;
                    }
            }

        }
        //当变量为数组的结构是跟具对象一样

        public void ParseJObject(JObject data, ConfigPublishVariableInfo parentVariableInfo)
        {
            // Unlike the walkers above, this names each node after its property key and sets a
            // DefaultValue per type: "" for String, "0" for Int16, "0.1" for Float and "False" for
            // Boolean. Children are appended to parentVariableInfo, whose collection is created on
            // first use.
            foreach (JProperty prop in data.Properties())
            {
                var itemData = ConfigPublishVariableInfo.CreateAsChild();
                itemData.Id = Guid.NewGuid();
                itemData.MQTTName = prop.Name;
                itemData.ConnId = ConnId;
                itemData.MoniInterType = MonitorInternalType.Internal;
                itemData.IntergerPlace = "4";
                itemData.DecimalPlace = "0";
                // Same combination type rule as the other factories: "KV" overrides the first
                // entry when the list is not empty.
                if (CombinationTypes.Any())
                {
                    //默认给第一个
                    itemData.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                    //第一步给固定的类型
                    var combinationType = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                    itemData.BinationTypeId = combinationType.Id;
                    itemData.BinationTypeName = combinationType.Name;
                }
                var itemValue = prop.Value;
                switch (itemValue.Type)
                {
                    case JTokenType.String:
                    case JTokenType.None:
                    case JTokenType.Constructor:
                    case JTokenType.Property:
                    case JTokenType.Guid:
                    case JTokenType.Undefined:
                    case JTokenType.Date:
                    case JTokenType.Raw:
                    case JTokenType.Uri:
                    case JTokenType.TimeSpan:
                    case JTokenType.Bytes:
                    case JTokenType.Null:
                        {
                            itemData.AttributeData = AttributeDataType.String;
                            // Property is listed here as well, so every text-like or unmatched
                            // token becomes a String node with an empty default.
                            itemData.DefaultValue = "";
                            break;
                        }
                    case JTokenType.Object:
                        {
                            // The node's child collection is not created at this point; the
                            // recursive call creates it when it adds the first child.
                            itemData.AttributeData = AttributeDataType.Array;
                            var childData = JObject.Parse(itemValue.ToString());
                            ParseJObject(childData, itemData);
                            break;
                        }
                    case JTokenType.Array:
                        {
                            itemData.AttributeData = AttributeDataType.Array;
                            // itemData has no child collection yet in this method, so this creates
                            // the one that the key_0 node is added to below.
                            if (itemData.ConfigPublishArrarData == null || itemData.ConfigPublishArrarData.Count < 0)
                            {
                                itemData.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                            }
                            var model = ConfigPublishVariableInfo.CreateAsChild();
                            model.Id = Guid.NewGuid();
                            model.ConnId = ConnId;
                            model.MoniInterType = MonitorInternalType.Internal;
                            model.IntergerPlace = "4";
                            model.DecimalPlace = "0";
                            if (CombinationTypes.Any())
                            {
                                //默认给第一个
                                model.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                                //第一步给固定的类型
                                var combinationType = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                                model.BinationTypeId = combinationType.Id;
                                model.BinationTypeName = combinationType.Name;
                            }
                            // For key "t" the single merged node is "t_0", and scalar elements
                            // become "t_0_0", "t_0_1" and so on.
                            model.MQTTName = itemData.MQTTName + string.Format("_{0}", 0);
                            model.AttributeData = AttributeDataType.Array;
                            model.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                            // All elements are merged under one node named key_0. An object
                            // element is parsed as an object; any other element is added as a
                            // single value named key_0_<index>.
                            for (int i = 0; i < itemValue.Children().Count(); i++)
                            {
                                // Scalars are wrapped in a one-property object so that
                                // ParseJObject can treat them like object members. Example:
                                // {"t":[1,2]} gives "t" as Array, containing "t_0" as Array,
                                // containing "t_0_0" and "t_0_1" as Int16. Two object elements
                                // that both have an "id" key give two "id" nodes under "t_0".
                                var childData = itemValue[i].Type == JTokenType.Object ? JObject.Parse(itemValue[i].ToString())
                                    : new JObject(new JProperty(model.MQTTName + string.Format("_{0}", i), itemValue[i]));
                                ParseJObject(childData, model);
                            }
                            // Added after all elements are parsed, so "t_0" appears only once
                            // however many elements the array has.
                            itemData.ConfigPublishArrarData.Add(model);
                            break;
                        }
                    case JTokenType.Integer:
                        {
                            itemData.AttributeData = AttributeDataType.Int16;
                            itemData.DefaultValue = "0";
                            break;
                        }
                    case JTokenType.Float:
                        {
                            itemData.AttributeData = AttributeDataType.Float;
                            itemData.DefaultValue = "0.1";
                            break;
                        }
                    case JTokenType.Boolean:
                        {
                            itemData.AttributeData = AttributeDataType.Boolean;
                            itemData.DefaultValue = false.ToString();
                            break;
                        }
                }
                // Nodes created in this method start without a child collection, so a parent that
                // reached here through recursion gets one on its first child.
                if (parentVariableInfo.ConfigPublishArrarData == null)
                {
                    parentVariableInfo.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                }
                parentVariableInfo.ConfigPublishArrarData.Add(itemData);

            }
        }
        /// <summary>
        /// The path used by Ok. Exceptions are not caught here, so invalid or non-object JSON
        /// propagates to the caller.
        /// </summary>
        public ObservableCollection<ConfigPublishVariableInfo> JsonToModelVariableInfoSave(string jsonConfig)
        {
            // Parsing first makes invalid JSON throw before deserialization; the parsed token
            // itself is not used further.
            var data = JToken.Parse(jsonConfig);
            // With Newtonsoft.Json, nested objects come back as JObject and arrays as JArray, and
            // other values as plain CLR values. A top-level array or scalar cannot fill a
            // dictionary, so it throws.
            Dictionary<string, object> person = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonConfig);
            var dataReslt = jsonToTreeObjectToObjevct(person);

            return dataReslt;


        }

        /// <summary>
        /// Produces one top-level node per dictionary entry, keeping the entry order. Objects and
        /// arrays are delegated to jsonObjectAndArray, and scalars are typed through
        /// ValueSuggestMqttType.
        /// </summary>
        private ObservableCollection<ConfigPublishVariableInfo> jsonToTreeObjectToObjevct(Dictionary<string, object> jsonObj)
        {
            ObservableCollection<ConfigPublishVariableInfo> result = new ObservableCollection<ConfigPublishVariableInfo>();
            foreach (var val in jsonObj)
            {
                string key = val.Key;
                object value = val.Value;

                // jsonObjectAndArray returns a single Array node named after the key, holding the
                // object's members.
                if (value is JObject)
                {

                    result.AddRange(jsonObjectAndArray(value as JObject, key));

                }
                else if (value is JArray)
                {

                    // Each element is named key_index, for example "list_0" and "list_1". An empty
                    // array adds no node at all, because of the count check below.
                    ConfigPublishVariableInfo saveModel = GeConfigPublishVariableInfo();
                    saveModel.AttributeData = AttributeDataType.Array;
                    saveModel.MQTTName = key;
                    var observableCollection = new ObservableCollection<ConfigPublishVariableInfo>();
                    for (int i = 0; i < (value as JArray).Count(); i++)
                    {
                        observableCollection.AddRange(jsonObjectAndArray((value as JArray)[i], key + "_" + i.ToString()));

                    }
                    if (observableCollection.Count > 0)
                    {
                        saveModel.ConfigPublishArrarData = observableCollection;
                        result.Add(saveModel);
                    }

                }
                else
                {
                    ConfigPublishVariableInfo saveModel = GeConfigPublishVariableInfo();


                    saveModel.MQTTName = key;
                    // A JSON null reaches here as a null object and is treated as empty text,
                    // which suggests String.
                    saveModel.AttributeData = ValueSuggestMqttType(value == null ? string.Empty : value.ToString());


                    result.Add(saveModel);
                }
            }
            return result;
        }
        /// <summary>
        /// Recursive counterpart for JToken values. An object gives one Array node holding its
        /// members, named by their own keys. An array gives one Array node holding elements named
        /// key_index. Anything else gives one leaf typed from its text. Example:
        /// {"a":[1,{"b":true}]} gives "a" holding "a_0" as Int16 and "a_1" holding "b" as Boolean.
        /// </summary>
        private ObservableCollection<ConfigPublishVariableInfo> jsonObjectAndArray(object jsonObj, string key)
        {
            var result = new ObservableCollection<ConfigPublishVariableInfo>();
            if (jsonObj is JObject)
            {
                ConfigPublishVariableInfo saveModel = GeConfigPublishVariableInfo();
                saveModel.AttributeData = AttributeDataType.Array;
                saveModel.MQTTName = key;
                foreach (JProperty item in (jsonObj as JObject).Properties())
                {
                    string childKey = item.Name;
                    object childValue = item.Value;


                    // The child collection already exists because GeConfigPublishVariableInfo
                    // creates it. An empty object still adds its node, with no children.
                    saveModel.ConfigPublishArrarData.AddRange(jsonObjectAndArray(childValue, childKey));

                }
                result.Add(saveModel);
            }
            else if (jsonObj is JArray)
            {

                ConfigPublishVariableInfo saveModel = GeConfigPublishVariableInfo();
                saveModel.AttributeData = AttributeDataType.Array;
                saveModel.MQTTName = key;
                var observableCollection = new ObservableCollection<ConfigPublishVariableInfo>();
                for (int i = 0; i < (jsonObj as JArray).Count(); i++)
                {
                    observableCollection.AddRange(jsonObjectAndArray((jsonObj as JArray)[i], key + "_" + i.ToString()));

                }
                // An empty array, or one whose elements all yield nothing, returns an empty
                // result, so the parent gets no node for it.
                if (observableCollection.Count > 0)
                {
                    saveModel.ConfigPublishArrarData = observableCollection;

                    result.Add(saveModel);
                }

            }
            else
            {
                ConfigPublishVariableInfo saveModel = GeConfigPublishVariableInfo();
                saveModel.MQTTName = key;
                // The leaf's type is inferred from the token's text, so a JSON string that looks
                // like a number is typed as a number.
                saveModel.AttributeData = ValueSuggestMqttType(jsonObj.ToString());
                result.Add(saveModel);
            }
            return result;
        }
        /// <summary>
        /// Picks a data type from the text of a value. A fixed set of exact strings is checked
        /// first, then a case-insensitive boolean test, then decimal parsing, and String is the
        /// fallback.
        /// </summary>
        public AttributeDataType ValueSuggestMqttType(string intValue)
        {

            // These exact matches run before the numeric ranges, so "255" gives Byte and "256"
            // gives Int even though both are in the first range below.
            if (intValue == "-129")
            {
                return AttributeDataType.Int16;
            }
            else if (intValue == "4294967296")
            {
                return AttributeDataType.Long;
            }
            else if (intValue == "256")
            {
                return AttributeDataType.Int;
            }
            else if (intValue == "0.100000001")
            {
                return AttributeDataType.Float;
            }
            else if (intValue == "0.200000001")
            {
                return AttributeDataType.Double;
            }
            else if (intValue == "255")
            {
                return AttributeDataType.Byte;
            }
            else if (intValue == "1111")
            {
                return AttributeDataType.Char;
            }
            else if (intValue.ToLower() == "true" || intValue.ToLower() == "false")
            {
                return AttributeDataType.Boolean;
            }
            else if (intValue == "FFFF")
            {
                return AttributeDataType.UInt16;
            }

            decimal value;
            // Examples: "42" is between 0 and uint.MaxValue and gives Int16; "-5" is outside that
            // range but inside int range and gives Int; "-3000000000" is in neither range and
            // gives Double.
            if (decimal.TryParse(intValue, out value))
            {
                //非浮点型
                if (value >= 0 && value <= uint.MaxValue)
                {
                    return AttributeDataType.Int16;
                }
                else if (value >= int.MinValue && value <= int.MaxValue)
                {
                    return AttributeDataType.Int;
                }
                else
                {
                    return AttributeDataType.Double;
                }
            }
            else
            {
                // Any text that does not parse as a decimal, including the empty text used for
                // null values, gives String.
                return AttributeDataType.String;
            }
        }
        /// <summary>
        /// Shared node factory for the dictionary-based path. It sets the common defaults and
        /// always creates an empty child collection, so callers can add children right away.
        /// </summary>
        private ConfigPublishVariableInfo GeConfigPublishVariableInfo()
        {
            var itemData = ConfigPublishVariableInfo.CreateAsChild();
            itemData.Id = Guid.NewGuid();
            itemData.ConnId = ConnId;
            itemData.MoniInterType = MonitorInternalType.Internal;
            itemData.IntergerPlace = "4";
            itemData.DecimalPlace = "0";
            // When the list has entries, the "KV" system type replaces the first entry's Id; with
            // no entries the node gets no combination type.
            if (CombinationTypes.Any())
            {
                //默认给第一个
                itemData.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                //第一步给固定的类型
                var combinationType = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                itemData.BinationTypeId = combinationType.Id;
                itemData.BinationTypeName = combinationType.Name;
            }
            // Created here so that jsonObjectAndArray can add object members without a null check.
            itemData.ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
            return itemData;

        }

        #endregion

    }


}
