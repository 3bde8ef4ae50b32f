/*
 * Binds a HistoryData shape to its HistoryDataInfo model for WPF display. The constructor rejects
 * null arguments and stores both, then ApplyBinding finds the history-data style in the view's
 * resources, assigns it, and makes the model the view's DataContext so its bindings resolve
 * against it.
 */
using System;
using System.Runtime;
namespace HistoryDataViews
{
    internal partial class HistoryDataView
    {
        private readonly object _view;
        private readonly object _model;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HistoryDataView(FenviDor.GraphicsDesigner.Presentation.Shapes.HistoryData view, FenviDor.Components.Parts.HistoryDataPart.HistoryDataInfo model)
        {
            NFE7yygNDQ8hZTgAocPq(this);
            // Both checks run before any field is set, so a failed construction never reaches
            // ApplyBinding.
            if (view == null)
            {
                throw new System.ArgumentNullException("view");
            }
            if (model == null)
            {
                throw new System.ArgumentNullException("model");
            }
            _view = view;
            _model = model;
            ApplyBinding();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyBinding()
        {
            // FindResource throws if the key is not found; a resource that is not a Style becomes
            // null through the as cast, which clears the explicit Style.
            SetStyle(_view, ResolveResource(_view, FenviDor.GraphicsDesigner.Binders.BinderResources.HistoryDataStyleKey) as System.Windows.Style);
            SetDataContext(_view, _model);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveResource(object element, object resourceKey) { return ((System.Windows.FrameworkElement)element).FindResource(resourceKey); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStyle(object element, object style) { ((System.Windows.FrameworkElement)element).Style = (System.Windows.Style)style; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataContext(object element, object dataContext) { ((System.Windows.FrameworkElement)element).DataContext = dataContext; }
    }
}
