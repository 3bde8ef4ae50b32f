/*
 * Turns a sector-ring model into one tagged structure for export: the constructor keeps the model,
 * and each enumeration of Build yields a single pair keyed 262 whose structure
 * PieGraphBuilder.CreatePieStruct makes from the model, build context, offset and state colours.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using GraphicParts;
using PieBuilders;

namespace SectorRingExport {
    internal class SectorRingBuilder : ISwitchPartLayout {
        private readonly SectorRingModel _model;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SectorRingBuilder([NotNull] SectorRingModel model) {
            // A null model is rejected here, so Build can use the field without further checks.
            if( model == null ) {
                throw new ArgumentNullException( "model" );
            }

            _model = model;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<uint, StructBase>> Build( Vector offset, double scaleX, double scaleY, FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel extendedColor,
                                                              IBuildContext buildContext ) {
            // Because Build is an iterator, the pie structure is created on each enumeration, not
            // when Build is called.
            yield return new Tuple<uint, StructBase>( 262u, PieGraphBuilder.CreatePieStruct( _model, buildContext, offset, extendedColor ) );
        }
    }
}
