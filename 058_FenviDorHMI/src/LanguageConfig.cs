using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class LanguageConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("7C3B1E52-4F0A-4D7E-9E61-2A8F5B9C1D01");

        public LanguageConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.LanguageConfig_Name}");
            IconKey = "Icon.FenviDor.LanguageConfig";
            ViewModelType = typeof(LanguageConfigViewModel);
            ModelType = typeof(LanguageConfigInfo);
        }
    }
}
