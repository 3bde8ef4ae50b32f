/*
 * Names the location frames for a switch register trigger: the trigger itself and its BitStatus,
 * WordValue and Condition branches.
 */
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class SwitchRegisterTriggerTable
    {
        [NotNull]
        public static IdentityLocationFrame RegisterTrigger { get { return new IdentityLocationFrame("RegisterTrigger"); } }

        [NotNull]
        public static IdentityLocationFrame BitStatus { get { return new IdentityLocationFrame("BitStatus"); } }

        [NotNull]
        public static IdentityLocationFrame WordValue { get { return new IdentityLocationFrame("WordValue"); } }

        [NotNull]
        public static IdentityLocationFrame Condition { get { return new IdentityLocationFrame("Condition"); } }
    }
}
