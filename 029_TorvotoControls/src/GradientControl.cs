/*
 * Control that exposes, as OpacityMaskImageBrush, an image brush for the mask picture chosen by
 * its GradientType. Each GradientType maps to a PNG under Themes/GradientControl in this assembly,
 * loaded through a pack URI built from the executing assembly's name. Whenever GradientType
 * changes, the matching brush is stored with SetCurrentValue. The static constructor keys the
 * default style on the control's own type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torvoto.Controls
{
	public class GradientControl:Control
	{
		/// <summary>
		/// Several enum values share one image; a GradientType missing from this map makes the
		/// change handler throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<GradientType, string> OpacityMaskImageKeyMap = new Dictionary<GradientType, string>{
			{GradientType.CenterRadius,"gradient_center_radius.png"},
			{GradientType.HorizontalCenter,"gradient_horizontal_center.png"},
			{GradientType.HorizontalSimple,"gradient_horizontal_simple.png"},
			{GradientType.LeftBottomCornerRadius,"gradient_corner_radius_lb.png"},
			{GradientType.LeftTopCornerRadius,"gradient_corner_radius_lt.png"},
			{GradientType.LeftTopToRightBottomCenter,"gradient_lt_rb_center.png"},
			{GradientType.LeftTopToRightBottomSimple,"gradient_lt_rb_simple.png"},
			{GradientType.RightBottomCornerRadius,"gradient_corner_radius_rb.png"},
			{GradientType.RightTopCornerRadius,"gradient_corner_radius_rt.png"},
			{GradientType.RightTopToLeftBottomCenter,"gradient_rt_lb_center.png"},
			{GradientType.RightTopToLeftBottomSimple,"gradient_rt_lb_simple.png"},
			{GradientType.VerticalCenter,"gradient_vertical_center.png"},
			{GradientType.VerticalSimple,"gradient_vertical_simple.png"},
			// The fill and background dialogs' gradients: the plain and mirrored ones share the simple and centred masks.
			{GradientType.Horizontal,"gradient_horizontal_simple.png"},
			{GradientType.HorizontalMirror,"gradient_horizontal_center.png"},
			{GradientType.Vertical,"gradient_vertical_simple.png"},
			{GradientType.VerticalMirror,"gradient_vertical_center.png"},
			{GradientType.LeftTotRightBotom,"gradient_lt_rb_simple.png"},
			{GradientType.LeftTotRightBotomMirror,"gradient_lt_rb_center.png"},
			{GradientType.RightTotLeftBotom,"gradient_rt_lb_simple.png"},
			{GradientType.RightTotLeftBotomMirror,"gradient_rt_lb_center.png"},
			{GradientType.HorizontalUnite,"gradient_horizontal_unite.png"},
			{GradientType.HorizontalTransferred,"gradient_horizontal_transferred.png"},
			{GradientType.VerticalUnite,"gradient_vertical_unite.png"},
			{GradientType.VerticalTransferred,"gradient_vertical_transferred.png"},
			{GradientType.DiagonalUnite,"gradient_diagonal_unite.png"},
			{GradientType.DiagonalArc,"gradient_diagonal_arc.png"},
			{GradientType.CrossUnite,"gradient_cross_unite.png"},
			{GradientType.Cross45Unite,"gradient_cross45_unite.png"},
			{GradientType.CrossArc,"gradient_cross_arc.png"},
			{GradientType.ConcerCircleIn,"gradient_concer_circle_in.png"},
			{GradientType.ConcerCircleOut,"gradient_concer_circle_out.png"},
			{GradientType.ConcerRetangleIn,"gradient_concer_retangle_in.png"},
			{GradientType.ConcerRetangleOut,"gradient_concer_retangle_out.png"},
			{GradientType.RoundCornerAcross,"gradient_round_corner_across.png"},
			{GradientType.RoundCornerUp,"gradient_round_corner_up.png"},
			{GradientType.RoundInside,"gradient_round_inside.png"},
			{GradientType.RoundOutside,"gradient_round_outside.png"},
			{GradientType.Free,"gradient_free.png"},
		};

		static GradientControl(){
			DefaultStyleKeyProperty.OverrideMetadata(typeof(GradientControl),new FrameworkPropertyMetadata(typeof(GradientControl)));
		}

		public GradientControl(){
			// A dependency property's default value never triggers its changed callback. The
			// constructor therefore calls the callback itself, with the current value
			// (CenterRadius by default) as both old and new, so a fresh control gets its mask
			// brush.
			OnGradientTypeChanged(this, new DependencyPropertyChangedEventArgs(GradientTypeProperty, GradientType, GradientType));
		}

		public static readonly DependencyProperty GradientTypeProperty =
			DependencyProperty.Register("GradientType",typeof(GradientType),typeof(GradientControl),new UIPropertyMetadata(GradientType.CenterRadius,OnGradientTypeChanged));

		public GradientType GradientType {
			get {return (GradientType)this.GetValue(GradientTypeProperty);}
			set {this.SetValue(GradientTypeProperty, value);}
		}

		private static void OnGradientTypeChanged (DependencyObject d, DependencyPropertyChangedEventArgs e){

			GradientType param = (GradientType)e.NewValue;

			FrameworkElement obj = (FrameworkElement)d;

			// Each change creates a new BitmapImage and ImageBrush instead of reusing earlier
			// ones.
			var image = new BitmapImage(MakePackUri(OpacityMaskImageKeyMap[param]));

            // SetCurrentValue changes the value without replacing its source, so a binding or
            // local value set on OpacityMaskImageBrush stays in place.
            obj.SetCurrentValue(OpacityMaskImageBrushProperty, new ImageBrush(image));
        }

		private static Uri MakePackUri (string file){
			return new Uri(string.Format("pack://application:,,,/{0};component/Themes/GradientControl/{1}",AssemblyName,file));
		}

		/// <summary>
		/// MakePackUri runs only from an instance constructor or property changes on an instance,
		/// and by then every static initializer has run.
		/// </summary>
		private static readonly string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

		/// <summary>
		/// Holds the brush computed from GradientType; it has no default value and no change
		/// callback of its own.
		/// </summary>
		public static readonly DependencyProperty OpacityMaskImageBrushProperty = 
			DependencyProperty.Register("OpacityMaskImageBrush",typeof(Brush),typeof(GradientControl),new UIPropertyMetadata(null));

		public Brush OpacityMaskImageBrush {
			get {return (Brush)this.GetValue(OpacityMaskImageBrushProperty);}
			set {this.SetValue(OpacityMaskImageBrushProperty, value);}
		}
	}
}
