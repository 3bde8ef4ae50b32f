/*
 * Turns output settings into an OutputCtrl whose flag bits mark which output values are used and
 * whose _ctl holds the compiled output address.
 */
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using AddressCompiler;
using BuildContexts;

namespace OutputControlBuilder
{
    static class OutputControlFactory
    {
        public static OutputCtrl BuildOutputControl(
            [NotNull] this OutputSettingsData obj,
            [NotNull] IBuildContext buildContext)
        {
            OutputCtrl result;
            result = new OutputCtrl();

            // Disabled output or missing usage returns the default OutputCtrl, with no flags set
            // and no address compiled.
            if (!obj.UseOutput)
                return result;
            if (obj.Usage == null)
                return result;

            // Position sets bit 0 and size sets bit 1, so enabling both turns on bits 0 and 1.
            if (obj.Usage.OutputPosition)
                BitHelper.SetBitOn(ref result._flag, 0);
            if (obj.Usage.OutputSize)
                BitHelper.SetBitOn(ref result._flag, 1);

            // The address is compiled using the build context's register, project, label,
            // tag-library and session-cache services.
            result._ctl = RegisterCompiler.BuildAddressValue(
                   obj.Usage.OutputAddress,
                   buildContext.Services.RegisterTableService(),
                   buildContext.Services.HmiProjectService(),
                   buildContext.Services.AddressLabelService(),
                   buildContext.Services.DeviceTagLibraryService(),
                   buildContext.Services.SessionCache(),
                   false);
            return result;
        }
    }
}
