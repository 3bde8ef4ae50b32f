/*
 * Groups non-serial channels with a per-pipe count and a single address type for the group.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleChannelNonSerialModel
    {
        int EachPipeNum { get; }
        AddressType AddressType { get; }
        IEnumerable<IDataSampleChannelNonSerialItemModel> ChannelInfos { get; }
    }
}
