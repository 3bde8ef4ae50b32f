/*
 * Declares the attached properties for a shape's outline: whether it is drawn, its color, its
 * width and its dash style. Each causes a re-render on change, and MediaHelper.GetTPen reads all
 * four into an FsPen for encoding.
 */
using System.Windows;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
	public class ShapeDashStyle
	{
		#region IsLineUsed

		/// <summary>
		/// Defaults to true, unlike the fill, radius and arrow switches, so a line is encoded
		/// unless turned off. When false the pen flag is 0, but width and color are still written.
		/// </summary>
		public static readonly DependencyProperty IsLineUsedProperty =
			DependencyProperty.RegisterAttached(
				"IsLineUsed",
				typeof(bool),
				typeof(ShapeDashStyle),
				new FrameworkPropertyMetadata(
					Torvoto.Boxes.True,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static bool GetIsLineUsed(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsLineUsedProperty);
		}

		public static void SetIsLineUsed(DependencyObject obj, bool value)
		{
			obj.SetValue(IsLineUsedProperty, value);
		}

		#endregion

		#region LineColor

		public static readonly DependencyProperty LineColorProperty =
			DependencyProperty.RegisterAttached(
				"LineColor",
				typeof(Color),
				typeof(ShapeDashStyle),
				new FrameworkPropertyMetadata(
					Colors.Black,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static Color GetLineColor(DependencyObject obj)
		{
			return (Color)obj.GetValue(LineColorProperty);
		}

		public static void SetLineColor(DependencyObject obj, Color value)
		{
			obj.SetValue(LineColorProperty, value);
		}

		#endregion

		#region LineWidth

		/// <summary>
		/// Default width is 1. MediaHelper rounds the width to a ushort, so fractional values lose
		/// precision and negative ones throw.
		/// </summary>
		public static readonly DependencyProperty LineWidthProperty =
			DependencyProperty.RegisterAttached(
				"LineWidth",
				typeof(double),
				typeof(ShapeDashStyle),
				new FrameworkPropertyMetadata(
					1d,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static double GetLineWidth(DependencyObject obj)
		{
			return (double)obj.GetValue(LineWidthProperty);
		}

		public static void SetLineWidth(DependencyObject obj, double value)
		{
			obj.SetValue(LineWidthProperty, value);
		}

		#endregion


		#region LineDashStyle

		/// <summary>
		/// The default Solid encodes as pen flag 1.
		/// </summary>
		public static readonly DependencyProperty LineDashStyleProperty =
			DependencyProperty.RegisterAttached(
				"LineDashStyle",
				typeof(DashStyleType),
				typeof(ShapeDashStyle),
				new FrameworkPropertyMetadata(
					DashStyleType.Solid,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static DashStyleType GetLineDashStyle(DependencyObject obj)
		{
			return (DashStyleType)obj.GetValue(LineDashStyleProperty);
		}

		public static void SetLineDashStyle(DependencyObject obj, DashStyleType value)
		{
			obj.SetValue(LineDashStyleProperty, value);
		}

		#endregion


	}
}
