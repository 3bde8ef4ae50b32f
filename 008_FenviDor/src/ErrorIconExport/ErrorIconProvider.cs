/*
 * Builds toolbox image items for two error icons, but only when the build context's extended
 * property service has error icons switched on. Otherwise it returns an empty list. Each icon
 * bitmap is encoded to PNG bytes and measured with PictureMetadata. It is then wrapped in a
 * PictureDescriptor with no background and caching on, and paired with the same service.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using BuildContextModels;
using EmbeddedImages;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using ImageDescriptors;
using ToolboxImages;
namespace ErrorIconExport
{
    internal class ErrorIconProvider
    {
        public static IEnumerable<ToolboxImageItem> GetErrorIcons(object context)
        {
            List<ToolboxImageItem> list = new List<ToolboxImageItem>();
            // The context must be a BuildContext: any other type fails the cast, and a null
            // context fails on the Services access.
            FenviDor.Build.Configurations.IExtendedPropertyInfoService service = ((BuildContext)context).Services.ExtendedPropertyInfoService;
            if (!service.IsShowErrorIcon)
            {
                // An empty list rather than null, so callers can enumerate the result without
                // checking.
                return list;
            }
            byte[] array = ImageHelper.Bitmap2Byte(ErrorIconImages.GetFirstIcon(), ImageFormat.Png);
            PictureMetadata pictureMetadata = new PictureMetadata(array);
            // A null background and true for the last argument, which the descriptor stores as its
            // cache flag.
            PictureDescriptor picture = new PictureDescriptor(array, null, pictureMetadata.RawWidth, pictureMetadata.RawHeight, pictureMetadata.ImageType, true);
            list.Add(new ToolboxImageItem(picture, service));
            byte[] array2 = ImageHelper.Bitmap2Byte(ErrorIconImages.GetSecondIcon(), ImageFormat.Png);
            PictureMetadata pictureMetadata2 = new PictureMetadata(array2);
            PictureDescriptor picture2 = new PictureDescriptor(array2, null, pictureMetadata2.RawWidth, pictureMetadata2.RawHeight, pictureMetadata2.ImageType, true);
            list.Add(new ToolboxImageItem(picture2, service));
            return list;
        }
    }
}
