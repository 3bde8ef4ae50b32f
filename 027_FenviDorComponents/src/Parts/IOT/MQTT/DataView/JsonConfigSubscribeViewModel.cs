/*
 * Edits the JSON text of an MQTT subscription in a dialog and, on confirmation, turns it into a
 * tree of subscription variables. The constructor re-indents Model.JsonConfig and listens to the
 * model, so IsOkEnabled is re-raised on every model change; that flag is true only for non-empty
 * text that parses as JSON. Ok reads the text as a string-keyed dictionary, walks it through
 * jsonToTreeObjectToObjevct and the recursive jsonObjectAndArray, and stores the tree in
 * ConfigSubscribeVariableData before closing with true. On failure it shows a message and stays
 * open. Nodes come from GeConfigPublishVariableInfo, leaf types from ValueSuggestMqttType, while
 * ParseJObject is a separate recursive builder that attaches nodes under a given parent.
 */
using Csla.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Torvoto.Obdetor.Commons.Collections;
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Models;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using ICSharpCode.Core;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// mqtt Json形式订阅
    /// </summary>
    public class JsonConfigSubscribeViewModel : ScreenBase<ConfigSubscribeInfo>
    {
        /// <summary>
        /// 连接Id
        /// </summary>
        public int ConnId { get; set; }

        /// <summary>
        /// 组合类型可选值
        /// </summary>
        private ObservableCollection<CombinationTypeInfo> combinationTypes;

        /// <summary>
        /// Holds the tree built by the last successful Ok; it starts empty and is replaced as a
        /// whole, never appended to.
        /// </summary>
        private ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariableData;

        /// <summary>
        /// Computed on every read with no backing field, so the view sees changes only because the
        /// constructor, Model_PropertyChanged and Ok raise its notification explicitly.
        /// </summary>
        public bool IsOkEnabled
        {
            get
            {
                return EnabledCheck();
            }
        }

        protected override object CreateView()
        {
            return new JsonConfigPublishView();
        }

        /// <summary>
        /// Supplied by the caller; every node builder calls Any() on it and looks up the KV entry,
        /// so it must not be null when Ok runs.
        /// </summary>
        public ObservableCollection<CombinationTypeInfo> CombinationTypes
        {
            get { return combinationTypes; }
            set
            {
                combinationTypes = value;
                NotifyOfPropertyChange(() => CombinationTypes);
            }
        }

        public ObservableCollection<ConfigSubscribeVariableInfo> ConfigSubscribeVariableData
        {
            get { return configSubscribeVariableData; }
            set
            {
                configSubscribeVariableData = value;
                NotifyOfPropertyChange(() => ConfigSubscribeVariableData);
            }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="configSubscribeInfo"></param>
        /// <param name="combinationTypes"></param>
        /// <param name="connId"></param>
        public JsonConfigSubscribeViewModel(ConfigSubscribeInfo configSubscribeInfo,
           ObservableCollection<CombinationTypeInfo> combinationTypes,
            int connId)
        {
            // Resource keys are resolved through StringParser at construction, so the title uses
            // the language active at that moment.
            DisplayName = StringParser.Parse("${res:iotmqtt.System.Json.Configuration}");
            Model = configSubscribeInfo;
            CombinationTypes = combinationTypes;
            // Starts empty so bindings have a collection before any Ok.
            ConfigSubscribeVariableData = new System.Collections.ObjectModel.ObservableCollection<ConfigSubscribeVariableInfo>();
            try
            {
                // Round-trips the text through Newtonsoft to indent it; text that fails to parse
                // is left exactly as entered, so the dialog still opens, with Ok disabled.
                var str = Newtonsoft.Json.JsonConvert.SerializeObject(Newtonsoft.Json.JsonConvert.DeserializeObject(Model.JsonConfig), Newtonsoft.Json.Formatting.Indented);
                Model.JsonConfig = str;
            }
            catch (Exception)
            {

            }
            ConnId = connId;

            // Removing before adding keeps a single subscription if this instance's handler is
            // already attached, so one change does not raise IsOkEnabled twice.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

            // Raised once so the view picks up the state of the reformatted text.
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any model property, not only JsonConfig, triggers this; the flag itself is
            // recomputed on read.
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        private bool EnabledCheck()
        {
            if (string.IsNullOrEmpty(Model.JsonConfig))
            {
                return false;
            }
            try
            {
                // JToken.Parse accepts any JSON value, so a top-level array or a bare number
                // enables Ok, yet Ok then cannot read it as a dictionary and shows the format
                // error.
                var jToken = JToken.Parse(Model.JsonConfig);
            }
            catch
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// 确认操作
        /// </summary>
        public void Ok()
        {
            // Re-raised first so the bound button reflects the current text before the check
            // below.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (IsOkEnabled)
            {
                try
                {
                    // Any exception while building the tree is caught below; the dialog then shows
                    // a localized error, stays open, and ConfigSubscribeVariableData keeps its
                    // previous value.
                    var jsonConfig = Model.JsonConfig;
                    ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariableInfo = JsonToModelVariableInfoSave(jsonConfig);
                    ConfigSubscribeVariableData = configSubscribeVariableInfo;
                }
                catch (Exception)
                {
                    var tip = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    System.Windows.MessageBox.Show(StringParser.Parse("${res:FenviDor.mqtt.Json.format.error.please.re-enter}"),
                   tip);
                    return;
                }
                // Closing with true only after the tree was assigned means a successful result
                // always comes with a filled ConfigSubscribeVariableData.
                TryClose(true);
            }
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        public void Cancel()
        {
            // Leaves ConfigSubscribeVariableData untouched, but edits to Model.JsonConfig,
            // including the constructor's reformatting, remain on the model instance that was
            // passed in.
            TryClose(false);
        }

        /// <summary>
        /// Appends one child to parentVariableInfo.ConfigSubscribeArrarData for each property of
        /// data, creating that collection when null, and recurses into nested objects and arrays;
        /// each child gets a new Guid, this ConnId and the same defaults as
        /// GeConfigPublishVariableInfo.
        /// </summary>
        public void ParseJObject(JObject data, ConfigSubscribeVariableInfo parentVariableInfo)
        {
            foreach (JProperty jProperty in data.Properties())
            {
                ConfigSubscribeVariableInfo variableInfo = ConfigSubscribeVariableInfo.CreateAsChild();
                variableInfo.Id = Guid.NewGuid();
                variableInfo.MQTTName = jProperty.Name;
                variableInfo.ConnId = ConnId;
                variableInfo.MoniInterType = MonitorInternalType.Internal;// 默认
                variableInfo.IntergerPlace = "4";
                variableInfo.DecimalPlace = "0";

                if (CombinationTypes.Any())
                {
                    // The first type's Id is written and then replaced by the system KV type; if
                    // the list is non-empty but has no such entry, type is null and reading
                    // type.Id throws.
                    variableInfo.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                    var type = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                    variableInfo.BinationTypeId = type.Id;
                    variableInfo.BinationTypeName = type.Name;
                }
                var value = jProperty.Value;
                // Float gives Float with "0.1", Integer gives Byte with "0", Boolean gives
                // Boolean, and string-like, date and null kinds give String with an empty default;
                // only Comment reaches default and keeps its type unset.
                switch (value.Type)
                {
                    case JTokenType.Float:  // 浮动型(长度没有确定)
                        variableInfo.AttributeData = AttributeDataType.Float;
                        variableInfo.DefaultValue = "0.1";
                        break;
                    case JTokenType.Object:  // 对象
                        variableInfo.AttributeData = AttributeDataType.Object;
                        // Re-parsing the token's text yields a separate JObject whose properties
                        // the recursion attaches under variableInfo.
                        var jObject = JObject.Parse(value.ToString());
                        ParseJObject(jObject, variableInfo);
                        break;
                    case JTokenType.Array: // 数组
                        // An array becomes one node with a single Object child named <name>_0 that
                        // collects every element; for "tags": [1, {"a": 2}] the result is tags
                        // (Array) holding tags_0 (Object) with children tags_0_0 (Byte, the
                        // wrapped 1) and a (Byte, from the object element).
                        variableInfo.AttributeData = AttributeDataType.Array;
                        // 判断是否有子元素
                        if (variableInfo.ConfigSubscribeArrarData == null || variableInfo.ConfigSubscribeArrarData.Count < 0)
                        {
                            variableInfo.ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                        }

                        // The wrapper is built once per array, so all elements feed the same child
                        // collection; two object elements sharing a property name produce two
                        // children of that name.
                        ConfigSubscribeVariableInfo variableArrInfo = ConfigSubscribeVariableInfo.CreateAsChild();
                        variableArrInfo.Id = Guid.NewGuid();
                        variableArrInfo.ConnId = ConnId;
                        variableArrInfo.MoniInterType = MonitorInternalType.Internal;// 默认
                        variableArrInfo.IntergerPlace = "4";
                        variableArrInfo.DecimalPlace = "0";

                        if (CombinationTypes.Any())
                        {
                            variableArrInfo.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                            var type = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                            variableArrInfo.BinationTypeId = type.Id;
                            variableArrInfo.BinationTypeName = type.Name;
                        }
                        variableArrInfo.MQTTName = variableInfo.MQTTName + string.Format("_{0}", 0);
                        variableArrInfo.AttributeData = AttributeDataType.Object;
                        variableArrInfo.ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                        int count = value.Count<JToken>();
                        for (int m = 0; m < count; m++)
                        {
                            // An object element is parsed as an object; any other element is
                            // added as a single value named <name>_0_<index>.
                            var arrJjObject = value[m].Type == JTokenType.Object ? JObject.Parse(value[m].ToString())
                                : new JObject(new JProperty(variableArrInfo.MQTTName + string.Format("_{0}", m), value[m]));
                            ParseJObject(arrJjObject, variableArrInfo);
                        }
                        variableInfo.ConfigSubscribeArrarData.Add(variableArrInfo);
                        break;
                    case JTokenType.Integer: // 整数类型
                        variableInfo.AttributeData = AttributeDataType.Byte;
                        variableInfo.DefaultValue = "0";
                        break;
                    case JTokenType.None:
                    case JTokenType.Constructor:
                    case JTokenType.Property:
                    case JTokenType.String:
                    case JTokenType.Null:
                    case JTokenType.Undefined:
                    case JTokenType.Date:
                    case JTokenType.Raw:
                    case JTokenType.Bytes:
                    case JTokenType.Guid:
                    case JTokenType.Uri:
                    case JTokenType.TimeSpan:
                        variableInfo.AttributeData = AttributeDataType.String;
                        variableInfo.DefaultValue = "";
                        break;
                    case JTokenType.Boolean: // bool类型
                        variableInfo.AttributeData = AttributeDataType.Boolean;
                        // bool.ToString yields "False" with a capital letter, not the JSON
                        // literal.
                        variableInfo.DefaultValue = false.ToString();
                        break;
                    default:
                        break;
                }
                // A child is attached only after its own subtree is complete, and siblings keep
                // the property order of the JSON.
                if (parentVariableInfo.ConfigSubscribeArrarData == null)
                {
                    parentVariableInfo.ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                }
                parentVariableInfo.ConfigSubscribeArrarData.Add(variableInfo);

            }
        }


        /// <summary>
        /// 转换改为能读取列表等数据类型
        /// </summary>
        /// <param name="jsonConfig"></param>
        /// <returns></returns>
        public ObservableCollection<ConfigSubscribeVariableInfo> JsonToModelVariableInfoSave(string jsonConfig)
        {
            // JToken.Parse throws on malformed text; the dictionary step then needs a JSON object
            // at the top level or it throws too, and both reach the catch in Ok.
            var jToken = JToken.Parse(jsonConfig);
            // With object as value type, Newtonsoft leaves nested objects as JObject and arrays as
            // JArray, while primitives arrive as CLR values such as long, double, bool, string or
            // null, which are the shapes branched on next.
            var dictData = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonConfig);
            return jsonToTreeObjectToObjevct(dictData);
        }

        /// <summary>
        /// 解析Json
        /// </summary>
        /// <param name="jsonObj"></param>
        /// <returns></returns>
        private ObservableCollection<ConfigSubscribeVariableInfo> jsonToTreeObjectToObjevct(Dictionary<string, object> jsonObj)
        {
            ObservableCollection<ConfigSubscribeVariableInfo> collection = new ObservableCollection<ConfigSubscribeVariableInfo>();
            // Builds one top-level node per dictionary entry: objects delegate to
            // jsonObjectAndArray, arrays are expanded here with elements named key_index, and
            // everything else becomes a leaf typed by ValueSuggestMqttType.
            foreach (KeyValuePair<string, object> keyValuePair in jsonObj)
            {
                var key = keyValuePair.Key;// 属性值
                object value = keyValuePair.Value;
                JObject jObject = value as JObject;
                if (jObject != null)
                {
                    // 组成一个对象
                    collection.AddRange(jsonObjectAndArray(jObject, key));
                }
                else
                {
                    JArray jArray = value as JArray;
                    if (jArray != null)
                    {
                        // 构建
                        ConfigSubscribeVariableInfo variableInfo = GeConfigPublishVariableInfo();
                        variableInfo.AttributeData = AttributeDataType.Array;
                        variableInfo.MQTTName = key;
                        var variableArrr = new ObservableCollection<ConfigSubscribeVariableInfo>();
                        int count = jArray.Count<JToken>();
                        for (int m = 0; m < count; m++)
                        {
                            variableArrr.AddRange(jsonObjectAndArray(jArray[m], key + "_" + m.ToString()));
                        }

                        // An array whose elements yield no nodes, such as [], is dropped entirely
                        // instead of kept as an empty Array node.
                        if (variableArrr.Count > 0)
                        {
                            variableInfo.ConfigSubscribeArrarData = variableArrr;
                            collection.Add(variableInfo);
                        }
                    }
                    else
                    {
                        // A CLR bool turns into "True" or "False", which the case-insensitive
                        // check in ValueSuggestMqttType still maps to Boolean.
                        ConfigSubscribeVariableInfo variableInfo = GeConfigPublishVariableInfo();
                        variableInfo.MQTTName = key;
                        // A JSON null reaches here as a null object and is treated as empty text,
                        // which suggests String.
                        variableInfo.AttributeData = this.ValueSuggestMqttType(value == null ? string.Empty : value.ToString());
                        collection.Add(variableInfo);
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Turns one token into at most one node, returned in a collection so callers can AddRange
        /// it; unlike arrays, an empty object still yields an Object node with no children.
        /// </summary>
        private ObservableCollection<ConfigSubscribeVariableInfo> jsonObjectAndArray(object jsonObj, string key)
        {
            ObservableCollection<ConfigSubscribeVariableInfo> collection = new ObservableCollection<ConfigSubscribeVariableInfo>();
            var jObject = jsonObj as JObject;
            if (jObject != null)
            {
                ConfigSubscribeVariableInfo variableInfo = GeConfigPublishVariableInfo();
                variableInfo.AttributeData = AttributeDataType.Object;
                variableInfo.MQTTName = key;
                foreach (JProperty jProperty in jObject.Properties())//遍历连接节点下对象
                {
                    var keyKey = jProperty.Name;// 属性值
                    object valueValue = jProperty.Value;
                    // AddRange works here because GeConfigPublishVariableInfo always creates an
                    // empty child collection.
                    variableInfo.ConfigSubscribeArrarData.AddRange(jsonObjectAndArray(valueValue, keyKey));
                }
                collection.Add(variableInfo);
            }
            else
            {
                var jArray = jsonObj as JArray;
                if (jArray != null)
                {
                    ConfigSubscribeVariableInfo variableInfo = GeConfigPublishVariableInfo();
                    variableInfo.AttributeData = AttributeDataType.Array;
                    variableInfo.MQTTName = key;
                    var variableArrr = new ObservableCollection<ConfigSubscribeVariableInfo>();
                    int count = jArray.Count<JToken>();
                    for (int m = 0; m < count; m++)
                    {
                        // For key "p" with [[1], {"x": true}] this gives p (Array) holding p_0
                        // (Array with leaf p_0_0, Byte) and p_1 (Object with leaf x, Boolean).
                        variableArrr.AddRange(jsonObjectAndArray(jArray[m], key + "_" + m.ToString()));
                    }

                    // As at top level, an empty array, or one holding only empty arrays,
                    // contributes nothing to the parent.
                    if (variableArrr.Count > 0)
                    {
                        variableInfo.ConfigSubscribeArrarData = variableArrr;
                        collection.Add(variableInfo);
                    }
                }
                else
                {
                    ConfigSubscribeVariableInfo variableInfo = GeConfigPublishVariableInfo();
                    variableInfo.MQTTName = key;
                    // Here jsonObj is a primitive token, and its text is what gets classified.
                    variableInfo.AttributeData = this.ValueSuggestMqttType(jsonObj.ToString());
                    collection.Add(variableInfo);
                }
            }
            return collection;
        }

        /// <summary>
        /// 值推荐对应的类型
        /// </summary>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public AttributeDataType ValueSuggestMqttType(string intValue)
        {
            // byte 小括号
            if (intValue == "-129") // byte
            {
                // Exact matches run before the range test, so "255" gives UInt16 and "256" gives
                // Int16 though both would be Byte by range, and "-129" gives Byte though it would
                // be Int16; a null argument passes these comparisons but throws at ToLower below.
                return AttributeDataType.Byte;
            }
            // uint 中括号
            if (intValue == "4294967296")
            {
                return AttributeDataType.Uint;
            }
            // short 中括号
            if (intValue == "256")
            {
                return AttributeDataType.Int16;
            }
            // float  小括号
            if (intValue == "0.100000001")
            {
                return AttributeDataType.Float;
            }
            // double 中括号
            if (intValue == "0.200000001")
            {
                return AttributeDataType.Double;
            }
            // ushort 中括号
            if (intValue == "255")
            {
                return AttributeDataType.UInt16;
            }
            // uint16 中括号
            if (intValue == "1111")
            {
                return AttributeDataType.UInt16;
            }
            // bool 
            if (intValue.ToLower() == "true" || intValue.ToLower() == "false")
            {
                // ToLower lets "True", "TRUE" and "false" all match.
                return AttributeDataType.Boolean;
            }
            if (intValue == "FFFF")
            {
                return AttributeDataType.BinData;
            }
            //int 范围：-2147483648到2147483647(大小括号)
            //decimal 范围：-7.9228162514264337593543950335E+28到7.9228162514264337593543950335E+28
            var intNumber = default(decimal);
            // Decimal.TryParse with default styles follows the current culture and rejects
            // exponents, so "1E+20" ends as String; otherwise 0 to 4294967295 gives Byte ("3.5" is
            // Byte), the rest of the int range gives Int16 ("-5"), and larger magnitudes such as
            // "-3000000000" give Double.
            if (Decimal.TryParse(intValue, out intNumber))
            {
                if (intNumber >= 0 && intNumber <= uint.MaxValue)
                {
                    return AttributeDataType.Byte;
                }
                if (intNumber >= int.MinValue && intNumber <= int.MaxValue)
                {
                    return AttributeDataType.Int16;
                }
                return AttributeDataType.Double;
            }
            return AttributeDataType.String;
        }

        /// <summary>
        /// 获取发布数据类
        /// </summary>
        /// <returns></returns>
        private ConfigSubscribeVariableInfo GeConfigPublishVariableInfo()
        {
            // Every node starts with a fresh Guid, this ConnId, Internal monitoring, IntergerPlace
            // "4", DecimalPlace "0" and an empty child collection, whatever its later type.
            ConfigSubscribeVariableInfo variableInfo = ConfigSubscribeVariableInfo.CreateAsChild();
            variableInfo.Id = Guid.NewGuid();
            variableInfo.ConnId = ConnId;
            variableInfo.MoniInterType = MonitorInternalType.Internal;// 默认
            variableInfo.IntergerPlace = "4";
            variableInfo.DecimalPlace = "0";

            // Same precondition as in ParseJObject: a non-empty list without a system KV entry
            // leaves type null and throws on type.Id.
            if (CombinationTypes.Any())
            {
                variableInfo.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                var type = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                variableInfo.BinationTypeId = type.Id;
                variableInfo.BinationTypeName = type.Name;
            }
            variableInfo.ConfigSubscribeArrarData = new System.Collections.ObjectModel.ObservableCollection<ConfigSubscribeVariableInfo>();
            return variableInfo;
        }

    }


    /// <summary>
    /// Plain data holder with two integer properties and a string property, with no behavior of its
    /// own.
    /// </summary>
    public class MqttAttbultKeyValues
    {
        public int PubSubType { get; set; }
        public int PubsubId { get; set; }
        public string ValueId { get; set; }
    }

}
