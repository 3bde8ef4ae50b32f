/*
 * Builds the search control for a user-rights browser part: when the query property enables
 * querying, the trigger bit and the query register addresses are each resolved into a Var through
 * services taken from the build context.
 */
using System.CodeDom.Compiler;
using FenviDor.Build.Common;
using Csla;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Build.Common.Structs;
using BuildContexts;
using DeviceHosting;
using VariableFactories;
namespace UserRightsQuery
{
    /// <summary>
    /// 用户权限查询控件生成扩展
    /// </summary>
    internal static class QueryControlBuilder
    {
        /// <summary>
        /// 生成查询变量关系
        /// </summary>
        /// <param name="model">查询属性</param>
        /// <param name="buildContext">变量需要归属的编译实例</param>
        /// <returns>生成的查询变量</returns>
        public static SerchCtrl ToQueryControl(this object model, object buildContext)
        {
            SerchCtrl result = null;
            UserRightQueryPropertyModel queryProperty = (UserRightQueryPropertyModel)model;
            // With querying disabled no SerchCtrl is created and the caller gets null.
            if (queryProperty.IsUsedQuery)
            {
                result = new SerchCtrl();
                // buildContext must be a BuildContext; a null one throws NullReferenceException
                // here at .Services.
                StudioServiceContainer services = ((BuildContext)buildContext).Services;
                result._trig = (Var)RegisterAddressBuilder.lYUmE9O2fx(queryProperty.QueryTriggerBit, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
                // The register is resolved with the same services as the trigger bit.
                result._serch = (Var)RegisterAddressBuilder.lYUmE9O2fx(queryProperty.QueryRegister, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater());
            }
            return result;
        }
    }
}
