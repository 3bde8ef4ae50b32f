/*
 * Builds the macro library from the macros supplied by the macro password service, numbering them
 * from 1 in enumeration order. If the device configuration service reports the project's device as
 * gimped, it returns an empty library instead. Each macro is converted using six build services
 * taken from the build context. Any exception during enumeration or conversion is replaced by a
 * located build exception tied to the macro root location.
 */
using System;
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;

namespace MacroBuild
{
    /// <summary>
    /// Build and trans the macro into formatted object.
    /// </summary>
    internal class MacroBuilder
    {
        /// <summary>
        /// Build all macros and trans it into data objects.
        /// </summary>
        /// <param name="buildContext">The context of the building.</param>
        [NotNull]
        public MacPrmLibFrm Build([NotNull] BuildContext buildContext)
        {
            {
                if (buildContext == null)
                {
                    throw new ArgumentNullException("buildContext");
                }

                // These lookups sit outside the try, so an exception here or in the device check
                // propagates unchanged.
                var hmiProject = buildContext.Services.GetHmiProjectBuilder().Model;

                // check the status of the current device.  
                if (buildContext.Services.GetDeviceConfigurationService().IsDeviceGimped(hmiProject.ID))
                {
                    // An empty library rather than null keeps the NotNull contract.
                    return new MacPrmLibFrm();
                }
            }
            try
            {
                var lib = new MacPrmLibFrm();
                // Pre-increment gives the first macro id 1 and the second id 2, so no item ever
                // gets id 0.
                uint id = 0;

                foreach (var macro in buildContext.Services.GetMacroPasswordService().GetMacros())
                {
                    lib.Items.Add(new LibFrmItem<MacPrm>(++id, macro.ToMacroPrm(buildContext.Services.GetMacroPasswordService(),
                                                                             buildContext.Services.GetTempStore(),
                                                                             buildContext.Services.GetHmiProjectBuilder(),
                                                                             buildContext.Services.GetAddressLabelService(),
                                                                             buildContext.Services.GetExpressionDataProvider(),
                                                                             buildContext.Services.GetTagLibraryUpdater())));
                }

                return lib;
            }
            catch (Exception)
            {
                // The new exception carries no inner exception, so details of the original failure
                // are lost.
                var exception = new LocatedBuildException();
                exception.Hid(FenviDor.Hmi.Locating.RootLocationTable.Macro);

                throw exception;
            }
        }
    }
}
