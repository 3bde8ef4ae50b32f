/*
 * Ties a Bar shape to its BarInfo model. The constructor rejects null arguments, stores both, then
 * binds at once by applying the bar style found in resources and setting the model as the shape's
 * data context.
 */
using System;
using System.Windows;

using ICSharpCode.WpfDesign;

using FenviDor.Components;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace Binders.Bar
{
    class BarBinder
    {
        public BarBinder(FenviDor.GraphicsDesigner.Presentation.Shapes.Bar view, BarInfo model)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (model == null)
                throw new ArgumentNullException("model");

            this.view = view;
            Model = model;

            Bind();
        }

        private void Bind()
        {
            //Style
                //Bind the Style
                this.view.Style = view.FindResource(BinderResources.BarStyleKey) as Style;

            //Data
                this.view.DataContext = Model;
        }

        private readonly FenviDor.GraphicsDesigner.Presentation.Shapes.Bar view;
        private readonly BarInfo Model;
    }
}
