/*
 * Converts a media player model into the build structure `TCmpMPlayer`. It resolves the project
 * services from the build context and turns colours, position and addresses into their compiled
 * forms. The same five services are passed to every address and condition compilation, so they
 * must be resolved before the struct is built. Status reporting is optional and is encoded as a
 * flag bit together with an extra address.
 */
namespace ComponentGenerators {
    using BuildContexts;
    
    
    internal static class MediaPlayerBuilder {
        
        [Torvoto.Annotations.NotNull]
        public static FenviDor.Build.Common.Structs.TCmpMPlayer CreateMediaPlayerStruct([Torvoto.Annotations.NotNull] this FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerModel obj, [Torvoto.Annotations.NotNull] IBuildContext buildContext, System.Windows.Vector a) {
            FenviDor.Hmi.Device.ILocalDevice b = default (FenviDor.Hmi.Device.ILocalDevice);
            RegisterTables.IRegisterTable c = default (RegisterTables.IRegisterTable);
            DeviceHosting.IDeviceModelService f = default (DeviceHosting.IDeviceModelService);
            FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService g = default (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService);
            DeviceTagAccess.IDeviceTagService i = default (DeviceTagAccess.IDeviceTagService);
            VariableTags.IVariableTagService o = default (VariableTags.IVariableTagService);
            FenviDor.Build.Common.Structs.TCmpMPlayer p = default (FenviDor.Build.Common.Structs.TCmpMPlayer);
            g = buildContext.Services.AddressLabelService();
            i = buildContext.Services.DeviceTagLibraryService();
            o = buildContext.Services.SessionCache();
            // The local device supplies the colour depth for the colour conversions. The same
            // project service also serves as `f`, the device model service argument.
            b = buildContext.Services.HmiProjectService().GetLocalDevice();
            c = buildContext.Services.RegisterTableService();
            f = buildContext.Services.HmiProjectService();
            // Both the brush's `_bk` and `_pat` take the same background colour. It is converted
            // with the device's colour bits and with the current model's BGR channel order. `_rt`
            // is the model position shifted by the vector `a`.
            p = new FenviDor.Build.Common.Structs.TCmpMPlayer {
                _bkGrd = new FenviDor.Build.Common.Structs.TBrush {
                    _flag = 1, 
                    _bk = Torvoto.Presentation.ColorHelper.ToColor(obj.NormalSettings.BackgroundColor, b.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel()), 
                    _pat = Torvoto.Presentation.ColorHelper.ToColor(obj.NormalSettings.BackgroundColor, b.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel())}, 
                _rt = GraphicsLayout.PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, a), 
                _fileName = AddressCompiler.RegisterCompiler.BuildAddressValue(obj.NormalSettings.PathAddress, c, f, g, i, o, false), 
                _control = AddressCompiler.RegisterCompiler.BuildAddressValue(obj.NormalSettings.ControlAddress, c, f, g, i, o, false), 
                _dspCtrl = ConditionControls.ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings, c, f, g, i, o)};
            // Only when status is enabled is bit 0 of `_flag` set and `_status` compiled.
            // Otherwise both keep their default values.
            if (obj.NormalSettings.UseStatus) {
                p._flag |= 1u;
                p._status = AddressCompiler.RegisterCompiler.BuildAddressValue(obj.NormalSettings.StatusAddress, c, f, g, i, o, false);
            }
            return p;
        }
    }
}
