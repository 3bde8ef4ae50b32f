/*
 * Binds a QRCode shape to its QRCodeInfo model; the design item and the project are not used, and
 * only the view and model reach the QRCodeViewModel.
 */
using System.Diagnostics;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	public class QRCodeBinder : ProjectViewBinderBase<QRCodeInfo, QRCode>
	{
		#region Overrides of ProjectViewBinderBase<QRCodeInfo,QRCode>

		/// <inheritdoc />
		protected override object CreateViewModel(DesignItem designItem, QRCode view, QRCodeInfo model,
												  FsProject project)
		{
			// Debug.Assert only runs in debug builds.
			Debug.Assert(view != null);

			return new QRCodeViewModel(view, model);
		}

		#endregion
	}
}
