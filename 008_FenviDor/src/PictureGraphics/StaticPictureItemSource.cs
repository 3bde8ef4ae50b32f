/*
 * Turns a static picture model into at most one graphic element, and only when its picture origin
 * is local. GetPictureItems casts the model, filters by origin, and hands off to
 * CreatePictureItem. CreatePictureItem returns null when metadata can't be read or image data is
 * missing, and the iterator then yields nothing.
 */
namespace PictureGraphics
{
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;
    using System;
    using System.Collections.Generic;

    internal class StaticPictureItemSource : GraphicProviderBase
    {
        public override IEnumerable<GraphicElement> GetPictureItems(IGraphicModel graphic, ServiceHost host, double scaleX = 1d, double scaleY = 1d)
        {
            StaticPictureModel staticPicture = GraphicCast.kFdnRWewg1<StaticPictureModel>(graphic);
            // Non-local origins give an empty sequence, not an error.
            if (staticPicture.NormalInfo.PictureOrigin != PictureOriginType.Local)
            {
                yield break;
            }
            GraphicElement pictureItem = CreatePictureItem(scaleX, scaleY, staticPicture);
            if (pictureItem != null)
            {
                yield return pictureItem;
            }
        }

        private static GraphicElement CreatePictureItem(double scaleX, double scaleY, StaticPictureModel staticPicture)
        {
            PictureMetadata metadata;
            // Any exception while reading metadata means no element, so an unreadable picture is
            // skipped and the caller's enumeration goes on.
            try
            {
                metadata = staticPicture.NormalInfo.GetPictureMetadata();
            }
            catch (Exception)
            {
                return null;
            }
            if (staticPicture.NormalInfo.ImageData == null)
            {
                return null;
            }
            // Size is the model's position size times the scale factors. For example, width 200
            // with scaleX 1.5 gives 300, and height 100 with the default scaleY of 1 stays 100.
            return new GraphicElement(staticPicture.NormalInfo.ImageData, PictureNaming.F2KyEst9JB(staticPicture), staticPicture.NormalInfo.Position.Width * scaleX, staticPicture.NormalInfo.Position.Height * scaleY, metadata.ImageType, staticPicture.NormalInfo.AlphaColor.IsUsePngAlphaChannel, staticPicture);
        }
    }
}
