/*
 * Makes each combo box entry a WindowsToolBoxItem, whose click calls back into OnItemClicked.
 * OnItemClicked maps the container to its window and opens or activates that window by its
 * UniqueId.
 */
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Represents a ComboBox that lets the user switch between the windows of the current project.
    /// </summary>
    public class WindowsToolComboBox : ComboBox
    {
        internal void OnItemClicked(ComboBoxItem item)
        {
            // Any item that is not an IWindowInformation is ignored.
            var window = ItemContainerGenerator.ItemFromContainer(item) as IWindowInformation;
            if (window != null)
                HmiServices.ProjectService.CurrentProject.Services.WindowService.OpenOrActiveWindow(window.Settings.UniqueId, false);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new WindowsToolBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(Object item)
        {
            return item is WindowsToolBoxItem;
        }
    }
}
