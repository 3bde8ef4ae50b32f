using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class UserLevelConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("47121F40-80D4-48FD-9687-CFD2DC98233F");

        public UserLevelConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.UserLevelConfig_Name}");
            IconKey = "Icon.FenviDor.UserLevelConfig";
            ViewModelType = typeof(UserLevelConfigViewModel);
            ModelType = typeof(UserLevelConfigInfo);
        }
    }
}
