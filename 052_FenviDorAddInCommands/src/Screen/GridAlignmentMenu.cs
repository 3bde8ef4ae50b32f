/*
 * Builds one checkable menu item that toggles grid auto-alignment. Its check state is two-way
 * bound to AutoAlign on the shared GridSettingInfo instance, and each click saves that instance so
 * the new value persists.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Data;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using FenviDor.AddIn.Conditions;
using FenviDor.GraphicsDesigner.Settings.Grid;
using Csla;

namespace FenviDor.AddIn.Commands.Screen
{
    public class GridAlignmentMenu : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            ArrayList list = new ArrayList();
            var autoAlignItem = new MenuItem
            {
                IsCheckable = true,
                Header = StringParser.Parse("${res:XML.Toolbar.Window.GridAlignment}")
            };
            autoAlignItem.SetBinding(MenuItem.IsCheckedProperty,
                new Binding(GridSettingInfo.AutoAlignProperty.Name)
                {
                    Source = GridSettingInfo.Instance,
                    Mode = BindingMode.TwoWay
                });
            // Enabled only when the grid is shown and a window or graph designer is active,
            // evaluated once when the item is built.
            autoAlignItem.IsEnabled = GridSettingInfo.Instance.IsShow && IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;
            autoAlignItem.Click += (sender, e) =>
            {
                GridSettingInfo.Instance.Save();
            };
            list.Add(autoAlignItem);
            return list;
        }
    }
}
