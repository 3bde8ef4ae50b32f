/*
 * Tree entry for one Ethernet PLC connection. Its label combines the device alias, IP and port.
 * The label is rebuilt when the info raises a change for one of those three properties while the
 * node is attached. A context menu entry opens the PLC replacement view for the device, and a
 * double click opens the communication settings on the IP page.
 */
namespace FenviDor.Project
{
	using System.ComponentModel;
	using ICSharpCode.Core;
	using Torvoto;
	using Torvoto.Core;
	using Torvoto.Infrastructure;
	using FenviDor.Hmi.Services;
	using FenviDor.HMI.HMISetting;
	using FenviDor.HMIWizard;
	using FenviDor.Services.Fs;
	using StringParser = FenviDor.Services.Fs.StringParser;

	public class InternetPLCChildNode : ProjectTreeNode
	{
		public InternetPLCChildNode(InternetPLCInfo info)
		{
            ContextMenu.Add(new MenuNode()
            {
                Action = ExchangePlc,
                Caption = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.HMISetting.ChangePLCViewModel.DisplayName}")
            });
            IconKey = "Icon.FenviDor.InternetPLC";
			this.info = info;
			UpdateName();
		}

	    private void ExchangePlc()
	    {
	        // Resolved before the project check, so the service is looked up even when no project
	        // is open.
	        var plcReplaceService = IoC.Resolve<IPlcReplaceService>();
	        if (HmiServices.ProjectService.CurrentProject != null)
	        {
	            // Nothing opens without a current project or when PLCID is null; the device itself
	            // is looked up by DeviceId.
	            if (info.PLCID != null)
	            {
	                var device =
	                    HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(info.DeviceId);
	                plcReplaceService.OpenPlcReplaceView(device);
	            }
	        }
	    }


	    public override void OnAttached(IParent parent)
		{
			base.OnAttached(parent);
			info.PropertyChanged += info_PropertyChanged;
		}

		public override void OnDetached(IParent parent)
		{
			base.OnDetached(parent);
			info.PropertyChanged -= info_PropertyChanged;
		}

		void info_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only these three property names affect the label; other property changes are
			// ignored.
			if (e.PropertyName == EthernetPLCInfo.DeviceAliasProperty.Name || e.PropertyName == "IPString" || e.PropertyName == "PortString")
				UpdateName();
		}

		void UpdateName()
		{
            // The IP and port variable abbreviations are refreshed before the label text is
            // formatted.
            info.IPAddressInputInfo.Variable.UpdateAbbreviation();
            info.IPPort.Variable.UpdateAbbreviation();
			this.Name = string.Format(StringParser.Parse("${res:FenviDor.Project.InternetPLCName}"),
				info.DeviceAlias, info.IPString, info.PortString);
		
		}
		/// <summary>
		/// Assigned once in the constructor; the change handler is attached to this instance.
		/// </summary>
		public InternetPLCInfo info { get; private set; }
		public override void DoubleClick()
        {
		    base.DoubleClick();
            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.IP);
        }
	}
}
