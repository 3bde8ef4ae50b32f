/*
 * Holds the PortInfo children of a parent object and converts them to and from PortInfoDto
 * records. FetchAsChild passes the DTO sequence through the CSLA child data portal to Child_Fetch,
 * which builds one PortInfo per DTO in input order. Save runs the other way, writing one new DTO
 * per item.
 */
using System;
using Csla;
using System.Collections.Generic;
using FenviDor.Model;
using System.Reflection;

namespace FenviDor.HMIWizard {
    /// <summary>端口集合</summary>
    [Serializable]
    public class PortCollection : XmlModelList<PortCollection, PortInfo> {
        #region Constructors
        private PortCollection() {}

        public static PortCollection CreateAsChild() {
            return DataPortal.CreateChild<PortCollection>();
        }

        public static PortCollection FetchAsChild(IEnumerable<PortInfoDto> portInfoDtoList) {
            return DataPortal.FetchChild<PortCollection>(portInfoDtoList);
        }
        #endregion

        #region Child Data Access
        [Obfuscation]
        private void Child_Fetch(IEnumerable<PortInfoDto> portInfoDtoList) {
            if(portInfoDtoList == null) throw new ArgumentNullException("portInfoDtoList");

            foreach (var portInfoDto in portInfoDtoList) {
                Add(PortInfo.FetchAsChild(portInfoDto));
            }
        }

        /// <summary>
        /// Appends rather than clears, so DTOs already in the target stay ahead of the new ones; a
        /// null target throws before anything is written.
        /// </summary>
        public void Save(ICollection<PortInfoDto> portInfoDtoList) {
            if (portInfoDtoList == null) throw new ArgumentNullException("portInfoDtoList");

            foreach (var portInfo in this) {
                var portInfoDto = new PortInfoDto();
                portInfo.Save(portInfoDto);
                portInfoDtoList.Add(portInfoDto);
            }
        }
        #endregion
    }
}
