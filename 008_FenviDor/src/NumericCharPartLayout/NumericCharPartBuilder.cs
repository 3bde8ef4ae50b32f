/*
 * Turns a numeric or character part model into one tagged layout build record, picking the record
 * kind from the model's operation attribute. The constructor rejects null and keeps the model.
 * CollectBuildItems converts it at the given offset with the build context. Nothing is converted
 * until the result is enumerated.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using ComponentAccessors;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using LayoutBuild;

#endregion

namespace NumericCharPartLayout
{
    internal class NumericCharPartBuilder : ILayoutBuildItems
    {
        public NumericCharPartBuilder([NotNull] NumericCharModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            this._model = model;
        }

        /// <summary>
        /// Typed as object, so CollectBuildItems has to cast it back; the constructor's null check
        /// means the cast never sees null.
        /// </summary>
        private readonly object _model;

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            var model = (NumericCharModel) this._model;

            // Any other OperationAttrib value matches no case, so the sequence comes out empty and
            // the part adds no record.
            switch (model.NormalData.OperationAttrib)
            {
                // The numeric modes get an entry record tagged 0x302.
                case OperationAttrib.NumericDisplay:
                case OperationAttrib.NumericInput:
                    yield return new Tuple<uint, StructBase>(0x302, ComponentConverter.ToDatEdit(model, buildContext, offset));
                    break;
                // The character modes get a display record tagged 0x301.
                case OperationAttrib.CharDisplay:
                case OperationAttrib.CharInput:
                    yield return new Tuple<uint, StructBase>(0x301, ComponentConverter.ToComponentEdit(model, buildContext, offset));
                    break;
            }
        }
    }
}
