/*
 * Gives search-and-replace and locating access to the addresses in a watch address table. Attach
 * must run first. It stores the table and its service, then builds a WatchAddressProvider and a
 * WatchAddressTableLocationManager from the service's table. Listing, search and replacement go to
 * the provider, and each replacement path ends with a save of the table. Locating opens a new
 * table view model.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.Main;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.WatchAddressTable;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Models;
using FenviDor.Hmi.Project;
using FenviDor.View;
using Caliburn.Micro;
using System.Windows;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
using Csla;

namespace FenviDor.HMI.Controls
{
    public class WatchAddressTableLocationService : IWatchAddressTableLocationService
    {
        private WatchAddressTableInfo _watchAddressTableInfo;
        private WatchAddressTableService _watchAddressTableService;
        private WatchAddressProvider _watchAddressProvider;
        private WatchAddressTableLocationManager _watchAddressTableLocationManager;

        public void Attach([Torvoto.Annotations.NotNull]WatchAddressTableInfo watchAddressTableInfo, [Torvoto.Annotations.NotNull]WatchAddressTableService watchAddressTableService)
        {
            if (watchAddressTableInfo == null)
                throw new ArgumentNullException("watchAddressTableInfo");
            if (watchAddressTableService == null)
                throw new ArgumentNullException("watchAddressTableService");
            _watchAddressTableInfo = watchAddressTableInfo;
            _watchAddressTableService = watchAddressTableService;
            // Provider and manager are built from the service's WatchAddressTableInfo, whereas
            // Save and Locate use the table passed in. WatchAddressTableRegister passes the same
            // project table to both.
            _watchAddressProvider = new WatchAddressProvider(_watchAddressTableService.WatchAddressTableInfo);
            _watchAddressTableLocationManager = new WatchAddressTableLocationManager(_watchAddressTableService.WatchAddressTableInfo);
        }

        public IEnumerable<FenviDor.Hmi.Address.IWritableAddress> GetAddresses()
        {
            return _watchAddressProvider.GetAddresses();
        }

        public void FindAddress(AddressSearchOptions option, IProgressMonitor progressMonitor, Action<AddressSearchResult> callback, Location parentLocation)
        {
            // Each result goes to the callback as the provider's sequence is enumerated.
            foreach (var item in _watchAddressProvider.FindAddresses(option, parentLocation))
            {
                callback(item);
            }
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var result = _watchAddressProvider.ReplaceAddress(locatingContext, options);
            // The table is saved after every single replacement.
            _watchAddressTableInfo.Save();
            return result;
        }

        public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options, IHmiProject project, Action<LocationParameter, IAddress> replacedAction)
        {
            foreach (var item in locations)
            {
                LocatingContext locatingContext = new LocatingContext(item.Location, project);
                // Each location gets a fresh context, dequeued once before replacement.
                locatingContext.Dequeue();
                replacedAction(item, _watchAddressProvider.ReplaceAddress(locatingContext, options));
            }
            // One save covers the whole batch. If a replacement throws, the loop stops and this
            // save is not reached.
            _watchAddressTableInfo.Save();
        }

        public void Save()
        {
            _watchAddressTableInfo.Save();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback, LocatingOption option)
        {
            // For External locating this does nothing and returns a completed task.
            if (option == LocatingOption.External)
            {
                return TaskExtensions.FromResult();
            }
            // A fresh view model is created for each call, so no state carries over between
            // locates.
            var viewModel = new WatchAddressTableViewModel(_watchAddressTableInfo, false);
            return viewModel.Locate(locatingContext, token, errorCallback);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            // Validity is decided by the location manager built in Attach.
            return _watchAddressTableLocationManager.IsLoactionValid(locatingContext);
        }
    }
}
