/*
 * Binds Sliding shapes by creating a SlidingViewModel2 from the shape, its SlidingInfo model and
 * the project's graphics library.
 */
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using SlidingBinding;

namespace SlidingBinders
{
  internal class SlidingBinder : ProjectViewBinderBase<SlidingInfo, Sliding>
  {
    protected override object CreateViewModel(DesignItem designItem, Sliding shape, SlidingInfo model, FsProject project)
    {
      return new SlidingViewModel2(shape, model, project.GraphLib);
    }
  }
}
