/*
 * Wraps a scale model as a layout build item; CollectBuildItems lazily yields one pair of a fixed
 * key and the scale built from the model, context and offset.
 */
using System.Collections.Generic;
using System.Windows;
using App.Scaling;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Scale;
using LayoutBuild;

namespace ScaleElements
{
	internal class ScaleElement : ILayoutBuildItems
	{
		private readonly object _target;

		public ScaleElement([NotNull] ScaleModel model)
		{
			// Checked here in the constructor, since the iterator body defers all of its work
			// until enumeration.
			if (model == null) throw new System.ArgumentNullException(nameof(model));

			this._target = model;
		}

		public IEnumerable<System.Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
		{
			yield return new System.Tuple<uint, StructBase>(
				266u,
				(StructBase)ScaleBuilderExtensions.BuildScale(_target, buildContext, offset));
		}
	}
}
