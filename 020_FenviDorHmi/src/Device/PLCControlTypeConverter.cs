using System.ComponentModel;

namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// Shows and parses PLC control types by their member names in property grids and name/value
    /// lists.
    /// </summary>
    public class PLCControlTypeConverter : EnumConverter
    {
        public PLCControlTypeConverter()
            : base(typeof(PLCControlType))
        {
        }
    }
}
