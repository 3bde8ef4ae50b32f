/*
 * Keeps the angle-editing handles on a Scale in step with its start and end angles. The provider
 * subscribes to the ScaleParameter's PropertyChanged after base initialization and removes that
 * handler on removal. A change to StartAngle or EndAngle calls UpdateThumbs. Drag edits go through
 * a ScaleAngleResizeHandle for the extended item. HideThumbs is overridden with an empty body.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign.Extensions;
using ait4SA9HIUWs6P7MA4w;
using EditOperations;
using SHXeLYWMuYurqeArNuf;
using System.Windows.Controls;

namespace ScaleAngleNamespace
{
    [ExtensionFor(typeof (Scale))]
    internal class ScaleAngleAdornerProvider : ExtensionItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized()
        {
            base.OnInitialized();
            (this.ExtendedItem.View as Scale).ScaleParameter.PropertyChanged +=
                new PropertyChangedEventHandler(this.OnScaleParameterPropertyChanged);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRemove()
        {
            base.OnRemove();
            (this.ExtendedItem.View as Scale).ScaleParameter.PropertyChanged -=
                new PropertyChangedEventHandler(this.OnScaleParameterPropertyChanged);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScaleParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property name, ScaleType included, is ignored; the thumbs follow only the
            // two angle properties.
            if (e.PropertyName == ScaleParameter.StartAngleProperty.Name
                || e.PropertyName == ScaleParameter.EndAngleProperty.Name)
            {
                this.UpdateThumbs();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IPointDragOperation CreateEditOperation()
        {
            return new ScaleAngleResizeHandle(this.ExtendedItem);
        }

        /// <summary>
        /// Empty override, so the base HideThumbs logic is skipped for Scale angle handles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void HideThumbs()
        {
        }
    }
}
