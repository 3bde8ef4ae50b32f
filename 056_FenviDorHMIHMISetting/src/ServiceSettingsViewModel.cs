/*
 * View model for a settings screen that shows the Ethernet services and serial-port services of a
 * ServiceInfo model as one flat list of ServiceItemFacade rows. While a view is open, it listens
 * to changes on the model, on its Ethernet collection and on the project info, and rebuilds the
 * list when they fire. Closing the view removes those handlers. Commands add, edit and remove
 * services through confirmation boxes and a NetServiceDetailsViewModel dialog, raising or lowering
 * the project's Drivers count as services are added or removed. Locate turns an index frame into
 * an Ethernet service, selects its row and opens its details dialog.
 */
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.HMIWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FenviDor.Hmi.Device;
using ICSharpCode.Core;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.HMISetting
{
	public class ServiceSettingsViewModel : ScreenBase<ServiceInfo>
	{
		private readonly HMIProjectInfo _projectInfo;
		public const string SerialFileName = @"HMI\System\AddrMap\Serial";
		public const string EthernetFileName = @"HMI\System\AddrMap\Ethernet";
	    
		public ServiceSettingsViewModel(ServiceInfo serviceInfo, HMIProjectInfo projectInfo)
		{
			this._projectInfo = projectInfo;
			Model = serviceInfo;
			DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.DisplayName}");
		}

		protected override void OnModelChanged(ServiceInfo oldValue, ServiceInfo newValue)
		{
			base.OnModelChanged(oldValue, newValue);

            Model.RefreshAddresses();
		}
       
		/// <summary>
		/// Handlers are attached only while a view is open, and OnViewClosed removes the same four.
		/// The first refresh fills ServicesFacade, which stays null until a refresh or an outside
		/// assignment sets it.
		/// </summary>
		protected override void OnViewOpened()
		{
			base.OnViewOpened();

			Model.PropertyChanged += Model_PropertyChanged;
			Model.EthernetServiceInfos.CollectionChanged += EthernetServiceInfos_CollectionChanged;
			Model.EthernetServiceInfos.ChildChanged += EthernetServiceInfos_ChildChanged;
			_projectInfo.PropertyChanged += ProjectInfo_PropertyChanged;
			RefreshServiceList();
		}

		/// <summary>
		/// IsOverDriverLimit is read from the project info, so only a change of Drivers needs to be
		/// passed on. Other property names are ignored.
		/// </summary>
		void ProjectInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Drivers")
				NotifyOfPropertyChange(() => IsOverDriverLimit);
		}

		/// <summary>
		/// Csla raises ChildChanged when a property of an item in the collection changes, so edits
		/// made in the details dialog rebuild the rows.
		/// </summary>
		void EthernetServiceInfos_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
		{
			RefreshServiceList();
		}

		/// <summary>
		/// Removing the handlers stops the model and the project info from calling into this view
		/// model after the view closes. The list is still rebuilt once more.
		/// </summary>
		protected override void OnViewClosed()
		{
			base.OnViewClosed();

			Model.PropertyChanged -= Model_PropertyChanged;
			Model.EthernetServiceInfos.CollectionChanged -= EthernetServiceInfos_CollectionChanged;
			Model.EthernetServiceInfos.ChildChanged -= EthernetServiceInfos_ChildChanged;
			_projectInfo.PropertyChanged -= ProjectInfo_PropertyChanged;
			RefreshServiceList();
		}

		void EthernetServiceInfos_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			RefreshServiceList();
		}

		/// <summary>
		/// When the EthernetServiceInfos property is replaced, the collection handler is attached
		/// to the current collection. Removing it before adding it means the handler is attached to
		/// that collection no more than once.
		/// </summary>
		void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
            if (e.PropertyName == ServiceInfo.EthernetServiceInfosProperty.Name)
            {
                this.RefreshServiceList();
                Model.EthernetServiceInfos.CollectionChanged -= EthernetServiceInfos_CollectionChanged;
                Model.EthernetServiceInfos.CollectionChanged += EthernetServiceInfos_CollectionChanged;
            }

            if (e.PropertyName == "PortServiceInfos")
            {
                RefreshServiceList();
            }
		}

		protected override object CreateView()
		{
			return new ServiceSettingsView();
		}

		/// <summary>
		/// One row of the services list. ActualObject holds an EthernetServiceInfo or a PortInfo,
		/// and the two getters cast it with as, so the getter that does not match returns null.
		/// RefreshServiceList sets only ServiceType and ActualObject. Protocol, Port and
		/// SlaveDevice are left unset there.
		/// </summary>
		public class ServiceItemFacade
		{
			public string Protocol { get; set; }

			public ServiceType ServiceType { get; set; }

			public string Port { get; set; }

			public string SlaveDevice { get; set; }

		    public object ActualObject { get; set; }


		    public EthernetServiceInfo EthernetService
		    {
		        get { return ActualObject as EthernetServiceInfo; }
		    }

		    public PortInfo PortService
		    {
		        get
		        {
		            return ActualObject as PortInfo;
		        }
		    }
		}

		public IList<ServiceItemFacade> ServicesFacade { get; set; }

		public bool IsOverDriverLimit
		{
			get
			{
				return _projectInfo.IsOverDriverLimit;
			}
		}

		/// <summary>
		/// The localized text is the format pattern, and DriverLimit is its only argument, so it
		/// fills placeholder {0}.
		/// </summary>
		public string OverDriverLimitMsg
		{
			get
			{
				return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.HMISetting.OverDriverLimitMsg}"),
					_projectInfo.DriverLimit);
			}
		}

		/// <summary>
		/// Builds a new array on each call, with the Ethernet rows first and the port rows after
		/// them. ServiceItemFacade does not override Equals and every facade is new, so Union drops
		/// no rows. The row objects change on every refresh, which is why callers find their row
		/// again by ActualObject. Because the Ethernet rows come first, Ethernet service i is
		/// always row i, and Locate relies on this.
		/// </summary>
		private void RefreshServiceList()
		{
		    ServicesFacade = Model.EthernetServiceInfos
		                          .Select(x =>
		                                  new ServiceItemFacade
		                                  {
		                                      ServiceType = ServiceType.NetService,                                      
		                                      ActualObject = x
		                                  })
		                          .Union(Model.PortServiceInfos
		                                      .Select(x => new ServiceItemFacade
		                                              {
		                                                  ServiceType = ServiceType.SerialPortService,                                                  
		                                                  ActualObject = x
		                                              }))
		                          .ToArray();

			NotifyOfPropertyChange(() => ServicesFacade);
			NotifyOfPropertyChange(() => IsOverDriverLimit);
		}
		/// <summary>
		/// Returns true when any Ethernet service is flagged as OPC UA. An empty collection gives
		/// false. New and edited services receive this flag.
		/// </summary>
		public bool IsExistOPCUAService
		{
			get
			{
				return Model.EthernetServiceInfos.Any(x => x.IsOPCUAService);
			}
		}

		ServiceItemFacade selectedService;

		public ServiceItemFacade SelectedService
		{
			get
			{
				return selectedService;
			}
			set
			{
				selectedService = value;
				// Raises the notification on every assignment, even when the value is unchanged.
				NotifyOfPropertyChange(() => SelectedService);
			}
		}

		ICommand addNetServiceCommand;
		public ICommand AddNetServiceCommand
		{
			// The command is created on first access and then reused. Its CanExecute reads
			// CanAddNetService. The remove and edit commands are enabled only while a row is
			// selected.
			get { return addNetServiceCommand ?? (addNetServiceCommand = new DelegateCommand(AddNetService, () => CanAddNetService)); }
		}
		ICommand removeServiceCommand;
		public ICommand RemoveServiceCommand
		{
			get { return removeServiceCommand ?? (removeServiceCommand = new DelegateCommand(() => RemoveService(SelectedService), () => SelectedService != null)); }
		}
		ICommand editServiceCommand;
		public ICommand EditServiceCommand
		{
			get { return editServiceCommand ?? (editServiceCommand = new DelegateCommand(() => EditService(SelectedService), () => SelectedService != null)); }
		}

		/// <summary>
		/// Ethernet rows open the details dialog. Afterwards, the selection is pointed at the row
		/// holding the same ActualObject, because refreshes during the dialog replace the row
		/// objects. Port rows instead ask Parent to switch to that port's COM tab, so Parent must
		/// implement ICommunicationSettingsConductor, or the cast throws.
		/// </summary>
		void EditService(ServiceItemFacade serviceItemFacade)
		{
			if (serviceItemFacade.EthernetService != null)
			{
				EditNetService(serviceItemFacade.EthernetService);
				SelectedService = ServicesFacade.FirstOrDefault(x => serviceItemFacade.ActualObject == x.ActualObject);
			}
		    else if (serviceItemFacade.PortService != null)
		    {
                ((ICommunicationSettingsConductor)this.Parent).SelectComTab(serviceItemFacade.PortService.PortID);
		    }
		}

		/// <summary>
		/// Returns true only when the user answers Yes, and each confirmed removal lowers Drivers
		/// by one. After an Ethernet row is removed, the row now at the same index is selected, or
		/// the one before it. For example, removing index 2 of 3 rows leaves 2 rows,
		/// ElementAtOrDefault(2) is null, and index 1 is selected. Removing the only row selects
		/// null.
		/// </summary>
		bool RemoveService(ServiceItemFacade serviceEth)
		{
			if (serviceEth.EthernetService != null)
			{
				if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AreYouSureToRemoveItem}") , 
                                        StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"), 
                                        MessageBoxButton.YesNo, 
                                        MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
				{
					// The index is taken from the array as it was before the removal and the
					// refresh.
					int index = ServicesFacade.IndexOf(serviceEth);
					Model.EthernetServiceInfos.Remove(serviceEth.EthernetService);
					RefreshServiceList();
					SelectedService = ServicesFacade.ElementAtOrDefault(index) ?? (index > 0 ? ServicesFacade.ElementAtOrDefault(index - 1) : null);
					_projectInfo.Drivers--;
					NotifyOfPropertyChange(() => IsOverDriverLimit);
					
					return true;
				}
			}
            else
            {
                // Any row that is not Ethernet is treated as a port. The port is not removed from
                // a collection; instead, ChangeMode marks it unused.
                var port = serviceEth.PortService;
                if (MessageService.Show(string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveComPortServiceConfirmation}"), port.PortName, port.PLCName), 
                                        StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"),
                                        MessageBoxButton.YesNo,
                                        MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    port.ChangeMode(null, null, isUsed: false, mode: null);
					_projectInfo.Drivers--;
					NotifyOfPropertyChange(() => IsOverDriverLimit);
					return true;
				}
			}
		    return false;
		}

        public bool CanAddNetService
        {
	        get
	        {
	            
	            // Requires Model.Parent to be an HMIProjectInfo, or the cast throws. Adding is
	            // allowed only when its HMIConfig reports Ethernet.
	            return ((HMIProjectInfo) Model.Parent).HMIConfig.HasEthernet;
	        }
        }

        void AddNetService()
        {
			// The new service is given the current OPC UA flag and, when a project context exists,
			// the IP of the local device, as starting values for the dialog.
			var newEth = EthernetServiceInfo.CreateAsChild();
			newEth.IsExistOPCUAService = IsExistOPCUAService;
		    newEth.IsEdit = false;
            var project = Model.ProjectContext;
            if (project != null)
            {
                newEth.IP = project.Services.DeviceService.GetLocalDevice().IP;
            }
		    var manger = IoC.Get<IWindowManager>();
			var vm = new NetServiceDetailsViewModel(newEth, this._projectInfo);
            
		    // The new service is added before the dialog opens; on cancel it is removed from the
		    // collection again and the list is refreshed, and the driver count is raised only when
		    // the dialog returns true.
		    Model.EthernetServiceInfos.Add(newEth);

		    // ShowDialog returns bool?, and only true counts as accepted. Both false and null take
		    // the removal path.
		    if (manger.ShowDialog(vm, null, ViewSettingsProvider.GetWindowSettings("NetServiceDetailsView")) == true)
		    {
		        RefreshServiceList();
		        // The list is rebuilt first so that the new service has a row that can be
		        // selected.
		        SelectedService = ServicesFacade.FirstOrDefault(x => x.ActualObject == newEth);
		        _projectInfo.Drivers++;
		        NotifyOfPropertyChange(()=>IsOverDriverLimit);
		    }
            else
            {
                Model.EthernetServiceInfos.Remove(newEth);
                RefreshServiceList();
            }
		}

		/// <summary>
		/// The dialog's result is ignored, and changes reach the list through the collection's
		/// change events. A service that is not OPC UA adds nothing to IsExistOPCUAService, so for
		/// it the flag reflects only the other services.
		/// </summary>
		void EditNetService(EthernetServiceInfo ethernetService)
		{
			var manger = IoC.Get<IWindowManager>();
			if (!ethernetService.IsOPCUAService)
			{
				ethernetService.IsExistOPCUAService = IsExistOPCUAService;

			}
			ethernetService.IsEdit = true;
			var vm = new NetServiceDetailsViewModel(ethernetService, this._projectInfo);
			manger.ShowDialog(vm, null, ViewSettingsProvider.GetWindowSettings("NetServiceDetailsView"));
		}

		public string HelpContextKey
		{
			get { return "NetService"; }
		}

		#region Locate

		/// <summary>
		/// Without a frame, the base locate runs. Otherwise, an identity frame is discarded and an
		/// index frame picks the Ethernet service, and an index of Count or more throws. Because
		/// the Ethernet rows come first, index 1 selects the second Ethernet row even when port
		/// rows exist. The modal dialog is queued through MessageLoop rather than shown inline,
		/// because ShowDialog blocks until it closes. The returned task is the dialog view model's
		/// own Locate over the remaining frames.
		/// </summary>
		public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			if (!locatingContext.HasFrame)
				return base.Locate(locatingContext, token, errorCallback);
			locatingContext.Dequeue<IdentityLocationFrame>();
			var frame = locatingContext.Dequeue<IndexLocationFrame>();
			var col = Model.EthernetServiceInfos;
			if (frame.Index >= col.Count)
				throw new System.InvalidOperationException("can not find the action.");
			var svc = col[frame.Index];

			RefreshServiceList();
			this.SelectedService = ServicesFacade[frame.Index];

			var svcFacade = svc;
		    var service = svcFacade;
		    var vm = new NetServiceDetailsViewModel(service, _projectInfo);
			if (svcFacade != null)
			{
				MessageLoop.InvokeAsyncAndForget(() => Show(vm));
			}
			return vm.Locate(locatingContext, token, errorCallback);
		}

		public void Show(NetServiceDetailsViewModel model)
		{
            // Opens the modal details dialog with the window settings stored for
            // NetServiceDetailsView.
            IoC.Get<IWindowManager>().ShowDialog(model, null, ViewSettingsProvider.GetWindowSettings("NetServiceDetailsView"));
		}

		#endregion
	}
}
