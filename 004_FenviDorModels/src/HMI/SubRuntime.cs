/*
 * Builds a sub-runtime configuration from an XML element by reading its PID and Runtime
 * attributes.
 */
using System.Xml.Linq;

namespace FenviDor.Models.HMI
{
    #region Using Directives

    using FenviDor.Hmi.Device.Configuration;

    #endregion Using Directives

    public class SubRuntime: ISubRuntimeConfiguration
    {
        #region Properties

        public int PID { get; private set; }
        public string Runtime { get; private set; }

        #endregion Properties

        #region Constructors

        public SubRuntime(XElement element)
        {
            var pidstr = element.Attribute("PID")?.Value;

            if (!string.IsNullOrEmpty(pidstr))
            {
                var pid = 0; 
                // A missing, empty or non-numeric PID leaves PID at 0; for example, PID="12" gives
                // 12 and PID="x" gives 0.
                PID = int.TryParse(pidstr, out pid) ? pid : 0;
            }
            // Runtime is null when the attribute is absent.
            Runtime = element.Attribute("Runtime")?.Value;
        }

        #endregion Constructors
    }
}
