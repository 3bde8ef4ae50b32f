/*
 * A tree leaf for one Ethernet service whose caption follows its EthernetServiceInfo. The node
 * listens for property changes only between OnAttached and OnDetached and rebuilds its name on
 * each change.
 */
using System.ComponentModel;
using Torvoto.Core;
using FenviDor.HMIWizard;

namespace FenviDor.Project
{
	public class RemoteServiceChildNode : ProjectTreeNode
	{
        public RemoteServiceChildNode(EthernetServiceInfo info)
        {
            this.info = info;

            UpdateName();
        }

        public override void OnAttached(IParent parent)
        {
            info.PropertyChanged += ServiceInfo_PropertyChanged;
        }

        public override void OnDetached(IParent parent)
        {
            info.PropertyChanged -= ServiceInfo_PropertyChanged;
        }

        private void ServiceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateName();
        }

        private void UpdateName()
        {
            // The resource is filled with an empty first argument, the PLC name and the port.
            Name = string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.RemoteServiceLeafNode}"), "", info.PLCName, info.Port);
        }

        public EthernetServiceInfo info { get; private set; }
	}
}
