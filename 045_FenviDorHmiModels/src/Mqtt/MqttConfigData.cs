/*
 * Holds an MQTT configuration, made of connection settings and a list of monitor points, as a CSLA
 * business object. The DTO constructor builds both children from MqttConfigDto, and SaveTo turns
 * them back into a new DTO.
 */
using System;
using Csla;
using FenviDor.Hmi.Models.Common;
using FenviDor.Mqtt;

namespace FenviDor.Hmi.Models.Mqtt
{
    public class MqttConfigData : ReversableBusinessBase<MqttConfigData>
    {
        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the connection data as a child
        /// object of this configuration.
        /// </summary>
        public static readonly PropertyInfo<MqttConnectData> MqttConnectProperty =
            RegisterProperty<MqttConnectData>(c => c.MqttConnect, RelationshipTypes.Child);

        public MqttConnectData MqttConnect
        {
            get { return GetProperty(MqttConnectProperty); }
            set { SetProperty(MqttConnectProperty, value); }
        }

        public static readonly PropertyInfo<MqttMonitorPointDataList> MqttMonitorPointListProperty =
            RegisterProperty<MqttMonitorPointDataList>(c => c.MqttMonitorPointList, RelationshipTypes.Child);

        public MqttMonitorPointDataList MqttMonitorPointList
        {
            get { return GetProperty(MqttMonitorPointListProperty); }
            set { SetProperty(MqttMonitorPointListProperty, value); }
        }

        public MqttConfigData()
        {
        }

        public MqttConfigData(MqttConfigDto dto)
        {
            if(dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Property checks are bypassed while the children are first assigned, so loading does
            // not run the setters' rule and change handling.
            using (BypassPropertyChecks)
            {
                MqttConnect = new MqttConnectData(dto.MqttConnect);
                MqttMonitorPointList = new MqttMonitorPointDataList(dto.MqttMonitorPoints);
            }
        }

        public MqttConfigDto SaveTo()
        {
            // Both children are dereferenced here, so MqttConnect and MqttMonitorPointList must be
            // set before SaveTo is called. The parameterless constructor leaves them unassigned.
            return new MqttConfigDto
            {
                MqttConnect = MqttConnect.SaveTo(),
                MqttMonitorPoints = MqttMonitorPointList.SaveTo()
            };
        }
    }
}
