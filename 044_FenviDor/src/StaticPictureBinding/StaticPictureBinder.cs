/*
 * Binds a static picture view to its data model. The constructor rejects null arguments and wraps
 * the model. It then combines that wrapper with the graph library info into a picture source.
 * Finally it styles the view and makes the binder its data context, so the view's bindings can
 * read Model and Source.
 */
namespace StaticPictureBinding
{
    using System.Windows;

    using Torvoto.Annotations;
    using Torvoto.Model;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesigner.Binders;
    using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.HMI;

    /// <summary>
    /// 直接显示StaticPictureInfo 数据模型中的静态图片对象.
    /// </summary>
    internal class StaticPictureBinder : DisposableInfo
    {
        private readonly object view;

        /// <summary>
        /// This field is held as object and is cast back to GraphLibInfo when the combined source
        /// is built.
        /// </summary>
        private readonly object graphLibInfo;
        private readonly StaticPictureInfo model;
        private readonly CombindedStaticPictureSource source;

        public StaticPictureInfo Model
        {
            get { return model; }
        }

        public CombindedStaticPictureSource Source
        {
            get { return source; }
        }

        public StaticPictureBinder(
            [NotNull]StaticPictureInfo model,
            [NotNull]StaticPicture view,
            [NotNull]GraphLibInfo graphLibInfo)
        {
            if (model == null) throw new System.ArgumentNullException("model");
            if (view == null) throw new System.ArgumentNullException("view");
            if (graphLibInfo == null) throw new System.ArgumentNullException("graphLibInfo");

            this.model = model;
            this.view = view;

            this.graphLibInfo = graphLibInfo;

            this.source = new CombindedStaticPictureSource(new StaticPictureInfoWrapper(this.Model), (GraphLibInfo)this.graphLibInfo);

            //set style to view.
            view.Style = view.FindResource(BinderResources.StaticPictureStyleKey) as Style;
            // This is assigned last, so by the time the view's bindings resolve against the
            // binder, Source is already built.
            view.DataContext = this;
        }
    }
}
