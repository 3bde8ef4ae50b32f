/*
 * Top-level MQTT configuration with an enable flag, a string config id, a list of connection
 * configurations and a list of DataConfigureInfo items, which it copies to and from an
 * MqttConfigCenterDto. Child creation builds one default connection and one default data item and
 * gives the config a fresh GUID id. Fetching rebuilds both lists from the DTO and numbers the data
 * items from 1. Save writes the state back into a DTO the caller supplies. Each connection pairs a
 * normal-settings child and a time-format child, and each of those is created, fetched and saved
 * through its own type's factory and Save methods.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public class MqttConfigCenterInfo : XmlModelBase<MqttConfigCenterInfo>
    {
        #region Property

        /// <summary>
        /// ConfigId is a string here, while DataConfigureInfo.ConfigId is a Guid. Child_Create
        /// fills it with the text form of a new GUID.
        /// </summary>
        public static readonly PropertyInfo<string> ConfigIdProperty =
            RegisterProperty<string>(c => c.ConfigId);

        public string ConfigId
        {
            get { return GetProperty(ConfigIdProperty); }
            set { SetProperty(ConfigIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsEnableMqttProperty =
            RegisterProperty<bool>(c => c.IsEnableMqtt);

        public bool IsEnableMqtt
        {
            get { return GetProperty(IsEnableMqttProperty); }
            set { SetProperty(IsEnableMqttProperty, value); }
        }

        /// <summary>
        /// Neither collection is registered as a child relationship, unlike the combination list in
        /// DataConfigureInfo.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<ConfigureConnectionInfo>> ConfigureConnectionProperty =
            RegisterProperty<ObservableCollection<ConfigureConnectionInfo>>(c => c.ConfigureConnection);

        public ObservableCollection<ConfigureConnectionInfo> ConfigureConnection
        {
            get { return GetProperty(ConfigureConnectionProperty); }
            set { SetProperty(ConfigureConnectionProperty, value); }
        }

        public static readonly PropertyInfo<ObservableCollection<DataConfigureInfo>> DataConfigureProperty =
            RegisterProperty<ObservableCollection<DataConfigureInfo>>(c => c.DataConfigure);

        public ObservableCollection<DataConfigureInfo> DataConfigure
        {
            get { return GetProperty(DataConfigureProperty); }
            set { SetProperty(DataConfigureProperty, value); }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Both overrides only call the base, so property changes behave exactly as in the base
        /// class.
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
        /// CreateChild runs the protected Child_Create override below on a new instance.
        /// </summary>
        public static MqttConfigCenterInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MqttConfigCenterInfo>(); //新增任务用CreateChild，要与Child_Create对应，Obfuscation对应加上去
        }

        [UsedImplicitly, Obfuscation]
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            { 
                //模块总控
                IsEnableMqtt = false; 
                // Each newly created config gets its own GUID string; Child_Fetch replaces it with
                // the stored value.
                ConfigId = Guid.NewGuid().ToString();
                ConnectionConfigNormalInfo connectionConfigNormal = ConnectionConfigNormalInfo.CreateAsChild();
                ConnectionConfigTimeFormatInfo connectionConfigTimeFormat = ConnectionConfigTimeFormatInfo.CreateAsChild();
                ConfigureConnection = new ObservableCollection<ConfigureConnectionInfo>();
                // The connection wrapper is built with new, and its two children are set through
                // the object initializer rather than through a data-portal factory.
                ConfigureConnectionInfo item = new ConfigureConnectionInfo()
                {
                    ConnectionConfigNormal = connectionConfigNormal,
                    ConnectionConfigTimeFormat = connectionConfigTimeFormat
                };
                ConfigureConnection.Add(item);
                DataConfigure = new ObservableCollection<DataConfigureInfo>();
                DataConfigureInfo dataConfigureInfo = DataConfigureInfo.CreateAsChild();
                DataConfigure.Add(dataConfigureInfo);

            }
            // The base Child_Create runs only after both lists hold their default entry.
            base.Child_Create();
        }

        public static MqttConfigCenterInfo FetchAsChild(MqttConfigCenterDto mqttConfigCenterDto)
        {
            // The single DTO is wrapped in an object array, which FetchChild matches to
            // Child_Fetch(MqttConfigCenterDto).
            return DataPortal.FetchChild<MqttConfigCenterInfo>(new object[] { mqttConfigCenterDto });
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(MqttConfigCenterDto connectionConfigTimeFormatDto)
        {
            // A null DTO is rejected before any state changes.
            if (connectionConfigTimeFormatDto == null)
                throw new ArgumentNullException("connectionConfigTimeFormatDto");
            using (BypassPropertyChecks)
            {
                //模块总控
                IsEnableMqtt = connectionConfigTimeFormatDto.IsEnableMqtt;
                ConfigId = connectionConfigTimeFormatDto.ConfigId;
                // Both collections are replaced, so a fetch discards any lists the object held
                // before, including the defaults from Child_Create.
                ConfigureConnection = new ObservableCollection<ConfigureConnectionInfo>();
                DataConfigure = new ObservableCollection<DataConfigureInfo>();
                //模块\配置连接
                foreach (ConfigureConnectionDto item in connectionConfigTimeFormatDto.ConfigureConnectionDto)
                {
                    ConnectionConfigNormalInfo connectionConfigNormal =
                        ConnectionConfigNormalInfo.FetchAsChild(item.ConnectionConfigNormalDto);
                    ConnectionConfigTimeFormatInfo connectionConfigTimeFormat =
                    ConnectionConfigTimeFormatInfo.FetchAsChild(item.ConnectionConfigTimeFormatDto);
                    ConfigureConnectionInfo itemInfo = new ConfigureConnectionInfo()
                    {
                        ConnectionConfigNormal = connectionConfigNormal,
                        ConnectionConfigTimeFormat = connectionConfigTimeFormat
                    };
                    ConfigureConnection.Add(itemInfo);
                }

                //数据采集模块
                int i = 0;
                foreach (DataConfigureDto item in connectionConfigTimeFormatDto.DataConfigureDto)
                {
                    i++;
                    DataConfigureInfo dataConfigureInfo =
                    DataConfigureInfo.FetchAsChild(item,i);
                    DataConfigure.Add(dataConfigureInfo);
                }
            }
        }

        #endregion

        #region Load/Save

        /// <summary>
        /// Save rejects a null DTO, then copies the flag and the id before the lists.
        /// </summary>
        public void Save(MqttConfigCenterDto mqttConfigCenterDto)
        {
            if (mqttConfigCenterDto == null)
                throw new ArgumentNullException("mqttConfigCenterDto");
            mqttConfigCenterDto.IsEnableMqtt = IsEnableMqtt;
            mqttConfigCenterDto.ConfigId = ConfigId;
            // The connection list on the DTO is replaced with a new list, so any entries it held
            // before are dropped.
            mqttConfigCenterDto.ConfigureConnectionDto = new System.Collections.Generic.List<ConfigureConnectionDto>();
            //配置连接(每个采集动作建立的连接)
            if (ConfigureConnection.Count > 0)
            {
                foreach (ConfigureConnectionInfo info in ConfigureConnection)
                {
                    ConfigureConnectionDto itemConfigureConnectionDto = new ConfigureConnectionDto();
                    // Null children are replaced with defaults on this object, so saving can
                    // change the object. A missing ConnectionConfigNormalDto on the new DTO is
                    // created before the child writes into it.
                    if (info.ConnectionConfigNormal == null)
                        info.ConnectionConfigNormal = ConnectionConfigNormalInfo.CreateAsChild();
                    if (itemConfigureConnectionDto.ConnectionConfigNormalDto == null)
                        itemConfigureConnectionDto.ConnectionConfigNormalDto =new ConnectionConfigNormalDto();
                    info.ConnectionConfigNormal.Save(itemConfigureConnectionDto.ConnectionConfigNormalDto);


                    if (info.ConnectionConfigTimeFormat == null)
                        info.ConnectionConfigTimeFormat = ConnectionConfigTimeFormatInfo.CreateAsChild();
                    // The time-format child writes into the ConnectionConfigTimeFormatDto exactly
                    // as the new ConfigureConnectionDto holds it.
                    info.ConnectionConfigTimeFormat.Save(itemConfigureConnectionDto.ConnectionConfigTimeFormatDto);
                    mqttConfigCenterDto.ConfigureConnectionDto.Add(itemConfigureConnectionDto);
                }
            }
            //数据采集配置(每个采集动作所需配置)
            if (DataConfigure.Count > 0)
            {
                // For each item, Id, ConfigId and the normal settings are written into a new
                // DataConfigureDto. That DTO is appended to the DataConfigureDto list already on
                // the target, which is not replaced here.
                foreach (DataConfigureInfo info in DataConfigure)
                {
                    DataConfigureDto itemDataConfigureDto = new DataConfigureDto();
                    if(itemDataConfigureDto.DataConfigureNormalDto ==null)
                        itemDataConfigureDto.DataConfigureNormalDto = new FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto();
                    itemDataConfigureDto.Id = info.Id;
                    itemDataConfigureDto.ConfigId = info.ConfigId;
                    info.DataConfigureNormalInfo.Save(itemDataConfigureDto.DataConfigureNormalDto);
                    mqttConfigCenterDto.DataConfigureDto.Add(itemDataConfigureDto);
                }
            }
        }

        #endregion
    }
}
