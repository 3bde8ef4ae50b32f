/*
 * Resolves a location path inside a file browser's normal info to one of its two addresses.
 * GetDataCore takes the next identity frame from the context and compares it with
 * FileBrowserLocationTable to pick the output address or the file-operation address. When the path
 * ends there, it hands that address to the callback. Otherwise it passes the remaining frames to
 * an AddressLocationManager built around that address.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// <see cref="FileBrowserNormalModel"/>用の<see cref="LocationManager"/>の実装。
    /// </summary>
    public class FileBrowserNormalLocationManager : LocationManager
    {
        /// <summary>
        /// Model whose addresses are resolved; the constructor rejects null.
        /// </summary>
        private readonly IFileBrowserNormalModel _model;

        /// <summary>
        /// <see cref="FileBrowserNormalLocationManager"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">設定するファイルブラウザコンポーネントのファイルブラウザ通常情報アイテムを参照する<see cref="IFileBrowserNormalModel"/>。</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="model"/>が<see langword="null"/>です。
        /// </exception>
        public FileBrowserNormalLocationManager([NotNull] IFileBrowserNormalModel model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        #region Overrides of LocationManager

        /// <inheritdoc/>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object>? getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException(nameof(locatingContext));

            var frame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();

            if (frame == FileBrowserLocationTable.OutputAddress)
            {
                // A disabled address cannot be located, so the result is false and getData is not
                // called.
                if (this._model.IsOutputAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // The model exposes the output address as INewAddress, so it is wrapped in
                        // NewAddressToWriteableAddressAdapter here and below. The file-operation
                        // address is passed as it is.
                        getData?.Invoke(new NewAddressToWriteableAddressAdapter(this._model.OutputAddress));
                        return true;
                    }
                    var manager = new AddressLocationManager(new NewAddressToWriteableAddressAdapter(this._model.OutputAddress));

                    return manager.TryGetData(locatingContext, getData);
                }
                return false;
            }

            if (frame == FileBrowserLocationTable.FileOperationAddress)
            {
                if (this._model.IsFileOperationAddress)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(this._model.FileOperationAddress);
                        return true;
                    }
                    var manager = new AddressLocationManager(this._model.FileOperationAddress);

                    return manager.TryGetData(locatingContext, getData);
                }
                return false;
            }

            // Any other frame is an error rather than a false result.
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(frame);
        }

        #endregion
    }
}
