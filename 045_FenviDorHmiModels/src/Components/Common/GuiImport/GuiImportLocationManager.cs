/*
 * Resolves a location path inside the GUI import settings to one of the model's addresses.
 * GetDataCore takes the next frame from the locating context and matches it against
 * GuiImportLocationTable. If that was the last frame, the matching address is wrapped in an
 * adapter and passed to getData. If more frames follow, resolution is handed to an
 * AddressLocationManager over that address. When import is off nothing is resolved and false is
 * returned, and a frame that matches no enabled address raises
 * NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiImport
{
    public class GuiImportLocationManager : LocationManager
    {
        /// <summary>
        /// Read on each lookup, so results follow the model's current flags.
        /// </summary>
        private readonly FenviDor.Hmi.Components.Parts.Recipe.Query.IGuiImport _model;

        public GuiImportLocationManager([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:検証済みのパラメータ", Justification = "Of course this validated."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:検証済みのパラメータ", Justification = "Of course this validated.")] FenviDor.Hmi.Components.Parts.Recipe.Query.IGuiImport model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore([Torvoto.Annotations.NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // The frame is dequeued before the UseImport test, so the context has moved past it
            // even when false is returned.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            // 使われていなかったら、飛ばす
            if (!_model.UseImport)
            {
                return false;
            }
         
            if (frame == GuiImportLocationTable.TriggerAddress)
            {
                // ステップローカーが無い場合はカレッンとインスタンスを使う。
                if (!locatingContext.HasFrame)
                {
                    // A null getData turns this into a plain existence check that still returns
                    // true.
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
                    }
                    return true;
                }

                // ステップローカーがのこっている場合は、そちらに伝達する
                var manager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
                // The remaining frames belong to the address itself, so both the result and any
                // callback come from AddressLocationManager.
                return manager.TryGetData(locatingContext, getData);
            }

            if (frame == GuiImportLocationTable.PathAddress)
            {
                // ステップローカーが無い場合はカレッンとインスタンスを使う。
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.PathAddress));
                    }
                    return true;
                }

                // ステップローカーがのこっている場合は、そちらに伝達する
                var manager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.PathAddress));
                return manager.TryGetData(locatingContext, getData);
            }

            // The progress frame is accepted only while UseProgress is on; with it off the frame
            // falls through to the exception, while the trigger and path frames need only
            // UseImport.
            if (frame == GuiImportLocationTable.ProgressAddress && _model.UseProgress)
            {
                // ステップローカーが無い場合はカレッンとインスタンスを使う。
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress));
                    }
                    return true;
                }

                // ステップローカーがのこっている場合は、そちらに伝達する
                var manager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress));
                return manager.TryGetData(locatingContext, getData);
            }

            // Reached for unknown frames and for the progress frame while progress is off.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
