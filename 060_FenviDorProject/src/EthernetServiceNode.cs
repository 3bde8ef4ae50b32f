/*
 * Tree entry for an Ethernet service. Its label is computed from the EthernetServiceInfo's port
 * and PLC name each time Name is read. While attached, it turns any change on the info into a Name
 * change notification, and a double-click opens the UART communication settings.
 */
using System.ComponentModel;
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.HMI.HMISetting;
using FenviDor.HMIWizard;

namespace FenviDor.Project
{
    public class EthernetServiceNode : ProjectTreeNode
    {
        public EthernetServiceNode(EthernetServiceInfo info)
        {
            IconKey = "Icon.FenviDor.EthernetHMI";
            EthernetServiceInfo = info;
        }

        public override string Name
        {
            get { return string.Format(StringParser.Parse(@"${res:FenviDor.Project.EthernetServiceName}"), EthernetServiceInfo.Port, EthernetServiceInfo.PLCName); }
            // The setter discards assignments, so the label can only come from the info, with the
            // port passed as argument 0 and the PLC name as argument 1 of the EthernetServiceName
            // format.
            set { }
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            EthernetServiceInfo.PropertyChanged += EthernetServiceInfo_PropertyChanged;
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            EthernetServiceInfo.PropertyChanged -= EthernetServiceInfo_PropertyChanged;
        }

        private void EthernetServiceInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Name");
        }

        #region 属性

        public EthernetServiceInfo EthernetServiceInfo { get; private set; }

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
