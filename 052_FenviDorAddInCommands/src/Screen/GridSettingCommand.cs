/*
 * Menu command that opens the grid settings UI through GridSettingsService.
 */
using FenviDor.GraphicsDesigner.Settings.Grid;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Screen
{
    public class GridSettingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            GridSettingsService.ShowGridSetting();
        }
    }
}
