/*
 * Styles a Bar view and binds its data to the BarInfo model at construction, and nothing changes
 * afterwards.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace BarViewModels
{
    internal class BarViewModel
    {
        private readonly Bar _view;
        private readonly BarInfo _model;

        public BarViewModel(Bar view, BarInfo model)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (model == null) throw new ArgumentNullException("model");

            _view = view;
            _model = model;
            Bind();
        }

        private void Bind()
        {
            // A resource under the key that is not a Style yields a null Style through the
            // as-cast.
            _view.Style = _view.FindResource(BinderResources.BarStyleKey) as Style;
            // The raw model, not this object, becomes the DataContext.
            _view.DataContext = _model;
        }
    }
}
