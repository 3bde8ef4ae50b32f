/*
 * Holds a non-null graphic container model, given once at construction.
 */
using System;
using FenviDor.GraphicsDesign;

namespace GraphicsDesignBinding
{
    internal class GraphicModelHolder
    {
        private readonly object _model;

        public GraphicModelHolder(IGraphicContainer model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            this._model = model;
        }

        /// <summary>
        /// Casting back cannot fail, since the constructor only stores an IGraphicContainer.
        /// </summary>
        public IGraphicContainer Model => (IGraphicContainer) _model;
    }
}
