/*
 * Holds the configuration of one MQTT subscription variable as a CSLA child business object that
 * can nest further variables of the same type, and keeps its digit counts and default value in
 * line with the chosen data type. Rules registered in PublishTopicInfoRule run when a property is
 * set outside BypassPropertyChecks. They add validation errors, rewrite dependent properties, and
 * publish an IotPublishMessage carrying Id and BinationTypeId through EventAggregator.
 * GetMinMaxLength supplies the digit bounds that the integer-place and decimal-place rules check.
 * CreateAsChild and FetchAsChild go through DataPortal to Child_Create or Child_Fetch, which fill
 * values with rules bypassed, and Save writes the object back into a DTO, recursing into nested
 * variables.
 */
using ICSharpCode.Core;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.TypeExtension;

using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Model;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// Each instance is one node of a tree: ConfigSubscribeArrarData holds child nodes of this same
    /// type, and Child_Fetch and Save walk that tree recursively.
    /// </summary>
    public class ConfigSubscribeVariableInfo : XmlModelBase<ConfigSubscribeVariableInfo>
    {
        /// <summary>
        /// Identifies the variable in every IotPublishMessage the rules send. Child_Create sets it
        /// to Guid.Empty, and it is copied unchanged between the object and its DTO.
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// Copied to and from the DTO only; no rule reads it.
        /// </summary>
        public static readonly PropertyInfo<int> ConnIdProperty = RegisterProperty<int>(c => c.ConnId);
        public int ConnId
        {
            get { return GetProperty(ConnIdProperty); }
            set { SetProperty(ConnIdProperty, value); }
        }

        /// <summary>
        /// Written by the AttributeData rule: true for Object and Array, false for every other type
        /// it handles. Neither Child_Fetch nor Save touches it, so it is not persisted.
        /// </summary>
        public static readonly PropertyInfo<bool> IsExpandedProperty = RegisterProperty<bool>(c => c.IsExpanded);
        public bool IsExpanded
        {
            get { return GetProperty(IsExpandedProperty); }
            set { SetProperty(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Not read or written by any method in this class, and not copied to or from the DTO.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Checked by the first rule in PublishTopicInfoRule, which calls Trim on it, so the rule
        /// needs a non-null value here.
        /// </summary>
        public static readonly PropertyInfo<string> MQTTNameProperty = RegisterProperty<string>(c => c.MQTTName);
        public string MQTTName
        {
            get { return GetProperty(MQTTNameProperty); }
            set { SetProperty(MQTTNameProperty, value); }
        }

        /// <summary>
        /// Selects the branch in the AttributeData, integer-place, decimal-place and default-value
        /// rules. Setting it outside BypassPropertyChecks resets both digit counts and may rewrite
        /// DefaultValue.
        /// </summary>
        public static readonly PropertyInfo<AttributeDataType> AttributeDataProperty = RegisterProperty<AttributeDataType>(c => c.AttributeData);
        public AttributeDataType AttributeData
        {
            get { return GetProperty(AttributeDataProperty); }
            set { SetProperty(AttributeDataProperty, value); }
        }

        /// <summary>
        /// Two rules are attached: one reports an error when it is 0, the other publishes an
        /// IotPublishMessage on every change.
        /// </summary>
        public static readonly PropertyInfo<int> BinationTypeIdProperty = RegisterProperty<int>(c => c.BinationTypeId);
        public int BinationTypeId
        {
            get { return GetProperty(BinationTypeIdProperty); }
            set { SetProperty(BinationTypeIdProperty, value); }
        }

        /// <summary>
        /// Carried between the object and the DTO only; the rules use BinationTypeId, not this
        /// name.
        /// </summary>
        public static readonly PropertyInfo<string> BinationTypeNameProperty = RegisterProperty<string>(c => c.BinationTypeName);
        public string BinationTypeName
        {
            get { return GetProperty(BinationTypeNameProperty); }
            set { SetProperty(BinationTypeNameProperty, value); }
        }

        /// <summary>
        /// Integer digit count kept as text. The rules parse it with Convert.ToInt32, and a blank
        /// value is replaced with "1" before any range check.
        /// </summary>
        public static readonly PropertyInfo<string> IntergerPlaceProperty = RegisterProperty<string>(c => c.IntergerPlace);
        public string IntergerPlace
        {
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty, value); }
        }

        /// <summary>
        /// Decimal digit count kept as text. Its blank value is replaced with "0", and it is the
        /// "other part" passed to GetMinMaxLength when IntergerPlace is checked.
        /// </summary>
        public static readonly PropertyInfo<string> DecimalPlaceProperty = RegisterProperty<string>(c => c.DecimalPlace);
        public string DecimalPlace
        {
            get { return GetProperty(DecimalPlaceProperty); }
            set { SetProperty(DecimalPlaceProperty, value); }
        }

        public static readonly PropertyInfo<string> VariableNameProperty = RegisterProperty<string>(c => c.VariableName);
        public string VariableName
        {
            get { return GetProperty(VariableNameProperty); }
            set { SetProperty(VariableNameProperty, value); }
        }

        /// <summary>
        /// Text form of the default value, normalised to a parseable value for the numeric types by
        /// both the AttributeData rule and the default-value rule.
        /// </summary>
        public static readonly PropertyInfo<string> DefaultValueProperty = RegisterProperty<string>(c => c.DefaultValue);
        public string DefaultValue
        {
            get { return GetProperty(DefaultValueProperty); }
            set { SetProperty(DefaultValueProperty, value); }
        }

        /// <summary>
        /// Converted with MonitorInternalTypeFromDto and MonitorInternalTypeToDto when loading and
        /// saving.
        /// </summary>
        public static readonly PropertyInfo<MonitorInternalType> MoniInterTypeProperty = RegisterProperty<MonitorInternalType>(c => c.MoniInterType);
        public MonitorInternalType MoniInterType
        {
            get { return GetProperty(MoniInterTypeProperty); }
            set { SetProperty(MoniInterTypeProperty, value); }
        }

        /// <summary>
        /// The default-value rule only normalises DefaultValue while this is null, empty or exactly
        /// "0".
        /// </summary>
        public static readonly PropertyInfo<string> VariableIdProperty = RegisterProperty<string>(c => c.VariableId);
        public string VariableId
        {
            get { return GetProperty(VariableIdProperty); }
            set { SetProperty(VariableIdProperty, value); }
        }

        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);
        public string TagName
        {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        /// <summary>
        /// Nested variables of the same type. Child_Create starts it empty, Child_Fetch fills it
        /// from the DTO, and Save needs it to be non-null.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<ConfigSubscribeVariableInfo>> ConfigSubscribeArrarDataProperty = RegisterProperty<ObservableCollection<ConfigSubscribeVariableInfo>>(c => c.ConfigSubscribeArrarData);
        public ObservableCollection<ConfigSubscribeVariableInfo> ConfigSubscribeArrarData
        {
            get { return GetProperty(ConfigSubscribeArrarDataProperty); }
            set { SetProperty(ConfigSubscribeArrarDataProperty, value); }
        }



        /// <summary>
        /// Registers this class's rules first and then lets the base class add its own.
        /// </summary>
        protected override void AddBusinessRules()
        {
            PublishTopicInfoRule();
            base.AddBusinessRules();
        }

        /// <summary>
        /// Registers seven Lambda rules. CSLA runs each one when its property is set or its rules
        /// are checked, and each rule reaches the object through t.Target.
        /// </summary>
        private void PublishTopicInfoRule()
        {
            //检查发布变量名称
            var rule = new Lambda(MQTTNameProperty, t =>
            {
                // The rule context only exposes the target as an object, so it is cast back to
                // read the properties.
                var info = (ConfigSubscribeVariableInfo)t.Target;
                // Text made only of whitespace trims to empty and is reported as an error, the
                // same as an empty string.
                if (string.IsNullOrEmpty(info.MQTTName.Trim()))
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.variable.name.cannot.be.empty}"));
                }
                // Publishes even when an error was just added, so listeners hear about every
                // MQTTName change. PubSub is always 1 in this class.
                EventAggregator.Publish(new IotPublishMessage
                {
                    Id = info.Id,
                    BinationTypeId = info.BinationTypeId,
                    PubSub = 1
                });
            });
            BusinessRules.AddRule(rule);

            //发布变量组合类型不能为空
            var ruleBinationTypeId = new Lambda(BinationTypeIdProperty, t =>
            {
                var info = (ConfigSubscribeVariableInfo)t.Target;
                // Child_Create assigns 0, so a new node fails this rule whenever its rules are
                // checked, until a non-zero combination type is set.
                if (info.BinationTypeId == 0) t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Please.set.the.combination.type.variable}"));

            });
            BusinessRules.AddRule(ruleBinationTypeId);

            //属性类型更改相应变动更改相关属性
            var ruleAttributeChange = new Lambda(AttributeDataProperty, t =>
            {
                var info = (ConfigSubscribeVariableInfo)t.Target;
                // Both digit counts are reset before the type switch. These assignments are not
                // inside BypassPropertyChecks, so they go through SetProperty like any other
                // property change.
                info.IntergerPlace = "1";

                info.DecimalPlace = "0";
                switch (info.AttributeData)
                {
                    case AttributeDataType.Int:
                    case AttributeDataType.Long:
                    case AttributeDataType.Uint:
                        // A blank or non-integer default becomes "0". For example, "abc" is
                        // replaced with "0", while "12" is kept.
                        if (string.IsNullOrWhiteSpace(info.DefaultValue)) info.DefaultValue = "0";
                        int vint;
                        if (!int.TryParse(info.DefaultValue, out vint))
                            info.DefaultValue = "0";

                        info.IsExpanded = false;
                        break;
                    case AttributeDataType.Float:
                    case AttributeDataType.Double:
                        // Checked with decimal.TryParse. A blank or unparseable default becomes
                        // "0.1", so "x" is replaced and "1.5" is kept.
                        if (string.IsNullOrWhiteSpace(info.DefaultValue)) info.DefaultValue = "0.1";
                        decimal vfloat = new decimal();
                        if (!decimal.TryParse(info.DefaultValue, out vfloat))
                            info.DefaultValue = "0.1";

                        info.IsExpanded = false;
                        break;
                    case AttributeDataType.String:
                        // Only a whitespace-only default is changed, to the empty string; any
                        // other text is kept as typed.
                        if (string.IsNullOrWhiteSpace(info.DefaultValue)) info.DefaultValue = "";

                        info.IsExpanded = false;
                        break;
                    case AttributeDataType.Boolean:
                        // false.ToString() yields "False". bool.TryParse accepts "true" or "false"
                        // in any letter case, so "TRUE" is kept while "1" becomes "False".
                        if (string.IsNullOrWhiteSpace(info.DefaultValue)) info.DefaultValue = false.ToString();
                        bool vbool;
                        if (!bool.TryParse(info.DefaultValue, out vbool))
                            info.DefaultValue = false.ToString();

                        info.IsExpanded = false;
                        break;
                    case AttributeDataType.Bcd_code:
                    case AttributeDataType.Hex_code:
                    case AttributeDataType.Bin_code:
                        // For the three code types, any existing default is always discarded.
                        info.DefaultValue = string.Empty;

                        info.IsExpanded = false;
                        break;
                    case AttributeDataType.Object:
                    case AttributeDataType.Array:
                        // Object and Array also clear the default but are the only types that set
                        // IsExpanded to true.
                        info.DefaultValue = string.Empty;
                        info.IsExpanded = true;
                        break;
                }
            });
            BusinessRules.AddRule(ruleAttributeChange);

            //变量组合类型更改
            var ruleCombinationType = new Lambda(BinationTypeIdProperty, t =>
            {
                var info = (ConfigSubscribeVariableInfo)t.Target;
                EventAggregator.Publish(new IotPublishMessage
                {
                    Id = info.Id,
                    BinationTypeId = info.BinationTypeId,
                    PubSub = 1
                });
            });
            BusinessRules.AddRule(ruleCombinationType);

            //整数位规则
            var ruleIntegerPlace = new Lambda(IntergerPlaceProperty, t =>
            {
                // Validates the integer digit count against the decimal count. Only the five
                // numeric types are handled; other types get no check and no publish.
                var info = ((ConfigSubscribeVariableInfo)t.Target);
                switch (info.AttributeData)
                {
                    case AttributeDataType.Int:
                        // DecimalPlace is filled first because it is parsed below as the other
                        // part's digit count.
                        if (string.IsNullOrWhiteSpace(info.DecimalPlace)) info.DecimalPlace = "0";

                        if (string.IsNullOrWhiteSpace(info.IntergerPlace))
                        {
                            // A blank integer count is replaced with "1" and no range check runs
                            // on this pass.
                            info.IntergerPlace = "1";
                        }
                        else
                        {
                            // The bounds come from the MinDec/MaxDec selectors with the decimal
                            // count as sub. Int with DecimalPlace "2" gives lowdec 0 and maxdec 10
                            // - 2 = 8, so IntergerPlace "9" adds an error showing 0 and 8. With
                            // DecimalPlace "0" the range is 1 to 10.
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            // Convert.ToInt32 throws FormatException on non-numeric text, so both
                            // counts must hold digits when this check runs.
                            if (Convert.ToInt32(info.IntergerPlace) < lowdec || Convert.ToInt32(info.IntergerPlace) > maxdec)
                            {
                                // The localised message is looked up through StringParser, then
                                // lowdec and maxdec are filled in as format arguments 0 and 1.
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }

                        // Published whether or not the range check failed.
                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Same steps as Int, but the digit total is 19. DecimalPlace "4" allows
                    // integer counts from 0 to 15.
                    case AttributeDataType.Long:
                        if (string.IsNullOrWhiteSpace(info.DecimalPlace)) info.DecimalPlace = "0";

                        if (string.IsNullOrWhiteSpace(info.IntergerPlace))
                        {
                            info.IntergerPlace = "1";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            if (Convert.ToInt32(info.IntergerPlace) < lowdec || Convert.ToInt32(info.IntergerPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }

                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Uint uses the same 10-digit total as Int. DecimalPlace "3" allows integer
                    // counts from 0 to 7.
                    case AttributeDataType.Uint:
                        if (string.IsNullOrWhiteSpace(info.DecimalPlace)) info.DecimalPlace = "0";

                        if (string.IsNullOrWhiteSpace(info.IntergerPlace))
                        {
                            info.IntergerPlace = "1";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            if (Convert.ToInt32(info.IntergerPlace) < lowdec || Convert.ToInt32(info.IntergerPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }

                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Float uses a 10-digit total, and the lower bound still comes from MinDec, so
                    // DecimalPlace "0" requires at least one integer digit.
                    case AttributeDataType.Float:
                        if (string.IsNullOrWhiteSpace(info.DecimalPlace)) info.DecimalPlace = "0";

                        if (string.IsNullOrWhiteSpace(info.IntergerPlace))
                        {
                            info.IntergerPlace = "1";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            if (Convert.ToInt32(info.IntergerPlace) < lowdec || Convert.ToInt32(info.IntergerPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }

                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Double uses a 19-digit total. Its MinDec bound is always 0, so an
                    // IntergerPlace of "0" passes even when DecimalPlace is "0".
                    case AttributeDataType.Double:
                        if (string.IsNullOrWhiteSpace(info.DecimalPlace)) info.DecimalPlace = "0";

                        if (string.IsNullOrWhiteSpace(info.IntergerPlace))
                        {
                            info.IntergerPlace = "1";
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(info.DecimalPlace)) info.DecimalPlace = "0";

                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.DecimalPlace));
                            if (Convert.ToInt32(info.IntergerPlace) < lowdec || Convert.ToInt32(info.IntergerPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.integer.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }

                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                }
            });
            // Attributes without a case here, such as String, Boolean and the code types, are
            // never range-checked.
            BusinessRules.AddRule(ruleIntegerPlace);

            //小数位规则
            var ruleDecimalPlace = new Lambda(DecimalPlaceProperty, t =>
            {
                // Mirror of the integer rule: it validates the decimal digit count, with
                // IntergerPlace as the other part.
                var info = ((ConfigSubscribeVariableInfo)t.Target);
                switch (info.AttributeData)
                {
                    case AttributeDataType.Int:
                        // IntergerPlace is filled first because it is parsed below as sub.
                        if (string.IsNullOrWhiteSpace(info.IntergerPlace)) info.IntergerPlace = "1";

                        if (string.IsNullOrWhiteSpace(info.DecimalPlace))
                        {
                            info.DecimalPlace = "0";
                        }
                        else
                        {
                            // Int with IntergerPlace "7" gives lowdec 0 and maxdec 3, so
                            // DecimalPlace "4" adds an error showing 0 and 3. With IntergerPlace
                            // "0", at least one decimal digit is required.
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            if (Convert.ToInt32(info.DecimalPlace) < lowdec || Convert.ToInt32(info.DecimalPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Long uses a 19-digit total. IntergerPlace "15" allows decimal counts from 0
                    // to 4.
                    case AttributeDataType.Long:
                        if (string.IsNullOrWhiteSpace(info.IntergerPlace)) info.IntergerPlace = "1";

                        if (string.IsNullOrWhiteSpace(info.DecimalPlace))
                        {
                            info.DecimalPlace = "0";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            if (Convert.ToInt32(info.DecimalPlace) < lowdec || Convert.ToInt32(info.DecimalPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Uint uses the same 10-digit total and bounds as Int.
                    case AttributeDataType.Uint:
                        if (string.IsNullOrWhiteSpace(info.IntergerPlace)) info.IntergerPlace = "1";

                        if (string.IsNullOrWhiteSpace(info.DecimalPlace))
                        {
                            info.DecimalPlace = "0";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            if (Convert.ToInt32(info.DecimalPlace) < lowdec || Convert.ToInt32(info.DecimalPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Float uses a 10-digit total. IntergerPlace "0" makes lowdec 1, so
                    // DecimalPlace "0" is rejected.
                    case AttributeDataType.Float:
                        if (string.IsNullOrWhiteSpace(info.IntergerPlace)) info.IntergerPlace = "1";

                        if (string.IsNullOrWhiteSpace(info.DecimalPlace))
                        {
                            info.DecimalPlace = "0";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            if (Convert.ToInt32(info.DecimalPlace) < lowdec || Convert.ToInt32(info.DecimalPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                    // Double uses a 19-digit total and a lower bound fixed at 0. IntergerPlace
                    // "19" leaves maxdec 0, so DecimalPlace "0" passes and "1" is rejected.
                    case AttributeDataType.Double:
                        if (string.IsNullOrWhiteSpace(info.IntergerPlace)) info.IntergerPlace = "1";

                        if (string.IsNullOrWhiteSpace(info.DecimalPlace))
                        {
                            info.DecimalPlace = "0";
                        }
                        else
                        {
                            int lowdec = GetMinMaxLength(MinMaxLength.MinDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            int maxdec = GetMinMaxLength(MinMaxLength.MaxDec, info.AttributeData, Convert.ToInt32(info.IntergerPlace));
                            if (Convert.ToInt32(info.DecimalPlace) < lowdec || Convert.ToInt32(info.DecimalPlace) > maxdec)
                            {
                                string error = string.Format(StringParser.Parse("${res:iotmqtt.data.configuration.The.current.decimal.range.is.minIntLen.maxIntLen}"),
                                        lowdec, maxdec);
                                t.AddErrorResult(error);
                            }
                        }
                        EventAggregator.Publish(new IotPublishMessage
                        {
                            Id = info.Id,
                            BinationTypeId = info.BinationTypeId,
                            PubSub = 1
                        });
                        break;
                }
            });
            BusinessRules.AddRule(ruleDecimalPlace);

            //默认值规则
            var ruleDefaultValue = new Lambda(DefaultValueProperty, t =>
            {
                // Normalisation only happens while VariableId is null, empty or exactly "0". Once
                // VariableId holds any other value, DefaultValue is left exactly as set.
                var info = ((ConfigSubscribeVariableInfo)t.Target);
                if (string.IsNullOrEmpty(info.VariableId) || info.VariableId == "0")
                {
                    switch (info.AttributeData)
                    {
                        // These types keep whatever text DefaultValue holds; no parsing is
                        // attempted.
                        case AttributeDataType.String:
                        case AttributeDataType.Boolean:
                        case AttributeDataType.Array:
                        case AttributeDataType.Object:
                        case AttributeDataType.Bcd_code:
                        case AttributeDataType.Hex_code:
                        case AttributeDataType.Bin_code:
                            //不进行解析转换
                            break;
                        // Each integer type is checked with its own TryParse, so the allowed range
                        // follows that type. For example, "-1" passes for Int and Long, but Uint
                        // replaces it with "0".
                        case AttributeDataType.Int:
                            int vint;
                            if (!int.TryParse(info.DefaultValue, out vint))
                                info.DefaultValue = "0";
                            break;
                        case AttributeDataType.Long:
                            long vlong;
                            if (!long.TryParse(info.DefaultValue, out vlong))
                                info.DefaultValue = "0";
                            break;
                        case AttributeDataType.Uint:
                            uint vuint;
                            if (!uint.TryParse(info.DefaultValue, out vuint))
                                info.DefaultValue = "0";
                            break;
                        // The floating types fall back to "0.1" rather than "0". TryParse here
                        // uses the current culture's number format.
                        case AttributeDataType.Float:
                            float vfloat;
                            if (!float.TryParse(info.DefaultValue, out vfloat))
                                info.DefaultValue = "0.1";
                            break;
                        case AttributeDataType.Double:
                            double vdouble;
                            if (!double.TryParse(info.DefaultValue, out vdouble))
                                info.DefaultValue = "0.1";
                            break;

                    }
                }

            });
            BusinessRules.AddRule(ruleDefaultValue);
        }

        /// <summary>
        /// 根据不同属性类型与所选长度  获取最大最小长度
        /// </summary>
        /// <param name="parameter">获取最大最小值类型参数</param>
        /// <param name="type">属性类型</param>
        /// <param name="sub">另一部分的位数</param>
        /// <returns></returns>
        private int GetMinMaxLength(MinMaxLength parameter, AttributeDataType type, int sub)
        {
            // Starts at 0 and returns it unchanged for any type or selector not matched below.
            // Only the branch that matches the selector assigns a value.
            int minmaxlength = 0;
            MinMaxLength p = parameter;
            switch (type)
            {
                // Int splits 10 digits between the two parts: the maximum is 10 minus the other
                // part's count, and the minimum is 1 only when the other part is 0. With sub 3,
                // MaxInt and MaxDec both give 7. If sub exceeds 10, the maximum turns negative.
                case AttributeDataType.Int:
                    if (p == MinMaxLength.MinInt)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxInt)
                    {
                        minmaxlength = 10 - sub;
                    }
                    if (p == MinMaxLength.MinDec)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxDec)
                    {
                        minmaxlength = 10 - sub;
                    }
                    break;
                // Long applies the same formulas to a 19-digit total. With sub 4, the maximum is
                // 15.
                case AttributeDataType.Long:
                    if (p == MinMaxLength.MinInt)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxInt)
                    {
                        minmaxlength = 19 - sub;
                    }
                    if (p == MinMaxLength.MinDec)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxDec)
                    {
                        minmaxlength = 19 - sub;
                    }
                    break;
                // Uint gives exactly the same results as Int.
                case AttributeDataType.Uint:
                    if (p == MinMaxLength.MinInt)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxInt)
                    {
                        minmaxlength = 10 - sub;
                    }
                    if (p == MinMaxLength.MinDec)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxDec)
                    {
                        minmaxlength = 10 - sub;
                    }
                    break;
                // Float differs from Int only in MinInt, which is always 1 regardless of sub.
                // MinDec still depends on whether sub is 0.
                case AttributeDataType.Float:
                    if (p == MinMaxLength.MinInt)
                    {
                        minmaxlength = 1;
                    }
                    if (p == MinMaxLength.MaxInt)
                    {
                        minmaxlength = 10 - sub;
                    }
                    if (p == MinMaxLength.MinDec)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxDec)
                    {
                        minmaxlength = 10 - sub;
                    }
                    break;
                // Double uses a 19-digit total, with MinInt fixed at 1 and MinDec fixed at 0.
                case AttributeDataType.Double:
                    if (p == MinMaxLength.MinInt)
                    {
                        minmaxlength = 1;
                    }
                    if (p == MinMaxLength.MaxInt)
                    {
                        minmaxlength = 19 - sub;
                    }
                    if (p == MinMaxLength.MinDec)
                    {
                        minmaxlength = 0;
                    }
                    if (p == MinMaxLength.MaxDec)
                    {
                        minmaxlength = 19 - sub;
                    }
                    break;
                case AttributeDataType.Boolean:
                    //bool不存在整数位数与小数位数
                    minmaxlength = 0;
                    break;
                // Bcd_code applies the Int formulas to a 4-digit total. With sub 1, the maximum is
                // 3.
                case AttributeDataType.Bcd_code:
                    if (p == MinMaxLength.MinInt)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxInt)
                    {
                        minmaxlength = 4 - sub;
                    }
                    if (p == MinMaxLength.MinDec)
                    {
                        minmaxlength = (sub == 0) ? 1 : 0;
                    }
                    if (p == MinMaxLength.MaxDec)
                    {
                        minmaxlength = 4 - sub;
                    }
                    break;

            }
            // String, Hex_code, Bin_code, Object and Array have no case above and yield 0 for
            // every selector.
            return minmaxlength;
        }

        /// <summary>
        /// Picks which bound GetMinMaxLength returns: the lower or upper limit of the integer or
        /// decimal digit count.
        /// </summary>
        private enum MinMaxLength { MinInt, MaxInt, MinDec, MaxDec }


        #region PropertyChanged/PropertyChanging

        /// <summary>
        /// Both overrides only forward to the base implementation and add no behaviour of their
        /// own.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="ConfigSubscribeVariableInfo"/> child object.
        /// </summary>
        /// <returns>A reference to the created <see cref="ConfigSubscribeVariableInfo"/> object.</returns>
        public static ConfigSubscribeVariableInfo CreateAsChild()
        {
            // DataPortal.CreateChild calls Child_Create below to initialise the new object.
            return DataPortal.CreateChild<ConfigSubscribeVariableInfo>();
        }

        [UsedImplicitly, System.Reflection.Obfuscation]
        private void Child_Create()
        {
            // BypassPropertyChecks keeps rules from running during initialisation. As a result,
            // IntergerPlace "4" is not reset to "1" by the AttributeData rule, and no
            // IotPublishMessage is sent.
            using (BypassPropertyChecks)
            {
                Id = Guid.Empty;
                MQTTName = "";
                AttributeData = AttributeDataType.Int;
                BinationTypeId = 0;
                BinationTypeName = "";
                IntergerPlace = "4";
                DecimalPlace = "0";
                VariableName = "";
                DefaultValue = "0";
                VariableId = "";
                TagName = "";
                ConnId = 0;
                MoniInterType = MonitorInternalType.Internal;
                // Starts with an empty collection so that Save and Child_Fetch can add to it
                // without a null check.
                ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
            }
            // The base class's Child_Create runs only after all defaults are in place.
            base.Child_Create();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ConfigSubscribeVariableInfo"/> object from the given data.
        /// </summary>
        /// <param name="configSubscribeVariableDto">The stored data of the ConfigSubscribeVariableInfo to fetch.</param>
        /// <returns>A reference to the fetched <see cref="ConfigSubscribeVariableInfo"/> object.</returns>
        public static ConfigSubscribeVariableInfo FetchAsChild(ConfigSubscribeVariableDto configSubscribeVariableDto)
        {
            // DataPortal.FetchChild passes the DTO on to Child_Fetch. Child_Fetch also calls this
            // method for each nested DTO.
            return DataPortal.FetchChild<ConfigSubscribeVariableInfo>(configSubscribeVariableDto);
        }

        [UsedImplicitly, System.Reflection.Obfuscation]
        private void Child_Fetch(FenviDor.IotMqtt.DataConfigDto.ConfigSubscribeVariableDto configSubscribeVariableDto)
        {
            // A null DTO is rejected before any property is touched.
            if (configSubscribeVariableDto == null) throw new ArgumentNullException(nameof(configSubscribeVariableDto));
            // Values load with rules bypassed, so stored digit counts and defaults are kept as
            // saved, and loading publishes nothing.
            using (BypassPropertyChecks)
            {
                Id = configSubscribeVariableDto.Id;
                MQTTName = configSubscribeVariableDto.MQTTName;
                // The DTO's enum forms are mapped with extension methods, and Save maps them back
                // the same way.
                AttributeData = configSubscribeVariableDto.AttributeDataDto.AttributeDataTypeFromDto();
                BinationTypeId = configSubscribeVariableDto.BinationTypeId;
                BinationTypeName = configSubscribeVariableDto.BinationTypeName;
                IntergerPlace = configSubscribeVariableDto.IntergerPlace;
                DecimalPlace = configSubscribeVariableDto.DecimalPlace;
                VariableName = configSubscribeVariableDto.VariableName;
                DefaultValue = configSubscribeVariableDto.DefaultValue;
                VariableId = configSubscribeVariableDto.VariableId;
                TagName = configSubscribeVariableDto.TagName;
                ConnId = configSubscribeVariableDto.ConnId;
                MoniInterType = configSubscribeVariableDto.MoniInterTypeDto.MonitorInternalTypeFromDto();

                // An existing collection is reused, and the fetched children are appended to
                // whatever it already holds.
                if (ConfigSubscribeArrarData == null) ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                // Each nested DTO becomes its own child through FetchAsChild, so the object tree
                // mirrors the DTO tree to any depth.
                foreach (var item in configSubscribeVariableDto.ConfigSubscribeArrarDataDto)
                {
                    var content = FetchAsChild(item);
                    ConfigSubscribeArrarData.Add(content);
                }
            }
        }


        /// <summary>
        /// 用于保存更改数据
        /// </summary>
        public void Save(FenviDor.IotMqtt.DataConfigDto.ConfigSubscribeVariableDto configSubscribeVariableDto)
        {

            // Writes the same fields that Child_Fetch reads, in the same order. IsExpanded and
            // IsSelected are not written.
            configSubscribeVariableDto.Id = Id;
            configSubscribeVariableDto.MQTTName = MQTTName;
            // Enum values go through the ToDto extension methods, the reverse of the conversions
            // in Child_Fetch.
            configSubscribeVariableDto.AttributeDataDto = AttributeData.AttributeDataTypeToDto();
            configSubscribeVariableDto.BinationTypeId = BinationTypeId;
            configSubscribeVariableDto.BinationTypeName = BinationTypeName;
            configSubscribeVariableDto.IntergerPlace = IntergerPlace;
            configSubscribeVariableDto.DecimalPlace = DecimalPlace;
            configSubscribeVariableDto.VariableName = VariableName;
            configSubscribeVariableDto.DefaultValue = DefaultValue;
            configSubscribeVariableDto.VariableId = VariableId;
            configSubscribeVariableDto.TagName = TagName;
            configSubscribeVariableDto.ConnId = ConnId;
            configSubscribeVariableDto.MoniInterTypeDto = MoniInterType.MonitorInternalTypeToDto();

            // Each child is appended to the DTO's ConfigSubscribeArrarDataDto, which must already
            // exist; existing entries are not cleared first.
            if (ConfigSubscribeArrarData.Count > 0)
            {
                foreach (var item in ConfigSubscribeArrarData)
                {
                    // Each child gets a fresh DTO, and its own Save call fills it, including that
                    // child's nested variables.
                    var content = new ConfigSubscribeVariableDto();
                    item.Save(content);
                    configSubscribeVariableDto.ConfigSubscribeArrarDataDto.Add(content);
                }
            }

        }




        #endregion
    }
}
