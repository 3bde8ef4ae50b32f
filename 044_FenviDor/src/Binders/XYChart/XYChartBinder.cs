/*
 * Ties an XYChart shape to its XYChartInfo model. The constructor rejects null arguments, stores
 * both, and binds once. It applies the chart style found in resources and sets the model as the
 * shape's data context.
 */
using System;
using System.Windows;

using ICSharpCode.WpfDesign;

using FenviDor.Components;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;

namespace Binders.XYChart
{
    class XYChartBinder
    {
        public XYChartBinder(FenviDor.GraphicsDesigner.Presentation.Shapes.XYChart view, XYChartInfo model)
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
            #region Style
                // FindResource throws if the key is missing, and the as cast gives a null Style if
                // the resource is not a Style.
                this.view.Style = view.FindResource(BinderResources.XYChartStyleKey) as Style;
            #endregion

            #region Data
                this.view.DataContext = Model;
            #endregion
        }

        private readonly FenviDor.GraphicsDesigner.Presentation.Shapes.XYChart view;
        private readonly XYChartInfo Model;
    }
}
