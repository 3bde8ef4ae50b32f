/*
 * Lists the PLC control entries of the configuration.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations.PLCControl
{
    public interface IPLCControlConfigModel
    {
        IEnumerable<IPLCControlModel> PLCControlInfos { get; }
    }
}
