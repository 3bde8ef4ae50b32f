using Csla;
using FenviDor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Csla.Rules;
using Csla.Rules.CommonRules;

using Torvoto.Annotations;
using System.Collections.ObjectModel;

using FenviDor.IotMqtt.MqttLibraryDto;

using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// MqttLibraryInfo (editable child object).
    /// </summary>
    public class MqttLibraryInfo : XmlModelBase<MqttLibraryInfo>
    {
        #region Business Properties

        /// <summary>
        /// Maintains metadata about <see cref="AddressLabelLibInfo"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressLabelLibInfo> AddressLabelLibInfoProperty = RegisterProperty<AddressLabelLibInfo>(c => c.AddressLabelLibInfo);

        /// <summary>
        /// 地址标注引用。
        /// </summary>
        public AddressLabelLibInfo AddressLabelLibInfo
        {
            get { return GetProperty<AddressLabelLibInfo>(AddressLabelLibInfoProperty); }
            set { SetProperty<AddressLabelLibInfo>(AddressLabelLibInfoProperty, value); }
        }

        /// <summary>
        /// Holds the monitor points in load order; Save writes them back in the same order.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<MonitorPointInfo>> MonitorPointInfoDataProperty = RegisterProperty<ObservableCollection<MonitorPointInfo>>(c => c.MonitorPointInfoData);
        public ObservableCollection<MonitorPointInfo> MonitorPointInfoData
        {
            get { return GetProperty<ObservableCollection<MonitorPointInfo>>(MonitorPointInfoDataProperty); }
            set { SetProperty<ObservableCollection<MonitorPointInfo>>(MonitorPointInfoDataProperty, value); }
        }

        /// <summary>
        /// Holds the internal variables, loaded and saved in list order just like the monitor
        /// points.
        /// </summary>
        public static readonly PropertyInfo<ObservableCollection<InternalVariableInfo>> InternalVariableDataProperty = RegisterProperty<ObservableCollection<InternalVariableInfo>>(c => c.InternalVariableData);
        public ObservableCollection<InternalVariableInfo> InternalVariableData
        {
            get { return GetProperty<ObservableCollection<InternalVariableInfo>>(InternalVariableDataProperty); }
            set { SetProperty<ObservableCollection<InternalVariableInfo>>(InternalVariableDataProperty, value); }
        }
        #endregion

        #region De/Serialization Notification

        /// <summary>
        /// Called when a property value is changing.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanging(string propertyName)
        {

            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// Called when a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="MqttLibraryInfo"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="MqttLibraryInfo"/> object.</returns>
        public static MqttLibraryInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MqttLibraryInfo>();
        }

        /// <summary>
        /// Called when creating.
        /// </summary>
        [UsedImplicitlyAttribute]
        [Obfuscation]
        private void Child_Create()
        {
            // Both lists start empty, not null, so Save and callers can enumerate them at once.
            using (BypassPropertyChecks)
            {
                MonitorPointInfoData = new ObservableCollection<MonitorPointInfo>();
                InternalVariableData = new ObservableCollection<InternalVariableInfo>();
            }
            // call base class
            base.Child_Create();
        }
        /// <summary>
        /// Factory method. Loads a <see cref="MqttLibraryInfo"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="MqttLibraryInfo"/> object.</returns>
        public static MqttLibraryInfo FetchAsChild(MqttLibraryDto mqttLibraryDto)
        {
            return DataPortal.FetchChild<MqttLibraryInfo>(mqttLibraryDto);
        }
        /// <summary>
        /// Called when fetching.
        /// </summary>
        /// <param name="mqttLibraryDto">The DTO to load from.</param>
        [Obfuscation]
        [UsedImplicitlyAttribute]
        private void Child_Fetch(MqttLibraryDto mqttLibraryDto)
        {
            // A missing DTO is a caller error and fails here.
            if (mqttLibraryDto == null)
                throw new ArgumentNullException("mqttLibraryDto");

            using(BypassPropertyChecks)
            {
                // The lists are created only if they do not already exist; existing lists are
                // appended to, not cleared.
                if (MonitorPointInfoData == null)
                    MonitorPointInfoData = new ObservableCollection<MonitorPointInfo>();
                if (InternalVariableData == null)
                    InternalVariableData = new ObservableCollection<InternalVariableInfo>();
                // A null list in the DTO is replaced with an empty one, so the DTO is changed as a
                // side effect of loading.
                if(mqttLibraryDto.MonitorPointInfoDto==null)
                {
                    mqttLibraryDto.MonitorPointInfoDto = new List<MonitorPointInfoDto>();
                }
                // Each entry is loaded through its own child fetch, so a null entry throws
                // ArgumentNullException there.
                foreach (var monitorPointInfoDto in mqttLibraryDto.MonitorPointInfoDto)
                {
                    var entity = MonitorPointInfo.FetchAsChild(monitorPointInfoDto);
                    MonitorPointInfoData.Add(entity);
                }
                if (mqttLibraryDto.InternalVariableDto == null)
                {
                    mqttLibraryDto.InternalVariableDto = new List<InternalVariableDto>();
                }
                foreach (var internalVariableDto in mqttLibraryDto.InternalVariableDto)
                {
                    var entity = InternalVariableInfo.FetchAsChild(internalVariableDto);
                    InternalVariableData.Add(entity);
                }
            }
        }

        /// <summary>
        /// Writes the values of the <see cref="MqttLibraryInfo"/> object to the given DTO.
        /// </summary>
        /// <param name="mqttLibraryDto">The DTO to write to.</param>
        public void Save(MqttLibraryDto mqttLibraryDto)
        {
            // Entries are appended to whatever the DTO list already holds; saving twice into the
            // same DTO duplicates every entry.
            if (mqttLibraryDto.MonitorPointInfoDto == null)
            {
                mqttLibraryDto.MonitorPointInfoDto = new List<MonitorPointInfoDto>();
            }
            // The Count check only guards the loop; an empty collection still leaves an empty,
            // non-null DTO list.
            if (MonitorPointInfoData.Count > 0)
            {
                foreach (var monitorPointInfo in MonitorPointInfoData)
                {
                    // Each item gets a new DTO, so no data carries over between items.
                    var dto = new MonitorPointInfoDto();
                    monitorPointInfo.Save(dto);
                    mqttLibraryDto.MonitorPointInfoDto.Add(dto);
                }
            }
            if (mqttLibraryDto.InternalVariableDto == null)
            {
                mqttLibraryDto.InternalVariableDto = new List<InternalVariableDto>();
            }
            // Same append behaviour as the monitor points: existing DTO entries are kept and new
            // ones are added after them.
            if (InternalVariableData.Count > 0)
            {
                foreach (var internalVariableInfo in InternalVariableData)
                {
                    var dto = new InternalVariableDto();
                    internalVariableInfo.Save(dto);
                    mqttLibraryDto.InternalVariableDto.Add(dto);
                }
            }

        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="MqttLibraryInfo"/> object.
        /// </summary>
        public MqttLibraryInfo()
        {
            // Use factory methods and do not use direct creation.
        }

        #endregion
    }
}
