using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class LanguageConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("3872b68c-2e31-4cd0-9c56-6718b7835ce5");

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
