/*
 * Adapts a pipeline model to the layout build interface: the constructor rejects null and stores
 * the model, and CollectBuildItems lazily yields one keyed struct built by PipelineBuilder from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using BuildContexts;
using LayoutBuild;
using PipelineBuild;

namespace PipelinePartGenerators
{
	internal class PipelinePartBuilder : ILayoutBuildItems
	{
		private readonly object _model;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PipelinePartBuilder([NotNull] PipelineModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");
			_model = model;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
		{
            // Because of yield, the build runs only when the caller enumerates the result. The
            // cast holds because the constructor only ever stores a non-null PipelineModel.
            yield return new Tuple<uint, StructBase>(273, PipelineBuilder.BuildPipeStruct((PipelineModel)_model, buildContext, offset));
        }
	}
}
