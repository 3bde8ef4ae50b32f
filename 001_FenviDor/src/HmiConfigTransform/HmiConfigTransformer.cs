/*
 * Builds the global configuration DTO for an HMI export from the source project's extended info,
 * and names the file it belongs in. CreateDto starts from the DTO's defaults and copies flags,
 * times and passwords. It resolves window and macro references through the converter context,
 * passing each lookup a localized message built from the missing item's name. GetFileName derives
 * the target file from the context's output directory.
 */
using System;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.HMI;
using FenviDor.Hmi;
using Hmi.DtoExport;
using Hmi.OutputMessages;
using Fd2000Conversion;
namespace HmiConfigTransform {
    internal class HmiConfigTransformer : DtoExporter<GlobalConfigInfoDto> {
        private readonly IStringParser _stringParser;
        /// <summary>
        /// The string parser formats the resource-keyed messages used when references are resolved;
        /// a null parser is rejected at once.
        /// </summary>
        public HmiConfigTransformer([NotNull] IStringParser stringParser) {
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            this._stringParser = stringParser;
        }
        protected override GlobalConfigInfoDto CreateDto(HmiProjectConverter context) {
            FenviDor.Hmi.Transform.Fd2000.Data.HmiInfo hmiInfo = context.SourceHmi.Info;
            // Either missing info block aborts the conversion with an exception before any DTO is
            // built.
            if (hmiInfo == null) throw new ArgumentNullException("hmiInfo");
            FenviDor.Hmi.Transform.Fd2000.Data.HmiExtInfo extInfo = hmiInfo.ExtInfo;
            if (extInfo == null) throw new ArgumentNullException("extInfo");
            // Starting from Default() keeps every field that is not copied below at its default
            // value.
            GlobalConfigInfoDto configInfo = GlobalConfigInfoDto.Default();
            configInfo.UploadIsEnabled = extInfo.Upload;
            // A password is copied only when its feature is enabled and the source holds one;
            // otherwise the default stays.
            if (configInfo.UploadIsEnabled && extInfo.UploadPassword != null)
                configInfo.UploadPassword = extInfo.UploadPassword;
            configInfo.DecompileIsEnabled = extInfo.Uncompile;
            if (configInfo.DecompileIsEnabled && extInfo.UncompilePassword != null)
                configInfo.DecompilePassword = extInfo.UncompilePassword;
            // The message is formatted on every call, whether or not the window is found, with the
            // window reference as its only argument.
            configInfo.InitWindow = OutputMessageExtensions.GetIdAndReport(context, extInfo.DefaultWindow, ServiceExtensions.Format(_stringParser, "${res:Trans_FD2000_InitWindowMissing}", new object[]{extInfo.DefaultWindow}));
            configInfo.InitMacroIsEnabled = extInfo.UseInitMacro;
            // The macro is resolved through the secondary-id lookup, and only when the init macro
            // is enabled.
            if (configInfo.InitMacroIsEnabled)
                configInfo.InitMacro = OutputMessageExtensions.GetSecondaryIdAndReport(context, extInfo.InitialMacro, ServiceExtensions.Format(_stringParser, "${res:Trans_FD2000_InitMacroMissing}", new object[]{extInfo.InitialMacro}));
            // Each enabled flag follows its own time: ScreenSaverTime for the backlight and
            // RealScrSaverTime for the screensaver. A zero disables the feature, but both times are
            // still copied.
            configInfo.BacklitConservationIsEnabled = extInfo.ScreenSaverTime != 0;
            configInfo.BacklitConservationTime = new System.Nullable<int>(extInfo.ScreenSaverTime);
            configInfo.BacklitIsAutomatic = extInfo.AlarmBacklit;
            configInfo.ScreensaverIsEnabled = extInfo.RealScrSaverTime != 0;
            configInfo.ScreensaverTime = new System.Nullable<int>(extInfo.RealScrSaverTime);
            configInfo.ScreensaverWindow = OutputMessageExtensions.GetIdAndReport(context, extInfo.ScreenSaverFrame, ServiceExtensions.Format(_stringParser, "${res:Trans_FD2000_ScreenSaverFrameMissing}", new object[]{extInfo.ScreenSaverFrame}));
            configInfo.ReturnToOriginalScreenIsEnabled = extInfo.ReturnOrigWnd;
            // A false ExternalRtc selects the HMI's own clock; true selects the external device.
            configInfo.ClockSource = !extInfo.ExternalRtc ? ClockSourceTypeDto.HMIIntrinsicClock : ClockSourceTypeDto.ExternalDevice;
            configInfo.BuzzerIsEnabled = extInfo.Beep;
            configInfo.ScrollBarWidth = new System.Nullable<int>(extInfo.SysScrollWidth);
            // The home window reuses the resolved initial window rather than doing a second
            // lookup.
            configInfo.HomeWindowId = configInfo.InitWindow;
            return configInfo;
        }
        protected override string GetFileName(HmiProjectConverter context) {
            return (string)HmiPathManager.Configurations.GetGlobalConfigFileName(new DirectoryName(context.OutputDirectory));
        }
    }
}
