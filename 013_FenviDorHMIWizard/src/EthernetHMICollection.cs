using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 以太网HMI列表（远程HMI）。
    /// </summary>
    [Serializable]
    public class EthernetHMICollection : XmlModelList<EthernetHMICollection, EthernetHMIInfo>
    {
        private EthernetHMICollection()
        {
        }

        public static EthernetHMICollection CreateAsChild()
        {
            return DataPortal.CreateChild<EthernetHMICollection>();
        }

        public static EthernetHMICollection FetchAsChild(IEnumerable<EthernetHMIInfoDto> ethernetHMIInfoDtoList)
        {
            return DataPortal.FetchChild<EthernetHMICollection>(ethernetHMIInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<EthernetHMIInfoDto> ethernetHMIInfoDtoList)
        {
            if (ethernetHMIInfoDtoList == null)
            {
                throw new ArgumentNullException("ethernetHMIInfoDtoList");
            }

            foreach (EthernetHMIInfoDto ethernetHMIInfoDto in ethernetHMIInfoDtoList)
            {
                Add(EthernetHMIInfo.FetchAsChild(ethernetHMIInfoDto));
            }
        }

        public void Save(ICollection<EthernetHMIInfoDto> ethernetHMIInfoDtoList)
        {
            if (ethernetHMIInfoDtoList == null)
            {
                throw new ArgumentNullException("ethernetHMIInfoDtoList");
            }

            foreach (EthernetHMIInfo ethernetHMIInfo in this)
            {
                var ethernetHMIInfoDto = new EthernetHMIInfoDto();
                ethernetHMIInfo.Save(ethernetHMIInfoDto);
                ethernetHMIInfoDtoList.Add(ethernetHMIInfoDto);
            }
        }
    }
}
