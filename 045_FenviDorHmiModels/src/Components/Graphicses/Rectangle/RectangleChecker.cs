/*
 * Validates a rectangle component by running the checkers of its dynamic graph, lamp and display
 * setting parts. All three share one rule context, and each runs under the caller's location
 * extended by that part's tab frame.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Rectangle
{
	public class RectangleChecker : IChecker
	{
		#region Fields

		private readonly IRectangleModel _model;

		#endregion

		#region Constructors

		public RectangleChecker([NotNull] IRectangleModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			this._model = model;
		}

		#endregion

		#region Implementation of ICanBeChecked

		/// <summary>
		/// Both arguments are required and are tested before any part is visited, so a null never
		/// reaches the child checkers.
		/// </summary>
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (ruleContext == null)
			{
				throw new ArgumentNullException("ruleContext");
			}
			if (parentLocation == null)
			{
				throw new ArgumentNullException("parentLocation");
			}

			// Parts are checked in the same order, and under the same frames, that
			// RectangleAddressProvider uses for searching.
			new DynamicGraphChecker(this._model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(RectangleLocationTable.DynamicGraph));
			new LampForClosedGraphChecker(this._model.Lamp).Check(ruleContext, parentLocation.AppendNew(RectangleLocationTable.Lamp));
			new DisplaySettingChecker(this._model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(RectangleLocationTable.DisplayInfo));
		}

		#endregion
	}
}
