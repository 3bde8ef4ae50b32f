using System;
using System.Drawing;
using System.Drawing.Imaging;
using App.Resources;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The pictures the build takes from the library's own resource (008 App.Resources.ImageResources): a web camera's
    /// offline, online and mirror pictures (CameraConfiguration.WebCameraBuilder) and the error icons (busy, lost
    /// connection; ErrorIconPictures.ErrorIconProvider), each encoded and measured as those builders do before the
    /// picture library takes it (its PictureInfo is a WPF type that Mono can't load).
    /// </summary>
    public class StatusPictureBuildTests
    {
        [Fact]
        public void TheCameraAndErrorIconPicturesAreReadAndEncodeAsPng()
        {
            foreach (var picture in new Func<Bitmap>[] { ImageResources.GetCameraOfflineImage, ImageResources.GetCameraOnlineImage,
                ImageResources.GetCpuDeviceMirrorImage, ImageResources.GetBusyImage, ImageResources.GetLostConnectionImage })
            {
                var metadata = new PictureMetadata(ImageHelper.Bitmap2Byte(picture(), ImageFormat.Png));

                Assert.True(metadata.IsPng);
                Assert.True(metadata.RawWidth > 0 && metadata.RawHeight > 0);
            }
        }
    }
}
