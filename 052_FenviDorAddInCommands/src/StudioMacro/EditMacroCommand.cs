/*
 * Opens the common-macro library for editing, with no editor-type check, setting change or login.
 */
using ICSharpCode.Core;
using FenviDor.Macro;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    public class EditMacroCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            MacroService.OpenMacroLib(FenviDor.Hmi.Macro.MacroType.CommonMacro);
        }
    }
}
