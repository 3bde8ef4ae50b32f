using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.HMIWizard;

namespace FenviDor.Hmi.Models.Device.Service
{
    /// <summary>
    /// The services the HMI offers on its network ports, loaded from and saved to a ServiceInfoDto.
    /// </summary>
    [Serializable]
    public class ServiceModel : ModelBaseModel, IServiceModel
    {
        /// <summary>
        /// Stays null when the transfer object carries no list; Save then leaves the stored list as it is.
        /// </summary>
        public List<EthernetServiceModel> EthernetServiceInfos { get; set; }

        IEnumerable<IEthernetServiceModel> IServiceModel.EthernetServiceInfos => EthernetServiceInfos;

        [NotNull]
        public static ServiceModel Load([NotNull] ServiceInfoDto serviceInfoDto)
        {
            if (serviceInfoDto == null)
            {
                throw new ArgumentNullException("serviceInfoDto");
            }
            var result = new ServiceModel();
            if (serviceInfoDto.EthernetServiceInfos != null)
            {
                result.EthernetServiceInfos = serviceInfoDto.EthernetServiceInfos.Select(EthernetServiceModel.Load).ToList();
            }
            return result;
        }

        public void Save([NotNull] ServiceInfoDto serviceInfoDto)
        {
            if (serviceInfoDto == null)
            {
                throw new ArgumentNullException("serviceInfoDto");
            }
            if (EthernetServiceInfos != null)
            {
                serviceInfoDto.EthernetServiceInfos = EthernetServiceInfos.Select(t =>
                {
                    var temp = new EthernetServiceInfoDto();
                    t.Save(temp);
                    return temp;
                }).ToList();
            }
        }
    }
}
