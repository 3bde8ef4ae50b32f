using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class UserPermissionConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("35265052-86dd-4dc4-a8e6-f13f12fb6e16");

        public UserPermissionConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:FenviDor.HMI.UserPermissionConfig_Name}");
            IconKey = "Icon.FenviDor.UserPermissionConfig";
            ViewModelType = typeof(UserPermissionConfigViewModel);
            ModelType = typeof(UserPermissionConfigInfo);
        }
    }
}
