/*
 * Describes one data block channel: an auto-address switch, its channel number, the sample count
 * and start addresses, and its minimum and maximum as number models.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Number;

    /// <summary>
    ///     表示数据块组件的通道信息的接口。
    /// </summary>
    public interface IDataBlockChannelItemModel
    {
        bool IsAutoAddress { get; }

        int ChannelNumber { get; }

        IWritableAddress SamplesCount { get; }

        IWritableAddress StartAddress { get; }

        INumberModel Minimum { get; }

        INumberModel Maximum { get; }
    }
}
