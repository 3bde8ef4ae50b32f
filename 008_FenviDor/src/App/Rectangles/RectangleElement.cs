/*
 * Wraps a rectangle model as a layout build item; CollectBuildItems lazily yields one pair of a
 * fixed key and the rectangle graph built from the model, context and offset.
 */
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using GraphicsConversion;
using LayoutBuild;

namespace App.Rectangles
{
	internal class RectangleElement : ILayoutBuildItems
	{
		private readonly object _target;

		public RectangleElement([NotNull] RectangleModel model)
		{
			if (model == null) throw new System.ArgumentNullException(nameof(model));

			this._target = model;
		}

		public IEnumerable<System.Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
		{
			// Runs only when the result is enumerated, so the graph is built then rather than at
			// the call.
			yield return new System.Tuple<uint, StructBase>(
				258u,
				GraphicsConversionExtensions.CreateRectangleGraph(_target, buildContext, offset, null));
		}
	}
}
