/*
 * Builds the search control for a user-rights query part: when the model turns querying on, its
 * trigger bit and query register are each compiled to address values, and otherwise no control is
 * built.
 */
using FenviDor.Hmi.Models;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using AddressCompiler;
using BuildContexts;

namespace UserRightsQuerying
{
    static class UserRightQueryMapper
    {
        /// <summary>
        /// The model must be a UserRightQueryPropertyModel or the cast throws; buildContext is read
        /// only when querying is on, so a disabled query never touches it.
        /// </summary>
        public static SerchCtrl BuildSearchControl(this object model, object buildContext)
        {
            SerchCtrl searchControl = null;

            if (((UserRightQueryPropertyModel)model).IsUsedQuery)
            {
                searchControl = new SerchCtrl();
                searchControl._flag |= 0u;

                // Both registers are compiled with the same build services from the context, which
                // must be an IBuildContext or the casts throw.
                searchControl._trig = RegisterCompiler.BuildAddressValue(((UserRightQueryPropertyModel)model).QueryTriggerBit, ((IBuildContext)buildContext).Services.RegisterTableService(), ((IBuildContext)buildContext).Services.HmiProjectService(), ((IBuildContext)buildContext).Services.AddressLabelService(), ((IBuildContext)buildContext).Services.DeviceTagLibraryService(), ((IBuildContext)buildContext).Services.SessionCache());
                searchControl._serch = RegisterCompiler.BuildAddressValue(((UserRightQueryPropertyModel)model).QueryRegister, ((IBuildContext)buildContext).Services.RegisterTableService(), ((IBuildContext)buildContext).Services.HmiProjectService(), ((IBuildContext)buildContext).Services.AddressLabelService(), ((IBuildContext)buildContext).Services.DeviceTagLibraryService(), ((IBuildContext)buildContext).Services.SessionCache());
            }
            // Callers get null rather than an empty control when IsUsedQuery is false.
            return searchControl;
        }
    }
}
