/*
 * Builds a ScaleParameter from the binding's converter parameter, not from the bound value. It
 * returns null unless that parameter is a ScalePropertyInfo with DisplayScale set.
 */
using System;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class ScaleModelToScaleParameterConverter : ValueConverter<ScaleModelToScaleParameterConverter>
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var scalePropertyModel = parameter as ScalePropertyInfo;
			if (scalePropertyModel is null) return null;

			if (!scalePropertyModel.DisplayScale) return null;

			// A new instance is created on every conversion, so each binding update yields a
			// separate object.
			var scaleParameter = new ScaleParameter();
			ScaleParameterBinder.Bind(scaleParameter, scalePropertyModel);
			return scaleParameter;
		}
	}
}
