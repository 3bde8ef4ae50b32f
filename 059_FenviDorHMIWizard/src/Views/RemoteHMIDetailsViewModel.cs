/*
 * Backs a dialog that edits one Ethernet remote HMI entry in place, keeping the owning HMI project
 * for device-alias lookups. The entry's device aliases are refreshed against the project on
 * construction and whenever the model changes. A missing HMI selection then falls back to the
 * first Ethernet-capable config. The IP property parses and rewrites the entry's fixed address
 * text, and SelectedHMIConfig resolves and stores its HMI ID.
 */
namespace FenviDor.HMIWizard.Views
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.HMIWizard.Utils;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using FenviDor.Services.Fs;

    public class RemoteHMIDetailsViewModel :
        DialogScreenBase<EthernetHMIInfo>
    {
        #region Fields

        private readonly HMIProjectInfo hmi;

        #endregion

        #region Constructors and Destructors

        public RemoteHMIDetailsViewModel(EthernetHMIInfo neweth, HMIProjectInfo hmi)
        {
            this.HandleUndo = true;
            // hmi is stored before Model is assigned, because OnModelChanged reads this.hmi.
            this.hmi = hmi;
            this.Model = neweth;
            this.DisplayName = "${res:FenviDor.HMI.HMISetting.RemoteHMIDetailsViewModel.DisplayName}".Parse();
            
            this.Model.RefreshDeviceAliases(this.hmi);
        }

        protected override void OnModelChanged(EthernetHMIInfo oldValue, EthernetHMIInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            this.Model.RefreshDeviceAliases(this.hmi);

            // The getter returns null when the stored HMIID matches no Ethernet-capable config, as
            // for a fresh entry, so the first config is used instead; it stays null if none exist.
            if (this.SelectedHMIConfig == null)
            {
                this.SelectedHMIConfig = this.HMIConfigs.FirstOrDefault();
            }
        }

        #endregion
        
        #region Public Properties

        public IEnumerable<HMIConfig> HMIConfigs
        {
            get { return HMIConfigCollection.Instance.Where(x => x.HasEthernet); }
        }

        #endregion

        /// <inheritdoc/>
        protected override object CreateView()
        {
            return new RemoteHMIDetailsView();
        }

        
        public IPAddress IP
        {
            get
            {
                IPAddress result;
                if (!IPAddress.TryParse(this.Model.IPAddressInputInfo.Fixed, out result))
                {
                    result = IPAddress.Any;
                    this.Model.IPAddressInputInfo.Fixed = result.ToString();
                }

                return result;
            }
            set { this.Model.IPAddressInputInfo.Fixed = value.ToString(); }
        }

        public HMIConfig SelectedHMIConfig
        {
            get { return this.HMIConfigs.FirstOrDefault(x => x.ID == this.Model.HMIID); }
            set
            {
                // Null is ignored, so a cleared selection in the view keeps the current HMIID.
                if (value == null) return;
                this.Model.HMIID = value.ID;
                this.NotifyOfPropertyChange(() => this.SelectedHMIConfig);
            }
        }

        public string CurrentDeviceAlias
        {
            get
            {
                return "${res:FenviDor.HMIWizard.DefaultDeviceAlias}".Parse() + FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(this.hmi);
            }
        }
    }
}
