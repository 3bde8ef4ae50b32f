/*
 * Builds one checkable menu item that toggles grid visibility. It is two-way bound to IsShow on
 * the shared GridSettingInfo instance, and each click saves the settings.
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
    public class ShowGridMenu : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            ArrayList list = new ArrayList();
            var showGridItem = new MenuItem
            {
                IsCheckable = true,
                Header = StringParser.Parse("${res:XML.Toolbar.Window.ShowGrid}")
            };
            showGridItem.SetBinding(MenuItem.IsCheckedProperty,
                new Binding(GridSettingInfo.IsShowProperty.Name)
                {
                    Source = GridSettingInfo.Instance,
                    Mode = BindingMode.TwoWay
                });
            // Enablement is a snapshot of whether a window or graph designer is active when the
            // item is built.
            showGridItem.IsEnabled = IsWindowOrGrpahDesignerActiveConditionEvaluator.IsWindowOrGrpahDesignerActive;
            // A checkable item toggles IsChecked before Click is raised, so the binding has
            // already written the new IsShow value when Save runs.
            showGridItem.Click += (sender, e) =>
            {
                GridSettingInfo.Instance.Save();
            };
            list.Add(showGridItem);
            return list;

        }
    }
}
