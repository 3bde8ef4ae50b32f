/*
 * Shows one communication port in the project tree and keeps its caption and context menu in step
 * with the PortInfo it wraps. The node listens to PortInfo changes only while attached. It renames
 * itself on every change and rebuilds the menu when IsUsed or Mode changes. The menu entries open
 * the port-switch view or the PLC replacement view, and a double-click opens the communication
 * settings page named after the port.
 */
using System;
using System.ComponentModel;
using Torvoto.Core;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;
using Torvoto.Infrastructure;
using FenviDor.Project;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Project
{
    public class PortNode : ProjectTreeNode
    {
        public PortNode(PortInfo info)
        {
            ContextMenu.Add(new MenuNode(){Action = ExchangePort, Caption = StringParser.Parse("${res:HMI_ProjectPad_SwitchPort}")});
            // The change-PLC entry sits at index 1 and exists only for a used port in master mode;
            // RefreshContextMenu keeps that rule later on.
            if (info.IsUsed && info.Mode == ModeType.Master)
            ContextMenu.Add(new MenuNode() { Action = ExchangePlc, Caption = StringParser.Parse("${res:FenviDor.HMI.HMISetting.ChangePLCViewModel.DisplayName}") });
            IconKey = "Icon.FenviDor.COM";
            PortInfo = info;

            UpdateName();
        }

        private void ExchangePlc()
        {
            var replaceService = IoC.Resolve<IPlcReplaceService>();
            // Nothing opens unless the port is still used in master mode and an HMI project is
            // loaded; the device is looked up by the port's DeviceId.
            if (PortInfo.IsUsed && PortInfo.Mode == ModeType.Master && HmiServices.ProjectService.CurrentProject != null)
            {
                var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(PortInfo.DeviceId);
                replaceService.OpenPlcReplaceView(device);
            }

        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);

            PortInfo.PropertyChanged += PortInfo_PropertyChanged;
        }

        private void PortInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateName();
            if (e.PropertyName == PortInfo.IsUsedProperty.Name || e.PropertyName == PortInfo.ModeProperty.Name)
            {
                RefreshContextMenu();
            }
        }

        private void RefreshContextMenu()
        {
            // Example: a used master port with only the switch entry gets the change-PLC entry
            // added, and one that already has two entries is left alone. Any other port with two
            // or more entries loses the entry at index 1.
            if (PortInfo.IsUsed && PortInfo.Mode == ModeType.Master && ContextMenu.Count < 2)
            {
                ContextMenu.Add(new MenuNode() { Action = ExchangePlc, Caption = StringParser.Parse("${res:FenviDor.HMI.HMISetting.ChangePLCViewModel.DisplayName}") });
            }
            else if (PortInfo.IsUsed && PortInfo.Mode == ModeType.Master && ContextMenu.Count == 2)
            {
                
            }
            else
            {
                if (ContextMenu.Count > 1)
                {
                    ContextMenu.Remove(ContextMenu[1]);
                }  
            }
            
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);

            PortInfo.PropertyChanged -= PortInfo_PropertyChanged;
        }

        private void UpdateName()
        {
            // Used ports fill the PortName resource with the port name, device alias and PLC name
            // as arguments 0 to 2; unused ports pass only the port name.
            Name = PortInfo.IsUsed
                       ? string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.PortName}"), PortInfo.PortName,
                                       PortInfo.DeviceAlias, PortInfo.PLCName)
                       : string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.PortUnuseName}"), PortInfo.PortName);
        }

        public PortInfo PortInfo { get; private set; }

        private void ExchangePort()
        {
            AppService.Invoke("HMI.OpenExchangeComPortView");
        }

        public override void DoubleClick()
        {
            base.DoubleClick();

            // Parsing ignores case, and a PortName that matches no CommunicationSettingType member
            // makes Enum.Parse throw.
            var portname = (CommunicationSettingType)Enum.Parse(typeof(CommunicationSettingType), PortInfo.PortName, true);

            AppService.Invoke("HMI.OpenCommunicationSetting", portname);
        }
    }
}
