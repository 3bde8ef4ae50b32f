using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class FontTemplateConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("35265052-86dd-4dc3-a8e6-f13f12fb6e16");

        public FontTemplateConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.FontTemplateConfig_Name}");
            IconKey = "Icon.FenviDor.FontTemplateConfig";
            ViewModelType = typeof(FontTemplateConfigViewModel);
            ModelType = typeof(FontTemplateConfigInfo);
        }
    }
}
