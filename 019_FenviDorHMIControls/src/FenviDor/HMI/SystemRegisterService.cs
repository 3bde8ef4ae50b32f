/*
 * Registered service that shows the system-register dialog for the given address width. It returns
 * the resulting SystemRegisterInfo, or null when the dialog ends with any result other than true.
 */
using Torvoto.Core;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Address;
using FenviDor.HMI.Controls;
using Caliburn.Micro;

namespace FenviDor.HMI
{
    class SystemRegisterService
    {
      
        [Service("HMI.GetSystemRegister")]
        public static SystemRegisterInfo GetSystemRegister(AddressType addressWidth)
        {

            var vm = new SystemRegisterViewModel(addressWidth);
            var result = IoC.Get<IWindowManager>().ShowDialog(vm);
            if (result == true)
            {
                return vm.SystemRegisterInfo;
            }
            return null;
        }
    }
}
