/*
 * Builds a tree options dialog from the option panel descriptors under the add-in tree node and
 * shows it modally, owned by the main window. After PropertyService.Save, if SelectCulturePanel
 * reports a language change, its current language code is passed to UndoRedoConfigManager to
 * change the current project's theme. A dialog result of false or null does neither.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.Basic;
using FenviDor.Services.Fs;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.AddIn.Commands.StudioSetup
{
    /// <summary>
    /// Shows the options dialog built from the /FenviDor/Options add-in tree; settings are
    /// saved only on OK.
    /// </summary>
    public class OptionsCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            System.Windows.Window optionsdialog = new TreeViewOptionsDialog(AddInTree.GetTreeNode("/FenviDor/Options").BuildChildItems<ICSharpCode.SharpDevelop.IOptionPanelDescriptor> (null) ,false)
            {
                Title = StringParser.Parse("${res:OptionsDialog.Title}") ,Owner = WorkbenchSingleton.MainWindow ,Icon = ProductInformation.DefaultIcon
            };
            
            if (optionsdialog.ShowDialog() == true)
            {
                PropertyService.Save();

                if (SelectCulturePanel.IsCurrentLanguageChange == true)
                {
                    UndoRedoConfigManager.Instance.ChangeCurrentProjectTheme(SelectCulturePanel.CurrentLanguageCode);
                }
            }
        }
    }
}
