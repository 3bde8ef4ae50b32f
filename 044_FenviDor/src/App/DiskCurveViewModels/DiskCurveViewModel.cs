/*
 * Wraps a DiskCurve shape and its DiskCurveInfo model for binding, and names the style resource
 * the base class applies.
 */
using System.Windows;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace App.DiskCurveViewModels
{
	internal partial class DiskCurveViewModel : ViewModelBase<DiskCurve, DiskCurveInfo>
	{
		public DiskCurveViewModel(DiskCurve view, DiskCurveInfo model) : base(view, model)
		{
			// Binds once the base constructor has stored the view and model.
			Bind();
		}

		protected override ComponentResourceKey GetComponentResourceKey()
		{
			return BinderResources.DiskCurveStyleKey;
		}
	}
}
