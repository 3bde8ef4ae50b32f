/*
 * Exposes a file manager model's addresses to the address listing, search and replace machinery.
 * GetAddresses and FindAddressesCore follow the same two switches. When UseFileManager is false
 * they yield nothing. Otherwise they yield the trigger address, plus the file-name address when
 * UseVariableFileName is true. Each address is wrapped in NewAddressToWriteableAddressAdapter.
 * ReplaceAddressCore resolves its target through FileManagerLocationManager, so the frames
 * appended in FindAddressesCore must match the frames that manager recognises.
 */
using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     FileTransfers AddressProvider
    /// </summary>
    public class FileManagerAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model is read on every call rather than captured once, so results follow the current
        /// UseFileManager and UseVariableFileName values.
        /// </summary>
        private readonly IFileManager _model;

        #region Constructor

        /// <summary>
        ///     initialize instance.
        /// </summary>
        public FileManagerAddressProvider(IFileManager model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        #endregion

        #region AddressProvider overrides

        /// <summary>
        ///     Gets the addresses which this provider manage.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // When the file manager is off, the list stays empty and FileManagerSetting is never
            // read; FileManagerData leaves that property unset in this case.
            if (_model.UseFileManager)
            {
                list.Add(new NewAddressToWriteableAddressAdapter(_model.FileManagerSetting.TriggerAddress));
                // The file-name address is offered only with variable file names on, even if a
                // FileNameAddress object is still held.
                if (_model.FileManagerSetting.UseVariableFileName)
                {
                    list.Add(new NewAddressToWriteableAddressAdapter(_model.FileManagerSetting.FileNameAddress));
                }
            }

            return list;
        }

        /// <summary>
        /// Each result's location is parentLocation plus one FileManagerLocationTable frame, which
        /// FileManagerLocationManager later dequeues to get back to the same address.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var list = new List<AddressSearchResult>();
            // The argument is checked after the list is created but before any model access, so a
            // null location throws regardless of UseFileManager.
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            if (_model.UseFileManager)
            {
                list.AddRange(AddressUtils.FindAddress(
                    new NewAddressToWriteableAddressAdapter(_model.FileManagerSetting.TriggerAddress),
                    parentLocation.AppendNew(FileManagerLocationTable.TriggerAddress), filter));
                if (_model.FileManagerSetting.UseVariableFileName)
                {
                    list.AddRange(AddressUtils.FindAddress(
                        new NewAddressToWriteableAddressAdapter(_model.FileManagerSetting.FileNameAddress),
                        parentLocation.AppendNew(FileManagerLocationTable.FileNameAddress), filter));
                }
            }
            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager turns the locating context into the matching wrapped address,
            // and options.Replace receives that address to produce the result.
            return options.Replace(
                    new FileManagerLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
