/*
 * Serializable container holding the list of formula models in a library.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Formula;

namespace FenviDor.Hmi.Models.Formula
{
    [Serializable]
    public class FormulaLibModel : ModelBaseModel
    {
        public List<FormulaModel> Formulas
        {
            get ; set ;
        }
    }
}
