namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    /// <summary>
    /// StaticPicture部品の<see cref="IComponentAddressProvider"/>インターフェースの実装です。
    /// </summary>
    internal class StaticPictureAddressProvider : IComponentAddressProvider
    {
        #region Fields

        /// <summary>
        /// 図形設定を表すデータを保持します。
        /// </summary>
        private readonly IStaticPictureModel _model;

        #endregion

        #region Constructors

        /// <summary>
        /// <see cref="StaticPictureAddressProvider" />の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">図形設定を表すデータ。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/> が null の場合。</exception>
        public StaticPictureAddressProvider([NotNull] IStaticPictureModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            this._model = model;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 図形設定からアドレスを取得します。
        /// </summary>
        /// <returns>アドレス。</returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            addresses.AddRange(new DynamicGraphAddressProvider(this._model.DynamicGraph).GetAddresses());
            addresses.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).GetAddresses());

            return addresses;
        }

        /// <summary>
        /// Searches address.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="parentLocation">The location of the parent.</param>
        /// <param name="UniqueId">The unique id of the component to search, or null.</param>
        /// <returns>The search results.</returns>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool isFound = false;
            List<AddressSearchResult> results = new List<AddressSearchResult>();

            // A null or empty id means search everything; any other id restricts the search to
            // this model.
            if(UniqueId.HasValue && UniqueId.Value != Guid.Empty)
            {
                if(this._model.UniqueId == UniqueId.Value)
                {
                    isFound = true;
                }
                else
                {
                    // A different id yields an empty result.
                    return results;
                }
            }

            // When the id does match, an empty list is also returned, so a matching id never
            // produces results here.
            if(isFound == true)
            {
                return results;
            }

            // Locations use the same tab frames that the location manager recognises, so replace
            // can find each hit again.
            results.AddRange(
                new DynamicGraphAddressProvider(
                        this._model.DynamicGraph)
                    .FindAddresses(options, 
                        parentLocation.AppendNew(StaticPictureLocationTable.DynamicGraph)));

            results.AddRange(
                new DisplaySettingAddressProvider(
                        this._model.DisplaySetting)
                    .FindAddresses(options,
                        parentLocation.AppendNew(StaticPictureLocationTable.DisplayInfo)));

            return results;
        }

        /// <summary>
        /// Replaces the address.
        /// </summary>
        /// <param name="locatingContext">
        ///  The locating context.
        /// </param>
        /// <param name="options">
        /// The <see cref="AddressReplaceOptions"/> instance.
        /// </param>
        /// <returns>
        /// The replaced address.
        /// </returns>
        public IAddress ReplaceAddress(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The context is resolved through the location manager; an unknown frame throws there.
            var address = new StaticPictureLocationManager(this._model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }

        /// <summary>
        /// Getting addresses by unique id is not supported by this component.
        /// </summary>
        /// <param name="UniqueId">The unique id of the component.</param>
        /// <returns>Never returns.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Callers must not use this provider for lookup by unique id.
            throw new NotSupportedException();
        }
        #endregion
    }
}
