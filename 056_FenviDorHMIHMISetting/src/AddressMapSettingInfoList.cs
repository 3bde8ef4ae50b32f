/*
 * Builds a list of address-map setting items from a data list. Load stores the data list as Data,
 * then for each item resolves a new AddressMapSettingInfo and loads it with the current project's
 * device and address-label services. All additions happen inside the SuppressSyncData scope, which
 * ends when the using block disposes it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.AddrMap;
using FenviDor.Hmi.Services;
using FenviDor.Model;

namespace FenviDor.HMI.HMISetting
{
    public class AddressMapSettingInfoList : DataModelListBase<AddressMapSettingInfoList, AddressMapSettingInfo, AddressMapSettingDataList>
    {
        private readonly IDependencyResolver _resolver;

        public AddressMapSettingInfoList([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            _resolver = resolver;
        }


        [NotNull]
        public AddressMapSettingInfoList Load([NotNull] AddressMapSettingDataList data)
        {
            // Data is replaced before any item is added, so the list and Data refer to the same
            // source when Load returns.
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            var s = HmiServices.ProjectService.CurrentProject.Services;
            using (SuppressSyncData)
            {
                foreach (var item in data)
                {
                    // Each item gets its own freshly resolved instance rather than a shared one.
                    this.Add(_resolver.Resolve<AddressMapSettingInfo>().Load(item, s.DeviceService, s.AddressLabelService));
                }

            }
            return this;
        }
    }
}
