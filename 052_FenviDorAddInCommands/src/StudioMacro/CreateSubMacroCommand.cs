/*
 * Opens the macro library in edit mode for the sub-macro type, with no editor-type check and no
 * login step.
 */
using ICSharpCode.Core;
using FenviDor.Macro;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    public class CreateSubMacroCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            MacroService.OpenMacroLibEditMode(true, FenviDor.Hmi.Macro.MacroType.SubMacro);
        }
    }
}
