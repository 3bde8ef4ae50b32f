/*
 * Places a resize thumb adorner relative to the combined bounds of the design items returned by
 * the selection provider. The thumb collapses to an empty rectangle when the checker taken from
 * the services returns false, or when the bounds or layout calculation throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Services;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;

namespace MultipleSelectionAdorners
{
	/// <summary>
	/// The items selection adorner placement.
	/// </summary>
	internal class MultipleSelectionPlacement : AdornerPlacement
	{
		public override void Arrange(AdornerPanel panel, UIElement adorner, Size adornedElementSize)
		{
			ServiceContainer services = panel.AdornedDesignItem.Services;
			EditabilityChecker checker = (EditabilityChecker)global::FenviDor.GraphicsDesigner.ServiceContainerExtension.Bicb9mqKFm(services);
			if (!checker.XyI9bjaiks())
			{
				// A zero-size rectangle at the origin hides the thumb for this arrange pass.
				adorner.Arrange(new Rect(0, 0, 0, 0));
				return;
			}

			ICollection<DesignItem> designItems = ((ItemSelectionProvider)global::FenviDor.GraphicsDesigner.ServiceContainerExtension.vtUbOWRAOe(services)).KhCUlbQ9Ke();
			CustomResizeThumb customResizeThumb = adorner as CustomResizeThumb;
			// Only CustomResizeThumb adorners supply the alignment used below; any other adorner
			// throws.
			if (customResizeThumb == null)
			{
				throw new ArgumentNullException("thumb");
			}

			try
			{
				Rect allBounds = BoundsCalculator.upLwLYQbhQ(designItems);
				Rect r3 = ThumbLayoutHelper.HDowmt0GCK(allBounds.Size, 12, 12, 2, 2, customResizeThumb.Alignment.Horizontal, customResizeThumb.Alignment.Vertical);
				// The helper computes the thumb rectangle from the bounds' size alone, so the
				// bounds' origin is added here.
				r3.X += allBounds.X;
				r3.Y += allBounds.Y;
				adorner.Arrange(r3);
			}
			catch (Exception e)
			{
				((ILoggingService)Fs.LoggingService).Error(string.Concat("MultipleSelection Arrange Fail.", e.ToString()));
				// On failure the error is logged and the thumb is hidden.
				adorner.Arrange(new Rect(0, 0, 0, 0));
			}
		}
	}
}
