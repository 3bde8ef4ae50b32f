/*
 * Wraps a non-null SectorRingModel as a visual part whose Build yields one node, built by
 * ShapeFactory from the model, offset and build context.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using SerializableNodes;
using ShapeFactories;
using VisualParts;

namespace SectorRingAdapters
{
	class SectorRingAdapter : VisualPartBase
	{
		readonly SectorRingModel model;

		public SectorRingAdapter([NotNull] SectorRingModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			this.model = model;
		}

		public override IEnumerable<Tuple<uint, SerializableNode>> Build(Vector offset, ServiceContainer buildContext)
		{
			// Because Build is an iterator, the factory runs only when the sequence is enumerated;
			// 262 is the fixed tag paired with the node.
			yield return new Tuple<uint, SerializableNode>(262u, ShapeFactory.ToSectorRingComponentDto(this.model, buildContext, offset, null));
			yield break;
		}
	}
}
