/*
 * Describes the global configuration entry: the constructor assigns its fixed Guid identity, a
 * name resolved from a resource key, an icon key, and its view-model and model types.
 */
using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class GlobalConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("F27D9B36-BF24-4E4F-A72A-0DC1483EA627");

        public GlobalConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.GlobalConfig_Name}");
            IconKey = "Icon.FenviDor.GlobalConfig";
            ViewModelType = typeof(GlobalConfigViewModel);
            ModelType = typeof(GlobalConfigInfo);
        }
    }
}
