using FenviDor.Components.Parts.ElbowPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class ElbowViewModel : GalleryViewModelBase<Elbow, ElbowComponentInfo>
    {
        readonly FenviDor.Components.Status.GraphPropertyStatusNotifier notifier;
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
