/*
 * Holds the list of data sample definitions in the configuration.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleConfigModel
    {
        IEnumerable<IDataSampleModel> DataSampleInfos { get; }
    }
}
