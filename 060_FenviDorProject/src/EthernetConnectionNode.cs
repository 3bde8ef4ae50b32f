/*
 * Ethernet branch of the communication tree, wrapping an EthernetConnectionInfo. BuildNodes
 * creates three child groups from the info's HMI, PLC and internet-PLC collections and builds each
 * group's own children before attaching it. The collection properties then read these typed
 * children back.
 */
using System.Collections.Generic;
using Torvoto.Core;
using FenviDor.HMIWizard;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class EthernetConnectionNode : ProjectTreeNode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EthernetConnectionNode(EthernetConnectionInfo info)
        {
            IconKey = "Icon.FenviDor.EthernetConnection";
            EthernetConnectionInfo = info;
            Name = StringParser.Parse(@"${res:FenviDor.Project.EthernetConnectionName}");
        }

        #region 属性

        public EthernetConnectionInfo EthernetConnectionInfo { get; private set; }

        /// <summary>
        /// 以太网 HMI 节点集合
        /// </summary>
        public IEnumerable<EthernetHMINode> EthernetHMINodes
        {
            // Each property filters the current children by type, so it reflects what BuildNodes
            // attached rather than the info collections themselves.
            get { return this.Children<EthernetHMINode>(); }
        }

        /// <summary>
        /// 以太网 PLC 节点集合
        /// </summary>
        public IEnumerable<EthernetPLCNode> EthernetPLCNodes
        {
            get { return this.Children<EthernetPLCNode>(); }
        }

        /// <summary>
        /// 互联网 PLC 节点集合
        /// </summary>
        public IEnumerable<InternetPLCNode> InternetPLCNodes
        {
            get { return this.Children<InternetPLCNode>(); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Groups are added without clearing, so each call appends another set of three, attached
        /// in the order HMI, PLC, internet PLC.
        /// </summary>
        public void BuildNodes()
        {
            var ethernetHMINode = new EthernetHMINode(EthernetConnectionInfo.EthernetHMIInfos);
            ethernetHMINode.BuildNodes();
            AddChild(ethernetHMINode);

            var ethernetPLCNode = new EthernetPLCNode(EthernetConnectionInfo.EthernetPLCInfos);
            ethernetPLCNode.BuildNodes();
            AddChild(ethernetPLCNode);

            var internetPLCNode = new InternetPLCNode(EthernetConnectionInfo.InternetPLCInfos);
            internetPLCNode.BuildNodes();
            AddChild(internetPLCNode);
        }

        #endregion
    }
}
