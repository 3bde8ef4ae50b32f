/*
 * Root of the communication branch of the project tree, built from an HMIProjectInfo. BuildNodes
 * creates the child nodes for the local connection, the optional Ethernet connection, the remote
 * service, the printer and the keyboard. For the children that have their own children, it calls
 * BuildNodes on them before attaching them. The typed properties find these children again by
 * looking up the first child of each type.
 */
using Torvoto.Core;
using FenviDor.HMIWizard;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class CommunicationNode : ProjectTreeNode
    {
        #region 属性

        public HMIProjectInfo HMIProjectInfo { private get; set; }

        /// <summary>
        /// HMI 直连信息
        /// </summary>
        public LocalConnectionNode LocalConnectionNode
        {
            get { return this.FirstChild<LocalConnectionNode>(); }
        }

        /// <summary>
        /// 以太网信息
        /// </summary>
        public EthernetConnectionNode EthernetConnectionNode
        {
            get { return this.FirstChild<EthernetConnectionNode>(); }
        }

        /// <summary>
        /// 远程服务信息
        /// </summary>
        public ServiceNode ServiceNode
        {
            get { return this.FirstChild<ServiceNode>(); }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CommunicationNode(HMIProjectInfo info)
        {
            IconKey = "Icon.FenviDor.Communication";
            HMIProjectInfo = info;
            UpdateName();
        }

        #region 方法

        /// <summary>
        /// Children are added without clearing any that already exist, so each call appends a full
        /// new set.
        /// </summary>
        public void BuildNodes()
        {
            // The Ethernet branch is added only when the HMI config exists and reports
            // HasEthernet; a missing config is treated as having no Ethernet instead of causing a
            // failure.
            var hasEthernet = false;

            if (HMIProjectInfo.HMIConfig != null)
            {
                hasEthernet = HMIProjectInfo.HMIConfig.HasEthernet;
            }

            var localConnectionNode = new LocalConnectionNode(HMIProjectInfo.LocalConnectionInfo);
            localConnectionNode.BuildNodes();
            AddChild(localConnectionNode);

            if (hasEthernet)
            {
                var etherNetConnectionNode = new EthernetConnectionNode(HMIProjectInfo.EthernetConnectionInfo);
                etherNetConnectionNode.BuildNodes();
                AddChild(etherNetConnectionNode);
            }

            var serviceNode = new ServiceNode(HMIProjectInfo.ServiceInfo);
            serviceNode.BuildNodes();
            AddChild(serviceNode);

            var printerNode = new PrinterNode();
            AddChild(printerNode);

            var keyboardNode = new KeyboardNode();
            AddChild(keyboardNode);
        }

        public override void UpdateName()
        {
            Name = StringParser.Parse(@"${res:FenviDor.Project.CommunicationName}");
        }

        #endregion
    }
}
