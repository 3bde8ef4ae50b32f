/*
 * Exposes the device's serial address map entries to address listing, search and replace. Every
 * operation rebuilds the list from disk: it scans the current project's HMI\System\AddrMap folder
 * and keeps files whose name, without the Serial prefix and .cfg extension, parses to a GUID equal
 * to the model's DeviceId. Each loaded entry is then wrapped as a writable address. GetAddresses
 * and FindAddressesCore are iterators, so the folder is read only when the caller enumerates them,
 * and again on each new enumeration. Search results carry a location under the SerialAddrMap
 * frame, which ServiceAddressSerialMapLocationManager later resolves back to an address for
 * replacement.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Utility;
using System.IO;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Device.Service
{
    public class ServiceAddressSerialMapProvider : AddressProvider
    {
        public ServiceAddressSerialMapProvider([NotNull] IPortModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Yields each entry of each matching file, in file order and then entry order; a missing
        /// folder or no matching file gives an empty sequence.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            String path = "HMI\\System\\AddrMap";
            if (Directory.Exists(GetFileNameRelativeProject(path)))
            {
                String rCurDir = GetFileNameRelativeProject(path);
                if (Directory.Exists(rCurDir))
                {
                    String[] files = System.IO.Directory.GetFiles(rCurDir);
                    foreach (var fullpath in files)
                    {
                        String[] arrDll = fullpath.Split('\\');
                        // Uses the same name rule as ServiceAddressSerialMapLocationManager, and
                        // the two must stay in step, or addresses listed or found here could not
                        // be resolved again for replacement.
                        String serviceName = arrDll[arrDll.Length - 1].Replace("Serial", "").Replace(".cfg", "");
                        Guid serviceId;
                        if (fullpath.Contains("Serial") && Guid.TryParse(serviceName, out serviceId) && _model.DeviceId == serviceId)
                        {
                            var addresses = DataContractSerializerHelper.LoadDto<IEnumerable<FenviDor.AddrMap.AddressMapSettingDto>>(fullpath);
                            foreach (var address in addresses)
                            {
                                var result = new NewAddressToWriteableAddressAdapter(new AddressData(address.MapAddress));
                                if (fullpath.Contains("Serial"))
                                {
                                    yield return result;
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Leaves the filtering and matching to each address's FindAddress; this method supplies
        /// only the entries and their parent location.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation,
                                                                              [NotNull] Func<IAddress, bool> filter)
        {
            String path = "HMI\\System\\AddrMap";
            if (Directory.Exists(GetFileNameRelativeProject(path)))
            {
                String rCurDir = GetFileNameRelativeProject(path);
                if (Directory.Exists(rCurDir))
                {
                    String[] files = System.IO.Directory.GetFiles(rCurDir);
                    foreach (var fullpath in files)
                    {
                        String[] arrDll = fullpath.Split('\\');
                        String serviceName = arrDll[arrDll.Length - 1].Replace("Serial", "").Replace(".cfg", "");
                        Guid serviceId;
                        if (fullpath.Contains("Serial") && Guid.TryParse(serviceName, out serviceId) && _model.DeviceId == serviceId)
                        {
                            var addresses = DataContractSerializerHelper.LoadDto<IEnumerable<FenviDor.AddrMap.AddressMapSettingDto>>(fullpath);
                            foreach (var address in addresses)
                            {
                                var result = new NewAddressToWriteableAddressAdapter(new AddressData(address.MapAddress));
                                if (fullpath.Contains("Serial"))
                                {
                                    // Appends the SerialAddrMap frame so every result's location
                                    // carries, after the parent, the frame that
                                    // ServiceAddressSerialMapLocationManager requires; using any
                                    // other frame here would make GetDataCore throw when a found
                                    // result is replaced.
                                    var serviceAddressResults = result.FindAddress(parentLocation.AppendNew(EthernetServiceLocationTable.SerialAddrMap), filter);
                                    foreach (var serviceAddressResult in serviceAddressResults)
                                    {
                                        yield return serviceAddressResult;
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Uses a location manager for the same model, so the context is resolved against the same
        /// files; options.Replace then acts on the address it returns.
        /// </summary>
        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            var location = new ServiceAddressSerialMapLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(location);
        }

        /// <summary>
        /// Shared by all three operations and passed on to the location manager, so lookups and
        /// replacement filter on the same DeviceId.
        /// </summary>
        private readonly IPortModel _model;

        /// <summary>
        /// Returns the folder path inside the current project, or an empty string when reading the
        /// project directory throws.
        /// </summary>
        private String GetFileNameRelativeProject(String relativeFileNam)
        {
            try
            {
                ICSharpCode.Core.PathName prj = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                return Path.Combine(prj, relativeFileNam);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
