/*
 * Adds to the read-only existence check: sample lookup by id, selection and sequence lookups, and
 * a per-device change notice.
 */
using System;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSampleService:IReadonlyDataSampleService
    {
        Guid GetSelectedDataSampleInfoGuid(Guid lastSelectedDataSample);
        IDataSampleModel GetDataSampleInfoByDataSampleId(Guid id);
        int GetSelectedDataSampleSeqId(Guid dataSampleId);
        void NotifyDataSampleChanged(Guid deviceId);
    }
}
