/*
 * Plain mutable holder for an unsigned minimum and maximum range with two independent boolean
 * flags.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Address
{
    public class SearchRangeModel
    {
        public uint MinRange { get; set; }
        public uint MaxRange { get; set; }

        public bool IsExecuteReplace { get; set; }

        public bool IsUsed { get; set; }
    }
}
