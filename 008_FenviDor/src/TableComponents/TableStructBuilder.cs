/*
 * Turns a table model into one keyed record for the layout build, which the table compare builder
 * produces using the caller's offset and build context.
 */
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Table;
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using LayoutBuild;
using TableCompare;

namespace TableComponents
{
    class TableStructBuilder:ILayoutBuildItems
    {
        private readonly object rollingTable;

        public TableStructBuilder([NotNull] TableModel model)
        {
            // Rejecting null here means the builder always receives a non-null model.
            if (ReferenceEquals(model,null)) throw new ArgumentNullException(nameof(model));
            rollingTable = model;  
        }

        /// <summary>
        /// As an iterator, this builds nothing until enumerated, and each enumeration calls the
        /// builder again.
        /// </summary>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
          // Yields exactly one record per call.
          yield return  new Tuple<uint, StructBase>(1027, TableCompareBuilder.BuildTableCompileData(rollingTable, buildContext, offset));
        }
    }
}
