/*
 * Attaches a data block view to its model. The constructor rejects null arguments, stores both,
 * and then applies a style from the view's resources. It also sets the model as the view's data
 * context, so bindings in that style read from the model.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace DataBlockBinding
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes.Components;

    class DataBlockBinder
    {
        private readonly object view;

        private readonly object model;

        public DataBlockBinder(DataBlock view, DataBlockInfo model)
        {
            if (view == null)
              {
                  throw new ArgumentNullException("view");
                }

            if (model == null)
              {
                  throw new ArgumentNullException("model");
                }

            this.view = view;
            this.model = model;

            // Runs only after both fields are assigned, because Bind casts and reads them.
            this.Bind();
        }

        private void Bind()
        {
            ((FrameworkElement)this.view).Style = ((FrameworkElement)this.view).FindResource(BinderResources.DataBlockStyleKey) as Style;
            ((FrameworkElement)this.view).DataContext = this.model;
        }
    }
}
