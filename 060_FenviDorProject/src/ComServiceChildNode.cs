/*
 * Represents one serial port of the project in the tree and keeps its label in step with the
 * port's settings. The label is built at construction and rebuilt on every property change of the
 * PortInfo while the node is attached to a parent. A double-click opens the communication settings
 * with the UART setting type.
 */
using System.ComponentModel;
using Torvoto.Core;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    public class ComServiceChildNode : ProjectTreeNode
    {
        public ComServiceChildNode(PortInfo info)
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
            // A used port shows its port name, device alias and PLC name through the PortName
            // format; an unused port shows only its port name through the PortUnuseName format.
            if (info.IsUsed)
            {
                Name = string.Format(StringParser.Parse(@"${res:FenviDor.Project.PortName}"), info.PortName,info.DeviceAlias,info.PLCName);
            }
            else
            {
                Name = string.Format(StringParser.Parse(@"${res:FenviDor.Project.PortUnuseName}"), info.PortName);
            }
        }

        #region 属性

        public PortInfo info { get; private set; }

        #endregion

        #region 重写方法

        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.UART);
        }

        #endregion
    }
}
