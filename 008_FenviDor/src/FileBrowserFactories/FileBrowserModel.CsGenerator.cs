/*
 * Builds the file browser description for a FileBrowserModel. CreateFileBrowserInfo combines the
 * component list from CreateNormalData with a data table made from the model's NormalInfo.
 * CreateNormalData places the list and gives it a 20-unit padding frame, filled white in the local
 * device's color format. It also fills in the display conditions, components, device id and file
 * browser data through helper classes. Any failure while building is rethrown as a BuildErrorInfo
 * that points at the model's location and its NormalInfo table.
 */
using System;
using System.Windows;

namespace FileBrowserFactories
{
    internal static class FileBrowserInfoBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.NotNull]
        public static FileBrowserInfo CreateFileBrowserInfo
        (
            [Torvoto.Annotations.NotNull] this FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel obj,
            [Torvoto.Annotations.NotNull] BuildContexts.IBuildContext buildContext,
            System.Windows.Vector offset
        )
        {
            if (obj == null) throw new System.ArgumentNullException(nameof(obj));
            if (buildContext == null) throw new System.ArgumentNullException(nameof(buildContext));

            // Every exception raised in here, including ones from the helpers, is replaced by a
            // BuildErrorInfo. Callers therefore see the model's location rather than the original
            // error.
            try
            {
                return new FileBrowserInfo
                {
                    NormalViewData = obj.CreateNormalData(buildContext, offset),
                    DataNewTable = FileBrowserNormalHelper.TransToFileBrowserDataNewTable(obj.NormalInfo),
                    FileBrowserDirectionType = 0u,
                };
			}
            catch (Exception)
            {
                var newEx = new BuildErrorInfo();
                newEx.SetLocation(obj.GetLocationFrame());
                newEx.SetTableName(FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserLocationTable.NormalInfo);
                throw newEx;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [Torvoto.Annotations.NotNull]
        public static ComponentList CreateNormalData
        (
            [Torvoto.Annotations.NotNull] this FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel obj,
            [Torvoto.Annotations.NotNull] BuildContexts.IBuildContext buildContext,
            System.Windows.Vector offset
        )
		{
            if (obj == null) throw new System.ArgumentNullException(nameof(obj));
            if (buildContext == null) throw new System.ArgumentNullException(nameof(buildContext));

            // This is a direct cast, so the device service must return an ILocalDevice. Its color
            // bits and reverse flag are needed for the padding colors below.
            var localDevice = (FenviDor.Hmi.Device.ILocalDevice)buildContext.Services.DeviceService.GetLocalDevice();

            var ret = new ComponentList();
            ret.Flags |= 16u;
            ret.Position = GeometryHelper.Offset(obj.DisplaySettings.Position, offset);
            // Moves the list 20 up and 20 left to match PaddingWidth 20, so an offset position of
            // (110, 60) becomes (90, 40).
            ret.Position.Y -= 20;
            ret.Position.X -= 20;
            ret.PaddingWidth = 20u;
            ret.DisplaySetting = ConditionFactory.CreateDisplaySetting
                (
                    obj.DisplaySettings.DisplaySettingInfo,
                    buildContext.Services.DisplayTransScDic,
                    buildContext.Services.DeviceService,
                    buildContext.Services.InfoPlugInSc,
                    buildContext.Services.EventPlugInSc
                );
            FileBrowserNormalHelper.FillComponentList(obj.NormalInfo, ret, buildContext);
            ret.DeviceInstanceId = FileBrowserNormalHelper.GenerateDeviceViewData(obj.NormalInfo, buildContext);
            ret.FileBrowserData = FileBrowserNormalHelper.GenerateFileBrowserData(obj.NormalInfo);

            // Padding is switched on with both background and font white, converted to the
            // device's color depth and reverse-color setting.
            var padding = new StyleInfo();
            padding.Properties.UsePadding = 1u;
            padding.Properties.BackColor = Torvoto.Presentation.ColorHelper.ToColor("White", localDevice.ColorBits, localDevice.ReverseColor);
            padding.Properties.FontColor = Torvoto.Presentation.ColorHelper.ToColor("White", localDevice.ColorBits, localDevice.ReverseColor);
            ret.Padding = padding;
            return ret;
		}
    } // FileBrowserInfoBuilder

} // FileBrowserFactories
