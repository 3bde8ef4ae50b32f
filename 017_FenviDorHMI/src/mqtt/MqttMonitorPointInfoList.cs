/*
 * Keeps a list of MqttMonitorPointInfo objects over a MqttMonitorPointDataList. Load attaches the
 * data list and adds one info per data item, each created through the resolver and loaded with the
 * current project's device and address label services.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMI.mqtt;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Mqtt;

namespace FenviDor.Hmi.Mqtt
{
    /// <summary>
    /// Mqtt数据点
    /// </summary>
    public class MqttMonitorPointInfoList : DataModelListBase<MqttMonitorPointInfoList, MqttMonitorPointInfo,
        MqttMonitorPointDataList>
    {
        private readonly IDependencyResolver _resolver;

        public MqttMonitorPointInfoList([NotNull] IDependencyResolver resolver)
        {
            // A null resolver is rejected at once, because Load needs it for every item.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        [NotNull]
        public MqttMonitorPointInfoList Load([NotNull] MqttMonitorPointDataList data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // The infos added here wrap items that are already in Data, and they are added inside
            // the SuppressSyncData scope, which ends when the loop finishes.
            using (SuppressSyncData)
            {
                var services = HmiServices.ProjectService.CurrentProject.Services;
                foreach (var item in data)
                {
                    Add(_resolver.Resolve<MqttMonitorPointInfo>().Load(item, services.DeviceService,
                        services.AddressLabelService));
                }
            }
            // Returns the same list, so construction and loading can be chained.
            return this;
        }
    }


}
