using System;
using ICSharpCode.Core;
using FenviDor.HMIConfiguration;

namespace FenviDor.HMI
{
    public class UserPermissionConfig : HMIConfigBase
    {
        public static readonly Guid Identity = new Guid("7C3B1E52-4F0A-4D7E-9E61-2A8F5B9C1D04");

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
