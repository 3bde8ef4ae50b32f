/*
 * Gives the layout build exactly one item: the history data list that HistoryDataMapper builds
 * from the held model, the build context and the offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using HistoryDataPartBuilders;
using LayoutBuild;

namespace HistoryDataBuilders
{
    internal class HistoryDataBuilder : ILayoutBuildItems
    {
        private readonly HistoryDataModel _model;

        public HistoryDataBuilder([NotNull] HistoryDataModel model)
        {
            // Rejecting a null model here lets CollectBuildItems pass _model to the mapper without
            // checking it.
            if (model is null)
                throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        #region ILayoutBuildItems

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Because this is an iterator, the mapper runs only when the caller enumerates the
            // sequence.
            yield return new Tuple<uint, StructBase>(0x602,
                HistoryDataMapper.BuildDataList(_model, buildContext, offset));
        }

        #endregion
    }
}
