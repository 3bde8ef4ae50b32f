/*
 * Turns a window background model into render-ready output. One path gives a border and fill color
 * set, built from the background settings plus the local device's color bits and color-reversal
 * setting. The other, for image backgrounds, gives an image result whose flags record auto-fit and
 * image source, and whose build id arrives later by callback. Both methods cast their untyped
 * arguments, so other types throw InvalidCastException. The context must be a build context whose
 * services expose the device service and the image loader or resolver.
 */
using System;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Window;
namespace BackgroundFillBridge
{
    internal static class BackgroundFillExtensions
    {
        /// <summary>
        /// Copies each background property onto a default fill model with UseFill forced on, then
        /// has FillBuilder produce colors for the local device.
        /// </summary>
        public static BorderColors CreateFillFromBackground(this object background, object context)
        {
            HMIWindowBackgroundModel model = (HMIWindowBackgroundModel)background;
            GraphicsFillModel fill = (GraphicsFillModel)GraphicsFillModel.Default();
            fill.UseFill = true;
            fill.BackgroundFillColor = model.BackgroundColor;
            fill.FillType = model.BackgroundFillMode;
            fill.ForegroundFillColor = model.ForegroundColor;
            fill.GradientOrientation = model.GradientOrientation;
            fill.GradientType = model.GradientMode;
            fill.TextureUri = model.Texture;
            BuildServices services = (BuildServices)((Options.BuildContext)context).Services;
            ILocalDevice device = (ILocalDevice)((IReadonlyDeviceService)services.DeviceService).GetLocalDevice();
            return FillBuilder.Build(fill, device.ColorBits, device.ReverseColor, null);
        }

        public static ImageResult BuildBackgroundImage(this object background, object context, Size size)
        {
            HMIWindowBackgroundModel model = (HMIWindowBackgroundModel)background;
            // Any non-image background yields null, so callers must handle a missing image.
            if (model.BackgroundFillMode != BackgroundFillType.Image)
            {
                return null;
            }
            ImageResult result = new ImageResult();
            if (model.IsAutoFit)
            {
                // The lowest flag bit marks auto-fit.
                result.Flags |= 1u;
            }
            ImageSourceType sourceType = model.ImageSourceType;
            if (sourceType == ImageSourceType.Local)
            {
                // Local and library sources write values 0 and 1 into the same bit field of Flags.
                Torvoto.BitHelper.SetBits(ref result.Flags, 4, 3, 0);
                ImageData data = new ImageData((byte[])model.Image, default(Color?), size.Width, size.Height, ((PictureMetadata)model.GetPictureMetadata()).ImageType, false);
                BuildServices services = (BuildServices)((Options.BuildContext)context).Services;
                ((ImageLoader)services.ImageLoader).SetBuildIdWhenReady(data, id => result.BuildId = id);
                return result;
            }
            if (sourceType == ImageSourceType.Library)
            {
                Torvoto.BitHelper.SetBits(ref result.Flags, 4, 3, 1);
                BuildServices services = (BuildServices)((Options.BuildContext)context).Services;
                ((ImageResolver)services.ImageResolver).SetBuildIdWhenReady(model.ImageId, size, id => result.BuildId = id, null);
                result.StatusId = model.StatusId;
                return result;
            }
            // Any source other than Local or Library aborts the build.
            throw new InvalidOperationException("图像来源类型异常" + sourceType.ToString());
        }
    }
}
