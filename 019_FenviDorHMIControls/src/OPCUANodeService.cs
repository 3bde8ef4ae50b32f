/*
 * Opens a new OPCUANodeTreeViewModel as a modal dialog with the default dialog settings each time
 * OpenOPCUANodeManager is called.
 */
using Caliburn.Micro;
using FenviDor.View;

namespace FenviDor.HMI.Controls
{
    public class OPCUANodeService : FenviDor.Hmi.OPCUA.IOPCUANodeService
    {
        #region IOPCUANodeService Members

        public void OpenOPCUANodeManager()
        {
            OPCUANodeTreeViewModel vm = new OPCUANodeTreeViewModel();

            IoC.Get<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        #endregion IOPCUANodeService Members
    }
}
