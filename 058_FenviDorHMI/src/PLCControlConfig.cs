/*
 * Describes the PLC control configuration kind by filling the inherited fields with a fixed Guid,
 * a localized name from a resource key, an icon key, and its view-model and model types.
 */
using System;

namespace FenviDor.HMI
{
    public class PLCControlConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("9D4E4FD3-C1D0-44A0-99E5-28BDFFA53046");

        public PLCControlConfig()
        {
            Id = Identity;
            Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.PLCControlConfig_Name}");
            IconKey = "Icon.FenviDor.PLCControl";
            ViewModelType = typeof(PLCControlConfigViewModel);
            ModelType = typeof(PLCControlConfigInfo);
        }
    }
}
