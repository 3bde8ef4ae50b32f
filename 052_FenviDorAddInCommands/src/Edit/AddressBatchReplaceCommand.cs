/*
 * Opens the address batch-replace dialog modally for the graphics selected in the active design
 * view. FsProjectService.IsShowBatchSetting is true only while the dialog is open. Any exception
 * is swallowed.
 */
using System.Linq;
using Caliburn.Micro;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.SearchAndReplace;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Project;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Edit
{
    public class AddressBatchReplaceCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            try
            {
                var context = ActiveGraphicsViewHelper.GetActiveDesignContext();
                var pvService = context.Services.GetGraphicsProvider();
                // The root item is excluded, and items with no IGraphic are dropped by OfType.
                // Ordering by ascending ZIndex passes graphics back to front.
                var cgs = context.Services.Selection.SelectedItems.ExceptRootItem().ToArray().Select(pvService.GetGraphic).OfType<IGraphic>()
                    .OrderBy(x => x.ZIndex).ToArray();

                var model = new AddressBatchReplaceViewModel(cgs);

                var windowsManager = IoC.Resolve<IWindowManager>();

                FsProjectService.IsShowBatchSetting = true;
                windowsManager.ShowDialog(model);

                FsProjectService.IsShowBatchSetting = false;
            }
            catch
            {
                
            }
        }

        #endregion
    }
}
