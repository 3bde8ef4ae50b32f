/*
 * CSLA business object with a number type, a settable constant string and a read-only address
 * variable.
 */
using FenviDor.Hmi;
using FenviDor.Models;
using FenviDor.Models.HMI;

namespace FenviDor.Models.HMI
{
    public interface IDataInfo : Csla.IBusinessBase
    {
        #region Properties

        NumberType Type { get; set; }

        string Constant { get; set; }

        AddressInfo Variable { get; }

        #endregion

    }
}
