/*
 * Checks a polyline component's rules by running the dynamic graph, lamp and display setting
 * checkers one after another against the same rule context. Each checker gets a location made from
 * parentLocation plus that part's tab frame, so the problems it reports point to the right tab.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.PolyLine {
	using Torvoto.Annotations;
	using Components.Graphicses.DisplaySetting;
	using Components.Graphicses.DynamicGraph;
	using Components.Graphicses.Lamp;
	using FenviDor.Hmi.Components.Graphicses.PolyLine;
	using Rule;
	using FenviDor.Locating;
	using System;

	public class PolyLineChecker : IChecker {
		readonly IPolyLineModel _model;

		public PolyLineChecker([NotNull] IPolyLineModel model) {
			if (model == null) throw new ArgumentNullException(nameof(model));
			_model = model;
		}

		public void Check(FenviDor.Hmi.Rule.IRuleContext ruleContext, Location parentLocation) {
			if (ruleContext == null) throw new ArgumentNullException(nameof(ruleContext));
			if (parentLocation == null) throw new ArgumentNullException(nameof(parentLocation));
			// A null ruleContext or parentLocation is rejected before any part is checked.
			new DynamicGraphChecker(this._model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(PolyLineLocationTable.DynamicGraph));
			new LampForUnClosedGraphChecker(this._model.Lamp).Check(ruleContext, parentLocation.AppendNew(PolyLineLocationTable.Lamp));
			new DisplaySettingChecker(this._model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(PolyLineLocationTable.DisplayInfo));
		}
	}
}
