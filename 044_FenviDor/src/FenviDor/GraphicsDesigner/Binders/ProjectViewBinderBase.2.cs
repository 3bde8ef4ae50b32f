/*
 * Generic base for binders that pair a designer view of type TView with a graphic model of type
 * TGraphics. Bind checks both types, asks the subclass for a view model and stores it on the view
 * through the ViewModel attached property. UnBind disposes that stored object if it is IDisposable
 * and then clears the property, so each Bind should be matched by one UnBind on the same view.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    using ICSharpCode.WpfDesign.Designer.Xaml;

    using System;
    using System.Windows;

    using AttachedProperties;

    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;
    using FenviDor.Project;

    using ICSharpCode.WpfDesign;

    public abstract class ProjectViewBinderBase<TGraphics, TView> : IProjectViewBinder
    where TGraphics : class, IGraphic
    where TView : UIElement
    {
        #region Methods

        public void Bind(DesignItem designItem, UIElement view, IGraphic model, FsProject project)
        {
            var element = view as TView;
            if (element == null)
            {
                throw new InvalidOperationException("Not supported view.");
            }

            var graphicModel = model as TGraphics;
            if (graphicModel == null)
            {
                throw new InvalidOperationException("Not supported model.");
            }

            ViewModelAttachment.SetViewModel(view, this.CreateViewModel(designItem, element, graphicModel, project));
        }

        protected abstract object CreateViewModel([CanBeNull]DesignItem designItem, [NotNull]TView view, [NotNull]TGraphics model, [NotNull]FsProject project);

        public void UnBind(DesignItem designItem, UIElement view, IGraphic model, FsProject project)
        {
            // UnBind checks only the view type; the model, design item and project are not used.
            if (view as TView == null)
            {
                throw new InvalidOperationException("Not supported view.");
            }

            var disposableViewModel = ViewModelAttachment.GetViewModel(view) as IDisposable;
            if (disposableViewModel != null)
            {
                disposableViewModel.Dispose();
            }

            // Clearing after Dispose stops a later GetViewModel from returning the disposed
            // object.
            ViewModelAttachment.SetViewModel(view, null);
        }
        #endregion
    }
}
