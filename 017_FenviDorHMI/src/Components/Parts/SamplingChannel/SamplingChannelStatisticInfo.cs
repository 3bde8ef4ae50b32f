/*
 * Holds the minimum and maximum addresses used by a sampling channel's statistics, as a CSLA
 * object built from a SamplingChannelStatisticData record. Load checks its three inputs and then
 * builds both address children through the resolver, using the same options for each.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 	采样通道统计信息
    /// </summary>
    public class SamplingChannelStatisticInfo : DataModelBase<SamplingChannelStatisticInfo, SamplingChannelStatisticData>, ISamplingChannelStatistic
    {
        public static readonly PropertyInfo<NewAddressInfo> MinValueProperty = RegisterProperty<NewAddressInfo>(c => c.MinValue, RelationshipTypes.Child);
        public static readonly PropertyInfo<NewAddressInfo> MaxValueProperty = RegisterProperty<NewAddressInfo>(c => c.MaxValue, RelationshipTypes.Child);

        /// <summary>
        /// The resolver supplies a new NewAddressInfo for each address child.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// 最小值地址
        /// </summary>
        public NewAddressInfo MinValue
        {
            get => GetProperty(MinValueProperty);
            set => SetProperty(MinValueProperty, value);
        }

        /// <summary>
        /// 最大值地址
        /// </summary>
        public NewAddressInfo MaxValue
        {
            get => GetProperty(MaxValueProperty);
            set => SetProperty(MaxValueProperty, value);
        }

        INewAddress ISamplingChannelStatistic.MinValue => MinValue;
        INewAddress ISamplingChannelStatistic.MaxValue => MaxValue;

        public SamplingChannelStatisticInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        [NotNull]
        public SamplingChannelStatisticInfo Load([NotNull] SamplingChannelStatisticData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            // Unlike SamplingChannelSettingInfo.Load, a null record throws here instead of
            // returning a new instance. Both services are checked first, so a null service is
            // reported before null data.
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }

            Data = data ?? throw new ArgumentNullException(nameof(data));

            // BypassPropertyChecks keeps business rules from running while both children are
            // assigned.
            using (BypassPropertyChecks)
            {
                // Both addresses are loaded with DataTypeCase.Byte and the same two flags, so the
                // minimum and maximum are read under identical options.
                MinValue = _resolver.Resolve<NewAddressInfo>().Load(data.MinValue, deviceService, addressLabelService, DataTypeCase.Byte, false, true);
                MaxValue = _resolver.Resolve<NewAddressInfo>().Load(data.MaxValue, deviceService, addressLabelService, DataTypeCase.Byte, false, true);
            }
            // Returns this so the call can be chained after Resolve.
            return this;
        }
    }
}
