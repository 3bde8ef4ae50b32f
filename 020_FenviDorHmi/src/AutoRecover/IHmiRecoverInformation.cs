/*
 * Describes a recovery point: project name, project location and the time saved.
 */
using System;

namespace FenviDor.Hmi.AutoRecover
{
    public interface IHmiRecoverInformation
    {
        string ProjectName { get; }
        string ProjectLocation { get; }
        DateTime SavedTime { get; }
    }
}
