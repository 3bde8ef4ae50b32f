/*
 * Address search, replace and locating over the watch address table, with the same member shapes
 * as IMacroService. It enumerates addresses, finds with a progress monitor and a callback,
 * replaces one address or many, saves, and locates asynchronously.
 */
namespace FenviDor.Hmi.WatchAddressTable {
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Torvoto.Annotations;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.SearchAndReplace;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IWatchAddressTableLocationService {
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses();

        /// <summary>
        /// Hits come back one at a time through callback, not as a return value.
        /// </summary>
        void FindAddress(
            [NotNull] AddressSearchOptions option,
            [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<AddressSearchResult> callback,
            [NotNull] Location parentLocation);

        [NotNull]
        IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);

        /// <summary>
        /// replacedAction receives each location together with its replacement address.
        /// </summary>
        void ReplaceAddresses(
            [NotNull] IEnumerable<LocationParameter> locations,
            [NotNull] AddressReplaceOptions options,
            [NotNull] IHmiProject project,
            [NotNull] Action<LocationParameter, IAddress> replacedAction);

        void Save();

        /// <summary>
        /// Cancellation comes through the token, and errors go to errorCallback.
        /// </summary>
        [NotNull]
        Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Asynchronous.Error> errorCallback, LocatingOption option);

        /// <summary>
        /// Lets callers test a context before they try Locate.
        /// </summary>
        bool CanLocate([NotNull] LocatingContext locatingContext);
    }
}
