/*
 * Converts a media player model into a TCmpMPlayer record for the build output. The extension
 * method pulls project services from the build context once, then feeds the same set into every
 * address and condition conversion. The record holds a background brush, zoomed bounds, file-name
 * and control string addresses, and a display condition. A status address is added only when the
 * model enables it.
 */
using BuildContexts;
using ConditionControlBuild;
using DeviceTagContracts;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using RectHelpers;
using Rules2;
using ServiceKind;
using VariableFactories;

namespace MediaPlayerBuilder
{
	internal static class MediaPlayerBuildExtensions
	{
		[NotNull]
		public static TCmpMPlayer BuildMediaPlayer([NotNull] this MediaPlayerModel obj, [NotNull] BuildContext buildContext, System.Windows.Vector zoom)
		{
			// Each service is cast to the concrete type the builder helpers expect, so a
			// differently typed service throws here.
			var localDevice = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.GetHmiProjectBuilder()).GetLocalDevice();
			var tempStore = (Condition2)buildContext.Services.GetTempStore();
			var modelHolder = (IModelHolder)buildContext.Services.GetHmiProjectBuilder();
			var addressLabelMap = (IReadonlyAddressLabelService)buildContext.Services.GetAddressLabelService();
			var deviceSettings = (DeviceSettings)buildContext.Services.GetDeviceSettings();
			var controlSource = buildContext.Services.GetTagLibraryUpdater();
	
			TCmpMPlayer temp = new TCmpMPlayer()
			{
				_bkGrd = new TBrush()
				{
					_flag = 1u,
					_bk = ColorHelper.ToColor(obj.NormalSettings.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_pat = ColorHelper.ToColor(obj.NormalSettings.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
				},
				
				_rt = (Rect)LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position, zoom),
				_fileName = RegisterAddressBuilder.GetStringAddress(obj.NormalSettings.PathAddress,
					tempStore, modelHolder, addressLabelMap, deviceSettings, controlSource, false),
				_control = RegisterAddressBuilder.GetStringAddress(obj.NormalSettings.ControlAddress,
					tempStore, modelHolder, addressLabelMap, deviceSettings, controlSource, false),
				_dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(obj.DisplaySettings.Settings, tempStore, modelHolder, addressLabelMap, deviceSettings, controlSource),
			};
	
			// Bit 1 of _flag marks that _status holds an address; when UseStatus is false, neither
			// the bit nor _status is set.
			if (obj.NormalSettings.UseStatus)
			{
				temp._flag |= 1u;
				temp._status = RegisterAddressBuilder.GetStringAddress(obj.NormalSettings.StatusAddress, tempStore, modelHolder, addressLabelMap, deviceSettings, controlSource, false);
			}
	
			return temp;
		}
	}

}
