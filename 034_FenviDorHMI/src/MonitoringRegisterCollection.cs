using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.HMI;
using FenviDor.Model;

namespace FenviDor.HMI
{
    /// <summary>
    /// List of watched registers. It is only built through its factories as a child of
    /// MonitoringRegisterConfigInfo and is saved to DTOs in list order.
    /// </summary>
    [Serializable]
    public class MonitoringRegisterCollection : XmlModelList<MonitoringRegisterCollection, MonitoringRegister>
    {
        /// <summary>
        /// Private so instances come only from the DataPortal factories.
        /// </summary>
        private MonitoringRegisterCollection()
        {
        }

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="MonitoringRegisterCollection" /> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="MonitoringRegisterCollection" /> collection.</returns>
        public static MonitoringRegisterCollection CreateAsChild()
        {
            return DataPortal.CreateChild<MonitoringRegisterCollection>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="MonitoringRegisterCollection" /> collection, based on given parameters.
        /// </summary>
        /// <returns>A reference to the created <see cref="MonitoringRegisterCollection" /> collection.</returns>
        public static MonitoringRegisterCollection FetchAsChild(
            IEnumerable<MonitoringRegisterDto> monitoringRegisterDtoList)
        {
            return DataPortal.FetchChild<MonitoringRegisterCollection>(monitoringRegisterDtoList);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="MonitoringRegisterCollection" /> collection from DTO.
        /// </summary>
        /// <param name="monitoringRegisterDtoList">The DTO profile.</param>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<MonitoringRegisterDto> monitoringRegisterDtoList)
        {
            // A null list throws ArgumentNullException, while an empty list gives an empty
            // collection. Items are added in the DTO's order.
            if (monitoringRegisterDtoList == null)
            {
                throw new ArgumentNullException("monitoringRegisterDtoList");
            }
            foreach (var item in monitoringRegisterDtoList)
            {
                Add(MonitoringRegister.FetchAsChild(item));
            }
        }

        /// <summary>
        /// Appends to the given list and does not clear it first, so a list that already holds
        /// entries keeps them ahead of the new ones.
        /// </summary>
        public void Save(ICollection<MonitoringRegisterDto> monitoringRegisterDtoList)
        {
            if (monitoringRegisterDtoList == null)
            {
                throw new ArgumentNullException("monitoringRegisterDtoList");
            }
            foreach (MonitoringRegister monitoringRegister in this)
            {
                var dto = new MonitoringRegisterDto();
                monitoringRegister.Save(dto);
                monitoringRegisterDtoList.Add(dto);
            }
        }

        #endregion
    }
}
