/*
 * Reads one sub-CPU's settings from an XML element's attributes. No attribute is required, and a
 * missing Runtime or RuntimeName stays null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Models.HMI
{
    public class SubCPU : ISubCPUConfiguration
    {
        public int SubID { get; private set; }
        public string Runtime { get; private set; }
        public string RuntimeName { get; private set; }
        public bool UseBgrFor16 { get; private set; }

        public SubCPU(XElement element)
        {
            var subIdStr = element.Attribute("SubID")?.Value;
            if (!string.IsNullOrEmpty(subIdStr))
            {
                int subId;
                // SubID stays 0 when the attribute is missing, empty or not an integer.
                SubID = int.TryParse(subIdStr, out subId) ? subId : 0;
            }
            Runtime = element.Attribute("Runtime")?.Value;
            // Only the exact text "1" turns UseBgrFor16 on; "true" or a missing attribute leaves
            // it false.
            UseBgrFor16 = element.Attribute("UseBgrFor16")?.Value == "1";
            RuntimeName = element.Attribute("RuntimeName")?.Value;
        }
    }
}
