/*
 * Holds an address search model and an address replace model as two CSLA child properties of one
 * business object. Callers use the static Create factory, which passes the device service through
 * the data portal to DataPortal_Create. There, both children are built from that same service.
 */
namespace FenviDor.Hmi.SearchAndReplace.Address {
    using System;
    using System.Runtime.CompilerServices;
    using Csla;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Device;

    [Serializable]
    public class AddressSearchAndReplaceModel : BusinessBase<AddressSearchAndReplaceModel>, IDisposable {
        [NotNull]
        public AddressSearchModel Search {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(SearchProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(SearchProperty, value); }
        }


        public AddressReplaceModel Replace {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(ReplaceProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(ReplaceProperty, value); }
        }


        /// <summary>
        /// Registered as a child relationship, so CSLA rolls the search model's state, such as
        /// dirty and validity, up into this parent.
        /// </summary>
        public static readonly PropertyInfo<AddressSearchModel> SearchProperty =
            RegisterProperty<AddressSearchModel>(c => c.Search, RelationshipTypes.Child);

        public static readonly PropertyInfo<AddressReplaceModel> ReplaceProperty =
            RegisterProperty<AddressReplaceModel>(c => c.Replace, RelationshipTypes.Child);

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static AddressSearchAndReplaceModel Create([NotNull] IReadonlyDeviceService deviceService) {
            if (deviceService == null) throw new ArgumentNullException(nameof(deviceService));
            // Null is rejected before the data portal is reached.
            return DataPortal.Create<AddressSearchAndReplaceModel>(deviceService);
        }

        /// <summary>
        /// Private, so instances come from the data portal through Create.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private AddressSearchAndReplaceModel() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Csla.RunLocal]
        [UsedImplicitly]
        private void DataPortal_Create(IDeviceService deviceService) {
            // BypassPropertyChecks lets the private setters assign both children without running
            // rules or property checks.
            using (this.BypassPropertyChecks) {
                Search = AddressSearchModel.Create(deviceService);
                Replace = AddressReplaceModel.Create(deviceService);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() { }
    }
}
