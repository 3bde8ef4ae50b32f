using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Locating;
using BuildContexts;
using LocationState;
using System;

namespace MacroBuild
{
    class MacroLibraryBuilder
    {
        [NotNull]
        public MacPrmLibFrm Build([NotNull] IBuildContext buildContext)
        {
            if (buildContext == null) throw new ArgumentNullException("buildContext");
            var cfgSvc = buildContext.Services.DeviceConfigurationService();
            // A restricted device model gets an empty table, and no macro is read.
            if (cfgSvc.IsDeviceGimped(buildContext.Services.HmiProjectService().Model.ID)) return new MacPrmLibFrm();
            try
            {
                var hmiLib = new MacPrmLibFrm();
                // Ids are pre-incremented, so the first macro gets 1 and the ids run 1, 2, 3 in
                // enumeration order; with no macros the table is empty.
                var idCounter = 0u;
                foreach (var item in buildContext.Services.MacroPasswordService().GetMacros())
                    hmiLib.Items.Add(new LibFrmItem<MacPrm>(++idCounter, MacroMapping.ToMacPrm(item, buildContext.Services.MacroPasswordService(), buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache())));
                return hmiLib;
            }
            catch (Exception)
            {
                var ex = new LocationFrames();
                ex.IdentityLocationFrame = RootLocationTable.Macro;
                throw ex;
            }
        }
    }
}
