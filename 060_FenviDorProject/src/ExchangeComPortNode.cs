/*
 * Tree entry named by a localized swap-ports resource. It keeps the PortCollection it was given
 * and, on double-click, invokes "HMI.OpenExchangeComPortView" after the base handling.
 */
using Torvoto.Core;
using ICSharpCode.Core;
using FenviDor.HMIWizard;

namespace FenviDor.Project
{
    public class ExchangeComPortNode : ProjectTreeNode
    {
        private PortCollection ports;

        public ExchangeComPortNode(PortCollection info)
        {
            IconKey = "Icon.FenviDor.ExchangeComPort";
            ports = info;
            Name = StringParser.Parse(@"${res:FenviDor.Project.SwapComPorts}");
        }

        public PortInfo PortInfo { get; private set; }

        public override void DoubleClick()
        {
            base.DoubleClick();

            AppService.Invoke("HMI.OpenExchangeComPortView");
        }
    }
}
