using System;
using System.Collections.Generic;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.DataSample;

namespace DataSamples
{
    /// <summary>
    /// The project's data samples as the build numbers and writes them.
    /// </summary>
    internal interface IDataSampleService
    {
        IEnumerable<DataSampleModel> GetUsedDataSamples();

        uint GetBuildId(Guid id);

        IEnumerable<DataSampleModel> GetDataSamples();

        void SetDataSamples(List<DataSampleModel> samples);

        DataSampleModel GetDataSampleById(Guid id);
    }
}
