/*
 * Builds the global configuration DTO for a converted project from the source HMI's extended info,
 * and names the file it is saved under in the converter's output directory. Both methods override
 * members of the DtoFileSaver base class. The injected string parser is used only to build the
 * messages attached to each window or macro lookup.
 */
using System;
using DtoMapping;
using Fd2000Conversion;
using WorkbenchHelpers;
using Torvoto.Services;
using FenviDor.HMI;
using FenviDor.Hmi.Transform.Fd2000.Data;
#pragma warning disable 1591

namespace ConfigTransform
{
    internal class GlobalConfigTransformer : DtoMapping.DtoFileSaver<GlobalConfigInfoDto>
    {
        /// <summary>
        /// Formats the resource-keyed messages passed to ResolveId and ResolveIdByIndex; the
        /// constructor rejects null.
        /// </summary>
        private readonly IStringParser _stringParser;
        
        #region Constructors
        
        public GlobalConfigTransformer([Torvoto.Annotations.NotNullAttribute] Torvoto.Services.IStringParser stringParser)
        {
            if ((stringParser) == (null))
                throw new ArgumentNullException("stringParser");
            _stringParser = stringParser;
        }
        
        #endregion
        
        #region Methods / Internal methods
        
        /// <summary>
        /// The casts throw InvalidCastException on a mismatched type, but a null Info passes the
        /// cast and is caught by the check below.
        /// </summary>
        protected override GlobalConfigInfoDto BuildDto(HmiProjectConverter o)
        {
            HmiInfo hmiInfo = (HmiInfo)((Hmi)(o.SourceHmi)).Info;
            if (hmiInfo == null)
                throw new ArgumentNullException("hmiInfo");
            HmiExtInfo extInfo = (HmiExtInfo)hmiInfo.ExtInfo;
            if (extInfo == null)
                throw new ArgumentNullException("extInfo");
            
            // Starting from the defaults means any field not assigned here, such as a password
            // whose feature is off or whose value is null, keeps its default value.
            GlobalConfigInfoDto result = (GlobalConfigInfoDto)(GlobalConfigInfoDto.Default());
            
            result.UploadIsEnabled = extInfo.Upload;
            if (result.UploadIsEnabled && extInfo.UploadPassword != null)
            {
                result.UploadPassword = extInfo.UploadPassword;
            }
            
            result.DecompileIsEnabled = extInfo.Uncompile;
            if (result.DecompileIsEnabled && extInfo.UncompilePassword != null)
            {
                result.DecompilePassword = extInfo.UncompilePassword;
            }
            
            // The message is formatted with the unresolved DefaultWindow value, so it names the
            // window that could not be found.
            result.InitWindow = WorkbenchExtensions.ResolveId(o, extInfo.DefaultWindow,
                ServiceExtensions.Format(_stringParser, "${res:Trans_FD2000_InitWindowMissing}", new object[] { extInfo.DefaultWindow }));
            
            result.InitMacroIsEnabled = extInfo.UseInitMacro;
            if (result.InitMacroIsEnabled)
            {
                // The macro is looked up by index rather than by id, and only when the init macro
                // is enabled; otherwise InitMacro keeps its default.
                result.InitMacro = WorkbenchExtensions.ResolveIdByIndex(o, extInfo.InitialMacro,
                    ServiceExtensions.Format(_stringParser, "${res:Trans_FD2000_InitMacroMissing}", new object[] { extInfo.InitialMacro }));
            }
            
            // Backlight saving is switched on by ScreenSaverTime, the backlight time copied next
            // to it, so a project with a backlight time but a zero screensaver time keeps backlight
            // saving on.
            result.BacklitConservationIsEnabled = (extInfo.ScreenSaverTime) != (0);
            result.BacklitConservationTime = (int?)(extInfo.ScreenSaverTime);
            result.BacklitIsAutomatic = extInfo.AlarmBacklit;
            
            // With RealScrSaverTime 0, the screensaver is disabled, yet the 0 is still copied into
            // ScreensaverTime.
            result.ScreensaverIsEnabled = (extInfo.RealScrSaverTime) != (0);
            result.ScreensaverTime = (int?)(extInfo.RealScrSaverTime);
            result.ScreensaverWindow = WorkbenchExtensions.ResolveId(o, extInfo.ScreenSaverFrame,
                ServiceExtensions.Format(_stringParser, "${res:Trans_FD2000_ScreenSaverFrameMissing}", new object[] { extInfo.ScreenSaverFrame }));
            
            result.ReturnToOriginalScreenIsEnabled = extInfo.ReturnOrigWnd;
            // ExternalRtc false selects Internal, and true selects External.
            result.ClockSource = (((extInfo.ExternalRtc)) == (false)) ? ClockSourceTypeDto.Internal : ClockSourceTypeDto.External;
            result.BuzzerIsEnabled = extInfo.Beep;
            result.ScrollBarWidth = (int?)(extInfo.SysScrollWidth);
            // The home window is the same resolved id as the initial window.
            result.HomeWindowId = result.InitWindow;
            return result;
        }
        
        protected override string GetFileName(HmiProjectConverter o)
        {
            // The output directory is wrapped as a DirectoryName, and the returned PathName is
            // converted to a string.
            return (String)(Torvoto.PathName)(FenviDor.Hmi.HmiPathManager.Configurations.GetGlobalConfigFileName(new Torvoto.DirectoryName((string)o.OutputDirectory)));
        }
        
        #endregion
    }
}
#pragma warning restore 1591
