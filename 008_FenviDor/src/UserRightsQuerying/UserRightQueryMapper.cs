using FenviDor.Hmi.Models;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using AddressCompiler;
using BuildContexts;
using BuildServices;

namespace UserRightsQuerying
{
    static class UserRightQueryMapper
    {
        public static SerchCtrl BuildSearchControl(this object model, object buildContext)
        {
            SerchCtrl searchControl = null;

            // With querying disabled no control is built and null is returned, so callers must
            // handle a null result.
            if (((UserRightQueryPropertyModel)model).IsUsedQuery)
            {
                searchControl = new SerchCtrl();
                // OR with zero leaves the flag unchanged.
                searchControl._flag |= 0u;

                // Both registers are compiled with the same build services from the context, which
                // must be an IBuildContext whose Services is an HmiServiceContainer or the casts
                // throw.
                searchControl._trig = (Var)RegisterCompiler.BuildAddressValue(((UserRightQueryPropertyModel)model).QueryTriggerBit, ((HmiServiceContainer)((IBuildContext)buildContext).Services).RegisterTableService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).HmiProjectService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).AddressLabelService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).DeviceTagLibraryService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).SessionCache());
                searchControl._serch = (Var)RegisterCompiler.BuildAddressValue(((UserRightQueryPropertyModel)model).QueryRegister, ((HmiServiceContainer)((IBuildContext)buildContext).Services).RegisterTableService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).HmiProjectService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).AddressLabelService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).DeviceTagLibraryService(), ((HmiServiceContainer)((IBuildContext)buildContext).Services).SessionCache());
            }
            return searchControl;
        }
    }
}
