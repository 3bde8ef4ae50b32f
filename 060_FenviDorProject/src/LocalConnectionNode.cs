/*
 * Tree branch for the local connection ports. BuildNodes looks up the current project's HMI model
 * in HMIConfigCollection. It shows a PortNode for each port info whose PortID that model supports,
 * and ends with an entry for switching ports. While attached, any change to the ports collection
 * triggers a full rebuild. A context menu entry opens the port exchange view through the
 * application service.
 */
namespace FenviDor.Project
{
	using System;
	using System.Collections.Specialized;
	using System.Linq;
	using ICSharpCode.Core;
	using Torvoto;
	using Torvoto.Core;
	using FenviDor.HMI.HMISetting;
	using FenviDor.HMIWizard;
	using FenviDor.Services.Fs;
	using StringParser = FenviDor.Services.Fs.StringParser;
	using FenviDor.Hmi.Device;
	using FenviDor.HMIWizard.Configurations;

    public class LocalConnectionNode : ProjectTreeNode
    {
		public LocalConnectionNode(LocalConnectionInfo info)
		{
            ContextMenu.Add(new MenuNode()
            {
                Action = ExchangePort,
                Caption = FenviDor.Services.Fs.StringParser.Parse("${res:HMI_ProjectPad_SwitchPort}")
            });
            IconKey = "Icon.FenviDor.LocalConnection";
			LocalConnectionInfo = info;
			Name = StringParser.Parse("${res:FenviDor.Project.LocalConnectionName}");
		}

	    private void ExchangePort()
	    {
	        AppService.Invoke("HMI.OpenExchangeComPortView");
	    }

	    public LocalConnectionInfo LocalConnectionInfo { get; }

		public System.Collections.Generic.IEnumerable<PortNode> PortNodes => this.Children<PortNode>();

		public void BuildNodes()
		{
            ClearChildren();

            // Matched by the HMI ID of the current project, not by anything in this node's own
            // info.
            var hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == FsProjectService.CurrentProject.HMIInfo.ID);

            if (hmiConfig == null)
            {
                // An HMI ID unknown to the configuration collection stops the rebuild here, after
                // the children have already been cleared.
                throw new DeviceConfigurationMissingException("Hmi not found.");
            }

            foreach (var info in LocalConnectionInfo.PortInfos)
            {
		        // For example, if the model supports ports A and B and the infos list A and C, A
		        // gets a node and C is marked unused.
		        if (hmiConfig.Ports.Any(t => t.ID == info.PortID))
		        {
		            AddChild(new PortNode(info));
		        }
		        else
		        {
		            // Building the tree also writes to the port info, setting IsUsed to false for
		            // ports the model lacks.
		            info.IsUsed = false;
		        }
		    }
			// Added last, after all port nodes, and given the ports collection itself.
			AddChild(new ExchangeComPortNode(LocalConnectionInfo.Ports));
		}

		public override void OnAttached(IParent parent)
		{
			base.OnAttached(parent);
			LocalConnectionInfo.Ports.CollectionChanged += Ports_CollectionChanged;
		}

		public override void OnDetached(IParent parent)
		{
			base.OnDetached(parent);
			LocalConnectionInfo.Ports.CollectionChanged -= Ports_CollectionChanged;
		}


		private void PortsOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs childChangedEventArgs)
		{
			BuildNodes();
		}

		private void Ports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			BuildNodes();
		}
    }
}
