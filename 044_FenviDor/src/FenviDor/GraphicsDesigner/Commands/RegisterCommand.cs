using System.Windows.Input;
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;
using FenviDor.GraphicsDesigner.Extensions;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands
{
    /// <summary>
    /// Registers the four move commands and the edit commands so menu and toolbar entries can refer to them by name.
    /// </summary>
    public class RegisterCommand : AbstractCommand
    {
        /// <summary>
        /// Each command is registered under its own Name, so a menu entry must use exactly that
        /// name to bind to it.
        /// </summary>
        public override void Run()
        {
            string name = ComponentCommands.MoveLeft.Name;
            MenuService.RegisterKnownCommand(name, ComponentCommands.MoveLeft);

            name = ComponentCommands.MoveRight.Name;
            MenuService.RegisterKnownCommand(name, ComponentCommands.MoveRight);

            name = ComponentCommands.MoveUp.Name;
            MenuService.RegisterKnownCommand(name, ComponentCommands.MoveUp);

            name = ComponentCommands.MoveDown.Name;
            MenuService.RegisterKnownCommand(name, ComponentCommands.MoveDown);

            // The designer's edit commands, by name, for the menus' items that execute them.
            foreach (var command in new[] { FenviDor.Commands.FenviDorCommands.StudioCopy, FenviDor.Commands.FenviDorCommands.StudioCut,
                FenviDor.Commands.FenviDorCommands.StudioPaste, FenviDor.Commands.FenviDorCommands.StudioDelete,
                FenviDor.Commands.FenviDorCommands.StudioSelectAll, FenviDor.Commands.FenviDorCommands.StudioUndo,
                FenviDor.Commands.FenviDorCommands.StudioRedo, FenviDor.Commands.FenviDorCommands.StudioMultiCopy })
            {
                MenuService.RegisterKnownCommand(command.Name, command);
            }
        }
    }
}
