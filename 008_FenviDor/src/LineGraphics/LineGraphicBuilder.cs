/*
 * Builds a line as a switch-part layout. Its Build yields exactly one struct, tagged 0x101, which
 * LineBuildHelpers.BuildLineStruct makes from the stored model, build context, offset and colour.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicParts;
using LineGraphicsBuild;

namespace LineGraphics {
    internal class LineGraphicBuilder : ISwitchPartLayout {
        private readonly LineModel _model;

        public LineGraphicBuilder([NotNull]LineModel model) {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        /// <summary>
        /// Build is an iterator, so BuildLineStruct runs only when the sequence is enumerated, and
        /// again on each enumeration; the constructor's null check throws at once.
        /// </summary>
        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double rw, double rh, GraphStateModel extendedColor, IBuildContext buildContext) {
            yield return new Tuple<uint, StructBase>(0x101, LineBuildHelpers.BuildLineStruct(_model, buildContext, offset, extendedColor));
        }
    }
}
