/*
 * Resolves a location that begins with the serial address map frame to a writable address for one
 * port model's device. GetDataCore consumes that frame and searches the current project's
 * HMI\System\AddrMap folder for a file whose name, once its Serial prefix and .cfg extension are
 * removed, is a GUID equal to the model's DeviceId. It loads that file's address map entries and
 * wraps each one as a writable address. If no frames are left, it hands back the first entry;
 * otherwise an AddressLocationManager built around that entry resolves the remaining frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Utility;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Device.EthernetService
{
    public class ServiceAddressSerialMapLocationManager : LocationManager
    {
        /// <summary>
        /// Supplies the DeviceId that a map file's GUID must equal.
        /// </summary>
        private readonly IPortModel _model;

        public ServiceAddressSerialMapLocationManager([NotNull] IPortModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Returns true when an address was found and passed on, and false when no matching file or
        /// entry exists; a first frame other than SerialAddrMap raises an error instead of counting
        /// as a miss.
        /// </summary>
        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes this frame, so the frames still left below belong to the address
            // itself.
            IdentityLocationFrame current = locatingContext.Dequeue<IdentityLocationFrame>();
            if (current == EthernetServiceLocationTable.SerialAddrMap)
            {
                String path = "HMI\\System\\AddrMap";
                if (System.IO.Directory.Exists(GetFileNameRelativeProject(path)))
                {
                    String rCurDir = GetFileNameRelativeProject(path);
                    if (System.IO.Directory.Exists(rCurDir))
                    {
                        String[] directoryFiles = System.IO.Directory.GetFiles(rCurDir);
                        foreach (String fullpath in directoryFiles)
                        {
                            String[] arrDll = fullpath.Split('\\');
                            // Takes the last path segment and strips the prefix and the extension,
                            // so a file named "Serial" + GUID + ".cfg" leaves just the GUID text
                            // for TryParse; names that then fail to parse are skipped.
                            String serviceName = arrDll[arrDll.Length - 1].Replace("Serial", "").Replace(".cfg", "");
                            Guid serviceId;
                            // Like the provider, this test compares the GUID with the model's
                            // DeviceId, so only the serial map file of this device qualifies.
                            if (fullpath.Contains("Serial") && Guid.TryParse(serviceName, out serviceId) && _model.DeviceId == serviceId)
                            {
                                var addresses = DataContractSerializerHelper.LoadDto<IEnumerable<FenviDor.AddrMap.AddressMapSettingDto>>(fullpath);
                                foreach (var address in addresses)
                                {
                                    var result = new NewAddressToWriteableAddressAdapter(new AddressData(address.MapAddress));
                                    if (fullpath.Contains("Serial"))
                                    {
                                        if (!locatingContext.HasFrame)
                                        {
                                            if (getData != null)
                                                getData(result);
                                            // Both branches return, so only the first entry of the
                                            // first matching file is ever reached.
                                            return true;
                                        }
                                        return new AddressLocationManager(result).TryGetData(locatingContext, getData);
                                    }
                                }


                            }
                        }

                    }
                }

                return false;
            }
            throw new NotRecognizedLocationFrameException(current);
        }

        /// <summary>
        /// Builds a path inside the current project's directory; any exception while reading that
        /// directory yields an empty string instead of propagating.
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
