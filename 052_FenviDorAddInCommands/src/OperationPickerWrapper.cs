/*
 * A toolbar component wrapping an OperationPicker. Its context menu is built from the add-in tree
 * items under RootPath plus the wrapper's id. Clicking runs the selected item's command and tracks
 * menu commands as used features. UpdateText rebuilds the whole menu. OperationPickerBuilder makes
 * one wrapper for each codon id.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Controls;
using FenviDor.HMI.Window.Conditions;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;

namespace FenviDor.AddIn.Commands
{
    public class OperationPickerWrapper : ContentControl, IStatusUpdate
    {
        private static readonly string RootPath = "/SharpDevelop/Workbench/ToolBar/Components";
        private readonly string _id;
        public OperationPicker OperationPicker { get; private set; }

        public OperationPickerWrapper(string id)
        {
            _id = id;

            OperationPicker = new OperationPicker();

            // The picker must exist first, because RefreshMenus assigns its ContextMenu.
            RefreshMenus();

            OperationPicker.Click += OperationPickerClick;

            Content = OperationPicker;
        }

        private void OperationPickerClick(object sender, EventArgs e)
        {
            // A click with no selected item, no command, or a command that cannot execute is
            // ignored.
            var item = OperationPicker.SelectedMenuItem;

            var cmd = item?.Command;

            if (cmd == null || !cmd.CanExecute(null))
            {
                return;
            }

            cmd.Execute(null);

            // Usage is reported only for MenuCommand items, under their feature name with
            // "Toolbar" as the source.
            if (item is MenuCommand menuCommand)
            {
                AnalyticsMonitor.TrackFeature(menuCommand.GetFeatureName(), "Toolbar");
            }
        }

        private void RefreshMenus()
        {
            // For example, an id of "Edit" gives
            // "/SharpDevelop/Workbench/ToolBar/Components/Edit".
            var parentCategory = RootPath + "/" + _id;
            var contextMenu = new ContextMenu();

            var items = MenuService.CreateMenuItems(
                contextMenu,
                this,
                parentCategory,
                "ToolbarDropDownMenu",
                true);
            // When no items come back, the picker gets an empty context menu.
            if (items != null)
            {
                foreach (var item in items)
                {
                    contextMenu.Items.Add(item);
                }
            }

            OperationPicker.ContextMenu = contextMenu;
        }

        public void UpdateText()
        {
            // Replaces the picker's context menu with a newly built one, so menu text is created
            // again.
            RefreshMenus();
        }

        public void UpdateStatus()
        {
            IsEnabled = IsWindowDesignerActiveEvaluator.IsWindowDesignerActive;
        }
    }

    /// <summary>
    /// The tool bar's item of an operation picker: one <see cref="OperationPickerWrapper"/> of the item's id,
    /// listing the items under /SharpDevelop/Workbench/ToolBar/Components/&lt;id&gt;.
    /// </summary>
    public class OperationPickerBuilder : IMenuItemBuilder
    {
        public ICollection BuildItems(Codon codon, object owner)
        {
            return new[] { new OperationPickerWrapper(codon.Id) };
        }
    }
}
