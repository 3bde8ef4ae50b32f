/*
 * Exposes a data block's channels as a read-only sequence of channel items.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    using System.Collections.Generic;

    /// <summary>
    ///     表示数据块组件中的通道集的接口。
    /// </summary>
    public interface IDataBlockChannelModel
    {
        IEnumerable<IDataBlockChannelItemModel> ChannelItemInfoCollection { get; }
    }
}
