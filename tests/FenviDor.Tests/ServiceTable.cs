using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Torvoto.Core;

namespace System.Runtime.CompilerServices
{
    // net48 does not hold the attribute; the compiler knows it by name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace FenviDor.Tests
{
    internal static class ServiceTable
    {
        /// <summary>
        /// AppService reads its service table from ASC.dll beside the program, the first time it is used: the table is
        /// written when the test assembly loads, before any test can reach AppService.
        /// </summary>
        [ModuleInitializer]
        internal static void Write()
        {
            var configs = new Collection<ServiceConfig>
            {
                new ServiceConfig { ServiceName = "GetCurrentLanguage", ServiceTypeName = "FenviDor.LanguageCodeService, FenviDor", MethodName = "GetCurrentLanguage" },
                new ServiceConfig { ServiceName = "ProjectService.GetProjectState", ServiceTypeName = "FenviDor.Project.FsProjectService, FenviDor", MethodName = "GetProjectState" },
                new ServiceConfig { ServiceName = "GetCurrentHMIInfo", ServiceTypeName = "FenviDor.Tests.Configs.HmiConfigSetTests, FenviDor.Tests", MethodName = "CurrentHmiInfo" }
            };
            FenviDorHost.ServiceTable.Save(configs, AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
