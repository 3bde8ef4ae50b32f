/*
 * A combo box that turns hovering over its open list into preview calls. Its generated item
 * containers are PreviewableComboBoxItem, which report mouse entry to the parent box. The box then
 * passes the hovered data item to ExcutePreviewCommand. Once an item has been hovered, the preview
 * is cancelled exactly once per opening: either by a selection change or by the list closing. Both
 * hooks are empty here and are filled in by subclasses.
 */
namespace FenviDor.ToolBar
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Torvoto.Controls;

    internal class PreviewableComboBox : ComboBoxWithCommand
    {
        /// <summary>
        /// Set by the first hovered item and cleared when the list closes.
        /// </summary>
        private bool _isComboBoxItemMouseEntered;

        /// <summary>
        /// Records that a selection change already sent the cancel, so closing the list does not
        /// send it again.
        /// </summary>
        private bool _isCancelPreviewCommandExcutedBySelection;

        internal void NotifyComboBoxItemMouseEnter(ComboBoxItem item, MouseEventArgs e)
        {
            this.OnComboBoxItemMouseEnter(item, e);
        }

        protected virtual void OnComboBoxItemMouseEnter(ComboBoxItem item, MouseEventArgs e)
        {
            if (item == null)
            {
                return;
            }
            this._isComboBoxItemMouseEntered = true;
            // Maps the container back to its data item, for example a name/value pair.
            this.ExcutePreviewCommand(ItemContainerGenerator.ItemFromContainer(item));
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            // Hover then close without choosing gives one cancel here. Hover then choose gives the
            // cancel from OnSelectionChanged and none here.
            if (this._isComboBoxItemMouseEntered && !this._isCancelPreviewCommandExcutedBySelection)
            {
                this.ExcuteCancelPreviewCommand();
            }
            // Both flags are reset on every close, so the next opening starts fresh.
            this._isComboBoxItemMouseEntered = false;
            this._isCancelPreviewCommandExcutedBySelection = false;
        }

        protected virtual void ExcutePreviewCommand(object data)
        {

        }

        protected virtual void ExcuteCancelPreviewCommand()
        {

        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The preview is cancelled before the base handles the new selection. The hover flag
            // stays set, so each selection change during one opening cancels again.
            if (this._isComboBoxItemMouseEntered)
            {
                this.ExcuteCancelPreviewCommand();
                this._isCancelPreviewCommandExcutedBySelection = true;
                
            }
            base.OnSelectionChanged(e);
        }

        /// <summary>
        /// Every generated item gets a container that reports mouse entry to this box.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PreviewableComboBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Only PreviewableComboBoxItem counts as its own container, so data items such as
            // pairs are always wrapped.
            return item is PreviewableComboBoxItem;
        }
    }

    internal class PreviewableComboBoxItem : ComboBoxItem
    {
        private PreviewableComboBox ParentComboBox
        {
            get
            {
                // Null when the container was not generated by a PreviewableComboBox. In that case
                // no preview is sent.
                return ItemsControl.ItemsControlFromItemContainer(this) as PreviewableComboBox;
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            var parent = this.ParentComboBox;
            if (parent != null)
            {
                parent.NotifyComboBoxItemMouseEnter(this, e);
            }
            base.OnMouseEnter(e);
        }
    }
}
