/*
 * Tree entry for one Ethernet-connected HMI, labelled from its EthernetHMIInfo. While attached to
 * a parent it listens for property changes and rebuilds the label only for the address source,
 * alias, IP, port and FlexLINK fields. A double-click opens the Ethernet HMI communication
 * settings.
 */
using System.ComponentModel;
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.Hmi.Device;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;

namespace FenviDor.Project
{
    public class EthernetHMIChildNode : ProjectTreeNode
    {
        public EthernetHMIChildNode(EthernetHMIInfo info)
        {
            IconKey = "Icon.FenviDor.EthernetHMI";
            EthernetHMIInfo = info;
            UpdateName();
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDetached ties the handler to the node's time in
        /// the tree, so a detached node is no longer updated through the info's event.
        /// </summary>
        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            EthernetHMIInfo.PropertyChanged += info_PropertyChanged;
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            EthernetHMIInfo.PropertyChanged -= info_PropertyChanged;
        }

        private void info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, so unrelated edits neither refresh the
            // abbreviations nor rebuild the name.
            if (e.PropertyName == EthernetHMIInfo.HMIAddressSourceProperty.Name
                || e.PropertyName == EthernetHMIInfo.DeviceAliasProperty.Name
                || e.PropertyName == "IPString"
                || e.PropertyName == "PortString"
                || e.PropertyName == "FlexLINKString")
            {
                UpdateName();
            }
        }

        private void UpdateName()
        {
            // On every rebuild, all four address variables refresh their abbreviations before the
            // name is formatted, whichever address source is set.
            EthernetHMIInfo.IPAddressInputInfo.Variable.UpdateAbbreviation();
            EthernetHMIInfo.IPPort.Variable.UpdateAbbreviation();
            EthernetHMIInfo.FlexLINKInfo.Variable.UpdateAbbreviation();
            EthernetHMIInfo.FlexLINKPort.Variable.UpdateAbbreviation();

            // 根据 IP 地址来源修改节点显示名称
            if (EthernetHMIInfo.HMIAddressSource == HMIAddressSources.FlexLink)
            {
                // With FlexLink as the address source, the label gets two arguments: alias and
                // FlexLINK string. Any other source passes three: alias, IPString and PortString
                // as arguments 0, 1 and 2.
                Name = string.Format(StringParser.Parse(@"${res:FenviDor.Project.EthernetHMINameFlexLink}"),
                    EthernetHMIInfo.DeviceAlias,
                    EthernetHMIInfo.FlexLINKString);
            }
            else
            {
                Name = string.Format(StringParser.Parse(@"${res:FenviDor.Project.EthernetHMIName}"),
                    EthernetHMIInfo.DeviceAlias,
                    EthernetHMIInfo.IPString,
                    EthernetHMIInfo.PortString);
            }
        }

        #region 属性

        /// <summary>
        /// 以太网 HMI 连接信息
        /// </summary>
        public EthernetHMIInfo EthernetHMIInfo { get; private set; }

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
