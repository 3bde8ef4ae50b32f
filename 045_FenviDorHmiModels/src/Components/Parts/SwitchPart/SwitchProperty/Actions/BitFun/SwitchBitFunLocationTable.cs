/*
 * Names the location frames of a bit-function action; each read of Address returns a new frame
 * instance.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun
{
    public class SwitchBitFunLocationTable
    {

        [NotNull]
        public static IdentityLocationFrame Address
        {
            get { return new IdentityLocationFrame("Address"); }
        }
    }
}
