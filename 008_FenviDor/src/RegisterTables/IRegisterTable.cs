using System.Collections.Generic;
using AddressInfos;
using RegistrationItems;

namespace RegisterTables
{
    /// <summary>
    /// The table of registers (addresses) the build gives ids to.
    /// </summary>
    internal interface IRegisterTable
    {
        void SetRegisters(List<FrmItemRecord> frames);

        int IndexOf(IAddressInfo item);

        IEnumerable<FrmItemRecord> GetRegisters();

        int Count();
    }
}
