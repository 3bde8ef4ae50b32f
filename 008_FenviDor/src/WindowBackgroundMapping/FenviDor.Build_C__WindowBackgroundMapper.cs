/*
 * Maps a window background model to build data. CreateBackgroundBrush copies the model's fill
 * settings into a GraphicsFillModel and builds a brush for the local device's colour bits.
 * BuildImageInfo produces an ImgInf only for the Image fill mode. That ImgInf records auto-fit and
 * the image source in its flag, and takes its id from the session state for resource bytes or from
 * the settings service for library images.
 */
using System;
using System.Windows;
using BrushFactories;
using BuildContexts;
using BuildIds;
using BuildResolvers;
using GraphicImages;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Window;

namespace WindowBackgroundMapping
{
    internal static class WindowBackgroundMapper
    {
        public static TBrush CreateBackgroundBrush(this object background, object context)
        {
            var model = (HMIWindowBackgroundModel)background;
            var services = ((BuildContext)context).Services;
            // Starting from the default fill model leaves any fields not copied here at their
            // defaults. UseFill is forced on regardless of the model.
            var fillModel = GraphicsFillModel.Default();
            fillModel.UseFill = true;
            fillModel.BackgroundFillColor = model.BackgroundColor;
            fillModel.FillType = model.BackgroundFillMode;
            fillModel.ForegroundFillColor = model.ForegroundColor;
            fillModel.GradientOrientation = model.GradientOrientation;
            fillModel.GradientType = model.GradientMode;
            fillModel.TextureUri = model.Texture;
            var device = (ILocalDevice)services.GetHmiProjectBuilder().GetLocalDevice();
            return BrushFactory.CreateFillBrush(fillModel, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), null);
        }
        public static ImgInf BuildImageInfo(this object background, object context, Size size)
        {
            ImgInf img;
            var model = (HMIWindowBackgroundModel)background;
            var services = ((BuildContext)context).Services;
            // Every non-image fill mode returns null, so callers must handle a missing image info.
            if (model.BackgroundFillMode != BackgroundFillType.Image)
                return null;
            img = new ImgInf();
            if (model.IsAutoFit)
                img._flag |= 1u;
            var sourceType = model.ImageSourceType;
            if (sourceType == ImageSourceType.Resource)
            {
                // SetBits writes the source kind into a field of _flag: 0 here for resource images
                // and 1 for library images below.
                Torvoto.BitHelper.SetBits(ref img._flag, 4, 3, 0);
                img._id = ((BuildIdProvider)services.GetSessionState()).GetBuildId(new PictureInfo((byte[])model.Image, null, size.Width, size.Height, model.GetPictureMetadata().ImageType, false));
            }
            else if (sourceType == ImageSourceType.Library)
            {
                Torvoto.BitHelper.SetBits(ref img._flag, 4, 3, 1);
                img._id = ((GraphIdResolver)services.GetHmiSettingsService()).GetBuildId(model.ImageId, size, null);
                // Only library images carry a status id; resource images leave _iState unset.
                img._iState = model.StatusId;
            }
            else
                throw new InvalidOperationException("图像来源类型异常" + model.ImageSourceType.ToString());
            return img;
        }
    }
}
