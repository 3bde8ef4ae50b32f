/*
 * Holds the list of scheduled task definitions.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations.PlanTask
{
    public interface IPlanTaskConfigModel
    {
        IEnumerable<IPlanTaskModel> PlanTaskInfos { get; }
    }
}
