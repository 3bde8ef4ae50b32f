using FenviDor.Components.Parts.ElbowPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class ElbowViewModel : GalleryViewModelBase<Elbow, ElbowComponentInfo>
    {
        readonly FenviDor.Components.Status.GraphPropertyStatusNotifier notifier;

        public ElbowViewModel(Elbow view, ElbowComponentInfo model, FenviDor.HMI.GraphLibInfo graphLib) : base(view, model)
        {
            // The elbow's picture follows the status of its own graph property.
            this.notifier = new FenviDor.Components.Status.GraphPropertyStatusNotifier(model.GraphicsesProperty);
            Gallery = new FenviDor.GraphicsDesigner.Binders.Gallery.GraphPropertyGalleryInfo(model.GraphicsesProperty, graphLib, this.notifier, false);
            // The elbow draws itself from its GalleryParam (GalleryViewer); no keyed style sets it, so it follows the gallery here.
            view.SetBinding(GalleryViewer.GalleryParamProperty, new System.Windows.Data.Binding("Gallery.GalleryParam"));
            Bind();
        }

        /// <summary>
        /// Releases the status watcher first, then lets the base class dispose, so the watcher is
        /// gone before base cleanup runs.
        /// </summary>
        public override void Dispose()
        {
            this.notifier.Dispose();
            base.Dispose();
        }
    }
}
