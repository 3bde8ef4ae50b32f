/*
 * Declares the RotatePosition and Angle attached properties, which MediaHelper.GetTRotate passes
 * on to MediaUtils.GetTRotate. The other shape properties only re-render. These two also
 * invalidate measure and arrange on the element and on its parent, so a change re-lays out both as
 * well as redrawing.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
	public class ShapeRotate
	{
		#region RotatePosition

		/// <summary>
		/// Defaults to LeftTop, paired with an angle of 0.
		/// </summary>
		public static readonly DependencyProperty RotatePositionProperty =
			DependencyProperty.RegisterAttached(
				"RotatePosition",
				typeof(RotatePositionType),
				typeof(ShapeRotate),
				new FrameworkPropertyMetadata(
					RotatePositionType.LeftTop,
					FrameworkPropertyMetadataOptions.AffectsMeasure |
					FrameworkPropertyMetadataOptions.AffectsArrange |
					FrameworkPropertyMetadataOptions.AffectsParentMeasure |
					FrameworkPropertyMetadataOptions.AffectsParentArrange |
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static RotatePositionType GetRotatePosition(DependencyObject obj)
		{
			return (RotatePositionType)obj.GetValue(RotatePositionProperty);
		}

		public static void SetRotatePosition(DependencyObject obj, RotatePositionType value)
		{
			obj.SetValue(RotatePositionProperty, value);
		}

		#endregion

		#region Angle

		public static readonly DependencyProperty AngleProperty =
			DependencyProperty.RegisterAttached(
				"Angle",
				typeof(double),
				typeof(ShapeRotate),
				new FrameworkPropertyMetadata(
					0d,
					FrameworkPropertyMetadataOptions.AffectsMeasure |
					FrameworkPropertyMetadataOptions.AffectsArrange |
					FrameworkPropertyMetadataOptions.AffectsParentMeasure |
					FrameworkPropertyMetadataOptions.AffectsParentArrange |
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static double GetAngle(DependencyObject obj)
		{
			return (double)obj.GetValue(AngleProperty);
		}

		public static void SetAngle(DependencyObject obj, double value)
		{
			obj.SetValue(AngleProperty, value);
		}
		#endregion
	
	}
}
