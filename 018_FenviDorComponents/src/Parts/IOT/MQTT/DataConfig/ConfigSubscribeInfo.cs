/*
 * Holds one MQTT subscription entry of a data configuration as a CSLA child business object. It
 * carries ids, a topic, a variable type and address, a string length, a JSON config, a list of
 * subscribed variable items and a second set of cache fields. Objects come from CreateAsChild,
 * which fills in defaults, or from FetchAsChild, which copies a ConfigSubscribeDto in; Save copies
 * the state back out into a DTO the caller supplies. Validation rules check the topic only while
 * the variable type is Variable, and they require the JSON config to parse. Abbreviation changes
 * inside the two address children are passed up so that rules and bindings on this object refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using ICSharpCode.Core;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Models.HMI;
using Newtonsoft.Json.Linq;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// Property values live in CSLA's managed field store, not in backing fields, so every accessor
    /// goes through GetProperty/SetProperty, which is what lets rule checking and change
    /// notification run on each set.
    /// </summary>
    public class ConfigSubscribeInfo : FenviDor.Model.XmlModelBase<ConfigSubscribeInfo>
    {
        #region Properties
        /// <summary>
        ///     Id
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        /// <summary>
        ///     Id
        /// </summary>
        public int Id
        {
            get { return GetProperty<int>(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 配置表ID
        /// </summary>
        public static readonly PropertyInfo<int> DataConfigIdProperty = RegisterProperty<int>(c => c.DataConfigId);

        /// <summary>
        /// 配置表ID
        /// </summary>
        public int DataConfigId
        {
            get { return GetProperty<int>(DataConfigIdProperty); }
            set { SetProperty(DataConfigIdProperty, value); }
        }

        /// <summary>
        /// 订阅id
        /// </summary>
        public static readonly PropertyInfo<Guid> SubscribeIdProperty = RegisterProperty<Guid>(c => c.SubscribeId);

        /// <summary>
        /// 订阅id
        /// </summary>
        public Guid SubscribeId
        {
            get { return GetProperty<Guid>(SubscribeIdProperty); }
            set { SetProperty(SubscribeIdProperty, value); }
        }

        /// <summary>
        /// 配置ID
        /// </summary>
        public static readonly PropertyInfo<Guid> ConfigIdProperty = RegisterProperty<Guid>(c => c.ConfigId);

        /// <summary>
        /// 配置ID
        /// </summary>
        public Guid ConfigId
        {
            get { return GetProperty<Guid>(ConfigIdProperty); }
            set { SetProperty(ConfigIdProperty, value); }
        }


        /// <summary>
        /// 连接id
        /// </summary>
        public static readonly PropertyInfo<int> ConnIdProperty = RegisterProperty<int>(c => c.ConnId);

        /// <summary>
        /// 连接ID
        /// </summary>
        public int ConnId
        {
            get { return GetProperty<int>(ConnIdProperty); }
            set { SetProperty(ConnIdProperty, value); }
        }

        /// <summary>
        /// 消息主题
        /// </summary>
        public static readonly PropertyInfo<string> TopicProperty = RegisterProperty<string>(c => c.Topic);

        /// <summary>
        /// 消息主题
        /// </summary>
        public string Topic
        {
            // The topic rule checks this: it must not be empty and may have at most 200
            // characters, but only while VariableType is Variable.
            get { return GetProperty<string>(TopicProperty); }
            set { SetProperty(TopicProperty, value); }
        }
        
        /// <summary>
        /// 变量类型
        /// </summary>
        public static readonly PropertyInfo<VariableType> VariableTypeProperty = RegisterProperty<VariableType>(c => c.VariableType);

        /// <summary>
        /// 变量类型
        /// </summary>
        public VariableType VariableType
        {
            // Setting this re-runs the Topic rule through the Dependency added in
            // PublishTopicInfoRule, so switching the type can raise or clear a topic error.
            get { return GetProperty<VariableType>(VariableTypeProperty); }
            set { SetProperty(VariableTypeProperty, value); }
        }

        /// <summary>
        /// 变量类型地址	
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> VariableTypeAddressProperty = RegisterProperty<AddressInfo>(c => c.VariableTypeAddress);

        /// <summary>
        /// 变量类型地址	
        /// </summary>
        public AddressInfo VariableTypeAddress
        {
            // When its Abbreviation changes, OnChildChanged marks this property changed and
            // re-checks its rules.
            get { return GetProperty<AddressInfo>(VariableTypeAddressProperty); }
            set { SetProperty(VariableTypeAddressProperty, value); }
        }
        
        /// <summary>
        /// 字符串最大长度
        /// </summary>
        public static readonly PropertyInfo<int> MaxStringLengthProperty = RegisterProperty<int>(c => c.MaxStringLength);

        /// <summary>
        /// 字符串最大长度
        /// </summary>
        public int MaxStringLength
        {
            get { return GetProperty<int>(MaxStringLengthProperty); }
            set { SetProperty(MaxStringLengthProperty, value); }
        }

        /// <summary>
        /// 变量数
        /// </summary>
        public static readonly PropertyInfo<int> VariablesCountProperty = RegisterProperty<int>(c => c.VariablesCount);

        /// <summary>
        /// 变量数
        /// </summary>
        public int VariablesCount
        {
            get { return GetProperty<int>(VariablesCountProperty); }
            set { SetProperty(VariablesCountProperty, value); }
        }

        /// <summary>
        /// 订阅变量数据列表
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<ConfigSubscribeVariableInfo>> ConfigSubscribeVariableDataProperty = RegisterProperty<ObservableCollection<ConfigSubscribeVariableInfo>>(c => c.ConfigSubscribeVariableData, RelationshipTypes.Child);

        /// <summary>
        /// 订阅变量数据列表
        /// </summary>
        public ObservableCollection<ConfigSubscribeVariableInfo> ConfigSubscribeVariableData
        {
            // Registered as a child relationship; Save writes out only the items whose Id is not
            // Guid.Empty.
            get { return GetProperty<ObservableCollection<ConfigSubscribeVariableInfo>>(ConfigSubscribeVariableDataProperty); }
            set { SetProperty(ConfigSubscribeVariableDataProperty, value); }
        }

        /// <summary>
        /// Json配置
        /// </summary>
        public static readonly PropertyInfo<string> JsonConfigProperty = RegisterProperty<string>(c => c.JsonConfig, RelationshipTypes.Child);

        /// <summary>
        /// Json配置
        /// </summary>
        public string JsonConfig
        {
            // Must be non-empty and must parse as a JSON token (for example "{}" or "[1,2]") to
            // pass the JSON rule.
            get { return GetProperty<string>(JsonConfigProperty); }
            set { SetProperty(JsonConfigProperty, value); }
        }
        /// <summary>
        /// 缓存MQTT发布共享变量类型
        /// </summary>
        public static readonly PropertyInfo<VariableType> CacheVariableTypeProperty = RegisterProperty<VariableType>(c => c.CacheVariableType);

        /// <summary>
        /// 缓存MQTT发布共享变量类型
        /// </summary>
        public VariableType CacheVariableType
        {
            // The Cache* properties form a second, separate set of topic, type, address and length
            // values; the rules registered in this class do not check them, and they are copied to
            // and from the DTO apart from the main set.
            get { return GetProperty<VariableType>(CacheVariableTypeProperty); }
            set { SetProperty(CacheVariableTypeProperty, value); }
        }

        /// <summary>
        /// 缓存MQTT订阅共享变量类型地址	
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CacheVariableTypeAddressProperty = RegisterProperty<AddressInfo>(c => c.CacheVariableTypeAddress);

        /// <summary>
        /// 缓存MQTT订阅共享变量类型地址	
        /// </summary>
        public AddressInfo CacheVariableTypeAddress
        {
            get { return GetProperty<AddressInfo>(CacheVariableTypeAddressProperty); }
            set { SetProperty(CacheVariableTypeAddressProperty, value); }
        }
        /// <summary>
        /// 缓存MQTT订阅字符串最大长度
        /// </summary>
        public static readonly PropertyInfo<int> CacheMaxStringLengthProperty = RegisterProperty<int>(c => c.CacheMaxStringLength);

        /// <summary>
        /// 缓存MQTT订阅字符串最大长度
        /// </summary>
        public int CacheMaxStringLength
        {
            get { return GetProperty<int>(CacheMaxStringLengthProperty); }
            set { SetProperty(CacheMaxStringLengthProperty, value); }
        }
        /// <summary>
        /// 缓存MQTT订阅消息主题
        /// </summary>
        public static readonly PropertyInfo<string> CacheTopicProperty = RegisterProperty<string>(c => c.CacheTopic);

        /// <summary>
        /// 缓存MQTT订阅消息主题
        /// </summary>
        public string CacheTopic
        {
            get { return GetProperty<string>(CacheTopicProperty); }
            set { SetProperty(CacheTopicProperty, value); }
        }
        #endregion
        #region ValidationRules

        /// <summary>
        /// Registers this class's rules ahead of the base rules; CSLA calls this once per type, so
        /// the rules read instance values only when they run, through t.Target.
        /// </summary>
        protected override void AddBusinessRules()
        {
            //消息主题
            PublishTopicInfoRule();
            base.AddBusinessRules();
        }
        #region 发布共享变量信息验证
        /// <summary>
        /// 发布共享变量消息主题验证
        /// </summary>
        private void PublishTopicInfoRule()
        {
            // Declares Topic as dependent on VariableType, so any change to VariableType also
            // re-runs the rules attached to Topic.
            BusinessRules.AddRule(new Dependency(VariableTypeProperty, TopicProperty));

            IBusinessRule topicRule = new Lambda(TopicProperty, t =>
            {
                var subscribeInfo = (ConfigSubscribeInfo)t.Target;
              
                    // For any type other than Variable the lambda adds nothing, so any topic, even
                    // an empty one, passes.
                    if (subscribeInfo.VariableType == VariableType.Variable)
                    {                    
                            // Trim makes a topic of only whitespace count as empty; the return
                            // skips the length check, so at most one topic error is reported.
                            if (subscribeInfo.Topic == null || string.IsNullOrEmpty(subscribeInfo.Topic.Trim()))
                            { 
                                t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Subscription.topic.cannot.be.empty}"));
                                return;
                            } 
                            // Length is measured on the untrimmed string: 200 characters pass, 201
                            // fail.
                            if(subscribeInfo.Topic.Length > 200)
                            {
                                t.AddErrorResult(StringParser.Parse("${res:iotmqtt.The.maximum.length.of.the.theme.is.200.characters}"));
                            }
                    }
              
                
            });
            BusinessRules.AddRule(topicRule);

            //Json格式
            IBusinessRule topicJsonRule = new Lambda(JsonConfigProperty, t =>
            {
                var subscribeInfo = (ConfigSubscribeInfo)t.Target;
                // Null and "" both fail here.
                if (string.IsNullOrEmpty(subscribeInfo.JsonConfig))
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Json.format.cannot.be.empty}"));
                }
                try
                {
                    // The parsed token is thrown away; parsing serves only as the validity check,
                    // and any exception becomes a validation error instead of propagating.
                    JToken parsedJson = JToken.Parse(subscribeInfo.JsonConfig);
                }
                catch
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.data.configuration.Please.fill.in.a.valid.Json.format}"));
                }

            });
            BusinessRules.AddRule(topicJsonRule);
        }
        #endregion

        /// <summary>
        /// Re-runs the rules for Topic and raises a change notification, for callers that need the
        /// topic validation refreshed without setting a property.
        /// </summary>
        public void PublishInfoDataNotify()
        {
            CheckRulesAndNotifyChanged(TopicProperty);
        }

        #endregion

        #region 订阅信息
        /// <summary>
        /// Both overrides only forward to the base class and add no behavior.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            //的属性改变时触发的。    
            base.OnPropertyChanging(propertyName);
        }
        protected override void OnPropertyChanged(string propertyName)
        {
            //的属性发生更改后进行的操作。
            base.OnPropertyChanged(propertyName);
        }

        #endregion


        #region CreateAsChild
        /// <summary>
        /// Goes through the data portal, which invokes Child_Create below.
        /// </summary>
        public static ConfigSubscribeInfo CreateAsChild()
        {

            return DataPortal.CreateChild<ConfigSubscribeInfo>();
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // Inside this block property sets skip rule checks, so the defaults can be assigned
            // without running validation for each field.
            using (BypassPropertyChecks)
            {
                Id = 0;
                DataConfigId  = 0;
                SubscribeId = Guid.Empty;
                ConfigId = Guid.Empty;
                ConnId = 0;
                Topic = "";
                VariablesCount = 0;

                // A new entry starts with exactly one default variable item in its list.
                var item = ConfigSubscribeVariableInfo.CreateAsChild();
               ConfigSubscribeVariableData = new ObservableCollection<ConfigSubscribeVariableInfo>();
               ConfigSubscribeVariableData.Add(item);

               JsonConfig = "{}";
               // With Topic "" and VariableType Variable, the topic rule reports the empty-topic
               // error once rules are checked, so a fresh entry starts invalid until a topic is
               // entered.
               VariableType = VariableType.Variable;
               MaxStringLength = 2;
               VariableTypeAddress = AddressInfo.CreateAsChild();

                CacheTopic = "";
                CacheVariableType = VariableType.Variable;
                CacheMaxStringLength = 2;
                CacheVariableTypeAddress = AddressInfo.CreateAsChild();
            }
            // The base call comes after the bypass block has ended and lets CSLA finish creation,
            // including checking rules against these defaults.
            base.Child_Create();
        }
        #endregion

        #region FetchAsChild

        /// <summary>
        /// Invokes Child_Fetch through the data portal with the given DTO.
        /// </summary>
        public static ConfigSubscribeInfo FetchAsChild(ConfigSubscribeDto configSubscribe)
        {
            return DataPortal.FetchChild<ConfigSubscribeInfo>(configSubscribe);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(ConfigSubscribeDto configSubscribeDto)
        {
            // A null DTO is rejected at once, before any property is touched.
            if (configSubscribeDto == null)
                throw new ArgumentNullException("configSubscribeDto");

            using (BypassPropertyChecks)
            {
                Id = configSubscribeDto.Id;
                DataConfigId = configSubscribeDto.DataConfigId;
                SubscribeId = configSubscribeDto.SubscribeId;
                ConfigId = configSubscribeDto.ConfigId;
                ConnId = configSubscribeDto.ConnId;
                Topic = configSubscribeDto.Topic;
                VariablesCount = configSubscribeDto.VariablesCount;
                // A missing variable list is replaced on the DTO itself, so the caller's object is
                // changed, and the fetched list then stays empty.
                if (configSubscribeDto.ConfigSubscribeVariableDto == null)
                     configSubscribeDto.ConfigSubscribeVariableDto = new System.Collections.Generic.List<FenviDor.IotMqtt.DataConfigDto.ConfigSubscribeVariableDto>();

                ConfigSubscribeVariableData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                foreach (var scribe in configSubscribeDto.ConfigSubscribeVariableDto)
				{
					ConfigSubscribeVariableInfo item = ConfigSubscribeVariableInfo.FetchAsChild(scribe);
					ConfigSubscribeVariableData.Add(item);
				}

               JsonConfig = configSubscribeDto.JsonConfig;
               // The DTO form of the type is converted back to the model enum; Save uses ToDto for
               // the reverse step.
               VariableType = FenviDor.Hmi.Components.Common.VariableTypeExtension.FromDto(configSubscribeDto.VariableType);
               MaxStringLength = configSubscribeDto.MaxStringLength;

               // When the DTO has no address, VariableTypeAddress is not assigned on this path,
               // because Child_Create does not run for fetched objects; Save then skips it because
               // it is null.
               if (configSubscribeDto.VariableTypeAddress != null)
                    VariableTypeAddress = AddressInfo.FetchAsChild(configSubscribeDto.VariableTypeAddress);

               // The cache values are copied apart from the main set, and the cache address
               // follows the same null rule as VariableTypeAddress.
               CacheTopic = configSubscribeDto.CacheTopic;
               CacheVariableType = FenviDor.Hmi.Components.Common.VariableTypeExtension.FromDto(configSubscribeDto.CacheVariableType);
               CacheMaxStringLength = configSubscribeDto.CacheMaxStringLength;

               if (configSubscribeDto.CacheVariableTypeAddress != null)
                    CacheVariableTypeAddress = AddressInfo.FetchAsChild(configSubscribeDto.CacheVariableTypeAddress);

			}
        }
        #endregion

        #region Save

        /// <summary>
        /// Writes the state into an existing DTO instead of returning a new one; the caller owns
        /// that DTO.
        /// </summary>
        public void Save(ConfigSubscribeDto configSubscribeDto)
        {
            configSubscribeDto.Id = Id;
            configSubscribeDto.DataConfigId = DataConfigId;
            configSubscribeDto.SubscribeId = SubscribeId;
            configSubscribeDto.ConfigId = ConfigId;
            configSubscribeDto.ConnId = ConnId;
            configSubscribeDto.Topic = Topic;
            configSubscribeDto.VariablesCount = VariablesCount;
            // New variable DTOs are appended to whatever list the DTO already holds, so a DTO that
            // already has items keeps them next to the new ones.
            if (configSubscribeDto.ConfigSubscribeVariableDto == null)
                configSubscribeDto.ConfigSubscribeVariableDto = new System.Collections.Generic.List<FenviDor.IotMqtt.DataConfigDto.ConfigSubscribeVariableDto>();

            if (ConfigSubscribeVariableData.Count > 0)
            {
                foreach (var scribe in ConfigSubscribeVariableData)
                {
                    // Items whose Id is Guid.Empty are left out; for example, with three items of
                    // which one has an empty Id, two DTOs are added.
                    if(scribe.Id != Guid.Empty)
                    {
                        var item = new FenviDor.IotMqtt.DataConfigDto.ConfigSubscribeVariableDto();
                        scribe.Save(item);
                        configSubscribeDto.ConfigSubscribeVariableDto.Add(item);
                    }
                }
            }

            configSubscribeDto.JsonConfig = JsonConfig;
            configSubscribeDto.VariableType = VariableType.ToDto();
            configSubscribeDto.MaxStringLength = MaxStringLength;

            // A null address leaves the DTO's address field as it was.
            if (VariableTypeAddress != null)
            {
                // An existing address DTO is reused and overwritten in place; a new one is created
                // only when none is there.
                if (configSubscribeDto.VariableTypeAddress == null)
                    configSubscribeDto.VariableTypeAddress = new AddressInfoDto();

                VariableTypeAddress.Save(configSubscribeDto.VariableTypeAddress);
            }

            // The cache set is written in the same way as the main set, with the same
            // reuse-or-create handling for its address DTO.
            configSubscribeDto.CacheTopic = CacheTopic;
            configSubscribeDto.CacheVariableType = CacheVariableType.ToDto();
            configSubscribeDto.CacheMaxStringLength = CacheMaxStringLength;

            if (CacheVariableTypeAddress != null)
            {
                if (configSubscribeDto.CacheVariableTypeAddress == null)
                    configSubscribeDto.CacheVariableTypeAddress = new AddressInfoDto();
                    
                CacheVariableTypeAddress.Save(configSubscribeDto.CacheVariableTypeAddress);
            }
            
		}

        #endregion

        #region OnChildChanged
        /// <summary>
        /// Runs the base handling first, then passes selected child changes up as changes of this
        /// object's own properties.
        /// </summary>
        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // ReferenceEquals tells which of the two address children raised the event, even if
            // both hold equal values, and only an Abbreviation change is passed on; other
            // AddressInfo changes stop at the base handling.
            if (ReferenceEquals(e.ChildObject, VariableTypeAddress) && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                // PropertyHasChanged marks this object dirty and raises a change notification for
                // the address property; the rule check that follows re-validates it.
                PropertyHasChanged(VariableTypeAddressProperty);
                CheckRulesAndNotifyChanged(VariableTypeAddressProperty);
            }
           // The same relay for the cache address, checked on its own so that a change in one
           // address never marks the other.
           if (ReferenceEquals(e.ChildObject, CacheVariableTypeAddress) && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(CacheVariableTypeAddressProperty);
                CheckRulesAndNotifyChanged(CacheVariableTypeAddressProperty);
            }
        }

        #endregion

    }
}
