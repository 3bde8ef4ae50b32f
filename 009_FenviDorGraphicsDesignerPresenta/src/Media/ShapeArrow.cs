/*
 * Declares the UseArrow and ArrowStyle attached properties that MediaHelper.GetArrowStyle reads to
 * encode arrow heads. Both cause a re-render on change, and arrows are off by default.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
	public class ShapeArrow
	{
		#region UseArrow

		public static readonly DependencyProperty UseArrowProperty =
			DependencyProperty.RegisterAttached(
				"UseArrow",
				typeof(bool),
				typeof(ShapeArrow),
				new FrameworkPropertyMetadata(
					Torvoto.Boxes.False,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static bool GetUseArrow(DependencyObject obj)
		{
			return (bool)obj.GetValue(UseArrowProperty);
		}

		public static void SetUseArrow(DependencyObject obj, bool value)
		{
			obj.SetValue(UseArrowProperty, value);
		}

		#endregion

		#region ArrowStyle

		/// <summary>
		/// Defaults to FirstArrow, so turning UseArrow on without picking a style encodes 0x400000.
		/// </summary>
		public static readonly DependencyProperty ArrowStyleProperty =
			DependencyProperty.RegisterAttached(
				"ArrowStyle",
				typeof(ArrowStyleType),
				typeof(ShapeArrow),
				new FrameworkPropertyMetadata(
					ArrowStyleType.FirstArrow,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static ArrowStyleType GetArrowStyle(DependencyObject obj)
		{
			return (ArrowStyleType)obj.GetValue(ArrowStyleProperty);
		}

		public static void SetArrowStyle(DependencyObject obj, ArrowStyleType value)
		{
			obj.SetValue(ArrowStyleProperty, value);
		}

		#endregion

	}
}
