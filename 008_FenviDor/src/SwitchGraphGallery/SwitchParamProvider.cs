using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using GalleryStrategies;
using PictureBuild;

namespace SwitchGraphGallery
{
    /// <summary>
    /// 开关图形的参数生成器提供者。
    /// </summary>
    internal class SwitchParamProvider : GraphicParamStrategy
    {
        ///<inheritdoc/>
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset, GraphStateInfo state)
        {
            // The graphic is handled as StaticPictureInfo, and its NormalInfo supplies the picture
            // origin that decides the output.
            var source = CastGraphic<StaticPictureInfo>(graphic);
            switch (source.NormalInfo.PictureOrigin)
            {
                // Only File pictures (drawn from their image data) produce a generator. Every other origin falls through the
                // switch, so the sequence ends empty and the caller gets no entries rather than an
                // error.
                case PictureOriginType.File:
                    // This yields at most one item, with the picture placed at the given offset.
                    yield return
                        PictureBuildHelpers.CreatePictureGraphItem(source, offset);
                    break;
            }
        }
    }
}
