/*
 * Adapts an arc model to the switch-part layout contract by passing the stored model, offset,
 * state colors and build context to ArcBuilder and yielding one tagged structure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGraphicsBuild;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using GraphicParts;


namespace ArcStructures
{
    internal class ArcStructBuilder : ISwitchPartLayout
    {
        private readonly object model;

        #region : /

        public ArcStructBuilder([NotNull]ArcModel model)
        {
            // Rejecting null here lets Build pass the stored model on without checking it.
            if (model == null) throw new ArgumentNullException("model");
            this.model = model;
        }

        #endregion : /

        #region :
        #region : #region : BuildsWithOffset
        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double width, double height, GraphStateModel extendedColor, IBuildContext buildContext)
        {
            // As an iterator, this calls the builder only when the result is enumerated, and again
            // on each enumeration.
            yield return new Tuple<uint, StructBase>(261u, ArcBuilder.BuildArcComponent(model, buildContext, offset, extendedColor));
        }

        #endregion : #region : BuildsWithOffset

        #endregion : 
    }
}
