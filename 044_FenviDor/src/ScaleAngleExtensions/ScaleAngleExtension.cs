/*
 * Adds a resize adorner to Scale items that edits them through an EllipseScaler and redraws its
 * panel when the scale's start or end angle changes. The PropertyChanged handler attached in
 * OnInitialized is detached in OnRemove, so both calls must reach the same ScaleParameter object.
 */
#region 0
using System.ComponentModel;
using DesignerAdorners;
using EllipseScaleDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using IndexedPointOperations;
#endregion
namespace ScaleAngleExtensions
{
    [ExtensionFor(typeof(Scale))]
    class ScaleAngleExtension : ResizeAdornerProvider
    {
        #region exactly first
        protected override void OnInitialized()
        {
            base.OnInitialized();
            (ExtendedItem.View as Scale).ScaleParameter.PropertyChanged += ScaleParameterPropertyChanged;
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            (ExtendedItem.View as Scale).ScaleParameter.PropertyChanged -= ScaleParameterPropertyChanged;
        }

        private void ScaleParameterPropertyChanged(object sender, PropertyChangedEventArgs a)
        {
            // Other ScaleParameter properties are ignored, and only the two angle properties
            // trigger InvalidatePanel.
            if (a.PropertyName == ScaleParameter.StartAngleProperty.Name || a.PropertyName == ScaleParameter.EndAngleProperty.Name)
                InvalidatePanel();
        }

        protected override IIndexedResizeOperation CreateEditOperation()
        {
            return new EllipseScaler(ExtendedItem);
        }

        /// <summary>
        /// This empty override makes the base hide-thumbs step a no-op for this adorner.
        /// </summary>
        protected override void HideThumbs()
        {
        }
        #endregion

    }
}
