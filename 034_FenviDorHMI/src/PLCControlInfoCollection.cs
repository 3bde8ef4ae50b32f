/*
 * Holds a list of PLC control entries and converts it to and from lists of DTOs. Child_Fetch,
 * reached through FetchAsChild, builds one entry per DTO and then numbers each entry's Index by
 * its position in the list. Save writes one new DTO per entry into a list the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class PLCControlInfoCollection : XmlModelList<PLCControlInfoCollection, PLCControlInfo>
    {
        private PLCControlInfoCollection()
        {
        }

        public static PLCControlInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<PLCControlInfoCollection>();
        }

        public static PLCControlInfoCollection FetchAsChild(IEnumerable<PLCControlInfoDto> pLCControlInfoDtoList)
        {
            return DataPortal.FetchChild<PLCControlInfoCollection>(pLCControlInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<PLCControlInfoDto> pLCControlInfoDtoList)
        {
            if (pLCControlInfoDtoList == null)
            {
                throw new ArgumentNullException("pLCControlInfoDtoList");
            }

            foreach (var pLCControlInfoDto in pLCControlInfoDtoList)
            {
                Add(PLCControlInfo.FetchAsChild(pLCControlInfoDto));
            }

            // After loading, each Index is reset to its 1-based position, whatever the DTOs held:
            // three entries get 1, 2 and 3. The pre-increment makes the first value 1, not 0.
            byte i = 0;
            foreach (var pLCControlInfo in this)
            {
                pLCControlInfo.Index = ++i;
            }
        }

        public void Save(ICollection<PLCControlInfoDto> pLCControlInfoDtoList)
        {
            if (pLCControlInfoDtoList == null)
            {
                throw new ArgumentNullException("pLCControlInfoDtoList");
            }

            // Appends to the given list without clearing it, one new DTO per entry, in list order.
            foreach (PLCControlInfo pLCControlInfo in this)
            {
                var pLCControlInfoDto = new PLCControlInfoDto();
                pLCControlInfo.Save(pLCControlInfoDto);

                pLCControlInfoDtoList.Add(pLCControlInfoDto);
            }
        }
    }
}
