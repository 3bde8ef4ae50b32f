/*
 * Writable service for address labels. It adds address search and replace, locating, saving,
 * device checks and observable label lists to the read-only Labels collection and Check.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Core.Extensions;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using ContinuousLinq;

namespace FenviDor.Hmi.AddressLabel
{
    public interface IAddressLabelService:IReadonlyAddressLabelService
    {
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses();
        /// <summary>
        /// Results arrive through the callback rather than a return value. Progress goes to the
        /// monitor, and found locations go under parentLocation.
        /// </summary>
        void FindAddress([NotNull]AddressSearchOptions option, [NotNull]IProgressMonitor progressMonitor, [NotNull]Action<AddressSearchResult> callback, [NotNull] Location parentLocation);
        [NotNull]
        IAddress ReplaceAddress([NotNull]LocatingContext locatingContext, [NotNull]AddressReplaceOptions options);

        /// <summary>
        /// For each replaced location, replacedAction receives that location and the address that
        /// took its place.
        /// </summary>
        void ReplaceAddresses([NotNull] IEnumerable<LocationParameter> locations, [NotNull]AddressReplaceOptions options, [NotNull]IHmiProject project, [NotNull] Action<LocationParameter,IAddress>  replacedAction);

        void Save();
        [NotNull]
        Task Locate([NotNull]LocatingContext locatingContext, CancellationToken token, [NotNull]Action<Error> errorCallback,LocatingOption option);

        bool CanLocate([NotNull]LocatingContext locatingContext);

        void NotifyLabelChanged(Guid id);

        IAddress GetAddressLabelIdByLableId(Guid id);
        /// <summary>
        /// The result is nullable, so an implementation may return null instead of an id.
        /// </summary>
        Guid? GetAddressLabelIdByDeviceIdAndLableName(Guid deviceId, string labelName);

        [NotNull]
        ReadOnlyContinuousCollection<AddressLabelItem> GetObservableItems(AddressType addressType,bool IsMqttLabel=false);

        Guid? SelectAddressLabel(AddressType addressType);

        Guid? SelectAddressLabelAndLocate(AddressType addressType, Guid labelId);

        bool IsAddressLabelNeedSkip(IAddress address);

        bool IsAddressLabelExsits(Guid id);

        bool IsAddressLabelIdExistInDevice(Guid deviceId);

        /// <summary>
        /// manualModif and batchModification default to zero when omitted.
        /// </summary>
        IAddress ReplaceNewAddress(IWritableAddress address, AddressReplaceOptions addressReplaceOptions, int manualModif = 0, int batchModification = 0);

        bool IsFL5Device(Guid id);
        bool IsSIEMENSDevice(Guid id);
        
       bool IsInovanceDevice(Guid id);
        bool IsINVTDeviceXML(Guid id);

        /// <summary>
        /// Drops the struct tags cached for a device port (all ports when null), after its tag files change.
        /// </summary>
        void CleanDeviceStructTagCache(int? port);
    }
}
