/*
 * Builds a CSLA business object that holds a search child and a replace child, both created from
 * the same device service. Callers use the static Create factory, which checks the service and
 * passes it to the CSLA data portal, whose create step fills the two children.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    [Serializable]
    public class AddressSearchAndReplaceModel : BusinessBase<AddressSearchAndReplaceModel>, IDisposable
    {
        /// <summary>
        /// Registered as a child, so CSLA counts the search model's validity and changes as part of
        /// this object's.
        /// </summary>
        public static readonly PropertyInfo<AddressSearchModel> SearchProperty = RegisterProperty<AddressSearchModel>(
            c => c.Search, RelationshipTypes.Child);

        [NotNull]
        public AddressSearchModel Search
        {
            get { return GetProperty(SearchProperty); }
            private set { SetProperty(SearchProperty, value); }
        }

        public static readonly PropertyInfo<AddressReplaceModel> ReplaceProperty = RegisterProperty<AddressReplaceModel>(
            c => c.Replace, RelationshipTypes.Child);

        public AddressReplaceModel Replace
        {
            get { return GetProperty(ReplaceProperty); }
            private set { SetProperty(ReplaceProperty, value); }
        }

        [NotNull]
        public static AddressSearchAndReplaceModel Create([NotNull] IReadonlyDeviceService deviceService)
        {
            // Fails early, before the data portal is reached.
            if (deviceService == null) throw new ArgumentNullException("deviceService");
            return DataPortal.Create<AddressSearchAndReplaceModel>(deviceService);
        }

        /// <summary>
        /// Private, so outside code gets instances only through Create.
        /// </summary>
        private AddressSearchAndReplaceModel() { }

        [UsedImplicitly]
        [RunLocal]
        void DataPortal_Create(IDeviceService deviceService)
        {
            // Lets the private setters assign without running business rules or authorization
            // checks during initial setup.
            using (BypassPropertyChecks)
            {
                Search = AddressSearchModel.Create(deviceService);
                Replace = AddressReplaceModel.Create(deviceService);
            }
        }

        public void Dispose()
        {
        }
    }
}
