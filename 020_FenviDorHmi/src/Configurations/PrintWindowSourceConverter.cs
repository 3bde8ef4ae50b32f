using System.ComponentModel;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// Shows and parses print window sources by their member names in property grids and name/value
    /// lists.
    /// </summary>
    public class PrintWindowSourceConverter : EnumConverter
    {
        public PrintWindowSourceConverter()
            : base(typeof(PrintWindowSource))
        {
        }
    }
}
