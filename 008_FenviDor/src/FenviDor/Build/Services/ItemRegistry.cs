/*
 * Assigns sequential ids to addresses and turns those ids back into compiled register parameters.
 * Addresses map to zero-based ids, using RegisterDescriptorComparer for key equality, while
 * callers see ids one higher. IndexOf hands out ids, GetRegParam resolves them through
 * AddressMapper and RegisterCompiler with services from the build context, and SetRegisters and
 * GetRegisters load and export address-to-frame pairs. GetRegisters and Count throw once the
 * registry is frozen.
 */
using System;
using System.Collections.Generic;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using System.Linq;
using AddressCompiler;
using AddressInfos;
using AddressMapping;
using BuildContexts;
using RegisterComparers;
using RegisterTables;
using RegistrationItems;

namespace FenviDor.Build.Services
{
    internal class ItemRegistry : FreezableService, IRegisterTable
    {
        private static readonly object DescriptorComparer = new RegisterDescriptorComparer();
        private readonly Dictionary<IAddressInfo, int> _frameAddrToBuildIdMaps;
        /// <summary>
        /// Keyed by the same zero-based ids; only SetRegisters fills it, so addresses added later
        /// by IndexOf have no frame here.
        /// </summary>
        private readonly Dictionary<int, LibFrmItem<RegPrm>> _frameIdToAddrMaps;

        public ItemRegistry()
        {
            _frameAddrToBuildIdMaps = new Dictionary<IAddressInfo, int>((IEqualityComparer<IAddressInfo>)DescriptorComparer);
            _frameIdToAddrMaps = new Dictionary<int, LibFrmItem<RegPrm>>();
        }

        public IEnumerable<FrmItemRecord> GetRegisters()
        {
            CheckIsFrozen();

            var octrls = new List<FrmItemRecord>();
            foreach (var kv in _frameAddrToBuildIdMaps)
            {
                // Addresses without a frame entry are exported with a null frame.
                var frame = _frameIdToAddrMaps.ContainsKey(kv.Value)
                    ? _frameIdToAddrMaps[kv.Value]
                    : null;
                octrls.Add(new FrmItemRecord(kv.Key, frame));
            }
            return octrls;
        }

        public void SetRegisters(List<FrmItemRecord> frames)
        {
            if (frames != null)
            {
                // A null list leaves both maps unchanged; otherwise each record's list position
                // becomes its id.
                _frameAddrToBuildIdMaps.Clear();
                _frameIdToAddrMaps.Clear();
                for (var i = 0; i < frames.Count; i++)
                {
                    _frameAddrToBuildIdMaps.Add(frames[i].GetOwnerKey(), i);
                    _frameIdToAddrMaps.Add(i, frames[i].GetFrmItem()); 
                }
            }
        }

        public int IndexOf(IAddressInfo item)
        {
            int buildId;
            if (item == null)
                throw new ArgumentNullException("item");

            // An unseen address gets the current count as its id, keeping ids 0 to n-1: on an
            // empty registry the first address gets 0 and IndexOf returns 1, a second distinct one
            // returns 2, and asking again for the first returns 1.
            if (_frameAddrToBuildIdMaps == null || _frameAddrToBuildIdMaps.Count <= 0 || !_frameAddrToBuildIdMaps.TryGetValue(item, out buildId))
            {
                buildId = _frameAddrToBuildIdMaps.Count;
                _frameAddrToBuildIdMaps.Add(item, buildId);
            }
            return buildId + 1;
        }

        public int Count()
        {
            CheckIsFrozen();
            return _frameAddrToBuildIdMaps.Count;
        }

        public RegPrm GetRegParam(int addressBuildId, IBuildContext context)
        {
            // Undoes the one-based shift: id 1 looks up stored value 0, and an id never handed out
            // yields null.
            if (!_frameAddrToBuildIdMaps.ContainsValue(addressBuildId - 1))
            {
                return null;
            }
            // Ids are dictionary values, so the address is found by a linear scan.
            var pair = _frameAddrToBuildIdMaps.FirstOrDefault(addr => addr.Value == addressBuildId - 1);
            var descriptor = AddressMapper.MapAddress(pair.Key);
            var services = context.Services;
            return RegisterCompiler.BuildRegPrm(descriptor, services.HmiProjectService(), services.ProjectSettingsService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), descriptor.IsReadOnly());
        }

        public void Discard(IAddressInfo item)
        {

        }
    }
}
