using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun
{
    /// <summary>
    /// Frame names here must match the frames that the checker appends, the location checker
    /// dequeues and the window-function view (027) locates for this action.
    /// </summary>
    public class SwitchWindowFunLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame WindowNo
        {
            get { return new IdentityLocationFrame("WindowNo"); }
        }
    }
}
