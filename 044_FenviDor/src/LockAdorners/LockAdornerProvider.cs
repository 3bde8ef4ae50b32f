using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using GroupAdorners;

namespace LockAdorners
{
	/// <summary>
	/// Shows a lock icon on locked design items.
	/// </summary>
	[ExtensionFor(typeof(GroupCanvas))]
	[ExtensionFor(typeof(FrameworkElement))]
	internal class LockAdornerProvider : SelectionAdornerProvider
	{
		private readonly Image lockImage;
		private readonly AdornerPanel lockPanel;

		public LockAdornerProvider()
		{
			// Same 16 by 16 size the arranger uses.
			lockImage = new Image() { Width = 16, Height = 16 };

			var lockBitmap = new BitmapImage();
			lockBitmap.BeginInit();
			lockBitmap.UriSource = new Uri("/FenviDor;component/Images/Lock.png", UriKind.Relative);
			lockBitmap.EndInit();

			lockImage.Source = lockBitmap;

			AdornerPanel.SetPlacement(lockImage, new GroupAdornerArranger());

			// Foreground order draws the icon above the item's other adorners.
			lockPanel = new AdornerPanel
			{
				Order = AdornerOrder.Foreground
			};

			lockPanel.Children.Add(lockImage);
			// The panel stays registered; locking only toggles the image's visibility.
			Adorners.Add(lockPanel);
		}

		/// <summary>
		/// adds event handler to the design item to update the lock icon in OnDesignItemPropertyChanged
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();
			ExtendedItem.PropertyChanged += OnDesignItemPropertyChanged;
			// Sets the initial state, since the handler only reacts to later changes.
			UpdateLockVisibility();
		}

		/// <summary>
		/// removes event handler
		/// </summary>
		protected override void OnRemove()
		{
			// The item's event holds this handler; detaching stops updates to a removed provider
			// and lets it be collected.
			ExtendedItem.PropertyChanged -= OnDesignItemPropertyChanged;
			base.OnRemove();
		}

		/// <summary>
		/// occurs when a property of the designitem is changed; rearranges on rotation changes and updates the icon on [IsLockedProperty] changes
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnDesignItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The arranger reads the rotation only during arrange, so angle or rotation point
			// changes must force a new pass.
			if (e.PropertyName == ShapeRotate.RotatePositionProperty.Name || e.PropertyName == ShapeRotate.AngleProperty.Name)
			{
				lockPanel.InvalidateArrange();
			}
			if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
			{
				UpdateLockVisibility();
			}
		}

		/// <summary>
		/// Handles visibility of the IsLocked-Adorner.
		/// </summary>
		private void UpdateLockVisibility()
		{
			var isLocked = DesignItemExtension.IsLocked(ExtendedItem, false);
			lockImage.Visibility = isLocked ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
