/*
 * Gathers the busy and lost-connection images as tagged pictures for a build, but only when the
 * extended property service from the build context has error icons switched on. The context
 * argument must be an IBuildContext, since it is cast directly. Each image is encoded to PNG bytes
 * and its metadata is read back from those bytes. A PictureInfo is built from the bytes and
 * metadata and tagged with the property service.
 */
namespace ErrorIconPictures
{
    using System.Collections.Generic;
    using App.Resources;
    using BuildContexts;
    using FenviDor.Build.Configurations;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi.Models.Components;
    using GraphicImages;
    using PictureTagging;

    internal class ErrorIconProvider
    {
        public static IEnumerable<TaggedPicture> GetErrorIcons(object context)
        {
            List<TaggedPicture> pictures = new List<TaggedPicture>();
            IExtendedPropertyInfoService propertyInfoService = ((IBuildContext)context).Services.ExtendedPropertyService();
            // When error icons are off, an empty list is returned rather than null, so callers can
            // enumerate the result either way.
            if (!propertyInfoService.IsShowErrorIcon)
            {
                return pictures;
            }
            byte[] busyData = ImageHelper.Bitmap2Byte(ImageResources.GetBusyImage(), System.Drawing.Imaging.ImageFormat.Png);
            PictureMetadata busyMetadata = new PictureMetadata(busyData);
            // Width and height come from the raw image metadata rather than from any scale, and
            // the alpha colour argument is null.
            PictureInfo busyInfo = new PictureInfo(busyData, null, busyMetadata.RawWidth, busyMetadata.RawHeight, busyMetadata.ImageType, true);
            pictures.Add(new TaggedPicture(busyInfo, propertyInfoService));
            byte[] lostConnectionData = ImageHelper.Bitmap2Byte(ImageResources.GetLostConnectionImage(), System.Drawing.Imaging.ImageFormat.Png);
            PictureMetadata lostConnectionMetadata = new PictureMetadata(lostConnectionData);
            PictureInfo lostConnectionInfo = new PictureInfo(lostConnectionData, null, lostConnectionMetadata.RawWidth, lostConnectionMetadata.RawHeight, lostConnectionMetadata.ImageType, true);
            pictures.Add(new TaggedPicture(lostConnectionInfo, propertyInfoService));
            return pictures;
        }
    }
}
