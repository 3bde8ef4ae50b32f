/*
 * Holds the single location frame that names the word condition within a trigger condition.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.TriggerConditions
{
    public class TriggerConditionLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame wordconditionbox = new IdentityLocationFrame("wordconditionbox");
    }
}
