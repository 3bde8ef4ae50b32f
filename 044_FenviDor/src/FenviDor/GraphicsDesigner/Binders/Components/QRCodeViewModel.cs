/*
 * Pairs a QRCode shape with its QRCodeInfo model, binds them as soon as it is constructed, and
 * takes its look from the QR code style key in BinderResources.
 */
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.QRCodePart;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	public class QRCodeViewModel : ViewModelBase<QRCode, QRCodeInfo>
	{
		public QRCodeViewModel(QRCode view, QRCodeInfo model) : base(view, model)
		{
			Bind();
		}

		#region Overrides of ViewModelBase<QRCode,QRCodeInfo>

		/// <inheritdoc />
		protected override ComponentResourceKey GetComponentResourceKey()
		{
			// The base class uses this key to find the QR code's style.
			return BinderResources.QRCodeStyleKey;
		}

		#endregion
	}
}
