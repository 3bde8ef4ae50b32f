/*
 * Wraps a non-null SlidingModel as a visual part whose Build yields one node, built by
 * ElementFactory from the model, offset and build context.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using BuildContexts;
using ElementFactories;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using SerializableNodes;
using VisualParts;

namespace SlidingPartAdapters
{
	class SlidingPartAdapter : VisualPartBase
	{
		readonly SlidingModel model;

		public SlidingPartAdapter([NotNull] SlidingModel model)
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
			// 1028 is the fixed tag paired with the node.
			yield return new Tuple<uint, SerializableNode>(1028u, ElementFactory.ToSlidingComponentDto(this.model, buildContext, offset));
			yield break;
		}
	}
}
