/*
 * Overrides CreateViewModel to build a HistoryDataViewModel from the history-data shape and its
 * info object, for the project view binder base class.
 */
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace HistoryDataBinding {
internal class HistoryDataViewBinder : ProjectViewBinderBase<HistoryDataInfo, HistoryData>
{
	protected override object CreateViewModel(DesignItem designItem, HistoryData view, HistoryDataInfo model, FsProject project)
	{
		return new HistoryDataViewModel(view, model);
	}
}
}
