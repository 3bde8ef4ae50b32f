/*
 * Resolves a locating context inside a database operation model. It dequeues one identity frame
 * and passes the rest of the context to the GUI import or GUI export location manager that the
 * frame names, using the frames listed in DbOperationLocationTable. A disabled operation returns
 * false, and an unrecognised frame throws.
 */
using System;

using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DbOperation
{
    /// <summary>
    ///     DbOperationLocationManager
    /// </summary>
    public class DbOperationLocationManager : LocationManager
    {
        private readonly IDbOperation _model;

        #region Constructor

        /// <summary>
        ///     initialize instance
        /// </summary>
        public DbOperationLocationManager(IDbOperation model)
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

            // The frame is dequeued before the UseDbOpeartion test, so the context is consumed
            // even when false is returned.
            var identity = locatingContext.Dequeue<IdentityLocationFrame>();

            // Disabled returns false before any child is read; the children may be null in that
            // state.
            if (!_model.UseDbOpeartion) return false;

            if (identity == DbOperationLocationTable.GuiImport)
            {
                // The child manager receives the remaining frames and the optional getData
                // callback unchanged.
                return new GuiImportLocationManager(_model.GuiImport).TryGetData(locatingContext, getData);
            }

            if (identity == DbOperationLocationTable.GuiExport)
            {
                return new GuiExportLocationManager(_model.GuiExport).TryGetData(locatingContext, getData);
            }

            // Unknown frames throw rather than return false, which keeps them apart from a
            // disabled operation.
            throw new NotRecognizedLocationFrameException(identity);
        }

        #endregion
    }
}
