/*
 * Backs a modal dialog that edits one EthernetHMIInfo for a project. The constructor and
 * OnModelChanged both refresh the model's device aliases against the stored HMIProjectInfo.
 * SelectedHMIConfig maps the model's HMIID onto one of the Ethernet-capable configurations, and IP
 * reads and writes the model's fixed IP text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Caliburn.Micro;
using ICSharpCode.Core;
using FenviDor.Asynchronous;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.View;
using EthernetHMIInfo = FenviDor.HMIWizard.EthernetHMIInfo;

namespace FenviDor.HMI.HMISetting
{
    public class RemoteHMIDetailsViewModel : DialogScreenBase<EthernetHMIInfo>
    {
        readonly HMIProjectInfo hmi;

        public RemoteHMIDetailsViewModel(EthernetHMIInfo neweth,HMIProjectInfo hmi)
        {
            HandleUndo = true;
            // hmi is stored before Model is assigned, so it is already set if that assignment
            // raises OnModelChanged, which reads it.
            this.hmi = hmi;
            Model = neweth;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.RemoteHMIDetailsViewModel.DisplayName}");
            Model.RefreshDeviceAliases(this.hmi);
        }

        protected override void OnModelChanged(EthernetHMIInfo oldValue, EthernetHMIInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            Model.RefreshDeviceAliases(hmi);
            // When HMIID matches no Ethernet-capable configuration, the getter yields null and the
            // first one is picked; if there is none, the setter ignores the null and HMIID stays
            // as it was.
            if (SelectedHMIConfig == null)
            {
                SelectedHMIConfig = HMIConfigs.FirstOrDefault();
            }
        }

        public IEnumerable<HMIConfig> HMIConfigs
        {
            get
            {
                return HMIConfigCollection.Instance.Where(x => x.HasEthernet);
            }
        }

        protected override object CreateView()
        {
            return new RemoteHMIDetailsView();
        }

        public IPAddress IP
        {
            get
            {
                IPAddress address;
                if (!IPAddress.TryParse(Model.IPAddressInputInfo.Fixed, out address))
                {
                    address = IPAddress.Any;
                    Model.IPAddressInputInfo.Fixed = address.ToString();
                }

                return address;
            }
            set
            {
                Model.IPAddressInputInfo.Fixed = value.ToString();

            }
        }

        public HMIConfig SelectedHMIConfig
        {
            get { return HMIConfigs.FirstOrDefault(x => x.ID == Model.HMIID); }
            set
            {
                if (value == null)
                {
                    return;
                }

                Model.HMIID = value.ID;
                this.NotifyOfPropertyChange(() => SelectedHMIConfig);
            }
        }

        /// <summary>
        /// The resource prefix is joined to the alias DeviceAliasHelper computes for the project,
        /// and both are recomputed on every read.
        /// </summary>
        public string CurrentDeviceAlias { get { return StringParser.Parse("${res:FenviDor.HMIWizard.DefaultDeviceAlias}") + DeviceAliasHelper.GetDeviceAlias(hmi); } }
    }
}
