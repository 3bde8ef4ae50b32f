/*
 * Names the location frames used inside a communication setting; ConditionControl is the only one,
 * and each read builds a new frame.
 */
#region

using Torvoto.Annotations;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew
{
    public static class CommunicationSettingLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame ConditionControl
        {
            get { return new IdentityLocationFrame("ConditionControl"); }
        }
    }
}
