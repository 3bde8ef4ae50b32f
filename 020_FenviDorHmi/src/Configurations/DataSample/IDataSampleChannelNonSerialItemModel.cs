/*
 * Describes one non-serial sampling channel, which holds a writable address object instead of an
 * address string.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleChannelNonSerialItemModel
    {
        IWritableAddress Address { get; }
        int OccupiedWordCount { get; }
        int WordCount { get; }
        DataType ChannelType { get; }
        string Comment { get; }
    }
}
