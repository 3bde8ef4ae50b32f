/*
 * Screen model for the watch address table dialog, bound to one WatchAddressTableInfo. The add,
 * modify, delete and clear actions change Model.WatchAddressItems, and each change the user
 * confirms is followed by Model.Save. Adding and modifying go through a modal
 * WatchAddressItemViewModel editor. SelectedAddress drives CanOperate, and it is moved after an
 * add or a delete so that a row stays selected while any remain. InsertAddress and Exit close with
 * a true result, which callers check before reading SelectedAddress. Locate either shows the table
 * itself or selects an indexed item and passes the remaining frames to that item's editor.
 */
#region Using Directives

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Csla;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using Caliburn.Micro;
using System.Collections.Generic;
using WindowManager = FenviDor.Services.Fs.WindowManager;

#endregion

namespace FenviDor.HMI.Controls
{
    public class WatchAddressTableViewModel : DialogScreenBase<WatchAddressTableInfo>
    {
        #region Private Fields

        private WatchAddressItemInfo _selectedAddress;
        private bool _canOperate;
        private bool _isSelectExitValid;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// A null model throws before anything is set. The title is read from the
        /// HMI_WatchTable_Title resource.
        /// </summary>
        public WatchAddressTableViewModel([NotNull] WatchAddressTableInfo model,bool isSelecetExitValid=false)
            : base(model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            Model = model;
            IsSelectExitValid = isSelecetExitValid;
            DisplayName = StringParser.Parse("${res:HMI_WatchTable_Title}");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigning the same instance does nothing. A change raises notifications for both
        /// SelectedAddress and CanOperate, because CanOperate is computed from the selection.
        /// </summary>
        public WatchAddressItemInfo SelectedAddress
        {
            get
            {
                return _selectedAddress;
            }

            set
            {
                if (value == _selectedAddress)
                {
                    return;
                }

                _selectedAddress = value;
                NotifyOfPropertyChange(() => SelectedAddress);
                NotifyOfPropertyChange(() => CanOperate);
            }
        }

        /// <summary>
        /// The getter ignores _canOperate and only reports whether an address is selected. Setting
        /// the property stores the field and raises a notification, but it cannot turn operations
        /// on while nothing is selected.
        /// </summary>
        public bool CanOperate
        {
            get
            {
                return _selectedAddress != null;
            }

            set
            {
                if (value == _canOperate)
                {
                    return;
                }

                _canOperate = value;
                NotifyOfPropertyChange(() => CanOperate);
            }
        }

        /// <summary>
        /// Stored and announced only; no method in this class branches on it.
        /// </summary>
        public bool IsSelectExitValid
        {
            get { return _isSelectExitValid; }
            set
            {
                if (value == _isSelectExitValid)
                    return;
                _isSelectExitValid = value;
                NotifyOfPropertyChange(() => IsSelectExitValid);
            }
        }

        #endregion

        #region Protected Methods

        protected override object CreateView()
        {
            return new WatchAddressTableView();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// AddNew puts a blank item into the list before the editor opens. If the editor does not
        /// return true, that item is removed again and nothing is saved. On true, the last item is
        /// selected: with 3 items before, the count is 4 and index 3 is chosen, which is the new
        /// item when AddNew appended it.
        /// </summary>
        public void AddAddress()
        {
            var watchAddressItemInfo = Model.WatchAddressItems.AddNew();

            var result = ShowWatchAddressItem(watchAddressItemInfo);

            if (result == true)
            {
                Model.Save();
                var count = Model.WatchAddressItems.Count;
                SelectedAddress = Model.WatchAddressItems[count - 1];
            }
            else
            {
                Model.WatchAddressItems.Remove(watchAddressItemInfo);
            }
        }

        /// <summary>
        /// Edits the selected item in place and saves only when the editor returns true. With no
        /// selection it does nothing.
        /// </summary>
        public void ModifyAddress()
        {
            if (SelectedAddress != null)
            {
                var result = ShowWatchAddressItem(SelectedAddress);

                if (result == true)
                {
                    Model.Save();
                }
            }
        }

        /// <summary>
        /// The window manager here comes from Torvoto.Infrastructure.IoC, not from Caliburn's IoC
        /// as in WatchAddressTableService.
        /// </summary>
        private bool? ShowWatchAddressItem(WatchAddressItemInfo item)
        {
            var wm = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();

            var itemViewModel = new WatchAddressItemViewModel(item);
            return wm.ShowDialog(itemViewModel);
        }

        /// <summary>
        /// If the user declines the confirmation, nothing changes.
        /// </summary>
        public void DeleteAddress()
        {
            if (!MessageService.AskQuestion(StringParser.Parse("${res:HMI_WatchTable_DeleteItemHint}"), StringParser.Parse("${res:HMI_WatchTable_Hint}")))
            {
                return;
            }

            //PRO-5581 删除监视项后，定位到下一个项目或上一个项目
            var selectdIndex = Model.WatchAddressItems.IndexOf(SelectedAddress);

            // Removing shifts every later item down by one, so the captured index now points at
            // the item that followed the deleted one.
            Model.WatchAddressItems.Remove(SelectedAddress);

            Model.Save();
            var count = Model.WatchAddressItems.Count;
            // Example with A,B,C,D: deleting B (index 1) leaves count 3, and 1 < 2 selects C at
            // index 1. Deleting D (index 3) leaves count 3, 3 < 2 fails, so the last item, C, is
            // selected. Deleting the only item selects null.
            SelectedAddress = count == 0
                ? null
                : selectdIndex < count - 1 ? Model.WatchAddressItems[selectdIndex] : Model.WatchAddressItems[count - 1];
        }

        /// <summary>
        /// After confirmation, all items are cleared and saved, and the selection is cleared too.
        /// </summary>
        public void ClearAddress()
        {
            if (!MessageService.AskQuestion(StringParser.Parse("${res:HMI_WatchTable_DeleteAllHint}"), StringParser.Parse("${res:HMI_WatchTable_Hint}")))
            {
                return;
            }

            Model.WatchAddressItems.Clear();
            Model.Save();

            SelectedAddress = null;
        }

        /// <summary>
        /// Closes with a true result and returns the current selection to the caller.
        /// </summary>
        public WatchAddressItemInfo InsertAddress()
        {
            TryClose(true);
            return _selectedAddress;
        }

        /// <summary>
        /// Any exception from closing with a true result falls back to a plain TryClose, so the
        /// window still closes.
        /// </summary>
        public void Exit()
        {
            try
            {
                TryClose(true);
            }
            catch (Exception)
            {
                TryClose();
            }
        }

        /// <summary>
        /// With no frames, the table opens as a modal dialog and is saved on a true result. An
        /// already completed task is returned.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                var result = WindowManager.ShowDialog(this, settings: ViewSettingsProvider.GetWindowSettings(WatchAddressTableService.SizeResource));
                if (result == true)
                {
                    Model.Save();
                }
                return TaskExtensions.FromResult();
            }

            // Frames are read in order: an identity frame is discarded, then an index frame
            // chooses the item. Whatever frames remain are left for the item editor.
            locatingContext.Dequeue<IdentityLocationFrame>();
            var index = locatingContext.Dequeue<IndexLocationFrame>();

            // The list is copied so the item can be taken by position; Index 2 selects the third
            // item, and an index past the end throws ArgumentOutOfRangeException.
            var items = Model.WatchAddressItems.ToList();
            SelectedAddress = items[index.Index];

            var itemViewModel = new WatchAddressItemViewModel(items[index.Index]);

            // ShowDialog blocks, so the table dialog is posted to the message loop instead. This
            // lets Locate return the editor's task at once while the table opens afterwards and
            // saves on a true result.
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                var result = WindowManager.ShowDialog(this, settings: ViewSettingsProvider.GetWindowSettings(WatchAddressTableService.SizeResource));
                if (result == true)
                {
                    Model.Save();
                }
            });

            // The returned task tracks the item editor's navigation, not the table dialog.
            return itemViewModel.Locate(locatingContext, token, errorCallback);
        }

        #endregion
    }
}
