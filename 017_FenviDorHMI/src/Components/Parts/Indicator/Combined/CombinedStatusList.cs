/*
 * Builds the status list of a combined indicator from its stored data, creating one
 * CombinedStatusInfo per stored entry. Every entry is loaded with the same data type, value range,
 * services and address data type case, which the caller computes once and passes in.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    public class CombinedStatusList
        : DataModelListBase<CombinedStatusList, CombinedStatusInfo, CombinedStatusDataList>
    {
        private readonly IDependencyResolver _resolver;

        public CombinedStatusList([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            _resolver = resolver;
        }

        [NotNull]
        public CombinedStatusList Load(
            [NotNull] CombinedStatusDataList data,
            DataType dataType,
            object minimum,
            object maximum,
            [NotNull] IDeviceService deviceService,
            [NotNull] AddressLabel.IAddressLabelService addressLabelService,
            DataTypeCase dataTypeCase)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException("addressLabelService");
            }

            // Data is assigned before any item is added, and items are added inside the
            // SuppressSyncData scope, which the using block closes even if an item's Load throws.
            Data = data;
            using (SuppressSyncData)
            {
                foreach (var status in data)
                {
                    // minimum and maximum stay boxed objects here. For an empty data list no item
                    // is created and the list stays empty.
                    Add(_resolver.Resolve<CombinedStatusInfo>().Load(status, dataType, minimum, maximum, deviceService, addressLabelService, dataTypeCase));
                }
            }

            return this;
        }
    }
}
