/*
 * Supplies thumbs and an edit operation for Scale elements and keeps the thumbs in step with the
 * scale's angles. Between initialization and removal it listens to the Scale's parameter object,
 * and a start or end angle change rebuilds the thumbs.
 */
namespace ScaleAngleEditing {
    using System.Windows;
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Designer.Controls;
    using ICSharpCode.WpfDesign.Designer.Extensions;
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// 尺图元的适配器
    /// </summary>
    [ExtensionFor(typeof(Scale))]
    class ScaleAngleExtension : BaseScaleThumbExtension {
        protected override void OnInitialized()
        {
            // The handler is attached to the ScaleParameter object rather than the item itself, so
            // only changes made inside that object reach it.
            base.OnInitialized();
            (this.ExtendedItem.View as Scale).ScaleParameter.PropertyChanged += this.OnScalePropertyChanged;
        }
        protected override void OnRemove()
        {
            base.OnRemove();
            (this.ExtendedItem.View as Scale).ScaleParameter.PropertyChanged -= this.OnScalePropertyChanged;
        }
        private void OnScalePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the start and end angles trigger a rebuild, because they decide where the
            // thumbs belong, while other parameter changes leave the thumbs as they are.
            if (e.PropertyName == ScaleParameter.StartAngleProperty.Name || e.PropertyName == ScaleParameter.EndAngleProperty.Name) {
                this.ReApplyThumbs();
            }
        }

        protected override EditOperation CreateEditOperation()
        {
            return new ScaleEditOperation(this.ExtendedItem);
        }
        /// <summary>
        /// The empty body means a request to hide thumbs has no effect on this extension.
        /// </summary>
        protected override void HideThumbs()
        {
        }
    }
}
