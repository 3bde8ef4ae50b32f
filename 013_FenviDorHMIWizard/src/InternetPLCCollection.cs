/*
 * Holds a serializable list of InternetPLCInfo items that is filled from InternetPLCInfoDto
 * objects and written back to them. Creating and fetching go through CSLA's DataPortal child
 * methods, which reach the private constructor and Child_Fetch, while Save copies each item into a
 * new DTO.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Hmi.Models;

namespace FenviDor.HMIWizard
{
    [Serializable]
    public class InternetPLCCollection : XmlModelList<InternetPLCCollection, InternetPLCInfo>
    {
        /// <summary>
        /// Private, so instances are made through the DataPortal factory methods.
        /// </summary>
        private InternetPLCCollection() { }

        public static InternetPLCCollection CreateAsChild()
        {
            return DataPortal.CreateChild<InternetPLCCollection>();
        }

        public static InternetPLCCollection FetchAsChild(System.Collections.Generic.IEnumerable<InternetPLCInfoDto> internetPLCInfoDtoList)
        {
            return DataPortal.FetchChild<InternetPLCCollection>(internetPLCInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(System.Collections.Generic.IEnumerable<InternetPLCInfoDto> internetPLCInfoDtoList)
        {
            // A null source throws instead of giving an empty list.
            if (internetPLCInfoDtoList == null)
            {
                throw new ArgumentNullException("internetPLCInfoDtoList");
            }

            foreach (var dtoItem in internetPLCInfoDtoList)
            {
                // Items are added in the order the DTOs are enumerated.
                Add(InternetPLCInfo.FetchAsChild(dtoItem));
            }
        }

        /// <exception cref="ArgumentNullException"><paramref name="internetPLCInfoDtoList"/> ist null.</exception>
        public void Save(System.Collections.Generic.ICollection<InternetPLCInfoDto> internetPLCInfoDtoList)
        {
            if (internetPLCInfoDtoList == null)
            {
                throw new ArgumentNullException("internetPLCInfoDtoList");
            }

            // The target collection is not cleared, so entries already in it stay and items are
            // appended after them in list order.
            foreach (var modelItem in this)
            {
                var dtoItem = new InternetPLCInfoDto();
                modelItem.Save(dtoItem);
                internetPLCInfoDtoList.Add(dtoItem);
            }
        }
    }
}
