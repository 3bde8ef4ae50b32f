/*
 * Turns a numeric character model into at most one build part, pairing a fixed code with a struct
 * chosen by the model's operation attribute.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using AddressResolution;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;

namespace NumericCharPartBuilders
{
	internal class NumericCharPartBuilder : Components2.BuilderBase
	{
		private readonly object _model;

		public NumericCharPartBuilder([NotNull] NumericCharModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			_model = model;
		}

		public IEnumerable<Tuple<uint, StructBase>> BuildParts(Vector offset, BuildContexts.BuildContext buildContext)
		{
			// The model is held as object, so it is cast back here; the constructor only accepts a
			// NumericCharModel, and, as an iterator, these casts run only when the result is
			// enumerated.
			var model = (NumericCharModel)_model;
			var normalData = (NumericCharNormalData)model.NormalData;

			// Input and InputAndDisplay yield an edit struct with code 770, Display and ReadOnly a
			// text edit with 769; any other value yields an empty sequence.
			switch (normalData.OperationAttrib)
			{
				case OperationAttrib.Input:
				case OperationAttrib.InputAndDisplay:
					yield return new Tuple<uint, StructBase>(770u, (StructBase)PropertyAccessors.BuildEditStruct(model, buildContext, offset));
					break;
				case OperationAttrib.Display:
				case OperationAttrib.ReadOnly:
					yield return new Tuple<uint, StructBase>(769u, (StructBase)PropertyAccessors.ToTextEdit(model, buildContext, offset));
					break;
			}
		}
	}
}
