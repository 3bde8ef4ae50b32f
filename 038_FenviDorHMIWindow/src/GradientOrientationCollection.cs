/*
 * Builds a lookup list that pairs each gradient orientation with display text resolved from a
 * resource token by StringParser. Fetch asks the CSLA data portal for an instance, and the portal
 * fills it through DataPortal_Fetch. Unlike the action type list, this one has no removal support.
 */
using Csla;
using Csla.Core;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Window
{
	/// <summary>
	/// The GradientOrientationCollection Class.
	/// </summary>
	public class GradientOrientationCollection : NameValueListBase<GradientOrientationType, string>
	{
		/// <summary>
		/// Builds a new <see cref="GradientOrientationCollection"/> instance.
		/// </summary>
		/// <returns>The created <see cref="GradientOrientationCollection"/> instance.</returns>
		public static GradientOrientationCollection Fetch()
		{
			return
				DataPortal.Fetch<GradientOrientationCollection>(
					);
		}

		/// <summary>
		/// Called by the data portal during Fetch. The order of the adds below is the order the
		/// orientations appear in the list.
		/// </summary>
		private void DataPortal_Fetch()
		{
			// Each entry's key is the enum value and its value is the resolved resource text.
			Items.Add(new NameValuePair(GradientOrientationType.Horizontal, StringParser.Parse("${res:FenviDor.HMI.Window.GradientOrientationType.Horizontal}")));
			Items.Add(new NameValuePair(GradientOrientationType.Vertical, StringParser.Parse("${res:FenviDor.HMI.Window.GradientOrientationType.Vertical}")));
			Items.Add(new NameValuePair(GradientOrientationType.DiagonalUp, StringParser.Parse("${res:FenviDor.HMI.Window.GradientOrientationType.DiagonalUp}")));
			Items.Add(new NameValuePair(GradientOrientationType.DiagonalDown, StringParser.Parse("${res:FenviDor.HMI.Window.GradientOrientationType.DiagonalDown}")));
			// The two radiation styles come last, after the linear and diagonal directions.
			Items.Add(new NameValuePair(GradientOrientationType.CornerRadiation, StringParser.Parse("${res:FenviDor.HMI.Window.GradientOrientationType.CornerRadiation}")));
			Items.Add(new NameValuePair(GradientOrientationType.CenterRadiation, StringParser.Parse("${res:FenviDor.HMI.Window.GradientOrientationType.CenterRadiation}")));
		}

	}

}
