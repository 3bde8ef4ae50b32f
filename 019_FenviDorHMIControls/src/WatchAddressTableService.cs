/*
 * Wraps one attached watch address table record and opens views of it through the Caliburn.Micro
 * window manager taken from IoC, building a fresh WatchAddressTableViewModel for each request.
 * Attach must run first, because every method and property reads the attached record; with none
 * attached, the view model constructor throws ArgumentNullException. OpenWatchTableManager and
 * OpenWatchTableAndSelectWatchItem show the table as a modal dialog, and the second returns the
 * chosen item's name. OpenWatchTableAndEditItem and the LocatingSession overload of Locate show
 * the table non-modally with an item preselected, then open that item's editor dialog. The
 * LocatingContext overload hands the whole navigation to a new view model.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

#endregion

namespace FenviDor.HMI.Controls
{
    public class WatchAddressTableService : IWatchAddressTableService
    {
        #region Private Fields

        /// <summary>
        /// Record shared by all members; it stays null until Attach is called.
        /// </summary>
        private WatchAddressTableInfo _watchAddressTableInfo;

        #endregion

        #region Constants and Fields

        /// <summary>
        /// Resource key given to ViewSettingsProvider.GetWindowSettings.
        /// WatchAddressTableViewModel.Locate uses the same key, so every path opens the table
        /// window with the same stored settings.
        /// </summary>
        public const string SizeResource = "WatchAddressTableSettings";

        #endregion

        #region Public Methods

        public void Attach(WatchAddressTableInfo watchAddressTableInfo)
        {
            _watchAddressTableInfo = watchAddressTableInfo;
        }

        public bool? OpenWatchTableManager()
        {
            var viewModel = new WatchAddressTableViewModel(_watchAddressTableInfo);
            return IoC.Get<IWindowManager>().ShowDialog(viewModel, settings: ViewSettingsProvider.GetWindowSettings(SizeResource));
        }

        /// <summary>
        /// Returns the Name of the selected address only when the dialog result is true. A false or
        /// null result, or a true result with nothing selected, gives an empty string. The flag is
        /// handed on to the view model's IsSelectExitValid.
        /// </summary>
        public string OpenWatchTableAndSelectWatchItem(bool isSelecetExitValid=false)
        {
            var viewModel = new WatchAddressTableViewModel(_watchAddressTableInfo,isSelecetExitValid);

            bool? show = IoC.Get<IWindowManager>().ShowDialog(viewModel, settings: ViewSettingsProvider.GetWindowSettings(SizeResource));
            if (show == true)
            {
                if (viewModel.SelectedAddress != null)
                    return viewModel.SelectedAddress.Name;
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// ShowWindow does not wait for the window to close, so the item editor dialog opened next
        /// appears while the table window stays open with the same item selected.
        /// </summary>
        public void OpenWatchTableAndEditItem(WatchAddressItemInfo item)
        {
            var viewModel = new WatchAddressTableViewModel(_watchAddressTableInfo) { SelectedAddress = item };

            IWindowManager windowManager = IoC.Get<IWindowManager>();

            windowManager.ShowWindow(viewModel, settings: ViewSettingsProvider.GetWindowSettings(SizeResource));

            var itemViewModel = new WatchAddressItemViewModel(item);
            windowManager.ShowDialog(itemViewModel);
        }

        /// <summary>
        /// Returns without opening anything when TryPopOver is false. The popped value must be a
        /// WatchAddressItemInfo; any other value, or null, raises ArgumentException.
        /// </summary>
        public void Locate(LocatingSession locatingSession)
        {
            if (!locatingSession.TryPopOver(_watchAddressTableInfo.WatchAddressItems))
            {
                return;
            }

            var item = locatingSession.Pop().Value as WatchAddressItemInfo;
            if (item == null)
            {
                throw new System.ArgumentException();
            }

            OpenWatchTableAndEditItem(item);
        }

        #endregion

        #region Public Properties

        public IEnumerable<IWatchAddressItemModel> WatchAddressItems
        {
            get
            {
                return _watchAddressTableInfo.WatchAddressItems;
            }
        }

        public IWatchAddressTableModel WatchAddressTableInfo
        {
            get
            {
                return _watchAddressTableInfo;
            }
        }

        #endregion

        /// <summary>
        /// Each call builds a new view model with IsSelectExitValid false and returns its Locate
        /// task, so no selection state carries over between calls.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> callback)
        {
            return new WatchAddressTableViewModel(_watchAddressTableInfo, false).Locate(locatingContext, token, callback);
        }
    }
}
