/*
 * Attaches a DataBlock element to its DataBlockInfo object. The constructor rejects null arguments
 * and stores both objects in readonly fields. It then runs Initialization at once, which gives the
 * element the style found under BinderResources.DataBlockStyleKey and sets the info object as its
 * DataContext.
 */
namespace DataBlockBinders
{
    using System;
    using System.Windows;
    using global::FenviDor.GraphicsDesigner.Binders;
    using global::FenviDor.Components.Parts.DataBlockPart;
    using global::FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    ///     表示数据块模块视图模型，提供绑定界面操作所需的上下文。
    /// </summary>
    internal class DataBlockBinder
    {
        #region 私有字段

        /// <summary>
        ///     标识模型的字段。
        /// </summary>
        private readonly DataBlock model;

        /// <summary>
        ///     标识界面的字段。
        /// </summary>
        private readonly DataBlockInfo view;

        #endregion

        #region 生命周期

        /// <summary>
        ///     初始化<see cref="DataBlockBinder"/> 类的新实例。
        /// </summary>
        /// <param name="model">模型。</param>
        /// <param name="view">界面。</param>
        public DataBlockBinder(DataBlock model, DataBlockInfo view)
        {
            // Both arguments are checked before any field is set, so a failing call leaves no
            // half-built binder.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            // These readonly fields are assigned only here.
            this.model = model;
            this.view = view;

            // Initialization reads both fields, so it must stay after the two assignments. Because
            // of the as cast, Style ends up null when the found resource is not a Style.
            Initialization();
        }

        #endregion

        #region 私有方法

        /// <summary>
        ///     初始化视图模型内容。
        /// </summary>
        private void Initialization()
        {
            //绑定模块样式
            model.Style = model.FindResource(BinderResources.DataBlockStyleKey) as Style;

            //绑定识图
            model.DataContext = view;
        }

        #endregion
    }
}
