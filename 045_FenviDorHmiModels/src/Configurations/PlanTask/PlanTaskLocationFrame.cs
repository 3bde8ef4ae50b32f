/*
 * Tab-level location frame for the plan task page, with the fixed key "PlanTask" and a
 * resource-based description; Clone returns a fresh instance because the frame holds no
 * per-instance state.
 */
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    public class PlanTaskLocationFrame : TabItemLocationFrame
    {
        public PlanTaskLocationFrame()
            : base("PlanTask")
        {
        }

        public override string GetDescription()
        {
            return "${res:FenviDor.HMI.PlanTaskConfig_Name}".Parse();
        }

        public override LocationFrame Clone()
        {
            return new PlanTaskLocationFrame();
        }
    }
}
