/*
 * When the application is closing, asks the project service to close the current project and
 * cancels the close if it refuses. The tab size cache is saved only when closing goes ahead.
 */
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.AddIn.Commands
{
    public class OnClosingHandlerCommand : AbstractCommand, IClosingHandler
    {
        public bool Cancel { get; private set; }

        public override void Run()
        {
            Cancel = !FsProjectService.CloseCurrentProject(true);

            if (!Cancel)
            {
                TabControlChildrenSizeCacheProvider.Instance.Save();
            }
        }
    }
}
