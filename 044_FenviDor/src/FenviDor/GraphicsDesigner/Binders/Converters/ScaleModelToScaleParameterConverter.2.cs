/*
 * Makes a ScaleParameter for a shape from the ScalePropertyInfo passed as the converter parameter,
 * and ignores the bound value itself. ScaleParameterBinder copies the info onto a new parameter.
 */
#pragma warning disable 1591
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class ScaleModelToScaleParameterConverter : ValueConverter<ScaleModelToScaleParameterConverter>
	{
		#region IValueConverter Members

		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A parameter that is not a ScalePropertyInfo yields null.
			ScalePropertyInfo paramScaleInfo = parameter as ScalePropertyInfo;

			if (null != paramScaleInfo)
			{
                // When the info turns off scale display, no parameter is built and null is
                // returned.
                if (!paramScaleInfo.DisplayScale)
                    return null;

				ScaleParameter scaleParam = new ScaleParameter();
				ScaleParameterBinder.Bind(scaleParam, paramScaleInfo);
				return scaleParam;
			}
		
			// Null is the result when no scale info was supplied.
			return null;
		}

		#endregion
	}
}
#pragma warning restore 1591
