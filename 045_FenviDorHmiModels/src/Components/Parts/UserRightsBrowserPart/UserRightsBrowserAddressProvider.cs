/*
 * Collects the writable addresses of a user rights browser model and supports searching and
 * replacing them. It keeps the one model passed to the constructor and hands the work to two
 * sub-providers, one over the query property info and one over the display settings. GetAddresses
 * joins their addresses, query property first. FindAddress runs the same search over both
 * sections, giving each a location made by appending that section's tab frame to the parent
 * location. ReplaceAddress resolves the target address through a UserRightsBrowserLocationManager
 * over the same model, then passes it to the replace options.
 */
namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart
{
    using System;
    using System.Collections.Generic;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    /// <summary>
    /// Address provider of the user rights browser.
    /// </summary>
    internal class UserRightsBrowserAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// 储存模型对象
        /// </summary>
        private readonly Hmi.Components.Parts.UserRightsBrowserPart.IUserRightsBrowserModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserRightsBrowserAddressProvider"/> class.
        /// </summary>
        /// <param name="model">Model that provides addresses.</param>
        public UserRightsBrowserAddressProvider([NotNull] Hmi.Components.Parts.UserRightsBrowserPart.IUserRightsBrowserModel model)
        {
            // A null model is rejected here, so every later member can read the model's sections
            // without checking it again.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        #region IMoveableAddressProvider 成员

        /// <summary>
        ///  Get addresses.
        /// </summary>
        /// <returns>list<IAddress>.</returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            // New sub-providers are built on each call, so the list reflects the model's sections
            // as they are now. The order of the two AddRange calls sets the order callers see.
            var addresses = new List<IWritableAddress>();
            addresses.AddRange(
               new UserRightQueryPropertyAddressProvider(_model.UserRightQueryPropertyInfo).GetAddresses());
            addresses.AddRange(
                new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            return addresses;
        }
        #endregion

        #region IReplaceableAddressProvider 成员

        /// <summary>
        /// Find address
        /// </summary>
        /// <param name="options">AddressSearchOptions.</param>
        /// <param name="parentLocation">ParentLocation.</param>
        /// <param name="UniqueId">The identification of control.</param>
        /// <returns>list<AddressSearchResult>.</returns>
        public IEnumerable<AddressSearchResult> FindAddress(
            AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            var hasFind = false;
            var addressesInformation = new List<AddressSearchResult>();
            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                if (_model.UniqueId != UniqueId)
                {
                    return addressesInformation;
                }
                hasFind = true;
            }
            if (hasFind)
            {
                return addressesInformation;
            }

            // Each section search gets its own location built with AppendNew from the parent
            // location. The parent location must therefore be non-null, or this call throws
            // NullReferenceException.
            addressesInformation.AddRange(
               new UserRightQueryPropertyAddressProvider(_model.UserRightQueryPropertyInfo).FindAddresses(
                   options, parentLocation.AppendNew(UserRightsBrowserLocationTable.QueryProperty)));
            // Display settings results come after the query property results, under the
            // DisplaySettings tab frame.
            addressesInformation.AddRange(
               new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(
                   options, parentLocation.AppendNew(UserRightsBrowserLocationTable.DisplaySettings)));
            return addressesInformation;
        }

        /// <summary>
        /// eplaces certain address of control.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="options">Replace options.</param>
        /// <returns>New address.</returns>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager picks the section from the next frame it dequeues from the
            // context (query property, display settings or normal property info) and lets that
            // section's manager resolve the rest. The address it finds is what the options replace
            // and return.
            return options.Replace(
                 new UserRightsBrowserLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
        }
        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
