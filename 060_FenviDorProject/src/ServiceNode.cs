/*
 * The service branch of the communication tree. Its children are rebuilt from a ServiceInfo
 * whenever the Ethernet service collection changes or the PortServiceInfos property is reported
 * changed. These subscriptions are held only while the node is attached. Ports come first, then
 * Ethernet services, and a double-click opens the remote service settings page.
 */
using System.Collections.Specialized;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    using System.Linq;
    using System.ComponentModel;

    public class ServiceNode : ProjectTreeNode
    {
        public ServiceNode(ServiceInfo info)
        {
            IconKey = "Icon.FenviDor.Service";
            ServiceInfo = info;
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.ServiceNode}");
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);

            ServiceInfo.EthernetServiceInfos.CollectionChanged += EthernetServiceInfos_CollectionChanged;
            ServiceInfo.PropertyChanged += ServiceInfo_PropertyChanged;
        }

        void ServiceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change reported for PortServiceInfos triggers a rebuild; other property
            // changes leave the children as they are.
            if (e.PropertyName == "PortServiceInfos")
            {
                BuildNodes();
            }
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            ServiceInfo.EthernetServiceInfos.CollectionChanged -= EthernetServiceInfos_CollectionChanged;
            ServiceInfo.PropertyChanged -= ServiceInfo_PropertyChanged;
        }

        void EthernetServiceInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildNodes();
        }

        public ServiceInfo ServiceInfo { get; private set; }

        public void BuildNodes()
        {
            // Rebuilding starts from an empty child list, so every call recreates all PortNode and
            // EthernetServiceNode children. It needs a current project whose HMI ID is found in
            // HMIConfigCollection, or it fails.
            ClearChildren();

            var currentConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == FsProjectService.CurrentProject.HMIInfo.ID);
            if (currentConfig == null)
                throw new DeviceConfigurationMissingException("Hmi not found.");

            foreach (var info in ServiceInfo.PortServiceInfos)
            {
                if (currentConfig.Ports.Any(t => t.ID == info.PortID))
                {
                    AddChild(new PortNode(info));
                }
                else
                {
                    // A port that the current HMI configuration does not define gets no node and
                    // is marked unused. With configured ports 1 and 2, a service entry for port 3
                    // is only flagged.
                    info.IsUsed = false;
                }
            }

            foreach (var info in ServiceInfo.EthernetServiceInfos)
            {
                AddChild(new EthernetServiceNode(info));
            }
        }

        public override void DoubleClick()
        {
            base.DoubleClick();
            AppService.Invoke("HMI.OpenCommunicationSetting",CommunicationSettingType.RemoteService);
        }
    }
}
