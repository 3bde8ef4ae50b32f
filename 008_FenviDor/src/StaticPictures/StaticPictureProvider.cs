/*
 * Turns a static picture graphic into at most one tagged picture. GetGraphicElements casts the
 * graphic to the static picture model and continues only for file-origin pictures. CreatePicture
 * then reads the normal-state info and its metadata. An exception while reading these, or missing
 * image data, yields no picture rather than an error.
 */
namespace StaticPictures
{
    using System;
    using System.Collections.Generic;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;
    using GraphicExtensions;
    using GraphicStrategies;
    using PictureBuild;
    using PictureTagging;

    internal class StaticPictureProvider : GraphicStrategy
    {
        public override IEnumerable<TaggedPicture> GetGraphicElements(IGraphicModel graphic, double scaleX = 1, double scaleY = 1)
        {
            // Because this method is an iterator, the cast and the checks below run only when the
            // returned sequence is enumerated, not when the method is called.
            StaticPictureModel picture = GraphicModelExtensions.CastTo<StaticPictureModel>(graphic);
            // Only pictures imported from a file carry image data to gather (the static picture's
            // builder builds those alone); other origins yield nothing.
            if (picture.NormalInfo.PictureOrigin != PictureOriginType.File)
            {
                yield break;
            }
            TaggedPicture taggedPicture = CreatePicture(scaleX, scaleY, picture);
            if (taggedPicture == null)
            {
                yield break;
            }
            yield return taggedPicture;
        }

        private static TaggedPicture CreatePicture(double scaleX, double scaleY, object graphic)
        {
            StaticPictureNormalModel normalInfo;
            PictureMetadata metadata;
            // Any exception from the cast or the metadata read becomes a null result, which the
            // caller turns into an empty sequence.
            try
            {
                normalInfo = ((StaticPictureModel)graphic).NormalInfo;
                metadata = normalInfo.GetPictureMetadata();
            }
            catch (Exception)
            {
                return null;
            }
            if (normalInfo.ImageData == null)
            {
                return null;
            }
            // The size is the placed width and height multiplied by the scale factors; a picture
            // 200 wide at scaleX 0.5 gives 100. The image type comes from the metadata, and the
            // graphic itself is the tag.
            return new TaggedPicture(new GraphicImages.PictureInfo(normalInfo.ImageData, PictureBuildHelpers.GetPictureModelAlphaColor(graphic), normalInfo.Position.Width * scaleX, normalInfo.Position.Height * scaleY, metadata.ImageType, normalInfo.AlphaColor.IsUsePngAlphaChannel), graphic);
        }
    }
}
