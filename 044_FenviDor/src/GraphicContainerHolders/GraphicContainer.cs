/*
 * Wraps a required graphic container model that is supplied once at construction and read back
 * through the Model property. A null model is rejected immediately.
 */
using System;

using FenviDor.GraphicsDesign;

namespace GraphicContainerHolders
{
    /// <summary>
    /// 图形容器
    /// </summary>
    class GraphicContainer
    {
        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="model">模型</param>
        public GraphicContainer(IGraphicContainer model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 模型
        /// </summary>
        public IGraphicContainer Model
        {
            // The field is typed as object, so the model is cast back here; the constructor only
            // ever stores an IGraphicContainer.
            get { return (IGraphicContainer)_model; }
        }

        #endregion

        #region Fields

        private readonly object _model;

        #endregion
    }
}
