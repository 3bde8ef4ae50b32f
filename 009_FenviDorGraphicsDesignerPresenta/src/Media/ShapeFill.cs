/*
 * Declares the attached properties that describe a shape's fill: an on/off switch, two colors, the
 * fill kind, the gradient orientation and type, and a texture reference. Each causes a re-render
 * on change. MediaHelper.GetTBrush reads all of them into an FsBrush and encodes them into a
 * TBrush flag and two colors.
 */
using System.Windows;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
	public class ShapeFill
	{

		#region UseFill

		/// <summary>
		/// Off by default; while false the brush flag is 0 whatever the other fill values are.
		/// </summary>
		public static readonly DependencyProperty UseFillProperty =
			DependencyProperty.RegisterAttached(
				"UseFill",
				typeof(bool),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					Torvoto.Boxes.False,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static bool GetUseFill(DependencyObject obj)
		{
			return (bool)obj.GetValue(UseFillProperty);
		}

		public static void SetUseFill(DependencyObject obj, bool value)
		{
			obj.SetValue(UseFillProperty, value);
		}

		#endregion

		#region ForegroundFillColor

		/// <summary>
		/// Both fill colors default to Transparent. For None and Texture fills MediaHelper swaps
		/// them, so this color lands in the brush's background slot.
		/// </summary>
		public static readonly DependencyProperty ForegroundFillColorProperty =
			DependencyProperty.RegisterAttached(
				"ForegroundFillColor",
				typeof(Color),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					Colors.Transparent,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static Color GetForegroundFillColor(DependencyObject obj)
		{
			return (Color)obj.GetValue(ForegroundFillColorProperty);
		}

		public static void SetForegroundFillColor(DependencyObject obj, Color value)
		{
			obj.SetValue(ForegroundFillColorProperty, value);
		}

		#endregion

		#region BackgroundFillColor

		public static readonly DependencyProperty BackgroundFillColorProperty =
			DependencyProperty.RegisterAttached(
				"BackgroundFillColor",
				typeof(Color),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					Colors.Transparent,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static Color GetBackgroundFillColor(DependencyObject obj)
		{
			return (Color)obj.GetValue(BackgroundFillColorProperty);
		}

		public static void SetBackgroundFillColor(DependencyObject obj, Color value)
		{
			obj.SetValue(BackgroundFillColorProperty, value);
		}

		#endregion


		#region FillType

		/// <summary>
		/// The default None, with UseFill on, encodes as flag 0x1.
		/// </summary>
		public static readonly DependencyProperty FillTypeProperty =
			DependencyProperty.RegisterAttached(
				"FillType",
				typeof(BackgroundFillType),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					BackgroundFillType.None,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static BackgroundFillType GetFillType(DependencyObject obj)
		{
			return (BackgroundFillType)obj.GetValue(FillTypeProperty);
		}

		public static void SetFillType(DependencyObject obj, BackgroundFillType value)
		{
			obj.SetValue(FillTypeProperty, value);
		}

		#endregion

		#region GradientOrientation

		/// <summary>
		/// Defaults to Backward, and MediaHelper swaps Backward and Forward before encoding. With
		/// the default AxialGradient, a gradient fill therefore encodes as 0x2 | 0x600 = 0x602.
		/// </summary>
		public static readonly DependencyProperty GradientOrientationProperty =
			DependencyProperty.RegisterAttached(
				"GradientOrientation",
				typeof(GradientOrientationType),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					GradientOrientationType.Backward,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static GradientOrientationType GetGradientOrientation(DependencyObject obj)
		{
			return (GradientOrientationType)obj.GetValue(GradientOrientationProperty);
		}

		public static void SetGradientOrientation(DependencyObject obj, GradientOrientationType value)
		{
			obj.SetValue(GradientOrientationProperty, value);
		}

		#endregion

		#region GradientType

		/// <summary>
		/// MediaHelper matches only the four non-diamond types from this value and derives the
		/// diamond variants itself when the orientation is Scross.
		/// </summary>
		public static readonly DependencyProperty GradientTypeProperty =
			DependencyProperty.RegisterAttached(
				"GradientType",
				typeof(GradientType),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					GradientType.AxialGradient,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static GradientType GetGradientType(DependencyObject obj)
		{
			return (GradientType)obj.GetValue(GradientTypeProperty);
		}

		public static void SetGradientType(DependencyObject obj, GradientType value)
		{
			obj.SetValue(GradientTypeProperty, value);
		}

		#endregion

		#region TextureUri

		/// <summary>
		/// Read only for Texture fills, where MediaHelper looks up its index in TextureCollection
		/// to build bits 8 and up of the flag.
		/// </summary>
		public static readonly DependencyProperty TextureUriProperty =
			DependencyProperty.RegisterAttached(
				"TextureUri",
				typeof(string),
				typeof(ShapeFill),
				new FrameworkPropertyMetadata(
					string.Empty,
					FrameworkPropertyMetadataOptions.AffectsRender));

		public static string GetTextureUri(DependencyObject obj)
		{
			return (string)obj.GetValue(TextureUriProperty);
		}

		public static void SetTextureUri(DependencyObject obj, string value)
		{
			obj.SetValue(TextureUriProperty, value);
		}

		#endregion
	}
}
