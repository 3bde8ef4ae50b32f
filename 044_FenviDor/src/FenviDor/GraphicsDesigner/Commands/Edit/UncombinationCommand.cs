/*
 * Menu command that forwards Run to UngroupCommand.RunOnSelection, passing no arguments and
 * holding no state of its own.
 */
using ICSharpCode.Core;
using UngroupCommands;


namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    /// <summary>
    /// 反组合命令
    /// </summary>
    public class UncombinationCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            UngroupCommand.RunOnSelection();
        }
    }
}
