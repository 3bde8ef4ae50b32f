/*
 * Lays out a CustomResizeThumb inside an adorner panel. DoArrange takes its size from the adorned
 * element's actual width and height when both are numbers. Otherwise it keeps the size the panel
 * was given. It then gets the thumb's render transform and its arrange rectangle from
 * ArrangeHelper, using the same size, the constants 8 and 8 as width and height, 2 and 2 as
 * offsets, and the thumb's own horizontal and vertical alignment.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner.Controls;
using System.Windows.Media;

using System.Runtime.CompilerServices;

namespace ResizeThumbLayout
{
    internal class ResizeThumbPanel : AdornerArrangePanelBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DoArrange(AdornerPanel owner, UIElement toArrange, Size finalSize)
        {
			CustomResizeThumb resizeThumb = toArrange as CustomResizeThumb;
			if (resizeThumb == null){
				// Any child that is not a CustomResizeThumb, including null, ends layout with
				// ArgumentNullException. The alignment used below can only be read from a thumb.
				throw new ArgumentNullException();
			}

			FrameworkElement adornedElement = GetAdornedElement(owner) as FrameworkElement;
			// If the panel has no FrameworkElement to adorn, or either actual dimension is NaN,
			// finalSize from the layout pass is kept. For example, an adorned element of 120 by 40
			// replaces any incoming finalSize with 120 by 40.
			if (adornedElement != null && !IsNotANumber(GetActualWidth(adornedElement)) && !IsNotANumber(GetActualHeight(adornedElement))){
				finalSize = new Size(GetActualWidth(adornedElement), GetActualHeight(adornedElement));
			}

			// GetAdornedElement is called again here rather than reusing adornedElement, so the
			// raw adorned element is passed even when it is not a FrameworkElement.
			SetRenderTransform(toArrange, CreateThumbLocation(GetAdornedElement(owner), finalSize, 8.0, 8.0, 2.0, 2.0, resizeThumb.Alignment.Horizontal, resizeThumb.Alignment.Vertical));
			// The bounds get exactly the same size, constants and alignment as the transform
			// above, so both come from one set of inputs.
			ArrangeElement(toArrange, ComputeThumbBounds(finalSize, 8.0, 8.0, 2.0, 2.0, resizeThumb.Alignment.Horizontal, resizeThumb.Alignment.Vertical));
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAdornedElement(object panel)
		{
			return ((AdornerPanel)panel).AdornedElement;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetActualWidth(object element)
		{
			return ((FrameworkElement)element).ActualWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNotANumber(double value)
		{
			return double.IsNaN(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetActualHeight(object element)
		{
			return ((FrameworkElement)element).ActualHeight;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateThumbLocation(object adornedElement, Size size, double width, double height, double offsetX, double offsetY, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
		{
			return ArrangeHelper.CreateThumbLocation(adornedElement, size, width, height, offsetX, offsetY, horizontalAlignment, verticalAlignment);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRenderTransform(object element, object transform)
		{
			((UIElement)element).RenderTransform = (Transform)transform;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rect ComputeThumbBounds(Size size, double width, double height, double offsetX, double offsetY, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
		{
			return ArrangeHelper.ComputeThumbBounds(size, width, height, offsetX, offsetY, horizontalAlignment, verticalAlignment);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ArrangeElement(object element, Rect bounds)
		{
			((UIElement)element).Arrange(bounds);
		}
    }


}
