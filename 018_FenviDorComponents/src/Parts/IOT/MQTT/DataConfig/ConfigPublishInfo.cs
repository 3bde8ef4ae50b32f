/*
 * Holds one MQTT publish entry as a CSLA child object: its topic, retain flag, connection and
 * config ids, a JSON layout string, main and cache variable-type settings with optional address
 * children, and a collection of published variable children. Objects are built through
 * CreateAsChild, which the data portal routes to Child_Create for defaults, or through
 * FetchAsChild, which routes a ConfigPublishDto to Child_Fetch; Save copies the state back into a
 * DTO. Both load paths assign under BypassPropertyChecks, so rules are not run on each assignment.
 * Validation covers the topic, only while VariableType is Constant, and the JSON text. Address
 * edits bubble up through OnChildChanged to trigger revalidation.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Components.Common;
using Csla;
using Csla.Core;
using Newtonsoft.Json.Linq;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    [Serializable]
    public class ConfigPublishInfo : XmlModelBase<ConfigPublishInfo>
    {
        public int Id
        {
            get
            {
                return GetProperty(IdProperty);
            }
            set
            {
                SetProperty(IdProperty, value);
            }
        }
        /// <summary>
        /// Goes through the data portal, which calls the private Child_Create below and marks the
        /// result as a child object, so it belongs to a parent rather than being saved on its own.
        /// </summary>
        public static ConfigPublishInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ConfigPublishInfo>();
        }
        [UsedImplicitly]
        [System.Reflection.Obfuscation]
        private void Child_Create()
        {
            // Assignments inside this block skip rule checks, so the empty Topic set here does not
            // raise its validation error at the moment of assignment.
            using (BypassPropertyChecks)
            {
                Id = 0;
                DataConfigId = 0;
                PublishId = Guid.Empty;
                ConfigId = Guid.Empty;
                ConnId = 0;
                Topic = "";
                IsRetain = false;
                VariablesCount = 0;
                // A new entry starts with exactly one fresh variable child in its collection.
                ConfigPublishVariableInfo configPublishVariableInfo = ConfigPublishVariableInfo.CreateAsChild();
                ConfigPublishVariableData = new System.Collections.ObjectModel.ObservableCollection<ConfigPublishVariableInfo>();
                ConfigPublishVariableData.Add(configPublishVariableInfo);
                // "{}" is the smallest text that JToken.Parse accepts as an object, so the JSON
                // rule passes on a fresh entry.
                JsonConfig = "{}";
                VariableType = VariableType.Constant;
                MaxStringLength = 2;
                // Both address children are created here, whereas Child_Fetch does not assign them
                // when the DTO carries no address, so code reading them on fetched objects must
                // allow for null.
                VariableTypeAddress = AddressInfo.CreateAsChild();
                CacheTopic = "";
                CacheVariableType = VariableType.Constant;
                CacheMaxStringLength = 2;
                CacheVariableTypeAddress = AddressInfo.CreateAsChild();
            }
            // Called after the bypass block, so the base sees every default already in place.
            base.Child_Create();
        }
        /// <summary>
        /// Routes the DTO through the data portal to Child_Fetch, which fills a new child object
        /// from it.
        /// </summary>
        public static ConfigPublishInfo FetchAsChild(ConfigPublishDto configPublishTopicDto)
        {
            return DataPortal.FetchChild<ConfigPublishInfo>(configPublishTopicDto);
        }
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(ConfigPublishDto configPublishTopicDto)
        {
            if (configPublishTopicDto == null)
            {
                throw new ArgumentNullException("configPublishTopicDto");
            }
            using (BypassPropertyChecks)
            {
                Id = configPublishTopicDto.Id;
                DataConfigId = configPublishTopicDto.DataConfigId;
                PublishId = configPublishTopicDto.PublishId;
                ConfigId = configPublishTopicDto.ConfigId;
                ConnId = configPublishTopicDto.ConnId;
                Topic = configPublishTopicDto.Topic;
                IsRetain = configPublishTopicDto.IsRetain;
                VariablesCount = configPublishTopicDto.VariablesCount;
                // A missing variable list is replaced on the caller's DTO itself, so the loop
                // below runs over an empty list and the loaded collection ends up empty; unlike
                // Child_Create, no placeholder variable is added.
                if (configPublishTopicDto.ConfigPublishVariableDto == null)
                {
                    configPublishTopicDto.ConfigPublishVariableDto = new List<ConfigPublishVariableDto>();
                }
                // Each fetch builds a new collection, so variables held earlier are dropped
                // instead of merged.
                ConfigPublishVariableData = new System.Collections.ObjectModel.ObservableCollection<ConfigPublishVariableInfo>();
                foreach (ConfigPublishVariableDto cpvd in configPublishTopicDto.ConfigPublishVariableDto)
                {
                    ConfigPublishVariableInfo configPublishVariableInfo = ConfigPublishVariableInfo.FetchAsChild(cpvd);
                    ConfigPublishVariableData.Add(configPublishVariableInfo);
                }
                JsonConfig = configPublishTopicDto.JsonConfig;
                // The DTO keeps the variable type in its own form; FromDto maps it here and Save
                // uses ToDto for the reverse, so the two mappings must stay in step when a type is
                // added.
                VariableType = VariableTypeExtension.FromDto(configPublishTopicDto.VariableType);
                MaxStringLength = configPublishTopicDto.MaxStringLength;
                // When the DTO has no address, the property keeps whatever it held, which on a
                // freshly fetched object is unset.
                if (configPublishTopicDto.VariableTypeAddress != null)
                {
                    VariableTypeAddress = AddressInfo.FetchAsChild(configPublishTopicDto.VariableTypeAddress);
                }
                CacheTopic = configPublishTopicDto.CacheTopic;
                CacheVariableType = VariableTypeExtension.FromDto(configPublishTopicDto.CacheVariableType);
                CacheMaxStringLength = configPublishTopicDto.CacheMaxStringLength;
                if (configPublishTopicDto.CacheVariableTypeAddress != null)
                {
                    CacheVariableTypeAddress = AddressInfo.FetchAsChild(configPublishTopicDto.CacheVariableTypeAddress);
                }
            }
        }
        /// <summary>
        /// Copies this entry into the given DTO field by field; the DTO must not be null since its
        /// members are written without a check. VariablesCount is copied as stored, not recomputed
        /// from the collection.
        /// </summary>
        public void Save(ConfigPublishDto configPublishTopicDto)
        {
            configPublishTopicDto.Id = Id;
            configPublishTopicDto.DataConfigId = DataConfigId;
            configPublishTopicDto.PublishId = PublishId;
            configPublishTopicDto.ConfigId = ConfigId;
            configPublishTopicDto.ConnId = ConnId;
            configPublishTopicDto.Topic = Topic;
            configPublishTopicDto.IsRetain = IsRetain;
            configPublishTopicDto.VariablesCount = VariablesCount;
            if (configPublishTopicDto.ConfigPublishVariableDto == null)
            {
                configPublishTopicDto.ConfigPublishVariableDto = new List<ConfigPublishVariableDto>();
            }
            // A missing or empty collection is replaced on this object with one fresh variable,
            // matching what Child_Create produces, so Save can change this object and not only the
            // DTO.
            if (ConfigPublishVariableData == null || ConfigPublishVariableData.Count == 0)
            {
                ConfigPublishVariableInfo configPublishVariableInfo = ConfigPublishVariableInfo.CreateAsChild();
                ConfigPublishVariableData = new System.Collections.ObjectModel.ObservableCollection<ConfigPublishVariableInfo>();
                ConfigPublishVariableData.Add(configPublishVariableInfo);
            }
            // Entries are appended to the list the DTO already holds, so a DTO that already
            // carries variables keeps them alongside the new ones.
            foreach (ConfigPublishVariableInfo cpvInfo in ConfigPublishVariableData)
            {
                // Variables whose Id is Guid.Empty are left out of the DTO; for example, three
                // variables of which one has an empty Id yield two DTO entries.
                if (cpvInfo.Id != Guid.Empty)
                {
                    ConfigPublishVariableDto cpvd = new ConfigPublishVariableDto();
                    cpvInfo.Save(cpvd);
                    configPublishTopicDto.ConfigPublishVariableDto.Add(cpvd);
                }
            }
            configPublishTopicDto.JsonConfig = JsonConfig;
            configPublishTopicDto.VariableType = VariableType.ToDto();
            configPublishTopicDto.MaxStringLength = MaxStringLength;
            // A null address leaves the DTO's address untouched; otherwise an existing DTO address
            // object is reused and overwritten rather than replaced.
            if (VariableTypeAddress !=null)
            {
                if (configPublishTopicDto.VariableTypeAddress == null)
                {
                    configPublishTopicDto.VariableTypeAddress = new AddressInfoDto();
                }
                VariableTypeAddress.Save(configPublishTopicDto.VariableTypeAddress);
            }
            // The cache fields follow the same mapping as the main topic, variable type and
            // address above.
            configPublishTopicDto.CacheTopic = CacheTopic;
            configPublishTopicDto.CacheVariableType = CacheVariableType.ToDto();
            configPublishTopicDto.CacheMaxStringLength = CacheMaxStringLength;
            if (CacheVariableTypeAddress != null)
            {
                if (configPublishTopicDto.CacheVariableTypeAddress == null)
                {
                    configPublishTopicDto.CacheVariableTypeAddress = new AddressInfoDto();
                }
                CacheVariableTypeAddress.Save(configPublishTopicDto.CacheVariableTypeAddress);
            }
        }

        public int DataConfigId
        {
            get
            {
                return GetProperty(DataConfigIdProperty);
            }
            set
            {
                SetProperty(DataConfigIdProperty, value);
            }
        }

        public Guid PublishId
        {
            get
            {
                return GetProperty(PublishIdProperty);
            }
            set
            {
                SetProperty(PublishIdProperty, value);
            }
        }

        public Guid ConfigId
        {
            get
            {
                return GetProperty(ConfigIdProperty);
            }
            set
            {
                SetProperty(ConfigIdProperty, value);
            }
        }

        public int ConnId
        {
            get
            {
                return GetProperty(ConnIdProperty);
            }
            set
            {
                SetProperty(ConnIdProperty, value);
            }
        }

        public VariableType VariableType
        {
            get
            {
                return GetProperty(VariableTypeProperty);
            }
            set
            {
                SetProperty(VariableTypeProperty, value);
            }
        }

        public AddressInfo VariableTypeAddress
        {
            get
            {
                return GetProperty(VariableTypeAddressProperty);
            }
            set
            {
                SetProperty(VariableTypeAddressProperty, value);
            }
        }

        public int MaxStringLength
        {
            get
            {
                return GetProperty(MaxStringLengthProperty);
            }
            set
            {
                SetProperty(MaxStringLengthProperty, value);
            }
        }

        /// <summary>
        /// Checked by the Topic rule in PublishTopicInfoRule only while VariableType is Constant.
        /// </summary>
        public string Topic
        {
            get
            {
                return GetProperty(TopicProperty);
            }
            set
            {
                SetProperty(TopicProperty, value);
            }
        }

        public VariableType CacheVariableType
        {
            get
            {
                return GetProperty(CacheVariableTypeProperty);
            }
            set
            {
                SetProperty(CacheVariableTypeProperty, value);
            }
        }

        public AddressInfo CacheVariableTypeAddress
        {
            get
            {
                return GetProperty(CacheVariableTypeAddressProperty);
            }
            set
            {
                SetProperty(CacheVariableTypeAddressProperty, value);
            }
        }

        public int CacheMaxStringLength
        {
            get
            {
                return GetProperty(CacheMaxStringLengthProperty);
            }
            set
            {
                SetProperty(CacheMaxStringLengthProperty, value);
            }
        }

        public string CacheTopic
        {
            get
            {
                return GetProperty(CacheTopicProperty);
            }
            set
            {
                SetProperty(CacheTopicProperty, value);
            }
        }

        /// <summary>
        /// Loaded from and saved to the DTO as is; nothing in this class keeps it equal to the
        /// number of items in ConfigPublishVariableData.
        /// </summary>
        public int VariablesCount
        {
            get
            {
                return GetProperty(VariablesCountProperty);
            }
            set
            {
                SetProperty(VariablesCountProperty, value);
            }
        }

        public bool IsRetain
        {
            get
            {
                return GetProperty(IsRetainProperty);
            }
            set
            {
                SetProperty(IsRetainProperty, value);
            }
        }

        /// <summary>
        /// Backed by ConfigPublishVariableDataDatasProperty, which is registered with a child
        /// relationship; Child_Create, Child_Fetch and Save each replace the whole collection
        /// instance rather than editing it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ConfigPublishVariableInfo> ConfigPublishVariableData
        {
            get
            {
                return GetProperty(ConfigPublishVariableDataDatasProperty);
            }
            set
            {
                SetProperty(ConfigPublishVariableDataDatasProperty, value);
            }
        }

        public string JsonConfig
        {
            get
            {
                return GetProperty(JsonConfigProperty);
            }
            set
            {
                SetProperty(JsonConfigProperty, value);
            }
        }

        /// <summary>
        /// Only a change to the Abbreviation property of one of the two address children is
        /// forwarded: the parent then marks the matching address property changed and reruns its
        /// rules, so anything bound to VariableTypeAddress or CacheVariableTypeAddress refreshes.
        /// Other child changes, including those from the variable collection, reach only the base
        /// handler.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (e.ChildObject == VariableTypeAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(VariableTypeAddressProperty);
                CheckRulesAndNotifyChanged(VariableTypeAddressProperty);
            }
            if (e.ChildObject == CacheVariableTypeAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(CacheVariableTypeAddressProperty);
                CheckRulesAndNotifyChanged(CacheVariableTypeAddressProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            // The local rules are added before the base rules, so they are registered first.
            PublishTopicInfoRule();
            base.AddBusinessRules();
        }

        private void PublishTopicInfoRule()
        {
            // Changing VariableType reruns the rules on Topic, because the Topic rule depends on
            // whether the type is Constant.
            BusinessRules.AddRule(new Dependency(VariableTypeProperty, new IPropertyInfo[]
            {
                TopicProperty
            }));
            // For a Constant type the topic must not be empty or whitespace and may hold at most
            // 200 characters; for example, a 200-character topic passes and a 201-character one
            // fails. For any other type the topic is not checked at all.
            Lambda lambda = new Lambda(TopicProperty, delegate (RuleContext t)
            {
                ConfigPublishInfo configPublishInfo = (ConfigPublishInfo)t.Target;
                if (configPublishInfo.VariableType == VariableType.Constant)
                {
                    if (string.IsNullOrWhiteSpace(configPublishInfo.Topic))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Subscription.topic.cannot.be.empty}"));
                    }
                    else if (configPublishInfo.Topic.Length > 200)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:iotmqtt.The.maximum.length.of.the.theme.is.200.characters}"));
                    }
                }
            });
            BusinessRules.AddRule(lambda);
            // An empty JsonConfig adds the empty-format error and then also goes through the parse
            // attempt below, which adds the invalid-format error as well. Text such as "{" fails
            // the parse, while "{}" or "[]" pass.
            Lambda jsonConfigRule = new Lambda(JsonConfigProperty, delegate (RuleContext t)
            {
                ConfigPublishInfo configPublishInfo = (ConfigPublishInfo)t.Target;
                if (string.IsNullOrEmpty(configPublishInfo.JsonConfig))
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Json.format.cannot.be.empty}"));
                }
                try
                {
                    // The parsed result is discarded; the call only tests whether the text is
                    // valid JSON, and the bare catch turns every exception into the same error.
                    JToken.Parse(configPublishInfo.JsonConfig);
                }
                catch
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Please.fill.in.a.valid.Json.format}"));
                }
            });
            BusinessRules.AddRule(jsonConfigRule);
        }

        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Reruns the Topic rules on request and raises change notification, for callers that
        /// change something the Topic rule reads without going through VariableType.
        /// </summary>
        public void PublishInfoDataNotify()
        {
            CheckRulesAndNotifyChanged(TopicProperty);
        }
        /// <summary>
        /// Property metadata that the accessors above read and write through; these static
        /// initializers run before any instance exists, so they may be declared after the members
        /// that use them.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty(  ((ConfigPublishInfo  c) => c.Id));

        /// <description>数据配置编号</description>
        public static readonly PropertyInfo<int> DataConfigIdProperty = RegisterProperty((ConfigPublishInfo  c) => c.DataConfigId);

        /// <description>发布编号</description>
        public static readonly PropertyInfo<Guid> PublishIdProperty = RegisterProperty((ConfigPublishInfo  c) => c.PublishId);

        /// <description>配置编号</description>
        public static readonly PropertyInfo<Guid> ConfigIdProperty = RegisterProperty((ConfigPublishInfo  c) => c.ConfigId);

        /// <description>MQTT Conn Id 关联的</description>
        public static readonly PropertyInfo<int> ConnIdProperty = RegisterProperty((ConfigPublishInfo  c) => c.ConnId);

        /// <description>连接方式</description>
        public static readonly PropertyInfo<VariableType> VariableTypeProperty = RegisterProperty((ConfigPublishInfo  c) => c.VariableType);

        /// <description>VariableType为系统存储器和自定义寄存器时，点击选择所对应的位置</description>
        public static readonly PropertyInfo<AddressInfo> VariableTypeAddressProperty = RegisterProperty((ConfigPublishInfo  c) => c.VariableTypeAddress);

        /// <description>最大的字符串长度 如果数据类型是string VariableType为常量时的值</description>
        public static readonly PropertyInfo<int> MaxStringLengthProperty = RegisterProperty((ConfigPublishInfo  c) => c.MaxStringLength);

        /// <summary>
        /// The property checked by the Lambda rule in PublishTopicInfoRule and the target of the
        /// Dependency declared on VariableTypeProperty.
        /// </summary>
        public static readonly PropertyInfo<string> TopicProperty = RegisterProperty((ConfigPublishInfo  c) => c.Topic);

        /// <description>缓存连接方式</description>
        public static readonly PropertyInfo<VariableType> CacheVariableTypeProperty = RegisterProperty((ConfigPublishInfo  c) => c.CacheVariableType);

        /// <description>VariableType为系统存储器和自定义寄存器时，点击选择所对应的位置</description>
        public static readonly PropertyInfo<AddressInfo> CacheVariableTypeAddressProperty = RegisterProperty((ConfigPublishInfo  c) => c.CacheVariableTypeAddress);

        /// <description>缓存最大的字符串长度 如果数据类型是string VariableType为常量时的值</description>
        public static readonly PropertyInfo<int> CacheMaxStringLengthProperty = RegisterProperty((ConfigPublishInfo  c) => c.CacheMaxStringLength);

        /// <description>缓存主题</description>
        public static readonly PropertyInfo<string> CacheTopicProperty = RegisterProperty((ConfigPublishInfo  c) => c.CacheTopic);

        /// <description>发布的变量数</description>
        public static readonly PropertyInfo<int> VariablesCountProperty = RegisterProperty((ConfigPublishInfo  c) => c.VariablesCount);

        /// <description>是否Retain</description>
        public static readonly PropertyInfo<bool> IsRetainProperty = RegisterProperty((ConfigPublishInfo  c) => c.IsRetain);

        /// <description>ConfigPublishVariableInfo</description>
        public static readonly PropertyInfo<System.Collections.ObjectModel.ObservableCollection<ConfigPublishVariableInfo>> ConfigPublishVariableDataDatasProperty = RegisterProperty((ConfigPublishInfo  c) => c.ConfigPublishVariableData, RelationshipTypes.Child);

        /// <description>发布JSON格式设置</description>
        public static readonly PropertyInfo<string> JsonConfigProperty = RegisterProperty((ConfigPublishInfo  c) => c.JsonConfig, RelationshipTypes.Child);
    }
}
