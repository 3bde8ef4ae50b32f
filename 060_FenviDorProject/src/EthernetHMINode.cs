/*
 * Group node listing every Ethernet HMI of the project, with one EthernetHMIChildNode per entry of
 * the EthernetHMICollection. While attached, it rebuilds its children whenever the collection
 * reports a change. A double-click opens the Ethernet HMI communication settings.
 */
using System.Collections.Specialized;
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;

namespace FenviDor.Project
{
    public class EthernetHMINode : ProjectTreeNode
    {
        #region 构造函数

        public EthernetHMINode(EthernetHMICollection info)
        {
            IconKey = "Icon.FenviDor.EthernetHMI";

            EthernetHMIs = info;
            Name = StringParser.Parse(@"${res:FenviDor.Project.EthernetHMINode.Name}");
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            EthernetHMIs.CollectionChanged += info_CollectionChanged;
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            EthernetHMIs.CollectionChanged -= info_CollectionChanged;
        }

        /// <summary>
        /// Any collection change, whether an add, a remove or a reset, triggers a full rebuild
        /// instead of an incremental update.
        /// </summary>
        private void info_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildNodes();
        }

        #endregion

        #region 属性

        public EthernetHMICollection EthernetHMIs { get; private set; }

        #endregion

        #region 方法

        public void BuildNodes()
        {
            // Clearing first keeps the child list equal to the collection, in the collection's
            // order, each time this runs.
            ClearChildren();
            foreach (var ethernetHMIInfo in EthernetHMIs)
            {
                AddChild(new EthernetHMIChildNode(ethernetHMIInfo));
            }
        }

        #endregion

        #region 重写方法

        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.EthernetHMI);
        }

        #endregion
    }
}
