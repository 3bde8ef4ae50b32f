/*
 * Adapts a sector model to the layout build interface. The constructor checks and stores the
 * model. Each enumeration of CollectBuildItems passes the model, offset and context to
 * PieGraphHelpers.BuildPieGraph and yields one keyed item.
 */
using System;
using System.Collections.Generic;
using BuildContexts;
using LayoutBuild;
using Torvoto.Annotations;
using Torvoto.Pie.Graphics;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using System.Windows;
# pragma warning disable 168
# pragma warning disable 414
# pragma warning disable 649

namespace SectorPresentation
{
    class SectorPathBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public SectorPathBuilder([NotNull] SectorModel model)
        {
            // Rejecting null here lets CollectBuildItems pass the stored model on without checking
            // it.
            if (model == null)
                throw new ArgumentNullException( "model" );
            _model = model ;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // The struct is always paired with the fixed key 262, and null is passed as the last
            // argument.
            yield return new Tuple<uint, StructBase>(262, 
                                                      PieGraphHelpers.BuildPieGraph(_model, buildContext, offset, null)
                                                                                                                     );
        }
    }
}
