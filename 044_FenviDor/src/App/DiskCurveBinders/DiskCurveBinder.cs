/*
 * Connects disk curve shapes to the project view binder base; CreateViewModel pairs each DiskCurve
 * shape with its DiskCurveInfo in a new DiskCurveViewModel.
 */
using ICSharpCode.WpfDesign;
using FenviDor.Project;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using App.DiskCurveViewModels;
using DiskCurveViewModel = App.DiskCurveViewModels.DiskCurveViewModel;

namespace App.DiskCurveBinders
{
	internal class DiskCurveBinder : ProjectViewBinderBase<DiskCurveInfo, DiskCurve>
	{
		protected override object CreateViewModel(DesignItem designItem, DiskCurve shape, DiskCurveInfo info,
												  FsProject context)
		{
			// The design item and project context go unused.
			return new DiskCurveViewModel(shape, info);
		}
	}
}
