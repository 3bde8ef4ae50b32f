/*
 * Tab-control view created by ConductorBase; its constructor sets tab padding, applies the
 * fixed-size tab style when autoComputeSize is true, and stores the position property name and
 * resizability. Locate maps the "Comment" identity frame to the comment text box once the view has
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.View
{
	public partial class ConductorBaseView : UserControl, IWindowPositionAware, ILocator
	{
		#region IWindowPositionAware and ISizeable
		public ConductorBaseView(bool autoComputeSize = true, Thickness tableControlPadding = default(Thickness), string positionPropertyName = null, bool isResizable = false)
		{
			InitializeComponent();
			Items.Padding = tableControlPadding;
			if (autoComputeSize)
			{
				// Looked up after InitializeComponent, when the control's resources are available.
				Items.Style = (Style)FindResource("FixedSizeTabControlStyle");
			}
			PropertyName = positionPropertyName;
			IsResizable = isResizable;
		}

		public string PropertyName { get; }

		public bool IsResizable { get; }
		#endregion

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			return LocatingHelper.LocateOnViewLoaded(
				locatingContext, token, errorCallback, this,
				() => new Dictionary<IdentityLocationFrame, FrameworkElement>
				{
					{ CommentLocationFrame, CommentTextBox },
				}
			);
		}

		private static readonly IdentityLocationFrame CommentLocationFrame = new IdentityLocationFrame("Comment");
	}
}
