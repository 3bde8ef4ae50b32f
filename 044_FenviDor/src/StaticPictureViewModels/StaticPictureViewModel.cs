/*
 * Wraps a static-picture model for display in the designer. The constructor checks its three
 * inputs, then builds a combined picture source from a wrapper of the model plus the graphics
 * library. Next it applies the designer style to the view and makes itself the view's data
 * context. All work happens once in the constructor, and the model, view and library are never
 * replaced afterwards.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.HMI;
using FenviDor.Project;

namespace StaticPictureViewModels
{
    /// <summary>
    /// <see cref="StaticPictureInfo"/>的封装。在 <see cref="StaticPicture"/> 与 <see cref="StaticPictureInfo"/> 之间绑定数据。
    /// </summary>
    internal class StaticPictureViewModel : DisposableInfo
    {
        private readonly StaticPicture _view;

        private readonly GraphLibInfo _graphLibInfo;

        public StaticPictureInfo Model { get; }

        public CombindedStaticPictureSource Source { get; }

        public StaticPictureViewModel(
            [NotNull] StaticPictureInfo model,
            [NotNull] StaticPicture view,           
            [NotNull] GraphLibInfo graphLibInfo)
        {
            // Every argument is checked before any field is set or the view is touched, so a null
            // input leaves the view unchanged.
            if (null == model) throw new ArgumentNullException(nameof(model));
            if (null == view) throw new ArgumentNullException(nameof(view));
            if (null == graphLibInfo) throw new ArgumentNullException(nameof(graphLibInfo));

            Model = model;
            _view = view;
            _graphLibInfo = graphLibInfo;
            Source = new CombindedStaticPictureSource(new StaticPictureInfoWrapper(Model), _graphLibInfo);
            // FindResource throws if the key is not found. The as cast gives null when the
            // resource is not a Style.
            _view.Style = _view.FindResource(BinderResources.StaticPictureStyleKey) as Style;
            // This is set last, after Source and Style exist, so the view's data context is a
            // fully built view model.
            _view.DataContext = this;
        }
    }
}
