/*
 * Describes one sampling channel by its address string, word counts, main address, data type,
 * channel id and comment.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleChannelModel
    {
        string Address { get; }
        int WordCount { get; }
        int OccupiedWordCount { get; }
        uint MainAddress { get; }
        DataType ChannelType { get; }
        int ChannelId { get; }
        string Comment { get; }
    }
}
