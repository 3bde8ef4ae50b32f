/*
 * Wraps MqttConfigData as an editable model with two child objects: the connection settings and
 * the monitor-point list. Load keeps the raw data, then resolves a fresh child of each kind from
 * the injected resolver and fills it from the matching part of that data. Because both properties
 * are registered as children, changes inside them reach this object, which is how a view model
 * watching the parent hears about edits made in either child. Load returns the same instance so it
 * can be chained right after Resolve.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Mqtt;
using FenviDor.Model;

namespace FenviDor.HMI.mqtt
{
    public class MqttConfigInfo : DataModelBase<MqttConfigInfo, MqttConfigData>
    {
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<MqttConnectInfo> MqttConnectProperty =
            RegisterProperty<MqttConnectInfo>(c => c.MqttConnect, RelationshipTypes.Child);
        public static readonly PropertyInfo<MqttMonitorPointInfoList> MqttMonitorPointListProperty =
            RegisterProperty<MqttMonitorPointInfoList>(c => c.MqttMonitorPointList, RelationshipTypes.Child);

        public MqttConnectInfo MqttConnect
        {
            get { return GetProperty(MqttConnectProperty); }
            set { SetProperty(MqttConnectProperty, value); }
        }

        public MqttMonitorPointInfoList MqttMonitorPointList
        {
            get { return GetProperty(MqttMonitorPointListProperty); }
            set { SetProperty(MqttMonitorPointListProperty, value); }
        }

        public MqttConfigInfo([NotNull]IDependencyResolver resolver)
        {
            // The resolver is kept because Load needs it to create both child objects.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        }

        public MqttConfigInfo Load(MqttConfigData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // CSLA's BypassPropertyChecks lets the two children be set without running rule and
            // authorization checks or raising change events partway through loading.
            using (BypassPropertyChecks)
            {
                MqttConnect = _resolver.Resolve<MqttConnectInfo>()
                                .Load(data.MqttConnect);
                MqttMonitorPointList = _resolver.Resolve<MqttMonitorPointInfoList>()
                                .Load(data.MqttMonitorPointList);
            }
            return this;
        }
    }
}
