/*
 * Editable list of word status models built from a WordStatusDataList. Load stores the data list
 * and adds one WordStatusInfo per stored entry, in the same order. Each entry is loaded with the
 * same data type and services. An empty data list gives an empty list.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class WordStatusList : DataModelListBase<WordStatusList, WordStatusInfo, WordStatusDataList>
    {
        private readonly IDependencyResolver _resolver;


        public WordStatusList([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }



        [NotNull]
        public WordStatusList Load(
            [NotNull]WordStatusDataList data, 
            DataType dataType,
            [NotNull]IDeviceService deviceService, 
            [NotNull]IAddressLabelService addressLabelService)
        {
            if (data == null){ throw new ArgumentNullException("data"); }
            if (deviceService == null){ throw new ArgumentNullException("deviceService"); }
            if (addressLabelService == null){ throw new ArgumentNullException("addressLabelService"); }

            Data = data;
            // The items are added inside SuppressSyncData because each one is built from an entry
            // that is already in Data.
            using (SuppressSyncData)
            {
                foreach (var item in data)
                {
                    // Each entry gets its own freshly resolved WordStatusInfo.
                    Add(_resolver.Resolve<WordStatusInfo>().Load(item, dataType, deviceService, addressLabelService));
                }
            }

            return this;
        }
    }
}
