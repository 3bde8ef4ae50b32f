/*
 * Adapts a data block model to the layout build: enumerating CollectBuildItems yields one item,
 * the key 1795 paired with what DataBlockChartMapper.ToChartDataBlock returns for the model,
 * context and offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using LayoutBuild;
using BuildContexts;
using FenviDor.Build.Common;

namespace DataBlockBuilders
{
    class DataBlockBuilder: ILayoutBuildItems
    {
        private readonly object dataBlock;

        public DataBlockBuilder([NotNull] DataBlockModel model)
        {
            dataBlock = model ?? throw new ArgumentNullException(nameof(model));
        }
        
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Being an iterator, the mapper runs only on enumeration, once each time, receiving
            // the model uncast as object.
            yield return Tuple.Create<uint, StructBase>(1795, DataBlockConversion.DataBlockChartMapper.ToChartDataBlock(
                dataBlock,
                buildContext,
                offset));
        }
    }
}
