/*
 * View model for a dialog that edits one Ethernet service entry. Choosing a PLC from the
 * configured Ethernet slave PLC list copies that PLC's identity, address and default station into
 * the model. The station-number choice is kept on the model as a boolean. Validation errors raised
 * anywhere in the view update a flag that raises a property-change notification.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Linq.Expressions;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using System;

namespace FenviDor.HMIWizard.Views
{
    public class NetServiceDetailsViewModel : DialogScreenBase<EthernetServiceInfo>
    {
        private readonly HMIProjectInfo _currentProjectInfo;
        private bool hasValidationError;
        private EthernetPLCConfig selectedPlc;

        public NetServiceDetailsViewModel(EthernetServiceInfo model, HMIProjectInfo currentProjectInfo)
            : base(model, true, false, false)
        {
            _currentProjectInfo = currentProjectInfo;
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.NetServiceDetailsViewModel.DisplayName}");
        }

        protected override object CreateView()
        {
            var view = new NetServiceDetailsView();
            // Validation.ErrorEvent bubbles, so this one handler receives errors from bindings on
            // any child control of the view.
            view.AddHandler(System.Windows.Controls.Validation.ErrorEvent,
                 new EventHandler<ValidationErrorEventArgs>(OnViewValidationError));
            return view;
        }

        private void OnViewValidationError(object sender, ValidationErrorEventArgs e)
        {
            // The flag follows only the latest event: Added sets it and Removed clears it.
            HasValidationError = e.Action == ValidationErrorEventAction.Added;
        }


        protected bool HasValidationError
        {
            get
            {
                return hasValidationError;
            }
            set
            {
                hasValidationError = value;
                this.NotifyOfPropertyChange(() => this.HasValidationError);
            }
        }

        public EthernetPLCConfig SelectedPLC
        {
            // Lazily finds the PLC whose ID matches Model.PLCID and caches it; with no match it
            // returns null and the lookup repeats on the next read.
            get { return selectedPlc ?? (selectedPlc = EthernetPLCConfigs.FirstOrDefault(x=>x.ID==Model.PLCID)); }
            set
            {
                // Assigning null changes neither the cache nor the model, but the notification
                // below still fires.
                if (value != null)
                {
                    selectedPlc = value;
                    Model.IsOPCUAService = value.IsOPCUAConfig;
                    Model.PLCID = value.ID;
                    Model.PLCName = value.Name;
                    Model.IP = value.EthernetSetting.IP;
                    Model.Port = value.EthernetSetting.Port;
                    // Selecting a PLC replaces any station number already on the model with that
                    // PLC's default.
                    Model.SlaveDeviceNo = value.DefaultStation;
                }
                this.NotifyOfPropertyChange(() => this.SelectedPLC);
            }
        }

        public IEnumerable<EthernetPLCConfig> EthernetPLCConfigs
        {
            get { return PLCConfigManager.EthernetSlavePLCConfigs; }
        }

        public string LocalIP
        {
            get
            {
                // Comes from the globally current project rather than from the HMIProjectInfo
                // passed to the constructor.
                return FsProjectService.CurrentProject.HMIInfo.IP;
            }
        }

        public StationNoType StationNoType
        {
            get { return this.Model.UseVariableAsSlaveDeviceNo ? StationNoType.Variable : StationNoType.Constant; }
            // Any value other than Variable stores false, which reads back as Constant.
            set { this.Model.UseVariableAsSlaveDeviceNo = value == StationNoType.Variable; }
        }

        public HMIProjectInfo CurrentProjectInfo
        {
            get { return _currentProjectInfo; }
        }
    }
}
