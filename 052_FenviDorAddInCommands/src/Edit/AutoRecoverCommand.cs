/*
 * Shows the options dialog built from the add-in tree, modal and owned by the main window.
 * Settings are saved only when the dialog returns true.
 */
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using FenviDor.Services.Fs;
using ICSharpCode.SharpDevelop.Gui;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.AddIn.Commands.Edit
{
    using Window = System.Windows.Window;

    public class AutoRecoverCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            // Opens the options tree built from the "/FenviDor/Options" add-in path.
            var dialog = (System.Windows.Window) new TreeViewOptionsDialog(AddInTree.GetTreeNode("/FenviDor/Options").BuildChildItems<IOptionPanelDescriptor>(null), true);
            dialog.Title = StringParser.Parse("${res:OptionsDialog.Title}");
            dialog.Owner = WorkbenchSingleton.MainWindow;
            dialog.Icon = ProductInformation.DefaultIcon;
            bool? dialogResult = dialog.ShowDialog();
            // ShowDialog yields null or false on cancel or close, and in either case
            // PropertyService.Save is skipped.
            if (dialogResult == true)
            {
                PropertyService.Save();
            }
        }

        #endregion
    }
}
