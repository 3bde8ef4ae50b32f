/*
 * Tree entry for one Ethernet-connected PLC, labelled from its EthernetPLCInfo. Its context menu
 * offers to replace the PLC through the IoC-resolved IPlcReplaceService, which receives the device
 * found by the info's DeviceId in the current project. While attached, it rebuilds the label on
 * address-related property changes. A double-click opens the Ethernet PLC communication settings.
 */
using System.ComponentModel;
using Torvoto.Core;
using FenviDor.Hmi.Device;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
using Torvoto.Infrastructure;

namespace FenviDor.Project
{
    public class EthernetPLCChildNode : ProjectTreeNode
    {
        public EthernetPLCChildNode(EthernetPLCInfo info)
        {      
            // 添加右键菜单
            ContextMenu.Add(new MenuNode
            {
                Action = ExchangePlc,
                Caption = StringParser.Parse(@"${res:FenviDor.HMI.HMISetting.ChangePLCViewModel.DisplayName}")
            });

            IconKey = "Icon.FenviDor.EthernetPLC";
            EthernetPLCInfo = info;
            UpdateName();
        }

        private void ExchangePlc()
        {
            // The service is resolved before the project check, so resolution happens even when no
            // project is open and nothing is replaced.
            var replaceService = IoC.Resolve<IPlcReplaceService>();
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                // The device is looked up by the DeviceId stored in this node's info, so the
                // replace view opens for the device this node represents.
                var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(EthernetPLCInfo.DeviceId);
                replaceService.OpenPlcReplaceView(device);
            }
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            EthernetPLCInfo.PropertyChanged += info_PropertyChanged;
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            EthernetPLCInfo.PropertyChanged -= info_PropertyChanged;
        }

        private void info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to alias, address source, IP, port and FlexLINK affect the label; all
            // other property changes are ignored.
            if (e.PropertyName == EthernetPLCInfo.HMIAddressSourceProperty.Name
                || e.PropertyName == EthernetPLCInfo.DeviceAliasProperty.Name
                || e.PropertyName == "IPString"
                || e.PropertyName == "PortString"
                || e.PropertyName == "FlexLINKString")
            {
                UpdateName();
            }
        }

        private void UpdateName()
        {
            // The abbreviations of all four address variables are refreshed on each rebuild,
            // before either label format is chosen.
            EthernetPLCInfo.IPAddressInputInfo.Variable.UpdateAbbreviation();
            EthernetPLCInfo.IPPort.Variable.UpdateAbbreviation();
            EthernetPLCInfo.FlexLINKInfo.Variable.UpdateAbbreviation();
            EthernetPLCInfo.FlexLINKPort.Variable.UpdateAbbreviation();

            // 根据 IP 地址来源修改节点显示名称
            if (EthernetPLCInfo.HMIAddressSource == HMIAddressSources.FlexLink)
            {
                // With FlexLink as the address source, the label has two arguments: alias and
                // FlexLINK string. Otherwise it takes alias, IP string and port string.
                Name = string.Format(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.Project.EthernetPLCNameFlexLink}"),
                    EthernetPLCInfo.DeviceAlias,
                    EthernetPLCInfo.FlexLINKString);
            }
            else
            {
                Name = string.Format(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.Project.EthernetPLCName}"),
                    EthernetPLCInfo.DeviceAlias,
                    EthernetPLCInfo.IPString,
                    EthernetPLCInfo.PortString);
            }
        }

        #region 属性

        /// <summary>
        /// 以太网PLC 连接信息
        /// </summary>
        public EthernetPLCInfo EthernetPLCInfo { get; private set; }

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
