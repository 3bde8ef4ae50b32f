/*
 * Group node holding one EthernetPLCChildNode per entry of an EthernetPLCCollection, which it
 * exposes through the info property. While the node is attached to a parent, any change to the
 * collection triggers a full rebuild. A double-click opens the Ethernet PLC communication
 * settings.
 */
using System.Collections.Specialized;
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;

namespace FenviDor.Project
{
    public class EthernetPLCNode : ProjectTreeNode
    {
        public EthernetPLCNode(EthernetPLCCollection info)
        {
            IconKey = "Icon.FenviDor.EthernetPLC";

            this.info = info;
            Name = StringParser.Parse(@"${res:FenviDor.Project.EthernetPLCNode.Name}");
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            info.CollectionChanged += info_CollectionChanged;
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            info.CollectionChanged -= info_CollectionChanged;
        }

        private void info_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildNodes();
        }

        public void BuildNodes()
        {
            // Rebuilding from scratch keeps the children equal to the collection's current
            // contents and order. Each rebuild replaces every child node with a new one, so no
            // per-child state is carried over.
            ClearChildren();
            foreach (var ethernetPLCInfo in info)
            {
                AddChild(new EthernetPLCChildNode(ethernetPLCInfo));
            }
        }

        #region 属性

        public EthernetPLCCollection info { get; private set; }

        #endregion

        #region 重写方法

        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.EthernetPLC);
        }

        #endregion
    }
}
