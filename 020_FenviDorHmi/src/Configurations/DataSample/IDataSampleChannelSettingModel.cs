/*
 * Lists serial sampling channels together with a per-pipe count.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleChannelSettingModel
    {
        int EachPipeNum { get; }

        IEnumerable<IDataSampleChannelModel> ChannelInfos { get; }
    }
}
