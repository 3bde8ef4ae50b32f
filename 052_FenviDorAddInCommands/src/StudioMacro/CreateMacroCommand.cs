/*
 * Menu command that, on each run, asks MacroService to open the macro library with the flag set to
 * true and the common macro type.
 */
using FenviDor.Macro;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioMacro
{
    public class CreateMacroCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            MacroService.OpenMacroLibEditMode(true, Hmi.Macro.MacroType.CommonMacro);
        }
    }
}
