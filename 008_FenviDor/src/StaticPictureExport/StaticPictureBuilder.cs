/*
 * Turns a static-picture model into one tagged structure for export. The constructor keeps the
 * model; Build requires a file-sourced picture, scales the model's width and height by the given
 * factors and yields one pair keyed 270 holding what PictureBuildHelpers.BuildPicture makes from
 * the model, context, scaled size and offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Components;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using GraphicParts;
using PictureBuild;

namespace StaticPictureExport {
    internal class StaticPictureBuilder : ISwitchPartLayout {
        private readonly StaticPictureModel _model;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StaticPictureBuilder([NotNull] StaticPictureModel model) {
            if( model == null ) {
                throw new ArgumentNullException( "model" );
            }

            _model = model;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<uint, StructBase>> Build( Vector offset, double scaleX, double scaleY, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel extendedColor,
                                                              IBuildContext buildContext ) {
            // Since Build is an iterator, this exception surfaces on first enumeration rather than
            // at the call.
            if( _model.NormalInfo.PictureOrigin != PictureOriginType.File )
            {
                throw new InvalidOperationException( "静态图只支持从文件导入的图片。" );
            }

            // Only the size is scaled: width 100 with scaleX 1.5 gives 150, while the offset
            // passes through unchanged.
            var size = new Size( _model.NormalInfo.Position.Width * scaleX, _model.NormalInfo.Position.Height * scaleY );
            yield return
                new Tuple<uint, StructBase>( 270u,
                                             PictureBuildHelpers.BuildPicture( _model, buildContext, size, offset ) );
        }
    }
}
