/*
 * Declares the attached properties for a rounded corner: a switch, the radius mode and the radius
 * value, each re-rendering on change. MediaHelper.GetRadius packs them into one uint.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
	public class ShapeRadius
	{
		#region UseRadius

		public static readonly DependencyProperty UseRadiusProperty =
			DependencyProperty.RegisterAttached(
				"UseRadius",
				typeof(bool),
				typeof(ShapeRadius),
				new FrameworkPropertyMetadata(
					Torvoto.Boxes.False,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static bool GetUseRadius(DependencyObject obj)
		{
			return (bool)obj.GetValue(UseRadiusProperty);
		}

		public static void SetUseRadius(DependencyObject obj, bool value)
		{
			obj.SetValue(UseRadiusProperty, value);
		}

		#endregion

		#region RadiusType

		/// <summary>
		/// Absolute sets bit 0x100 and Procent sets 0x200 in the packed value.
		/// </summary>
		public static readonly DependencyProperty RadiusTypeProperty =
			DependencyProperty.RegisterAttached(
				"RadiusType",
				typeof(RadiusType),
				typeof(ShapeRadius),
				new FrameworkPropertyMetadata(
					RadiusType.Absolute,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static RadiusType GetRadiusType(DependencyObject obj)
		{
			return (RadiusType)obj.GetValue(RadiusTypeProperty);
		}

		public static void SetRadiusType(DependencyObject obj, RadiusType value)
		{
			obj.SetValue(RadiusTypeProperty, value);
		}

		#endregion

		#region Radius

		/// <summary>
		/// Rounded and masked to 10 bits when packed, so only 0 to 1023 survive intact.
		/// </summary>
		public static readonly DependencyProperty RadiusProperty =
			DependencyProperty.RegisterAttached(
				"Radius",
				typeof(double),
				typeof(ShapeRadius),
				new FrameworkPropertyMetadata(
					0d,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static double GetRadius(DependencyObject obj)
		{
			return (double)obj.GetValue(RadiusProperty);
		}

		public static void SetRadius(DependencyObject obj, double value)
		{
			obj.SetValue(RadiusProperty, value);
		}

		#endregion
	}
}
