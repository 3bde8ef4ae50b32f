/*
 * Attaches a view model to a WPF view for a graphic and detaches it again, as the shared base for
 * binders that are typed by graphic and view. Bind casts the untyped view and model to the
 * subclass's types and asks the subclass's CreateViewModel for a view model. It then stores that
 * view model in the ViewModel attached property of ViewModelAttachedProperties. UnBind reads the
 * same property back, disposes the value when it is IDisposable, and clears it, so it acts only on
 * whatever was last stored on that view.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Project;

namespace FenviDor.GraphicsDesigner.Binders
{
    /// <summary>
    /// 为组件 <typeparamref name="TView"/> 绑定 <typeparamref name="TGraphics"/> 的基类。
    /// </summary>
    /// <typeparam name="TGraphics">将要绑定的组件类型。</typeparam>
    /// <typeparam name="TView">需要建立视图绑定的视图类型。</typeparam>
    public abstract class ProjectViewBinderBase<TGraphics, TView> : IProjectViewBinder
        where TGraphics : class, IGraphic where TView : UIElement
    {
        /// <summary>
        /// 创建视图模型。
        /// </summary>
        /// <param name="designItem">当前设计项。</param>
        /// <param name="view">对应的视图</param>
        /// <param name="model">待绑定的组件。</param>
        /// <param name="project">当前项目。</param>
        protected abstract object CreateViewModel([CanBeNull] DesignItem designItem, [NotNull] TView view, [NotNull] TGraphics model, [NotNull] FsProject project);

        #region implementation of IProjectViewBinder

        /// <summary>
        /// 绑定一个图形到一个视图。
        /// </summary>
        /// <param name="designItem"></param>
        /// <param name="view">视图实例。</param>
        /// <param name="model">待绑定的组件。</param>
        /// <param name="project">当前项目。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bind(DesignItem designItem, UIElement view, IGraphic model, FsProject project)
        {
            // A null view also fails this cast, so it reaches the same exception as a view of the
            // wrong type.
            var fullSelectY = (view as TView);

            if (fullSelectY == null)
            {
                throw new InvalidOperationException("Not supported view.");
            }

            // The model is checked after the view, so when both are wrong the view error is the
            // one reported; when either check fails, nothing is attached to the view.
            var curU = (model as TGraphics);

            if (curU == null)
            {
                throw new InvalidOperationException("Not supported model.");
            }

            //
            // 新建一个视图模型，同时设置给 ViewModelProperty 给 view。
            //

            ViewModelAttachedProperties.SetViewModel(view, CreateViewModel(designItem, fullSelectY, curU, project));
        }

        /// <summary>
        /// 取消绑定。
        /// </summary>
        /// <param name="designItem"></param>
        /// <param name="view">视图实例。</param>
        /// <param name="model">待绑定的组件。</param>
        /// <param name="project">当前项目。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnBind(DesignItem designItem, UIElement view, IGraphic model, FsProject project)
        {
            // Only the view type is checked here; the model, design item and project play no part
            // in unbinding.
            if ((view as TView) == null)
            {
                throw new InvalidOperationException("Not supported view.");
            }

            // A view that was never bound, or a view model that is not IDisposable, gives null
            // here and is simply cleared below.
            var fullView = ViewModelAttachedProperties.GetViewModel(view) as IDisposable;

            if (fullView != null)
            {
                fullView.Dispose();
            }

            // This is cleared after disposing so that the view no longer holds the disposed
            // object; a second UnBind then finds null and disposes nothing.
            ViewModelAttachedProperties.SetViewModel(view, null);
        }

        #endregion
    }
}
