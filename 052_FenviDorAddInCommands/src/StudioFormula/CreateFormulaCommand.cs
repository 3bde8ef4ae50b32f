/*
 * Menu command that invokes the application service action "HMI.CreateFormula".
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioFormula
{
    public class CreateFormulaCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.CreateFormula");
        }
    }
}
