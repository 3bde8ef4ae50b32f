/*
 * Binds a data-block shape to its info object. The constructor rejects a null shape or info,
 * applies the data-block style and sets the info object as the shape's data context.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Binders;

namespace DataBlockDesign {
	
internal class DataBlockBinder
{
	private readonly object _view;
	private readonly object _model;

	public DataBlockBinder(FenviDor.GraphicsDesigner.Presentation.Shapes.DataBlock view, FenviDor.Components.Parts.DataBlockPart.DataBlockInfo model)
	{
		if (view == null)
		{
			throw new ArgumentNullException("view");
		}
		if (model == null)
		{
			throw new ArgumentNullException("model");
		}
		this._view = view;
		this._model = model;
// FindResource searches up the element tree and application resources; the as-cast leaves Style
// null if the found resource is not a Style.
view.Style = view.FindResource(BinderResources.DataBlockStyleKey) as Style;
view.DataContext = model;
	}
}
}
