/*
 * Names the single identity frame used to locate the macro reference of an F-key action; each read
 * builds a new frame.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun
{
    public class SwitchFKeyFuncLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame MacroSetting
        {
            get { return new IdentityLocationFrame("MacroSetting"); }
        }
    }
}
