/*
 * Turns a list of Ethernet service DTOs into a CSLA child list of EthernetServiceInfo items, and
 * turns the list back into DTOs. FetchAsChild goes through DataPortal to Child_Fetch, which wraps
 * each DTO in its own item. Save appends one new DTO per item to the caller's collection. It then
 * hands the DeviceId of the first DTO flagged as an OPC UA service to
 * OPCUAServerDAL.DelOPCUAConfigExcept.
 */
namespace FenviDor.HMIWizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Csla;

    using FenviDor.DAL;
    using FenviDor.Hmi.Device;
    using FenviDor.Model;

    /// <summary>Ethernet服务列表。</summary>
    [Serializable]
    public class EthernetServiceCollection : XmlModelList<EthernetServiceCollection, EthernetServiceInfo>
    {
        private EthernetServiceCollection()
        { /* Require use of factory methods */
        }

        /// <summary>
        /// Builds an empty list through the DataPortal, so CSLA marks it as a child object.
        /// </summary>
        public static EthernetServiceCollection CreateAsChild()
        {
            return DataPortal.CreateChild<EthernetServiceCollection>();
        }

        public static EthernetServiceCollection FetchAsChild(IEnumerable<EthernetServiceInfoDto> ethernetServiceInfoDtoList)
        {
            return DataPortal.FetchChild<EthernetServiceCollection>(ethernetServiceInfoDtoList);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(IEnumerable<EthernetServiceInfoDto> ethernetServiceInfoDtoList)
        {
            // Null is rejected, while an empty sequence gives an empty list.
            if (ethernetServiceInfoDtoList == null)
            {
                throw new ArgumentNullException("ethernetServiceInfoDtoList");
            }

            foreach (var ethernetServiceInfoDto in ethernetServiceInfoDtoList)
            {
                this.Add(EthernetServiceInfo.FetchAsChild(ethernetServiceInfoDto));
            }
        }

        /// <summary>保存。</summary>
        public void Save(ICollection<EthernetServiceInfoDto> ethernetServiceInfoDtoList)
        {
            if (ethernetServiceInfoDtoList == null)
            {
                throw new ArgumentNullException("ethernetServiceInfoDtoList");
            }

            // Each item fills a fresh DTO, and the DTOs already in the collection are left as they
            // are, so calling Save twice on one collection adds every item twice.
            foreach (var ethernetServiceInfo in this)
            {
                var ethernetServiceInfoDto = new EthernetServiceInfoDto();
                ethernetServiceInfo.Save(ethernetServiceInfoDto);

                ethernetServiceInfoDtoList.Add(ethernetServiceInfoDto);
            }

            // The search covers the whole collection, including DTOs that were there before this
            // call. If none is flagged, the result is null.
            var opcuaService = ethernetServiceInfoDtoList.FirstOrDefault(x => x.IsOPCUAService);

            // With no OPC UA service, the null-conditional passes null rather than an id.
            OPCUAServerDAL.DelOPCUAConfigExcept(opcuaService?.DeviceId.ToString());
        }
    }
}
