/*
 * Holds one entry of a publish variable table as a CSLA child object, forming a tree through
 * ConfigPublishArrarData, which holds further entries of the same type. Values are loaded from a
 * ConfigPublishVariableDto by FetchAsChild and written back by Save; CreateAsChild builds a new
 * entry with defaults. Both loading paths assign properties inside BypassPropertyChecks, so rules
 * do not run on those assignments. PublishTopicInfoRule registers lambda rules for MQTTName,
 * AttributeData, BinationTypeId, IntergerPlace, DecimalPlace and DefaultValue. Each rule either
 * reports an error, rewrites dependent properties, or publishes an IotPublishMessage with PubSub 0
 * through EventAggregator. The integer and decimal digit counts are strings that share one limit
 * per numeric type, taken from GetMinMaxLength.
 */
using System;
using System.Collections.ObjectModel;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.TypeExtension;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Model;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// 发布的变量表信息
    /// </summary>
    public class ConfigPublishVariableInfo : XmlModelBase<ConfigPublishVariableInfo>
    {
        /// <summary>
        /// 标识
        /// </summary>
        public Guid Id
        {
            // Identifier copied to and from the DTO and sent in every IotPublishMessage this class
            // publishes; Child_Create sets it to Guid.Empty.
            get { return GetProperty<Guid>(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 主机机器
        /// </summary>
        public int ConnId
        {
            // Copied to and from the DTO unchanged; Child_Create sets it to 0 and no rule here
            // checks it.
            get { return GetProperty(ConnIdProperty); }
            set { SetProperty(ConnIdProperty, value); }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded
        {
            // View state only: attributeDataRule sets it to true for Array and Object and to false
            // for the other handled types. Child_Fetch and Save do not copy it, so a fetched entry
            // starts with the type's default, false.
            get { return GetProperty(IsExpandedProperty); }
            set { SetProperty(IsExpandedProperty, value); }
        }

        /// <summary>
        /// 树选中
        /// </summary>
        public bool IsSelected
        {
            // View state only: no code in this class sets it, and it is neither loaded nor saved.
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        /// <summary>
        /// 发布的MQTT名称
        /// </summary>
        public string MQTTName
        {
            // A blank value fails mqttNameRule. Every change publishes an IotPublishMessage,
            // whether or not the name is valid.
            get { return GetProperty(MQTTNameProperty); }
            set { SetProperty(MQTTNameProperty, value); }
        }

        /// <summary>
        /// 属性数据类型
        /// </summary>
        public AttributeDataType AttributeData
        {
            // Changing this runs attributeDataRule. That rule resets both digit counts and coerces
            // DefaultValue to a form that fits the new type. The other rules also branch on this
            // value.
            get { return GetProperty(AttributeDataProperty); }
            set { SetProperty(AttributeDataProperty, value); }
        }

        /// <summary>
        /// 组合类型ID
        /// </summary>
        public int BinationTypeId
        {
            // 0 means no combination type is chosen and fails binationTypeIdRule. Each change also
            // publishes an IotPublishMessage through binationTypeConvertRule.
            get { return GetProperty(BinationTypeIdProperty); }
            set { SetProperty(BinationTypeIdProperty, value); }
        }

        /// <summary>
        /// 组合类型名称
        /// </summary>
        public string BinationTypeName
        {
            // Backed by BBinationTypeNameProperty, not by a property named after BinationTypeName.
            // No rule checks it.
            get { return GetProperty(BBinationTypeNameProperty); }
            set { SetProperty(BBinationTypeNameProperty, value); }
        }

        /// <summary>
        /// 整数位数
        /// </summary>
        public string IntergerPlace
        {
            // Count of integer digits, held as text. The rules parse it with Convert.ToInt32, and
            // it limits DecimalPlace in decimalPlaceRule.
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty, value); }
        }

        /// <summary>
        /// 小数位数
        /// </summary>
        public string DecimalPlace
        {
            // Count of decimal digits, held as text. It limits IntergerPlace in integerPlaceRule,
            // and the two counts share one total for each numeric type.
            get { return GetProperty(DecimalPlaceProperty); }
            set { SetProperty(DecimalPlaceProperty, value); }
        }

        /// <summary>
        /// 变量名称
        /// </summary>
        public string VariableName
        {
            // Copied to and from the DTO unchanged; no rule reads it.
            get { return GetProperty(VariableNameProperty); }
            set { SetProperty(VariableNameProperty, value); }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue
        {
            // Text form of the default value for every type. attributeDataRule coerces it when the
            // type changes, and busRuleDefaultVal does so when the value itself changes on an
            // entry with no VariableId.
            get { return GetProperty(DefaultValueProperty); }
            set { SetProperty(DefaultValueProperty, value); }
        }

        /// <summary>
        /// 监控内部类型
        /// </summary>
        public MonitorInternalType MoniInterType
        {
            // Converted to and from the DTO form through the MonitorInternalTypeFromDto and
            // MonitorInternalTypeToDto extensions; new entries start as Internal.
            get { return GetProperty(MoniInterTypeProperty); }
            set { SetProperty(MoniInterTypeProperty, value); }
        }

        /// <summary>
        /// 变量ID
        /// </summary>
        public string VariableId
        {
            // busRuleDefaultVal checks DefaultValue only when this is null, empty or "0". Any
            // other value leaves DefaultValue as typed.
            get { return GetProperty(VariableIdProperty); }
            set { SetProperty(VariableIdProperty, value); }
        }

        /// <summary>
        /// 标签名称
        /// </summary>
        public string TagName
        {
            // Copied to and from the DTO unchanged; no rule reads it.
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        /// <summary>
        /// 数组数据
        /// </summary>
        public ObservableCollection<ConfigPublishVariableInfo> ConfigPublishArrarData
        {
            // Child entries, each loaded and saved recursively through FetchAsChild and Save. Both
            // Child_Create and Child_Fetch replace it with a new empty collection before filling
            // it.
            get { return GetProperty(ConfigPublishArrarDataProperty); }
            set { SetProperty(ConfigPublishArrarDataProperty, value); }
        }

        /// <summary>
        /// 业务验证规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            //发布MQTT名称
            PublishTopicInfoRule();

            // The custom rules are registered first, then the base class gets its turn to add its
            // own.
            base.AddBusinessRules();
        }

        /// <summary>
        /// 发布MQTT名称
        /// </summary>
        private void PublishTopicInfoRule()
        {
            //发布MQTT名称
            var mqttNameRule = new Csla.Rules.CommonRules.Lambda(MQTTNameProperty, rule =>
            {
                ConfigPublishVariableInfo configPublish = (ConfigPublishVariableInfo)rule.Target;
                // The name is trimmed before the blank test, so a name of only spaces fails the
                // same way as an empty one. The error does not stop the publish below, which runs
                // on every evaluation.
                if (string.IsNullOrWhiteSpace(configPublish.MQTTName.Trim()))
                {
                    rule.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.variable.name.cannot.be.empty}"));

                }
                //发送消息
                EventAggregator.Publish(new IotPublishMessage()
                {
                    Id = configPublish.Id,
                    BinationTypeId = configPublish.BinationTypeId,
                    PubSub = 0
                });
            });
            // Registered against MQTTNameProperty, so CSLA evaluates it when that property changes
            // and on a full rule check.
            BusinessRules.AddRule(mqttNameRule);

            //组合类型ID
            var binationTypeIdRule = new Csla.Rules.CommonRules.Lambda(BinationTypeIdProperty, rule =>
            {
                // Child_Create leaves BinationTypeId at 0, so a newly created entry fails here
                // until a combination type is assigned.
                if (((ConfigPublishVariableInfo)rule.Target).BinationTypeId == 0)
                {
                    rule.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Please.set.the.combination.type.variable}"));
                }

            });
            // binationTypeConvertRule is later attached to the same property. Both rules run for
            // one change, and only this one can add an error.
            BusinessRules.AddRule(binationTypeIdRule);

            //类型转换属性规则
            var attributeDataRule = new Csla.Rules.CommonRules.Lambda(AttributeDataProperty, rule =>
            {
                // Runs when the data type changes. It rewrites IntergerPlace, DecimalPlace,
                // DefaultValue and IsExpanded to fit the new type.
                ConfigPublishVariableInfo configPublish = (ConfigPublishVariableInfo)rule.Target;
                // The digit counts are reset to 1 integer and 0 decimal for every type, before the
                // switch. This keeps counts chosen for the old type from carrying over. A Long
                // with 15 integer digits switched to Int starts again at 1 and 0.
                configPublish.IntergerPlace = "1";
                configPublish.DecimalPlace = "0";
                // Types not listed in the switch get only the digit reset above; DefaultValue and
                // IsExpanded stay as they were.
                switch (configPublish.AttributeData)
                {
                    case AttributeDataType.Int:
                    case AttributeDataType.Long:
                    case AttributeDataType.Uint:
                        // For the three integer types, a blank default becomes "0".
                        if (string.IsNullOrWhiteSpace((configPublish.DefaultValue)))
                        {
                            configPublish.DefaultValue = "0";
                        }
                        else
                        {
                            int temp = 0;
                            // A value that int.TryParse accepts is kept. Any other value becomes
                            // "0": "12" stays, while "1.5" or "abc" becomes "0".
                            if (int.TryParse(configPublish.DefaultValue, out temp))
                            {
                            }
                            else
                            {
                                configPublish.DefaultValue = "0";
                            }
                        }
                        configPublish.IsExpanded = false;
                        break;
                    case AttributeDataType.Float:
                    case AttributeDataType.Double:
                        // Float and Double use "0.1" as their fallback default, not "0".
                        if (string.IsNullOrWhiteSpace((configPublish.DefaultValue)))
                        {
                            configPublish.DefaultValue = "0.1";
                        }
                        else
                        {
                            decimal temp = 0;
                            // The check uses decimal.TryParse, so "3" or "2.75" is kept. Text such
                            // as "abc" becomes "0.1".
                            if (decimal.TryParse(configPublish.DefaultValue, out temp))
                            {
                            }
                            else
                            {
                                configPublish.DefaultValue = "0.1";
                            }
                        }
                        configPublish.IsExpanded = false;
                        break;
                    case AttributeDataType.String:
                        // Whitespace-only text collapses to string.Empty; any other text is kept
                        // unchanged.
                        if (string.IsNullOrWhiteSpace((configPublish.DefaultValue)))
                        {
                            configPublish.DefaultValue = string.Empty;
                        }
                        configPublish.IsExpanded = false;
                        break;
                    case AttributeDataType.Boolean:
                        if (string.IsNullOrWhiteSpace(configPublish.DefaultValue))
                        {
                            // false.ToString() stores "False", the text bool.TryParse accepts
                            // back.
                            configPublish.DefaultValue = false.ToString();
                        }
                        else
                        {
                            var temp = false;
                            // bool.TryParse accepts "true" or "false" in any letter case. Text
                            // such as "1" or "yes" is replaced with "False".
                            if (bool.TryParse(configPublish.DefaultValue, out temp))
                            {
                            }
                            else
                            {
                                configPublish.DefaultValue = false.ToString();
                            }
                        }
                        configPublish.IsExpanded = false;
                        break;
                    case AttributeDataType.Bcd_code:
                    case AttributeDataType.Hex_code:
                    case AttributeDataType.Bin_code:
                        // For the three code types, the default is always cleared, whatever it
                        // held before.
                        configPublish.DefaultValue = string.Empty;
                        configPublish.IsExpanded = false;
                        break;
                    case AttributeDataType.Array:
                    case AttributeDataType.Object:
                        // Array and Object entries carry no default of their own. They are the
                        // only handled types that set IsExpanded to true, so their child entries
                        // in ConfigPublishArrarData show expanded.
                        configPublish.DefaultValue = string.Empty;
                        configPublish.IsExpanded = true;
                        break;
                }

            });
            BusinessRules.AddRule(attributeDataRule);
            //组合类型转换
            var binationTypeConvertRule = new Csla.Rules.CommonRules.Lambda(BinationTypeIdProperty, rule =>
            {
                // A second rule on BinationTypeIdProperty. It publishes the change even when
                // binationTypeIdRule has flagged the value 0.
                ConfigPublishVariableInfo configPublish = (ConfigPublishVariableInfo)rule.Target;
                //发送消息
                EventAggregator.Publish(new IotPublishMessage()
                {
                    Id = configPublish.Id,
                    BinationTypeId = configPublish.BinationTypeId,
                    PubSub = 0
                });
            });
            BusinessRules.AddRule(binationTypeConvertRule);

            //整数位数
            var integerPlaceRule = new Csla.Rules.CommonRules.Lambda(IntergerPlaceProperty, rule =>
            {
                // Checks the integer digit count against limits derived from the current decimal
                // digit count. Only Int, Long, Uint, Float and Double are handled. Other types
                // skip both the check and the publish.
                var subscribeVariableInfo = (ConfigPublishVariableInfo)rule.Target;
                // Stay 0 when the integer count is blank, because the range check is skipped in
                // that case.
                int tempMin = 0, tempMax = 0;
                switch (subscribeVariableInfo.AttributeData)
                {
                    case AttributeDataType.Int:
                        // DecimalPlace is filled first because it is the sub argument of the limit
                        // calls below. If it were blank, Convert.ToInt32 would receive an empty
                        // string.
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        // A blank integer count is reset to "1" and is not range-checked in this
                        // pass.
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        else
                        {
                           // The bounds use the MinDec and MaxDec rows of GetMinMaxLength, with
                           // DecimalPlace as sub. For Int with DecimalPlace "2", tempMin is 0 and
                           // tempMax is 10 - 2 = 8.
                           tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));
                            // Convert.ToInt32 throws FormatException for text that is not an
                            // integer, so non-numeric digit counts raise an exception instead of
                            // adding a rule error. With the range 0 to 8, an IntergerPlace of "9"
                            // fails.
                            if (Convert.ToInt32(subscribeVariableInfo.IntergerPlace) < tempMin || Convert.ToInt32(subscribeVariableInfo.IntergerPlace) > tempMax)
                            {
                                // The localized message gets tempMin and tempMax as its two format
                                // arguments.
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        // Published after the check, so listeners are told of the change even when
                        // the count is out of range.
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Long:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        else
                        {
                           // Long allows 19 digits in total. With DecimalPlace "4", tempMin is 0
                           // and tempMax is 15.
                           tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.IntergerPlace) < tempMin || Convert.ToInt32(subscribeVariableInfo.IntergerPlace) > tempMax)
                            {
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Uint:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        else
                        {
                           // Uint uses the same 10-digit table as Int. DecimalPlace "0" gives
                           // tempMin 1 and tempMax 10, so an integer count of "0" is rejected.
                           tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.IntergerPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.IntergerPlace) > tempMax)
                            {
                                string errorMsg = String.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Float:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        else
                        {
                           // For Float, the MinDec row gives 1 when DecimalPlace is 0 and 0
                           // otherwise. DecimalPlace "3" allows 0 to 7 integer digits.
                           tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.IntergerPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.IntergerPlace) > tempMax)
                            {
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Double:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                            {
                                subscribeVariableInfo.DecimalPlace = "0";
                            }
                             // For Double, the MinDec row always returns 0, so the lower bound is
                             // 0 whatever DecimalPlace holds. The upper bound is 19 -
                             // DecimalPlace; "5" gives 0 to 14.
                             tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.DecimalPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.IntergerPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.IntergerPlace) > tempMax)
                            {
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                }
            });
            BusinessRules.AddRule(integerPlaceRule);

            //小数位数
            var decimalPlaceRule = new Csla.Rules.CommonRules.Lambda(DecimalPlaceProperty, rule =>
            {
                // Mirrors integerPlaceRule: it checks the decimal digit count against limits
                // derived from the integer digit count, and publishes for the same five numeric
                // types.
                var subscribeVariableInfo = (ConfigPublishVariableInfo)rule.Target;
                int tempMin = 0, tempMax = 0;
                switch (subscribeVariableInfo.AttributeData)
                {
                    case AttributeDataType.Int:
                        // IntergerPlace is filled first because it is the sub argument of the
                        // limit calls. A blank DecimalPlace below is reset to "0" and not
                        // range-checked.
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        else
                        {
                            var min = DataTypeToMinMaxLength(MinMaxLength.MinDec, subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));
                            var max = DataTypeToMinMaxLength(MinMaxLength.MaxDec, subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));

                             // For Int with IntergerPlace "4", tempMin is 0 and tempMax is 10 - 4
                             // = 6. A DecimalPlace of "7" then fails.
                             tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));
                            // As in integerPlaceRule, Convert.ToInt32 throws on non-numeric text
                            // instead of reporting a rule error.
                            if (Convert.ToInt32(subscribeVariableInfo.DecimalPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.DecimalPlace) > tempMax)
                            {
                                // The decimal message resource is used here; tempMin and tempMax
                                // are passed as its two format arguments.
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Long:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        else
                        {
                             // Long with IntergerPlace "15" gives a range of 0 to 19 - 15 = 4, so
                             // a DecimalPlace of "5" fails.
                             tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.DecimalPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.DecimalPlace) > tempMax)
                            {
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Uint:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        else
                        {
                             // Uint with IntergerPlace "0" gives a range of 1 to 10, so at least
                             // one decimal digit is required when there are no integer digits.
                             tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.DecimalPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.DecimalPlace) > tempMax)
                            {
                                string errorMsg = String.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Float:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        else
                        {
                             // Float uses the same bounds as Int here. IntergerPlace "10" gives 0
                             // to 0, so only "0" decimals pass.
                             tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.DecimalPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.DecimalPlace) > tempMax)
                            {
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                    case AttributeDataType.Double:
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.IntergerPlace))
                        {
                            subscribeVariableInfo.IntergerPlace = "1";
                        }
                        if (string.IsNullOrWhiteSpace(subscribeVariableInfo.DecimalPlace))
                        {
                            subscribeVariableInfo.DecimalPlace = "0";
                        }
                        else
                        {
                             // For Double, the lower bound is always 0 and the upper bound is 19 -
                             // IntergerPlace. IntergerPlace "19" allows only "0".
                             tempMin = GetMinMaxLength(MinMaxLength.MinDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));

                            tempMax = GetMinMaxLength(MinMaxLength.MaxDec,
                                subscribeVariableInfo.AttributeData, Convert.ToInt32(subscribeVariableInfo.IntergerPlace));
                            if (Convert.ToInt32(subscribeVariableInfo.DecimalPlace) < tempMin ||
                                Convert.ToInt32(subscribeVariableInfo.DecimalPlace) > tempMax)
                            {
                                string errorMsg = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"), tempMin, tempMax);
                                rule.AddErrorResult(errorMsg);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage()
                        {
                            Id = subscribeVariableInfo.Id,
                            BinationTypeId = subscribeVariableInfo.BinationTypeId,
                            PubSub = 0
                        });
                        break;
                }

            });
            BusinessRules.AddRule(decimalPlaceRule);

            //默认值
            var busRuleDefaultVal = new Csla.Rules.CommonRules.Lambda(DefaultValueProperty, rule =>
            {
                // Coerces a typed default value to the entry's type, but only for entries with no
                // bound variable.
                ConfigPublishVariableInfo configPublish = (ConfigPublishVariableInfo)rule.Target;
                // An entry whose VariableId is null, empty or "0" has its default checked. Any
                // other VariableId leaves DefaultValue exactly as typed.
                if (string.IsNullOrEmpty(configPublish.VariableId) || configPublish.VariableId == "0")
                {
                    switch (configPublish.AttributeData)
                    {
                        // These types are not parsed here; attributeDataRule clears or normalizes
                        // them when the type changes.
                        case AttributeDataType.String:
                        case AttributeDataType.Boolean:
                        case AttributeDataType.Array:
                        case AttributeDataType.Object:
                        case AttributeDataType.Bcd_code:
                        case AttributeDataType.Hex_code:
                        case AttributeDataType.Bin_code:

                            break;
                        case AttributeDataType.Int:
                            {
                                int tempVal = 0;
                                // Int accepts only text that int.TryParse reads. "3000000000" is
                                // beyond the int range and is replaced with "0".
                                if (!int.TryParse(configPublish.DefaultValue, out tempVal))
                                {
                                    configPublish.DefaultValue = "0";
                                }
                            }
                            break;
                        case AttributeDataType.Long:
                            {
                                long tempVal = 0;
                                // Long uses long.TryParse, so values up to the long range are kept
                                // and others become "0".
                                if (!long.TryParse(configPublish.DefaultValue, out tempVal))
                                {
                                    configPublish.DefaultValue = "0";
                                }
                            }
                            break;
                        case AttributeDataType.Uint:
                            {
                                uint tempVal = 0;
                                // uint.TryParse rejects negative numbers, so "-5" is replaced with
                                // "0".
                                if (!uint.TryParse(configPublish.DefaultValue, out tempVal))
                                {
                                    configPublish.DefaultValue = "0";
                                }
                            }
                            break;
                        case AttributeDataType.Float:
                            {
                                float tempVal = 0;
                                // Float and Double fall back to "0.1", the same fallback
                                // attributeDataRule uses. The parse follows the current culture's
                                // number format.
                                if (!float.TryParse(configPublish.DefaultValue, out tempVal))
                                {
                                    configPublish.DefaultValue = "0.1";
                                }
                            }
                            break;
                        case AttributeDataType.Double:
                            {
                                double tempVal = 0;
                                // Double uses double.TryParse; text it rejects becomes "0.1".
                                if (!double.TryParse(configPublish.DefaultValue, out tempVal))
                                {
                                    configPublish.DefaultValue = "0.1";
                                }
                            }
                            break;
                    }

                }
            });
            // Registered last; like the other lambda rules, it is evaluated when its own property
            // changes.
            BusinessRules.AddRule(busRuleDefaultVal);
        }

        /// <summary>
        /// 获取最大最小长度
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="type"></param>
        /// <param name="sub"></param>
        /// <returns></returns>
        private int GetMinMaxLength(MinMaxLength parameter, AttributeDataType type, int sub)
        {
            // Returns one digit-count bound for a data type, where sub is the digit count on the
            // other side of the decimal point. Each type has a fixed total (10 for Int, Uint and
            // Float, 19 for Long and Double, 4 for Bcd_code). The max bounds are that total minus
            // sub, and most min bounds are 1 when sub is 0 and 0 otherwise. If sub exceeds the
            // total, the max goes negative and every count fails.
            int returnVal = 0;
            // Types without a case (String, Array, Object, Hex_code, Bin_code and any others)
            // leave returnVal at 0.
            switch (type)
            {
                case AttributeDataType.Int:
                    {
                        // The four tests are independent ifs on parameter; only the one that
                        // matches the requested bound assigns a value. Int, sub 3, MaxDec: 10 - 3
                        // = 7.
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 10 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 10 - sub;
                    }
                    break;
                case AttributeDataType.Long:
                    {
                        // Long is the same as Int but with a total of 19. MaxInt with sub 4 gives
                        // 15.
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 19 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 19 - sub;
                    }
                    break;
                case AttributeDataType.Uint:
                    {
                        // Uint uses exactly the same values as Int.
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 10 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 10 - sub;
                    }
                    break;
                case AttributeDataType.Float:
                    {
                        // Float differs from Int only in MinInt, which is always 1.
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = 1;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 10 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 10 - sub;
                    }
                    break;
                case AttributeDataType.Double:
                    {
                        // Double has MinInt fixed at 1 and MinDec fixed at 0. Its max bounds are
                        // 19 - sub.
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = 1;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 19 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 19 - sub;
                    }
                    break;

                case AttributeDataType.Boolean:
                    // Boolean gets 0 for every bound, the same as the unlisted types.
                    returnVal = 0;
                    break;
                case AttributeDataType.Bcd_code:
                    {
                        // Bcd_code has a total of 4. MaxDec with sub 1 gives 3.
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 4 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 4 - sub;
                    }
                    break;
            }
            return returnVal;
        }

        /// <summary>
        /// 数据类型转换为最大最小值
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="type"></param>
        /// <param name="sub"></param>
        /// <returns></returns>
        private static int DataTypeToMinMaxLength(MinMaxLength parameter, AttributeDataType type, int sub)
        {
            // Static copy of the same table as GetMinMaxLength. For any parameter, type and sub,
            // it returns the same value.
            int returnVal = 0;
            switch (type)
            {
                case AttributeDataType.Int:
                    {
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 10 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 10 - sub;
                    }
                    break;
                case AttributeDataType.Long:
                    {
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 19 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 19 - sub;
                    }
                    break;
                case AttributeDataType.Uint:
                    {
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 10 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 10 - sub;
                    }
                    break;
                case AttributeDataType.Float:
                    {
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = 1;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 10 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 10 - sub;
                    }
                    break;
                case AttributeDataType.Double:
                    {
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = 1;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 19 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 19 - sub;
                    }
                    break;

                case AttributeDataType.Boolean:
                    returnVal = 0;
                    break;

                case AttributeDataType.Bcd_code:
                    {
                        if (parameter == MinMaxLength.MinInt)
                            returnVal = sub == 0 ? 1 : 0;
                        if (parameter == MinMaxLength.MaxInt)
                            returnVal = 4 - sub;

                        if (parameter == MinMaxLength.MinDec)
                            returnVal = sub == 0 ? 1 : 0;

                        if (parameter == MinMaxLength.MaxDec)
                            returnVal = 4 - sub;
                    }
                    break;


            }
            return returnVal;
        }



        /// <summary>
        /// 属性修改前
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanging(string propertyName)
        {

            // Passes the notification to the base class unchanged.
            base.OnPropertyChanging(propertyName);

        }

        /// <summary>
        /// 属性修改后
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // Passes the notification to the base class unchanged.
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// 作为子节点创建
        /// </summary>
        /// <returns></returns>
        public static ConfigPublishVariableInfo CreateAsChild()
        {
            // The CSLA child data portal creates the object and runs Child_Create to fill its
            // defaults.
            return DataPortal.CreateChild<ConfigPublishVariableInfo>();
        }

        /// <summary>
        /// 新创建
        /// </summary>
        [UsedImplicitly, System.Reflection.Obfuscation]
        private void Child_Create()
        {
            // Defaults are set with property checks bypassed, so none of the lambda rules run on
            // these assignments.
            using (BypassPropertyChecks)
            {
                Id = Guid.Empty;
                MQTTName = string.Empty;
                // A new entry starts as Int with IntergerPlace "4", DecimalPlace "0" and
                // DefaultValue "0". Both digit counts fit the Int table, since 4 + 0 is at most
                // 10.
                AttributeData = AttributeDataType.Int;
                // Left at 0, which binationTypeIdRule reports as an error once rules are checked.
                BinationTypeId = 0;
                BinationTypeName = string.Empty;
                IntergerPlace = "4";
                DecimalPlace = "0";
                VariableName = string.Empty;
                DefaultValue = "0";
                VariableId = string.Empty;
                TagName = string.Empty;
                ConnId = 0;
                MoniInterType = MonitorInternalType.Internal;
                // Each entry gets its own empty child collection, so entries never share one list.
                ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
            }
            // Called after the bypass block has ended, so the base class sees all defaults already
            // in place.
            base.Child_Create();
        }

        public static ConfigPublishVariableInfo FetchAsChild(ConfigPublishVariableDto configPublishVariableDto)
        {
            // The CSLA child data portal passes the DTO to Child_Fetch. Child_Fetch calls this
            // again for each nested DTO.
            return DataPortal.FetchChild<ConfigPublishVariableInfo>(configPublishVariableDto);
        }

        /// <summary>
        /// Dto转换Configuration.MQTT.DataConfig
        /// </summary>
        /// <param name="configPublishVariableDto"></param>
        [System.Reflection.Obfuscation, UsedImplicitly]
        private void Child_Fetch(ConfigPublishVariableDto configPublishVariableDto)
        {
            // A null DTO fails at once with ArgumentNullException before any property is touched.
            if (configPublishVariableDto == null)
            {
                throw new ArgumentNullException(nameof(configPublishVariableDto));
            }
            // Values are copied with rules bypassed, so a stored DefaultValue or digit count is
            // loaded as-is even if a rule would reject or rewrite it.
            using (BypassPropertyChecks)
            {
                Id = configPublishVariableDto.Id;
                MQTTName = configPublishVariableDto.MQTTName;
                // The enum values pass through the AttributeDataTypeFromDto and
                // MonitorInternalTypeFromDto extensions. IsExpanded and IsSelected are not read
                // from the DTO.
                AttributeData = configPublishVariableDto.AttributeDataDto.AttributeDataTypeFromDto();
                BinationTypeId = configPublishVariableDto.BinationTypeId;
                BinationTypeName = configPublishVariableDto.BinationTypeName;
                IntergerPlace = configPublishVariableDto.IntergerPlace;
                DecimalPlace = configPublishVariableDto.DecimalPlace;
                VariableName = configPublishVariableDto.VariableName;
                DefaultValue = configPublishVariableDto.DefaultValue;
                VariableId = configPublishVariableDto.VariableId;
                TagName = configPublishVariableDto.TagName;
                MoniInterType = configPublishVariableDto.MoniInterTypeDto.MonitorInternalTypeFromDto();
                ConnId = configPublishVariableDto.ConnId;
                // A new collection replaces any earlier one before the nested DTOs are added.
                ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                foreach (var subConfigPublishVariable in configPublishVariableDto.ConfigPublishArrarDataDto)
                {
                    // Each nested DTO becomes a fully loaded child through the same fetch path.
                    // Any depth of nesting is rebuilt in DTO order.
                    var configPublishVariableInfo= FetchAsChild(subConfigPublishVariable);
                    ConfigPublishArrarData.Add(configPublishVariableInfo);
                }

            }
        }


        /// <summary>
        /// Configuration.MQTT.DataConfig转换Dto
        /// </summary>
        /// <param name="configPublishVariableDto"></param>
        public void Save(ConfigPublishVariableDto configPublishVariableDto)
        {
            // Copies this entry into the caller's DTO field by field, using the ToDto extensions
            // for the two enums. IsExpanded and IsSelected are not written.
            configPublishVariableDto.Id = Id;
            configPublishVariableDto.MQTTName = MQTTName;
            configPublishVariableDto.AttributeDataDto = AttributeData.AttributeDataTypeToDto();
            configPublishVariableDto.BinationTypeId = BinationTypeId;
            configPublishVariableDto.BinationTypeName = BinationTypeName;
            configPublishVariableDto.IntergerPlace = IntergerPlace;
            configPublishVariableDto.DecimalPlace = DecimalPlace;
            configPublishVariableDto.VariableName = VariableName;
            configPublishVariableDto.DefaultValue = DefaultValue;
            configPublishVariableDto.VariableId = VariableId;
            configPublishVariableDto.TagName = TagName;
            configPublishVariableDto.MoniInterTypeDto = MoniInterType.MonitorInternalTypeToDto();
            configPublishVariableDto.ConnId = ConnId;
            // Children are appended to the DTO's existing child list, never cleared first. A DTO
            // that already holds children keeps them, and each save adds the current ones after
            // them.
            if (ConfigPublishArrarData.Count > 0)
            {
                foreach (var configPublish in ConfigPublishArrarData)
                {
                    // Each child saves into its own new DTO, so the recursion fills one DTO per
                    // tree node.
                    var childDto = new ConfigPublishVariableDto();
                    configPublish.Save(childDto);
                    configPublishVariableDto.ConfigPublishArrarDataDto.Add(childDto);
                }
            }

        }

        #region 属性定义
        /// <summary>
        /// CSLA property registrations. The lambda selects the property, and each PropertyInfo is
        /// the key that GetProperty, SetProperty and the business rules use.
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        public static readonly PropertyInfo<int> ConnIdProperty = RegisterProperty<int>(c => c.ConnId);

        public static readonly PropertyInfo<bool> IsExpandedProperty = RegisterProperty<bool>(c => c.IsExpanded);

        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);

        public static readonly PropertyInfo<string> MQTTNameProperty = RegisterProperty<string>(c => c.MQTTName);

        public static readonly PropertyInfo<AttributeDataType> AttributeDataProperty = RegisterProperty<AttributeDataType>(c => c.AttributeData);

        public static readonly PropertyInfo<int> BinationTypeIdProperty = RegisterProperty<int>(c => c.BinationTypeId);

        /// <summary>
        /// This registration backs the BinationTypeName property.
        /// </summary>
        public static readonly PropertyInfo<string> BBinationTypeNameProperty = RegisterProperty<string>(c => c.BinationTypeName);

        public static readonly PropertyInfo<string> IntergerPlaceProperty = RegisterProperty<string>(c => c.IntergerPlace);

        public static readonly PropertyInfo<string> DecimalPlaceProperty = RegisterProperty<string>(c => c.DecimalPlace);

        public static readonly PropertyInfo<string> VariableNameProperty = RegisterProperty<string>(c => c.VariableName);

        public static readonly PropertyInfo<string> DefaultValueProperty = RegisterProperty<string>(c => c.DefaultValue);

        public static readonly PropertyInfo<MonitorInternalType> MoniInterTypeProperty = RegisterProperty<MonitorInternalType>(c => c.MoniInterType);

        public static readonly PropertyInfo<string> VariableIdProperty = RegisterProperty<string>(c => c.VariableId);

        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);

        /// <summary>
        /// Registers the child collection as an ordinary property value; the nested entries are
        /// filled by Child_Fetch and Child_Create, not by CSLA child handling.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<ConfigPublishVariableInfo>> ConfigPublishArrarDataProperty = RegisterProperty<ObservableCollection<ConfigPublishVariableInfo>>(c => c.ConfigPublishArrarData);

        #endregion


        /// <summary>
        ///    length:DataTypeToMinMaxLength
        /// </summary>
        private enum MinMaxLength
        {
            /// <summary>
            ///  最小整数
            /// </summary>
            MinInt,

            /// <summary>
            /// 最大整数
            /// </summary>
            MaxInt,

            /// <summary>
            /// 最小小数
            /// </summary>
            MinDec,

            /// <summary>
            /// 最大小数
            /// </summary>
            MaxDec,
        }
    }
}
