/*
 * Builds the list of channel configuration models from a list of channel configuration data, with
 * one entry per data item in the same order.
 */
namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    using System;
    using Torvoto.Annotations;
    using Device;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Model;

    public class
        SamplingChannelConfigureInfoList : DataModelListBase<SamplingChannelConfigureInfoList, SamplingChannelConfigureInfo,
            SamplingChannelConfigureDataList>
    {
        private readonly IDependencyResolver _resolver;

        public SamplingChannelConfigureInfoList([NotNull] IDependencyResolver resolver) =>
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        [NotNull]
        public SamplingChannelConfigureInfoList Load([NotNull] SamplingChannelConfigureDataList dataList,
            [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }

            // Both services are checked first because each item's Load needs them, and Data is
            // assigned before any item is added.
            this.Data = dataList ?? throw new ArgumentNullException(nameof(dataList));

            // Items are added inside the SuppressSyncData scope, which the using block disposes
            // even if an item's Load throws.
            using (this.SuppressSyncData)
            {
                foreach (var item in dataList)
                {
                    // Each item gets its own resolved instance, and an empty data list leaves the
                    // list empty.
                    this.Add(this._resolver.Resolve<SamplingChannelConfigureInfo>().Load(item, deviceService, addressLabelService));
                }
            }

            return this;
        }
    }
}
