/*
 * Resolves a locating context inside a file manager model to its trigger address or file-name
 * address. GetDataCore dequeues one identity frame and matches it against
 * FileManagerLocationTable. If no frames remain, it hands the wrapped address to getData.
 * Otherwise it passes the rest of the context to an AddressLocationManager over that address. Its
 * frames are the ones FileManagerAddressProvider appends when it reports addresses.
 */
using System;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     FileTransfers LocationManager
    /// </summary>
    public class FileManagerLocationManager : LocationManager
    {
        private readonly IFileManager _model;

        #region Constructor

        /// <summary>
        ///     initialize instance.
        /// </summary>
        public FileManagerLocationManager(IFileManager model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        #endregion

        #region LocationManager overrides

        protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // The frame is dequeued before the UseFileManager test, so the context is consumed
            // even when the method returns false.
            var identity = locatingContext.Dequeue<IdentityLocationFrame>();
            // A disabled file manager returns false, meaning nothing was located, rather than
            // throwing.
            if (!_model.UseFileManager) return false;
            if (identity == FileManagerLocationTable.TriggerAddress)
            {
                // No remaining frame means the trigger address itself is the target; getData is
                // optional, so a caller can just test whether the location resolves.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.FileManagerSetting.TriggerAddress));
                    }
                    return true;
                }
                // Remaining frames point inside the address, so the rest of the context and the
                // callback go to a manager built over the same wrapped address.
                return
                    new AddressLocationManager(new NewAddressToWriteableAddressAdapter(
                        _model.FileManagerSetting.TriggerAddress)).TryGetData(locatingContext, getData);
            }
            // The file-name frame is accepted only while UseVariableFileName is true; otherwise it
            // falls through to the exception like an unknown frame.
            if (identity == FileManagerLocationTable.FileNameAddress && _model.FileManagerSetting.UseVariableFileName)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(
                            new NewAddressToWriteableAddressAdapter(_model.FileManagerSetting.FileNameAddress));
                    }
                    return true;
                }
                return
                    new AddressLocationManager(new NewAddressToWriteableAddressAdapter(
                        _model.FileManagerSetting.FileNameAddress)).TryGetData(locatingContext, getData);
            }

            // Unknown frames throw instead of returning false, which keeps them apart from the
            // disabled case.
            throw new NotRecognizedLocationFrameException(identity);
        }

        #endregion
    }
}
