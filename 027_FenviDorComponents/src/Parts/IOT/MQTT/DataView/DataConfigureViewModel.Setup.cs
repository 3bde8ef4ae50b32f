/*
 * Sets up the MQTT data configuration screen and validates the variables it edits. The constructor
 * runs in a fixed order. It sets the cache-topic visibility from the offline-cache flag and stores
 * the model. It seeds four default binding-type templates for the connection through IotMqttDAL,
 * then runs BinationTypeInit and BasicDataInit. Next it hooks the model's change events and
 * publishes ConnId to PropertyService. Last, it makes sure the four variable-type address objects
 * exist and are bound to the local device. CreateView builds the view and attaches
 * SelectionChanged handlers that pass the publish or subscribe variable collection and the
 * selected binding type id to the update methods. The two recursive checks report whether every
 * populated publish or subscribe variable, including nested array entries, is fully configured.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
    using FenviDor.DAL;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 数据配置ViewModel
    /// </summary>
    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>, IHandle<IotPublishMessage>
    {
        /// <summary>
        /// Gets or sets id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets 配置id
        /// </summary>
        public string ConfigId { get; set; }

        /// <summary>
        /// 发布变量是否可用
        /// </summary>
        /// <param name="configPublishVariables">配置发布变量</param>
        /// <returns> 发布变量是否可用 </returns>
        private bool PublishInIsEnable(ObservableCollection<ConfigPublishVariableInfo> configPublishVariables)
        {
            // Returns false at the first populated entry that fails a check and true otherwise, so
            // an empty collection is valid. Entries whose Id is Guid.Empty are skipped entirely
            // and never block the result.
            foreach (var item in configPublishVariables)
            {
                if (item.Id != Guid.Empty)
                {
                    if (string.IsNullOrEmpty(item.MQTTName))
                    {
                        return false;
                    }

                    // A binding type id of 0 counts as no binding type chosen.
                    if (item.BinationTypeId == 0)
                    {
                        return false;
                    }

                    // Checks the entry's DecimalPlace and IntergerPlace against its AttributeData,
                    // using the class's IntergerPlaceDecimalPlace helper.
                    if (!IntergerPlaceDecimalPlace(item.DecimalPlace, item.IntergerPlace, item.AttributeData))
                    {
                        return false;
                    }

                    // Recurses into the entry's ConfigPublishArrarData, so every nested array
                    // element must pass the same checks. That child collection must not be null,
                    // because foreach over null throws.
                    if (!PublishInIsEnable(item.ConfigPublishArrarData))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 订阅变量是否可用
        /// </summary>
        /// <param name="configPublishVariables">配置订阅变量</param>
        /// <returns> 订阅变量是否可用 </returns>
        private bool SubscribeIsEnable(ObservableCollection<ConfigSubscribeVariableInfo> configPublishVariables)
        {
            // Mirrors PublishInIsEnable for subscribe variables. The parameter keeps the name
            // configPublishVariables even though it holds subscribe entries. The first failing
            // populated entry gives false, and entries with an empty Id are ignored.
            foreach (var item in configPublishVariables)
            {
                if (item.Id != Guid.Empty)
                {
                    if (string.IsNullOrEmpty(item.MQTTName))
                    {
                        return false;
                    }

                    if (item.BinationTypeId == 0)
                    {
                        return false;
                    }

                    // Checks the integer and decimal place settings against AttributeData, the
                    // same test used for publish variables.
                    if (!IntergerPlaceDecimalPlace(item.DecimalPlace, item.IntergerPlace, item.AttributeData))
                    {
                        return false;
                    }

                    // Recurses into ConfigSubscribeArrarData, so nested subscribe array entries
                    // are validated too. The child collection must be non-null for the foreach.
                    if (!SubscribeIsEnable(item.ConfigSubscribeArrarData))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The create view.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        protected override object CreateView()
        {
            // A new view is created on each call and kept in the dataConfigure field, which the
            // rest of the class uses. Removing each handler before adding it keeps a handler from
            // being attached twice to the same combo box.
            dataConfigure = new DataConfigureView();
            this.dataConfigure.PublishBinationTypeComBox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.PublishBinationTypeComBox_SelectionChanged);
            this.dataConfigure.PublishBinationTypeComBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.PublishBinationTypeComBox_SelectionChanged);
            dataConfigure.SubscribeBinationTypeComBox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(SubscribeBinationTypeComBox_SelectionChanged);
            dataConfigure.SubscribeBinationTypeComBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(SubscribeBinationTypeComBox_SelectionChanged);
            return dataConfigure;
        }

        /// <summary>
        /// Handles the SelectionChanged event of the SubscribeBinationTypeComBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void SubscribeBinationTypeComBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var com = (ComboBox)sender;

            // A SubscribeBinationTypeId of -1 is skipped, so no update runs for it. Any other id
            // is applied to the whole ConfigSubscribeVariableData collection through
            // UpdateSubscribeBinationType.
            if (this.SubscribeBinationTypeId != -1)
            {
                this.UpdateSubscribeBinationType(Model.ConfigSubscribeData.ConfigSubscribeVariableData, this.SubscribeBinationTypeId);
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the PublishBinationTypeComBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void PublishBinationTypeComBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var com = (ComboBox)sender;

            // Reads the backing field publishBinationTypeId directly rather than a property. A
            // value of -1 leaves the publish variables untouched, and any other id goes to
            // UpdatePublishBinationType with the full ConfigPublishVariableData collection.
            if (this.publishBinationTypeId != -1)
            {
                this.UpdatePublishBinationType(Model.ConfigPublishInfoData.ConfigPublishVariableData, this.publishBinationTypeId);
            }
        }

        /// <summary>
        /// Gets or sets 缓存主题显示
        /// </summary>
        public string CacheTopicVisibility
        {
            // Holds a Visibility enum name as a string, set by the constructor to "Visible" or
            // "Collapsed". The setter raises a change notification so bindings refresh.
            get
            {
                return this.cacheTopicVisibility;
            }

            set
            {
                this.cacheTopicVisibility = value;
                this.NotifyOfPropertyChange(() => this.CacheTopicVisibility);
            }
        }

        /// <summary>
        /// Gets or sets 链接id
        /// </summary>
        public int ConnId
        {
            // The connection id that the constructor copies from the model. Each set raises a
            // change notification for bindings.
            get
            {
                return this.connId;
            }

            set
            {
                this.connId = value;
                this.NotifyOfPropertyChange(() => this.ConnId);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether 是否启用离线缓存
        /// </summary>
        private bool IsEnableOfflineCache { get; set; }

        /// <summary>
        /// Initializes a new instance of the DataConfigureViewModel class
        /// </summary>
        /// <param name="dataConfigure"> 数据配置 </param>
        /// <param name="isEnableOfflineCache"> 是否启用离线缓存 </param>
        public DataConfigureViewModel(DataConfigureInfo dataConfigure, bool isEnableOfflineCache)
        {
            // The flag is stored first because the visibility choice below depends on it. Enabled
            // gives Visibility.Visible.ToString(), which is "Visible"; disabled gives "Collapsed".
            this.IsEnableOfflineCache = isEnableOfflineCache;
            if (IsEnableOfflineCache)
            {
                this.CacheTopicVisibility = Visibility.Visible.ToString();
            }
            else
            {
                this.CacheTopicVisibility = Visibility.Collapsed.ToString();
            }

            // Model must be assigned before any step below, because the later steps read
            // this.Model.
            this.Model = dataConfigure;
            this.DisplayName = StringParser.Parse("${res:iotmqtt.data.configuration}");
            // ConfigId is kept as the string form of the model's ConfigId, while ConnId keeps the
            // integer.
            this.ConfigId = dataConfigure.ConfigId.ToString();
            this.ConnId = dataConfigure.ConnId;
            // Runs before BinationTypeInit, so the four default template rows are already in
            // storage for this connection when the binding types are initialized.
            this.AddDefaultIotBinationType(dataConfigure.ConnId);
            this.BinationTypeInit();

            BasicDataInit();

            // Unsubscribing before subscribing keeps this instance from handling the same model's
            // PropertyChanged or ChildChanged event twice.
            this.Model.PropertyChanged -= this.Model_PropertyChanged;
            this.Model.PropertyChanged += this.Model_PropertyChanged;
            this.Model.ChildChanged -= this.Model_ChildChanged;
            this.Model.ChildChanged += this.Model_ChildChanged;

            // After the model is set and hooked, these notifications make bindings re-read the
            // three enable flags.
            this.NotifyOfPropertyChange(() => this.IsOkEnabled);
            this.NotifyOfPropertyChange(() => this.IsDelEnabled);
            this.NotifyOfPropertyChange(() => this.IsUpdateEnabled);
            // Stores the connection id in the global PropertyService under the IOTMQTTCONNID key,
            // so code outside this view model can read the current connection.
            PropertyService.Set(IOTMQTTCONNID, this.ConnId);
            // Creates any of the four address objects that are still null. The DeviceId checks
            // below dereference all four and would throw on a null one.
            if (this.Model.ConfigPublishInfoData.VariableTypeAddress == null)
            {
                this.Model.ConfigPublishInfoData.VariableTypeAddress = AddressInfo.CreateAsChild();
            }

            if (this.Model.ConfigPublishInfoData.CacheVariableTypeAddress == null)
            {
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress = AddressInfo.CreateAsChild();
            }

            if (this.Model.ConfigSubscribeData.VariableTypeAddress == null)
            {
                this.Model.ConfigSubscribeData.VariableTypeAddress = AddressInfo.CreateAsChild();
            }

            if (this.Model.ConfigSubscribeData.CacheVariableTypeAddress == null)
            {
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress = AddressInfo.CreateAsChild();
            }

            // The local device info is resolved once through IoC and reused for all four
            // addresses.
            var deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

            // An empty DeviceId means the address has never been bound. It gets the local device,
            // a fresh Id and the Word address type, and its address-editor options are hidden.
            if (this.Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId == Guid.Empty)
            {
                this.Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigPublishInfoData.VariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.WordCountIsVisible = false;
                // UpdateAbbreviation is called after the device and address type are set, so it
                // runs with the new values.
                this.Model.ConfigPublishInfoData.VariableTypeAddress.UpdateAbbreviation();
                // Writing 1 and then 0 leaves MainAddress at 0, but makes sure the setter sees a
                // real change even if the value was already 0.
                this.Model.ConfigPublishInfoData.VariableTypeAddress.MainAddress = 1;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.MainAddress = 0;
            }
            else if (this.Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId != deviceInfo.DeviceId)
            {
                // The address belongs to another device, for example a configuration made for a
                // different unit. DeviceId passes through Guid.Empty first, so the next line is
                // always a change from empty to the local id. The same reset as for a new address
                // follows, including a new Id.
                this.Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId = Guid.Empty;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigPublishInfoData.VariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.UpdateAbbreviation();
                // Same 1-then-0 step as for a new address, ending with MainAddress at 0 after the
                // rebind.
                this.Model.ConfigPublishInfoData.VariableTypeAddress.MainAddress = 1;
                this.Model.ConfigPublishInfoData.VariableTypeAddress.MainAddress = 0;
            }

            // The publish cache address follows the same rule as the publish address. If it is
            // unbound, it is bound to the local device with Word type, a new Id and hidden
            // options.
            if (this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId == Guid.Empty)
            {
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.UpdateAbbreviation();
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.MainAddress = 1;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.MainAddress = 0;
            }
            else if (this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId != deviceInfo.DeviceId)
            {
                // A publish cache address from another device is rebound to the local device.
                // DeviceId passes through Guid.Empty first and a new Id is assigned.
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId = Guid.Empty;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.UpdateAbbreviation();
                // Leaves the rebound cache address's MainAddress at 0 after forcing one change of
                // value.
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.MainAddress = 1;
                this.Model.ConfigPublishInfoData.CacheVariableTypeAddress.MainAddress = 0;
            }

            // The subscribe address gets the same binding to the local device as the publish
            // addresses when its DeviceId is empty.
            if (this.Model.ConfigSubscribeData.VariableTypeAddress.DeviceId == Guid.Empty)
            {
                this.Model.ConfigSubscribeData.VariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigSubscribeData.VariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigSubscribeData.VariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigSubscribeData.VariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.UpdateAbbreviation();
                this.Model.ConfigSubscribeData.VariableTypeAddress.MainAddress = 1;
                this.Model.ConfigSubscribeData.VariableTypeAddress.MainAddress = 0;
            }
            else if (this.Model.ConfigSubscribeData.VariableTypeAddress.DeviceId != deviceInfo.DeviceId)
            {
                // A subscribe address from another device is rebound the same way: DeviceId is
                // cleared, then set to the local device, and the Id is regenerated.
                this.Model.ConfigSubscribeData.VariableTypeAddress.DeviceId = Guid.Empty;
                this.Model.ConfigSubscribeData.VariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigSubscribeData.VariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigSubscribeData.VariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigSubscribeData.VariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigSubscribeData.VariableTypeAddress.UpdateAbbreviation();
                this.Model.ConfigSubscribeData.VariableTypeAddress.MainAddress = 1;
                this.Model.ConfigSubscribeData.VariableTypeAddress.MainAddress = 0;
            }

            // The subscribe cache address, the last of the four, is initialized to the local
            // device when unbound.
            if (this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId == Guid.Empty)
            {
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.UpdateAbbreviation();
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.MainAddress = 1;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.MainAddress = 0;
            }
            else if (this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId != deviceInfo.DeviceId)
            {
                // A subscribe cache address from another device is rebound to the local device.
                // DeviceId is cleared first and a new Id is issued.
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId = Guid.Empty;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId = deviceInfo.DeviceId;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.Id = Guid.NewGuid();
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressType = Hmi.Address.AddressType.Word;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.SpeedIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.SysRegIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.WordCountIsVisible = false;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.UpdateAbbreviation();
                // Ends the subscribe cache reset with MainAddress at 0 after forcing one change of
                // value.
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.MainAddress = 1;
                this.Model.ConfigSubscribeData.CacheVariableTypeAddress.MainAddress = 0;
            }
        }

        /// <summary>
        /// 添加默认变量类型
        /// </summary>
        /// <param name="conneId">配置编号</param>
        private void AddDefaultIotBinationType(int conneId)
        {
            // Seeds four named binding-type templates for the connection. Each name is looked up
            // with GetMqttBinationTypeByName(name, conneId, 0) and added with user "System" and
            // true only when the lookup returns no rows. Repeated construction therefore leaves
            // one row per name.
            var name = "OneNet";
            DataTable dataTable = IotMqttDAL.GetMqttBinationTypeByName(name, conneId, 0);
            // The content strings are JSON templates with %name% and %value% placeholders. Under
            // this one, the name key holds an array with one object whose "v" field is the value.
            var content = "{\"%name%\":[{\"v\":\"%value%\"}]}";
            var user = "System";
            // A count of 0 means no template with this name exists yet for the connection, so it
            // is added.
            if (dataTable.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, name, content, user, true);
            }

            name = "Ali";
            // In this template the name key maps to an object whose "value" field holds the value.
            content = "{\"%name%\":{\"value\":\"%value%\"}}";
            user = "System";
            DataTable nestedTypeRows = IotMqttDAL.GetMqttBinationTypeByName(name, conneId, 0);
            if (nestedTypeRows.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, name, content, user, true);
            }

            name = "NV";
            // This template keeps name and value as two separate fields, "name" and "value", in
            // one object.
            content = "{\"name\":\"%name%\",\"value\":\"%value%\"}";
            user = "System";
            DataTable nameValueTypeRows = IotMqttDAL.GetMqttBinationTypeByName(name, conneId, 0);
            if (nameValueTypeRows.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, name, content, user, true);
            }

            name = "KV";
            // The flattest template, in which the name key maps straight to the value string.
            content = "{\"%name%\":\"%value%\"}";
            user = "System";
            DataTable flatTypeRows = IotMqttDAL.GetMqttBinationTypeByName(name, conneId, 0);
            // Only this name's lookup decides the insert, so one existing template never stops the
            // others from being seeded.
            if (flatTypeRows.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, name, content, user, true);
            }
        }
    }
}
