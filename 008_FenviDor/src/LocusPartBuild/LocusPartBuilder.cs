using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using BuildContexts;
using LayoutBuild;
using LocusComponents;


namespace LocusPartBuild {
	internal class LocusPartBuilder : ILayoutBuildItems {

		private readonly LocusModel model;

		public LocusPartBuilder([NotNull] LocusModel model) {
			// Rejects a null model here, because later use would happen only during deferred
			// enumeration.
			if (model == null) throw new ArgumentNullException("model");
			this.model = model;
		}

		public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext) {
			// Runs lazily as an iterator, so BuildLocus is only called when the result is
			// enumerated, and it yields exactly one item per locus element.
			yield return new Tuple<uint, StructBase>(516u, LocusComponentBuilder.BuildLocus(model, buildContext, offset));
		}
	}
}
