using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using LayoutBuild;
using PictureBuild;
namespace App.StaticPictures
{
    internal class StaticPictureBuilder:ILayoutBuildItems
    {
        private readonly StaticPictureModel pictureModel;

        public StaticPictureBuilder([Torvoto.Annotations.NotNullAttribute] StaticPictureModel model) 
        {
            // Rejects a missing model up front so enumeration never meets a null later.
            if(model == null)
                throw new ArgumentNullException($"model");
            pictureModel = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems
            (Vector offset, IBuildContext buildContext)
        {
            // Only File and GraphicsLibrary origins yield an item; any other PictureOrigin value makes
            // the sequence empty, so nothing is built for that picture.
            switch (pictureModel.NormalInfo.PictureOrigin)
            {
                case PictureOriginType.File:
                    // File pictures are sized to the element's position, so BuildPicture
                    // receives that size as well as the offset.
                    yield return new Tuple<uint, StructBase>(270u, PictureBuildHelpers.BuildPicture(pictureModel, buildContext, 
                        pictureModel.NormalInfo.Position.GetSize(), offset));
                    break;
                case PictureOriginType.GraphicsLibrary:
                    // Graphics-library pictures carry no size here and are placed purely at the given
                    // offset.
                    yield return new Tuple<uint, StructBase>(271u, PictureBuildHelpers.BuildGallery(pictureModel, buildContext, 
                        offset));
                    break;
            }
        }
    }
}
