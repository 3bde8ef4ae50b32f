/*
 * Registers WPF designer extensions for Polygon, Sector, SectorRing and Bar. The first three
 * replace the default framework element selection handler with other handler base classes. For
 * Bar, two providers subscribe to the view's PropertyChanged event in OnInitialized and
 * unsubscribe in OnRemove. One keeps the item selected while its BarShape is Sector and deselects
 * it otherwise. The other invalidates its resize panel when scale or angles change and does its
 * edits through a BarShapeGeometry.
 */
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation;
using FrameworkElementBehaviors;
using PointerHandlerBases;
using PanelHandlerBases;
using DesignerAdorners;
using IndexedPointOperations;
using BarShapes;

namespace PolygonExtensions
{
	/// <summary>
	/// Replaces the default framework element selection handler for Polygon.
	/// </summary>
	[ExtensionFor(typeof(Polygon), OverrideExtension = typeof(FrameworkElementSelectionHandler))]
	class PolygonOverrideExtension : PointerHandlerBase
	{
	}
}

namespace SectorExtensions
{
    /// <summary>
    /// Replaces the default framework element selection handler for Sector.
    /// </summary>
    [ExtensionFor(typeof(Sector), OverrideExtension = typeof(FrameworkElementSelectionHandler))]
    class SectorOverrideExtension : SelectionHandlerBase
    {
    }
}

namespace SectorRingExtensions
{
    /// <summary>
    /// Replaces the default framework element selection handler for SectorRing.
    /// </summary>
    [ExtensionFor(typeof(SectorRing), OverrideExtension = typeof(FrameworkElementSelectionHandler))]
    class SectorRingOverrideExtension : SelectionHandlerBase
    {
    }
}

namespace BarSelectionExtensions
{
    /// <summary>
    /// This extensions will display a custom selection adorner for the item and updates the selection
    /// when the shape of the bar changes.
    /// </summary>
    [ExtensionFor(typeof(Bar))]
    partial class BarSelectionAdornerProvider : SelectionAdornerProvider
    {
        /// <summary>
        /// The view cast to Bar. It is null when the view is not a Bar, and OnInitialized and
        /// OnRemove would then throw a NullReferenceException.
        /// </summary>
        Bar Bar
        {
            get
            {
                return this.ExtendedItem.View as Bar;
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Must be paired with the removal in OnRemove. Removing with a new delegate instance
            // works because delegates with the same target and method compare equal.
            Bar.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Bar_PropertyChanged);
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            Bar.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Bar_PropertyChanged);
        }

        public BarSelectionAdornerProvider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No generated half of this partial class holds it, and nothing says what it sets up, so
        /// it does nothing.
        /// </summary>
        void InitializeComponent()
        {
        }

        void Bar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to BarShape are handled. Any other property change leaves the selection
            // alone.
            if (e.PropertyName == Bar.BarShapeProperty.Name)
            {
                IEditSelectionService selectionService = this.ExtendedItem.Services.GetEditSelectionService();
                // A Sector-shaped bar is selected only if it is not selected already, so
                // SetSelectedComponent is not called again for the current item.
                if (Bar.BarShape == BarShape.Sector)
                {
                    if (!selectionService.IsComponentSelected(ExtendedItem))
                    {
                        selectionService.SetSelectedComponent(ExtendedItem);
                    }
                }
                else if (selectionService.IsComponentSelected(ExtendedItem))
                {
                    // Passing null clears the selection. This happens only when this item is the
                    // selected one, so another item's selection is never cleared here.
                    selectionService.SetSelectedComponent(null);
                }
            }
        }
    }
}

namespace BarExtensions
{
    /// <summary>
    /// Resize adorner provider for Bar that tracks the properties affecting its geometry.
    /// </summary>
    [ExtensionFor(typeof(Bar))]
    class BarExtension : ResizeAdornerProvider
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            (this.ExtendedItem.View as Bar).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Bar_PropertyChanged);
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            (this.ExtendedItem.View as Bar).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Bar_PropertyChanged);
        }

        /// <summary>
        /// Scale, StartAngle and EndAngle each invalidate the panel. Changes to any other property
        /// are ignored.
        /// </summary>
        void Bar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Bar.ScaleProperty.Name)
            {
                InvalidatePanel();
            }
            else if (e.PropertyName == Bar.StartAngleProperty.Name)
            {
                InvalidatePanel();
            }
            else if (e.PropertyName == Bar.EndAngleProperty.Name)
            {
                InvalidatePanel();
            }
        }

        /// <summary>
        /// Each resize edit is done through a new BarShapeGeometry built on the extended item.
        /// </summary>
        protected override IIndexedResizeOperation CreateEditOperation()
        {
            return new BarShapeGeometry(this.ExtendedItem);
        }

        #region hide thumbs

        /// <summary>
        /// The empty override replaces the base HideThumbs, so no thumb hiding happens through this
        /// call.
        /// </summary>
        protected override void HideThumbs()
        {
        }
        #endregion
    }
}
