/*
 * Binds a scale shape view to its ScaleInfo model. The constructor rejects a null view or model,
 * keeps both, and passes the view's ScaleParameter and the model to ScaleParameterBinder.Bind.
 */
namespace FenviDor.GraphicsDesigner.Binders.Components
{
    using System;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class ScaleViewModel
    {
        private readonly Scale view;

        private readonly ScaleInfo model;

        public ScaleViewModel(Scale view, ScaleInfo model)
        {
            if (null == view)
            {
                throw new ArgumentNullException("view");
            }

            if (null == model)
            {
                throw new ArgumentNullException("model");
            }

            this.view = view;
            this.model = model;
            this.Bind();
        }

        private void Bind()
        {
            // Runs once, from the constructor; this class attaches no handlers and holds nothing
            // to release.
            ScaleParameterBinder.Bind(this.view.ScaleParameter, this.model);
        }
    }
}
