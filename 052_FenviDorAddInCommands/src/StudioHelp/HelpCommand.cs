/*
 * Menu command that resolves the contextual help service from the container and asks it to show
 * local help.
 */
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioHelp
{
    class HelpCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Resolved from the Torvoto IoC container, not Caliburn's.
            IContextualHelpService contextualHelpService = IoC.Resolve<IContextualHelpService>();
            contextualHelpService.ShowLocalHelp();
        }
    }
}
