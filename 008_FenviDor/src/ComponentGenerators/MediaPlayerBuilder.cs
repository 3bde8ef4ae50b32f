namespace ComponentGenerators {
    using BuildContexts;
    
    
    /// <summary>
    /// Converts a media player element into the runtime TCmpMPlayer structure.
    /// </summary>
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
            // All six services are resolved before building, because each address compile and the
            // display condition use the same set.
            g = ((FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)(buildContext.Services.AddressLabelService()));
            i = ((DeviceTagAccess.IDeviceTagService)(buildContext.Services.DeviceTagLibraryService()));
            o = ((VariableTags.IVariableTagService)(buildContext.Services.SessionCache()));
            b = ((FenviDor.Hmi.Device.ILocalDevice)(((FenviDor.Hmi.Device.IReadonlyDeviceService)(buildContext.Services.HmiProjectService())).GetLocalDevice()));
            c = ((RegisterTables.IRegisterTable)(buildContext.Services.RegisterTableService()));
            f = ((DeviceHosting.IDeviceModelService)(buildContext.Services.HmiProjectService()));
            // _bk and _pat both take the background colour, so the brush draws in a single colour,
            // converted to the device's colour depth.
            p = new FenviDor.Build.Common.Structs.TCmpMPlayer {
                _bkGrd = new FenviDor.Build.Common.Structs.TBrush {
                    _flag = ((uint)(1)), 
                    _bk = Torvoto.Presentation.ColorHelper.ToColor(obj.NormalSettings.BackgroundColor, b.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel()), 
                    _pat = Torvoto.Presentation.ColorHelper.ToColor(obj.NormalSettings.BackgroundColor, b.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel())}, 
                _rt = ((FenviDor.Build.Common.Structs.Rect)(GraphicsLayout.PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, a))), 
                _fileName = AddressCompiler.RegisterCompiler.BuildAddressValue(obj.NormalSettings.PathAddress, c, f, g, i, o, false), 
                _control = AddressCompiler.RegisterCompiler.BuildAddressValue(obj.NormalSettings.ControlAddress, c, f, g, i, o, false), 
                _dspCtrl = ((FenviDor.Build.Common.Structs.CondCtrl)(ConditionControls.ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings, c, f, g, i, o)))};
            // _flag bit 0 marks the status address as present; without UseStatus, _status keeps
            // its default and the bit stays clear.
            if (obj.NormalSettings.UseStatus) {
                p._flag |= 1u;
                p._status = AddressCompiler.RegisterCompiler.BuildAddressValue(obj.NormalSettings.StatusAddress, c, f, g, i, o, false);
            }
            return p;
        }
    }
}
