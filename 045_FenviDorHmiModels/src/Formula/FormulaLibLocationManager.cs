/*
 * Resolves the first step of a formula library path: it picks a formula by id and hands the rest
 * of the context to FormulaItemLocationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;

namespace FenviDor.Hmi.Models.Formula
{
    public class FormulaLibLocationManager : LocationManager
    {
        private readonly IEnumerable<IFormulaModel> _formulas;

        public FormulaLibLocationManager([NotNull]IEnumerable<IFormulaModel> formulas)
        {
            _formulas = formulas ?? throw new ArgumentNullException("formulas");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var formulaLocationFrame = locatingContext.Dequeue<FormulaLocationFrame>();

            // Only the id is compared, not the frame's name; if ids are duplicated, the first
            // formula in the collection wins.
            var first = _formulas.FirstOrDefault(t => t.Id == formulaLocationFrame.Id);
            if (first == null)
            {
                // An unknown id is reported as not found rather than thrown.
                return false;
            }

            return new FormulaItemLocationManager(first).TryGetData<object>(locatingContext, getData);
        }
    }
}
