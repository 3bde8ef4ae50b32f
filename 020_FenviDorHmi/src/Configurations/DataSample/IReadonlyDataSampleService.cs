/*
 * Answers only whether a data sample with the given id exists.
 */
using System;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IReadonlyDataSampleService
    {
        bool Exists(Guid id);
    }
}
