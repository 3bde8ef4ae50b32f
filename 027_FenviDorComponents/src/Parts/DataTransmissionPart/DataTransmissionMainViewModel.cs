/*
 * Drives the list of timed data-transmission items held in the model's DataTransmission
 * collection. Adding and editing both open a DataTransmissionDetailsViewModel as a modal dialog,
 * and the list changes only when that dialog returns true. Removing and clearing first ask for
 * confirmation through the message service. After a change the view model raises notifications for
 * SelectedIndex and CanClearItems, so the selection and the clear button follow the collection.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Caliburn.Micro;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Model;
using FenviDor.View;
using Torvoto.Presentation.Services;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public class DataTransmissionMainViewModel : ScreenBase<DataTransmissionListInfo>
    {
        /// <summary>
        /// Prompt texts are resolved from resources once, when the type is first used.
        /// </summary>
        private static readonly string RemoveItemMessage
            = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemMessage}");

        private static readonly string RemoveItemCaptionMessage
            = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.RemoveItemCaptionMessage}");

        private static readonly string ClearItemsMessage
            = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsMessage}");

        private static readonly string ClearItemsCaptionMessage
            = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsCaptionMessage}");

        private ICommand rowDoubleClickCommand;

        private int selectedIndex;

        public DataTransmissionMainViewModel(DataTransmissionListInfo info)
            : base()
        {
            Model = info;
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.Item.List}");
        }

        public ICommand RowDoubleClickCommand
        {
            // Created on first read and reused afterwards; CanModifyItem keeps the command
            // disabled while the double-clicked row item is null.
            get { return rowDoubleClickCommand ?? (rowDoubleClickCommand = new DelegateCommand<DataTransmissionItemInfo>(ModifyItem, CanModifyItem)); }
        }

        protected override object CreateView()
        {
            return new DataTransmissionMainView();
        }

        public void AddItem()
        {
            var windowManager = IoC.Get<IWindowManager>();
            var newItem = DataTransmissionItemInfo.CreateAsChild();
            var detailsViewModel = new DataTransmissionDetailsViewModel(newItem);
            // The new item is linked to the project context before the dialog opens. A dialog that
            // does not return true undoes the link in the else branch, so only items that are
            // actually added keep it.
            if (Model.ProjectContext != null)
            {
                newItem.EnableReference(Model.ProjectContext);
            }
            if (true == windowManager.ShowDialog(detailsViewModel, settings: Services.Fs.ViewSettingsProvider.GetWindowSettings("TimingDataTransmissionView")))
            {
                Model.DataTransmission.Add(newItem);
                // The new item is appended last, so with three items before the add the selection
                // becomes index 3.
                SelectedIndex = Model.DataTransmission.Count - 1;
                NotifyOfPropertyChange(() => SelectedIndex);
                NotifyOfPropertyChange(() => CanClearItems);
            }
            else
            {
                newItem.DisableReference();
            }
        }

        public void ClearItems()
        {
            if (Torvoto.Presentation.Services.MessageService.Show(ClearItemsMessage, "", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
            {
                Model.DataTransmission.Clear();
            }
            // Raised whether or not the user confirmed, so the button state is refreshed either
            // way.
            NotifyOfPropertyChange(() => CanClearItems);
        }

        public void ModifyItem(DataTransmissionItemInfo item)
        {
            // The position comes from SelectedIndex, not from looking up item, so it must point at
            // the edited row inside the collection.
            int itemIndex = SelectedIndex;
            var windowManager = IoC.Get<IWindowManager>();
            var detailsViewModel = new DataTransmissionDetailsViewModel(item);

            if (true == windowManager.ShowDialog(detailsViewModel, settings: Services.Fs.ViewSettingsProvider.GetWindowSettings("TimingDataTransmissionView")))
            {
                // The dialog edits item itself. Removing and reinserting the same object at the
                // same index makes the collection report a removal and an insertion at that row,
                // while the order stays unchanged.
                Model.DataTransmission.RemoveAt(itemIndex);
                Model.DataTransmission.Insert(itemIndex, item);
            }
            // The selection is set back to the edited row whatever the dialog returned.
            SelectedIndex = itemIndex;
            NotifyOfPropertyChange(() => SelectedIndex);
            NotifyOfPropertyChange(() => CanClearItems);
        }

        public void RemoveItem(DataTransmissionItemInfo item)
        {
            if (Torvoto.Presentation.Services.MessageService.Show(RemoveItemMessage, "", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
            {
                Model.DataTransmission.Remove(item);
            }
            NotifyOfPropertyChange(() => CanClearItems);
        }

        /// <summary>
        /// Caliburn.Micro pairs a Can-prefixed member with the action of the same name to enable or
        /// disable it; here a null item disables removing.
        /// </summary>
        public bool CanRemoveItem(DataTransmissionItemInfo item)
        {
            return item != null;
        }

        public bool CanModifyItem(DataTransmissionItemInfo item)
        {
            return item != null;
        }

        public bool CanClearItems
        {
            get
            {
                return Model.DataTransmission.Count > 0;
            }
        }

        public bool CanAddItem
        {
            get { return true; }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // The setter raises the change itself, so callers that set it and then notify
                // again raise it twice.
                selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }
    }
}
